/*
 * When its block is hit, places its hourglass prefab at the block, plays a sound and passes 0.8
 * times the slowdown level to GameController.SlowDownBlocks, which is 2.4 at level 3.
 */
using UnityEngine;

public class SlowDownSpecialEffect : SpecialEffect
{
    [SerializeField] AudioClip sound;
    [SerializeField] GameObject hourglassPrefab;

    public override void Apply(Block block)
    {
        GameObject hourglass = Instantiate(hourglassPrefab);
        hourglass.transform.position = block.transform.position;
        int slowdownLevel = SavePowersHelper.PowerLevel("slowdown");
        SoundManager.instance.PlaySingle(sound);
        GameController.instance.SlowDownBlocks(slowdownLevel * 0.8f);
    }
}
