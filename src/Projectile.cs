/*
 * Pooled projectile body whose collider stays off until its visual child reports being visible.
 * Hitting a Block hands the collision to that block; entering a trigger tagged Void or
 * OnlyProjectilesVoid turns the collider off and starts the child's delayed deactivation, which
 * ends in Reinit.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public class Projectile : MonoBehaviour
{
	private Collider2D collider2d;
	[SerializeField] private Vector2 impulsion = new Vector2(0f, -1000f);

	public Vector2 Impulsion { get { return impulsion; } }

	void Awake()
	{
		collider2d = GetComponent<Collider2D>();
		collider2d.enabled = false;
	}

	public void BecameVisible()
	{
		collider2d.enabled = true;
	}

	void Deactivate()
	{
		collider2d.enabled = false;

		CustomProjectile customProjectile = GetComponentInChildren<CustomProjectile>();
		customProjectile.Deactivate();
	}

	public void Reinit()
	{
		// Parks the object at a fixed spot, resets its rotation and deactivates it.
		transform.position = new Vector3(0f, -20f, 0f);
		transform.localRotation = Quaternion.identity;
		gameObject.SetActive(false);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		Block block = coll.gameObject.GetComponent<Block>();

		if (block != null)
		{
			block.ProjectileCollision(this);
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Void") || collider.gameObject.CompareTag("OnlyProjectilesVoid"))
		{
			Deactivate();
		}
	}
}
