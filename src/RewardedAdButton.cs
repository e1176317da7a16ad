using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Displays an ad with a reward when the button is tapped.
/// </summary>
public class RewardedAdButton : MonoBehaviour
{
    [SerializeField] private AudioClip rewardedSound;
    [SerializeField] private GameObject noThanksBtn;

    /// <summary>
    /// Shows the ad.
    /// </summary>
    public void ShowAd ()
    {
        // Disable the button:
        gameObject.SetActive (false);
        // The decline button is hidden too, so neither choice can be tapped while the ad plays.
        // HandleShowResult shows it again whatever the result.
        noThanksBtn.SetActive(false);

        // Then show the ad:
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show ("rewardedVideo", options);
    }

    /// <summary>
    /// Handle the ad finishing.
    /// </summary>
    void HandleShowResult (ShowResult result)
    {
        noThanksBtn.SetActive(true);
        if (result == ShowResult.Finished) {
            // Reward the player: They watched the whole ad!
            GameController.instance.RewardedAdFinish();
            SoundManager.instance.PlaySingle(rewardedSound);
            // Only a finished ad removes this button, so the reward is paid once. After a skip the
            // button stays inactive.
            Destroy(gameObject);
        } else if (result == ShowResult.Skipped) {
            // Don't reward the player: The skipped the ad!
            Debug.LogWarning ("Video was skipped - Do NOT reward the player");
        } else if (result == ShowResult.Failed) {
            Debug.LogError ("Video failed to show");
            // A failed ad pays no reward and reloads the "Game" scene.
            SceneLoaderHelper.Load(GameController.instance, "Game");
        }
    }
}
