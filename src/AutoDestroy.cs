/*
 * Destroys its own game object a set number of seconds after AutoDestruction starts the waiting
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	[SerializeField] float time = 1;

	void AutoDestruction() {
		StartCoroutine (DestroyCoroutine ());
	}

	IEnumerator DestroyCoroutine(){

		yield return new WaitForSeconds (time);

		Destroy (this.gameObject);


	}
}
