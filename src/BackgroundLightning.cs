/*
 * Triggers the Animator's "Lightning" at random 0.7 to 10 second intervals through a
 * self-restarting coroutine. When the timer reports five seconds or less during play, it stops
 * flashing and sets "LastSeconds". On game over, flashing resumes only if that switch happened.
 */
using System.Collections;
using UnityEngine;

public class BackgroundLightning : MonoBehaviour
{
    private Animator animator;
    private bool redSky;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        StartCoroutine(LightningCoroutine());
    }

    private void OnEnable()
    {
        Timer.OnTime += OnTime;
        GameController.OnGameOver += OnGameOver;
    }

    private void OnDisable()
    {
        Timer.OnTime -= OnTime;
        GameController.OnGameOver -= OnGameOver;
    }

    private IEnumerator LightningCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(0.7f, 10f));

        animator.SetTrigger("Lightning");

        // Each wait ends by starting a fresh coroutine, so flashes repeat until StopAllCoroutines
        // is called.
        StartCoroutine(LightningCoroutine());
    }

    private void OnTime(float timeLeft)
    {
        if (timeLeft <= 5f && GameController.instance.CanPlay)
        {
            StopAllCoroutines();

            animator.SetTrigger("LastSeconds");

            redSky = true;

            Timer.OnTime -= OnTime;
        }
    }

    private void OnGameOver()
    {
        if (redSky)
        {
            animator.SetTrigger("LastSeconds");

            StartCoroutine(LightningCoroutine());
        }
    }
}
