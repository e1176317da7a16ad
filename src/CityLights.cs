/*
 * Drives the Animator's "Rush" integer from game controller events: 1 on pre-rush, 2 on post-rush,
 * and 3 on end-rush or game over. The rush clip plays when the rush starts.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animator))]
public class CityLights : MonoBehaviour
{
    [SerializeField]
    private AudioClip lightsSound;

    [SerializeField]
    private AudioClip rushSound;

    private Animator animator;
    /// <summary>
    /// True only between pre-rush and post-rush, and it gates the lights clip.
    /// </summary>
    private bool canPlaySound;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        GameController.OnPreRush += OnPreRush;
        GameController.OnRush += OnRush;
        GameController.OnPostRush += OnPostRush;
        GameController.OnEndRush += OnEndRush;
        GameController.OnGameOver += OnGameOver;
    }

    private void OnDisable()
    {
        GameController.OnPreRush -= OnPreRush;
        GameController.OnRush -= OnRush;
        GameController.OnPostRush -= OnPostRush;
        GameController.OnEndRush -= OnEndRush;
        GameController.OnGameOver -= OnGameOver;
    }

    private void OnPreRush()
    {
        canPlaySound = true;

        animator.SetInteger("Rush", 1);
    }

    private void OnPostRush()
    {
        canPlaySound = false;

        animator.SetInteger("Rush", 2);
    }

    private void OnEndRush()
    {
        animator.SetInteger("Rush", 3);
    }

    /// <summary>
    /// Calls outside the pre-rush to post-rush window play nothing, because canPlaySound is false
    /// then.
    /// </summary>
    private void PlayLightsSound()
    {
        if (canPlaySound)
        {
            SoundManager.instance.PlaySingle(lightsSound, 1f);
        }
    }

    private void OnRush()
    {
        SoundManager.instance.PlaySingle(rushSound, 1f);
    }

    private void OnGameOver()
    {
        animator.SetInteger("Rush", 3);
    }
}
