/*
 * Plays a pooled or one-off particle effect at a position and cleans it up later. The cleanup runs
 * as a coroutine on the given MonoBehaviour, so it stops if that behaviour's object is disabled or
 * destroyed first.
 */
using System.Collections;
using UnityEngine;

public class ParticlesHelper
{
    public static void EmitParticles(MonoBehaviour monoBehaviour, GameObject exp, Vector3 pos, bool destroy = false)
    {
        exp.transform.position = pos;
        exp.SetActive(true);
        ParticleSystem expParticle = exp.GetComponent<ParticleSystem>();
        // Falls back to a child particle system; if neither exists, the next line throws.
        if (expParticle == null) expParticle = exp.GetComponentInChildren<ParticleSystem>();
        // One extra second covers particles still alive after emission ends: a duration of 2 waits
        // 3 seconds.
        float expDuration = expParticle.main.duration + 1;
        monoBehaviour.StartCoroutine(DeactivateCoroutine(exp, expDuration, destroy));
    }

    private static IEnumerator DeactivateCoroutine(GameObject exp, float expDuration, bool destroy)
    {
        yield return new WaitForSeconds(expDuration);
        if (destroy)
            Object.Destroy(exp);
        else
            exp.SetActive(false);
    }
}
