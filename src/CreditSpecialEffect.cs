/*
 * When its block is hit, plays a sound and grants credits by the saved credit power level, then
 * shows the amount as floating text at the block.
 */
using UnityEngine;

public class CreditSpecialEffect : SpecialEffect
{
    [SerializeField] AudioClip sound;
    [SerializeField] AudioClip soundLevels3_4;
    [SerializeField] Color32 textColor;

    public override void Apply(Block block)
    {
        int credit_level = SavePowersHelper.PowerLevel("credit");
        if (credit_level < 3) {
            SoundManager.instance.PlaySingle(sound);
        } else {
            SoundManager.instance.PlaySingle(soundLevels3_4, 1f);
        }
        // Levels 2, 3 and 4 give that many credits; any other level, including 0 and 1, gives 1.
        int add = 1;
        if (credit_level == 2) {
            add = 2;
        } else if (credit_level == 3) {
            add = 3;
        }
        if (credit_level == 4) {
            add = 4;
        }

        CreditPower.instance.EarnCredits(add);
        TextInGameManager.instance.DisplayMessage("+" + add + " <sprite=0>", block.transform.position, textColor, 1.4f);
    }
}
