/*
 * Visual child of a pooled projectile: when it first shows on camera it enables the parent
 * Projectile's collider, and on Deactivate it waits deactivateTime, clears every trail, then has
 * the parent Reinit itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class CustomProjectile : MonoBehaviour
{
	[SerializeField] private float deactivateTime;

	private List<TrailRenderer> trails = new List<TrailRenderer>();

	void Awake()
	{
		this.GetComponentsInChildren<TrailRenderer>(trails);
	}

	void OnBecameVisible()
	{
		GetComponentInParent<Projectile>().BecameVisible();
	}

	public void Deactivate()
	{
		StartCoroutine(DeactivateCoroutine());
	}

	IEnumerator DeactivateCoroutine()
	{
		yield return new WaitForSeconds(deactivateTime);

		for (int i = 0; i < trails.Count; i++)
		{
			trails[i].Clear();
		}

		GetComponentInParent<Projectile>().Reinit();
	}
}
