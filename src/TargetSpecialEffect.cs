/*
 * When its block is hit, spawns its target prefab at the block, plays a sound and turns on the
 * TargetPower singleton.
 */
using UnityEngine;

public class TargetSpecialEffect : SpecialEffect {
    [SerializeField] AudioClip sound;
    [SerializeField] GameObject targetPrefab;

    public override void Apply(Block block) {
        GameObject target = Instantiate(targetPrefab);
        target.transform.position = block.transform.position;
        SoundManager.instance.PlaySingle(sound);
        TargetPower.instance.EnablePower();
    }

}
