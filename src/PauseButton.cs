/*
 * Opens the pause panel and freezes the game through Time.timeScale and GameController.CanPlay;
 * Resume undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{
	[SerializeField] private GameObject pauseGamePanel;
	[SerializeField] private AudioClip pauseSound;

	public static PauseButton instance = null;

	private void Awake()
	{
		instance = this;
	}

	public void PauseClicked()
	{
		// Pausing is refused when time is already stopped, when 2 seconds or less remain on the
		// timer, or while blocks can't spawn.
		if (Time.timeScale > 0 && GameController.instance.Timer.TimeLeft > 2 && GameController.instance.CanSpawnBlocks) {
			pauseGamePanel.SetActive(true);
			Time.timeScale = 0;
			GameController.instance.CanPlay = false;

			SoundManager.instance.PlaySingle(pauseSound);
		}
	}

	public void Resume()
	{
		if (Time.timeScale == 0) {
			pauseGamePanel.SetActive(false);
			Time.timeScale = 1;
			GameController.instance.CanPlay = true;
		}
	}
}
