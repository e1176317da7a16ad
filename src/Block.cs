/*
 * Drives one falling block that is spawned, deactivated and reused. Its collider stays off until
 * the block first becomes visible, when it registers with GameController as in play. A projectile
 * hit applies every child SpecialEffect and then calls Destroy, which raises the static OnDestroy
 * event, clears those effects and deactivates the object. Pause freezes the body by caching its
 * velocities and zeroing them each physics step, and restores them on resume.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Block : MonoBehaviour
{
    [SerializeField] BlockType blockType;

    public BlockType BlockType
    {
        get { return blockType; }
    }

    public SpriteRenderer SpriteRenderer
    {
        get { return spriteRenderer; }
    }

    Collider2D collider2d;
    SpriteRenderer spriteRenderer;
    Rigidbody2D rb2d;
    bool stopMoving = false;

    public delegate void BlockAction(Block block, Projectile projectile);
    /// <summary>
    /// The projectile argument is null when another effect, such as an explosion, destroys the
    /// block.
    /// </summary>
    public static event BlockAction OnDestroy;

    float angularVelocity;
    Vector3 velocity = Vector3.zero;

    void Awake()
    {
        collider2d = GetComponent<Collider2D>();
        // Disabled so a block cannot be hit before it is on screen; OnBecameVisible turns it back
        // on.
        collider2d.enabled = false;

        spriteRenderer = GetComponent<SpriteRenderer>();
        rb2d = GetComponent<Rigidbody2D>();
    }

    void OnBecameVisible()
    {
        GameController.instance.AddInGameBlock(this);
        collider2d.enabled = true;
    }

    void OnBecameInvisible()
    {
        GameController.instance.RemoveInGameBlock(this);
    }

    void Deactivate()
    {
        // Unpausing first resets gravity to 1 and restores the cached velocity, so a block paused
        // when it leaves play does not come back frozen.
        Pause(false);
        collider2d.enabled = false;
        ClearSpecialEffects();
        gameObject.SetActive(false);
        GameController.instance.RemoveInGameBlock(this);
    }

    public void ProjectileCollision(Projectile projectile)
    {
        ApplyPower();
        Destroy(projectile);
    }

    public void ApplyPower()
    {
        SpecialEffect[] specialEffects = GetComponentsInChildren<SpecialEffect>();
        for (int i = 0; i < specialEffects.Length; i++)
        {
            specialEffects[i].Apply(this);
        }
    }

    public void Destroy(Projectile projectile)
    {
        if (OnDestroy != null)
            OnDestroy(this, projectile);

        ClearSpecialEffects();
        Deactivate();
    }

    void ClearSpecialEffects()
    {
        SpecialEffect[] specialEffects = GetComponentsInChildren<SpecialEffect>();
        for (int i = 0; i < specialEffects.Length; i++)
        {
            specialEffects[i].gameObject.SetActive(false);
            Object.Destroy(specialEffects[i].gameObject, 0.1f);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Void"))
        {
            Deactivate();
        }
    }

    public void Pause(bool pause)
    {
        stopMoving = pause;

        // After the velocities are cached, FixedUpdate keeps gravity, velocity and spin at zero on
        // every physics step until Pause(false).
        if (stopMoving) {
            angularVelocity = rb2d.angularVelocity;
            velocity = rb2d.velocity;
        } else {
            // Gravity is restored to a fixed 1, not to a saved value.
            rb2d.gravityScale = 1;
            rb2d.velocity = velocity;
            rb2d.angularVelocity = angularVelocity;
        }
    }

    void FixedUpdate()
    {
        if (stopMoving)
        {
            rb2d.gravityScale = 0;
            rb2d.velocity = Vector3.zero;
            rb2d.angularVelocity = 0;
        }
    }
}
