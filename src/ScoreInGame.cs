using UnityEngine;

/// <summary>
/// Controls te score displayed on the canvas
/// </summary>
[DisallowMultipleComponent]
public class ScoreInGame : MonoBehaviour
{
    [SerializeField] private GameObject bestScoreText;
    [SerializeField] private AudioClip bestScoreSound;
    [SerializeField] private GameObject bestScoreParticles;
    private int bestScore;
    private bool bestScoreBeaten;

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        // This is read once, so the comparison is against the best from before this run, even if
        // the saved best changes during play.
        bestScore = SaveHelper.BestScore();
        bestScoreText.SetActive(false);
    }

    // Events subscription
    private void OnEnable()
    {
        GameController.OnScoreChange += OnScoreChange;
    }

    // Events unsubscription
    private void OnDisable()
    {
        GameController.OnScoreChange -= OnScoreChange;
    }

    private void OnScoreChange (int score)
    {
        // This fires at most once per instance. If the saved best is 0 there is no celebration,
        // and the flag stops repeats as the score keeps climbing.
        if (!bestScoreBeaten && bestScore > 0 && bestScore < score)
        {
            bestScoreBeaten = true;
            var particles = Instantiate(bestScoreParticles);
            ParticlesHelper.EmitParticles(this, particles, this.transform.position, true);
            SoundManager.instance.PlaySingle(bestScoreSound);

            // Activate best score text:
            bestScoreText.SetActive(true);
        }
    }
}
