/*
 * Popup offering extra projectiles for watching a rewarded video ad. ShowAd hides both buttons and
 * shows the "rewardedVideo" placement; a finished view updates the text and raises
 * OnRewardedVideoFinished, while a skipped or failed view goes through Close, which re-enables
 * play and calls GameOver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ProjectilesRewardedAdPopup : MonoBehaviour
{
	public delegate void ProjectilesRewardedAdAction();
	public static event ProjectilesRewardedAdAction OnRewardedVideoFinished;

	[SerializeField] private AudioClip popupSound;
	[SerializeField] private AudioClip rewardedSound;
	[SerializeField] private Text text;
	[SerializeField] private GameObject rewardButton;
	[SerializeField] private GameObject closeButton;

	void Start()
	{
		// The localized string gets the reward count as its one argument and is upper-cased.
		text.text = Lang.Str("projectiles_rewarded_ad_text", new List<string>() { Constants.REWARDED_AD_PROJECTILES.ToString() }).ToUpper();
	}

	void OnEnable()
	{
		SoundManager.instance.PlaySingle(popupSound);
	}

	public void Close()
	{
		// Buttons are hidden first so a second tap cannot repeat the action while it is in
		// progress.
		rewardButton.SetActive(false);
		closeButton.SetActive(false);
		GameController.instance.CloseProjectilesRewardedAd(false);
		GameController.instance.CanPlay = true;
		GameController.instance.GameOver();
	}

	public void ShowAd()
	{
		rewardButton.SetActive(false);
		closeButton.SetActive(false);
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			text.text = Lang.Str("you_got_projectiles", new List<string>() { Constants.REWARDED_AD_PROJECTILES.ToString() }).ToUpper();
			rewardButton.SetActive(false);
			closeButton.SetActive(false);

			// Shooter listens to this event and adds the reward to its projectile count.
			if (OnRewardedVideoFinished != null)
			{
				OnRewardedVideoFinished();
			}

			SoundManager.instance.PlaySingle(rewardedSound);
		}
		else if (result == ShowResult.Skipped)
		{
			Debug.LogWarning("Video was skipped - Do NOT reward the player");
			Close();
		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("Video failed to show");
			Close();
		}
	}

}
