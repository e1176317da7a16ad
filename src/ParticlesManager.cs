/*
 * Plays explosion and dust particles in a block's colour whenever any block is destroyed. Both
 * effects come from pools of 5 that can grow. Once enabled, the component handles the static
 * Block.OnDestroy event. ParticlesHelper deactivates each effect when it finishes, which returns
 * it to its pool.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ParticlesManager : MonoBehaviour
{
    [SerializeField] private GameObject blockExplosionParticles;
    [SerializeField] private GameObject blockDustParticles;
    private ObjectPooler blockExplosionPooler;
    private ObjectPooler blockDustPooler;

    private void Awake()
    {
        blockExplosionPooler = new ObjectPooler(blockExplosionParticles, 5);
        blockDustPooler = new ObjectPooler(blockDustParticles, 5);
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static event from calling a
        // disabled manager.
        Block.OnDestroy += OnBlockDestroy;
    }

    void OnDisable()
    {
        Block.OnDestroy -= OnBlockDestroy;
    }

    private void OnBlockDestroy(Block block, Projectile projectile)
    {
        GameObject go = blockExplosionPooler.PooledObject();
        // The particle system must sit on the prefab's root object here, because there is no child
        // lookup before ps is used.
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        // The module is a struct, but setting its properties changes the particle system itself,
        // so no write-back is needed.
        ParticleSystem.ColorOverLifetimeModule col = ps.colorOverLifetime;
        col.enabled = true;
        Gradient g = new Gradient();
        // Keeps the block's sprite colour all through each particle's life while fading alpha from
        // 1 to 0.
        g.SetKeys(
            new[]
            {
                new GradientColorKey(block.SpriteRenderer.color, 0.0f),
                new GradientColorKey(block.SpriteRenderer.color, 1.0f),
            },
            new[]
            {
                new GradientAlphaKey(1.0f, 0.0f),
                new GradientAlphaKey(0.0f, 1.0f)
            }
        );

        col.color = g;

        ParticlesHelper.EmitParticles(this, go, block.transform.position);
        go = blockDustPooler.PooledObject();
        ps = go.GetComponent<ParticleSystem>();
        col = ps.colorOverLifetime;
        col.enabled = true;
        // The dust effect reuses the same gradient so both effects match the block.
        col.color = g;

        ParticlesHelper.EmitParticles(this, go, block.transform.position);
    }
}
