using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls te score displayed on the canvas
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class ScoreText : MonoBehaviour
{
    // Best score color:
    [SerializeField] private Color32 bestScoreColor;

    private Text text;
    private int bestScore;
    private bool bestScoreBeaten;

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        text = GetComponent<Text>();
        bestScore = SaveHelper.BestScore();
        // The label shows "0000" before the first score event arrives.
        OnScoreChange(0);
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
        string scoreString = score.ToString();
        // Left-pads to four digits, so 7 becomes "0007". A score of four or more digits gives n <=
        // 0 and is shown as is.
        for (int i = 0, n = 4 - scoreString.Length; i < n; i++)
        {
            scoreString = "0" + scoreString;
        }
        text.text = scoreString;
        // This is one-shot and needs a saved best above 50, a higher bar than the ScoreInGame
        // celebration.
        if (!bestScoreBeaten && bestScore > 50 && bestScore < score)
        {
            bestScoreBeaten = true;
            text.color = bestScoreColor;
        }
    }
}
