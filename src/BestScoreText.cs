/*
 * Shows the saved best score, after the localized "best_score" label and upper-cased, on the Text
 * component. It is set in Awake and refreshed on each SaveHelper.OnBestScoreChange while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class BestScoreText : MonoBehaviour
{
	private Text text;

	private void Awake()
	{
		UpdateBestScore();
	}

	private void OnEnable()
	{
		SaveHelper.OnBestScoreChange += OnBestScoreChange;
	}

	private void OnDisable()
	{
		SaveHelper.OnBestScoreChange -= OnBestScoreChange;
	}

	private void OnBestScoreChange()
	{
		UpdateBestScore();
	}

	private void UpdateBestScore()
	{
		GetComponent<Text>().text = (Lang.Str("best_score") + " " + SaveHelper.BestScore().ToString()).ToUpper();
	}
}
