/*
 * Blows up a share of the blocks in play when its block is hit. It spawns particles for the
 * current level, plays a sound and shakes the camera. It then destroys the visible blocks among
 * the last entries of GameController's in-game list and awards points for each.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosionSpecialEffect : SpecialEffect
{
	[SerializeField] List<GameObject> particlesPrefabs;
    [SerializeField] List<AudioClip> sounds;

    public override void Apply(Block block)
    {
        int explosionLevel = SavePowersHelper.PowerLevel("explosion");
        // The power level indexes the list directly, so it must be at least 1 and no more than the
        // number of prefabs.
        GameObject particles = Instantiate(particlesPrefabs[explosionLevel - 1]);
        ParticlesHelper.EmitParticles(GameController.instance, particles, transform.position, true);
        SoundManager.instance.RandomizeSfx(sounds);
        Camera.main.GetComponent<CameraShakeOneShot>().Shake();
        List<Block> blocks = GameController.instance.InGameBlocks;

        int part = 4;
        if (explosionLevel == 2) {
            part = 2;
        } else if (explosionLevel > 2) {
            part = 1;
        }
        int count = blocks.Count;
        // count / part is integer division: with 10 blocks at level 1 (part 4), num is 2 and the
        // loop covers the last two entries.
        float num = count / part;
        for (int i = count - 1; i >= (count - num); i--)
        {
            if (blocks[i].SpriteRenderer.isVisible)
            {
                blocks[i].Destroy(null);
                if (explosionLevel == 4) {
                    GameController.instance.AddPoints(3);
                } else {
                    GameController.instance.AddPoints(2);
                }
            }
        }

    }
}
