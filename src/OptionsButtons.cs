/*
 * Toggles the sound, music and rain-sound preferences from three buttons and shows each one's
 * state by swapping its icon. Each click flips the stored flag, has SoundManager reapply the
 * volumes, then redraws the icons from the saved flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsButtons : MonoBehaviour
{
	[SerializeField] private Image soundImage;
	[SerializeField] private Image musicImage;
	[SerializeField] private Image rainSoundImage;

	[SerializeField] private Sprite noSoundSprite;
	[SerializeField] private Sprite noMusicSprite;
	[SerializeField] private Sprite noRainSoundSprite;

	private Sprite soundSprite;
	private Sprite musicSprite;
	private Sprite rainSoundSprite;

	private void Awake()
	{
		// The sprites assigned in the scene are kept as the "enabled" icons, so they must be read
		// before UpdateButtons can replace them.
		soundSprite = soundImage.sprite;
		musicSprite = musicImage.sprite;
		rainSoundSprite = rainSoundImage.sprite;

		UpdateButtons();
	}

	public void SoundClicked()
	{
		PlayerPrefsHelper.SaveSoundIsEnabled(!PlayerPrefsHelper.SoundIsEnabled());
		// SoundManager reads the saved flags, so the save must come before this call.
		SoundManager.instance.UpdateAudioSources();
		UpdateButtons();
	}

	public void MusicClicked()
	{
		PlayerPrefsHelper.SaveMusicIsEnabled(!PlayerPrefsHelper.MusicIsEnabled());
		SoundManager.instance.UpdateAudioSources();
		UpdateButtons();
	}

	public void RainSoundClicked()
	{
		PlayerPrefsHelper.SaveRainSoundIsEnabled(!PlayerPrefsHelper.RainSoundIsEnabled());
		SoundManager.instance.UpdateAudioSources();
		UpdateButtons();
	}

	/// <summary>
	/// Icons come from the saved flags rather than from state held here, so they always match what
	/// is stored.
	/// </summary>
	private void UpdateButtons()
	{
		if (PlayerPrefsHelper.SoundIsEnabled()) {
			soundImage.sprite = soundSprite;
		}
		else {
			soundImage.sprite = noSoundSprite;
		}

		if (PlayerPrefsHelper.MusicIsEnabled()) {
			musicImage.sprite = musicSprite;
		}
		else {
			musicImage.sprite = noMusicSprite;
		}

		if (PlayerPrefsHelper.RainSoundIsEnabled()) {
			rainSoundImage.sprite = rainSoundSprite;
		}
		else {
			rainSoundImage.sprite = noRainSoundSprite;
		}
	}
}
