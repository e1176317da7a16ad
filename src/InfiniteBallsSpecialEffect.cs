/*
 * When its block is hit, unlocks the infinite power if its level is below 1, instantiates its
 * prefab at the block, plays a sound and adds the level plus one to InfiniteBallsCircle's time.
 */
using UnityEngine;

public class InfiniteBallsSpecialEffect : SpecialEffect {
    [SerializeField] AudioClip sound;
    [SerializeField] GameObject infinitePrefab;

    public override void Apply(Block block) {
        if (SavePowersHelper.PowerLevel("infinite") < 1) {
            SavePowersHelper.UpgradePower("infinite");
        }
        GameObject infinite = Instantiate(infinitePrefab);
        infinite.transform.position = block.transform.position;
        int infiniteLevel = SavePowersHelper.PowerLevel("infinite");
        SoundManager.instance.PlaySingle(sound);
        InfiniteBallsCircle.instance.AddTime(infiniteLevel + 1);
    }
}
