/*
 * Walks a first game through numbered steps, each shown from a localized "tutorial_step_N" string,
 * either as an in-game hint or as a popup that stops the game. Popup steps wait for the popup
 * button, which calls Continue. Action steps subscribe to game events (shots, destroyed blocks,
 * score, combos) and advance once a condition is met. Both paths share the step counter and check
 * it, so events arriving at the wrong step do nothing. Outside tutorial mode the object destroys
 * itself when the game starts.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
	public delegate void TutorialAction();
	public static event TutorialAction OnReinitProjectiles;

	[SerializeField] private GameObject tutorialPopup;					//les popup apparaissent entre 2 pas
	[SerializeField] private Text tutorialPopupText;
	[SerializeField] private Text tutorialPopupButtonText;
	[SerializeField] private Text tutorialText;                         //les texts in-game du tuto
	[SerializeField] private AudioClip tutorialSound; 
	[SerializeField] private GameObject projectilesNum; 
	[SerializeField] private GameObject timerText;
	[SerializeField] private GameObject comboPanel; 
	[SerializeField] private List<GameObject> screenIndications; 

	private CanvasGroup canvasGroup;
	/// <summary>
	/// Starts at -2 because the NextStep in StartTutorial brings it to -1, the first popup.
	/// </summary>
	private int step = -2;
	private int numBlocksDestroyed = 0;
	private int numCombos = 0;

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		tutorialPopup.SetActive(false);
		// Hides four screen indications. Step3 later shows the first three and Step6 the fourth,
		// so the list needs at least four entries.
		for (int i = 0; i < 4; i++) {
			screenIndications[i].SetActive(false);
		}
	}

	private void OnEnable()
	{
		GameController.OnGameStart += StartTutorial;
		Block.OnDestroy += OnBlockDestroy;
	}

	private void OnDisable()
	{
		GameController.OnGameStart -= StartTutorial;
		Block.OnDestroy -= OnBlockDestroy;
		// Detaches step handlers that may still be attached if the object is disabled
		// mid-tutorial; removing a handler that isn't attached does nothing in C#.
		Shooter.OnProjectilesNumberChange -= Step2;
		GameController.OnScoreChange -= OnScoreChange;
		ComboManager.OnCombo -= Step9;
	}

	/// <summary>
	/// Undoes the freeze set by ShowPopupCoroutine, then moves on according to the step whose popup
	/// was just closed. Steps not listed here advance through events instead.
	/// </summary>
	public void Continue()
	{
		tutorialText.gameObject.SetActive(true);
		GameController.instance.Timer.Resume();
		GameController.instance.CanSpawnBlocks = true;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		GameController.instance.CanPlay = true;
		tutorialPopup.SetActive(false);

		if (step == -1) {
			Step0();
		}
		else if (step == 0) {
			Step1();
		}
		else if (step == 3) {
			Step4();
		}
		else if (step == 4) {
			Step5();
		}
		else if (step == 6) {
			Step7();
		}
		else if (step == 7) {
			Step8();
		}
		else if (step == 9) {
			Step10();
		}
		else if (step == 11) {
			Step12();
		}
		else if (step == 12) {
			Step13();
		}
		else if (step == 13) {
			End();
		}
	}

	/// <summary>
	/// The in-game text and the popup get the same string; which one is seen depends on whether
	/// ShowPopup follows.
	/// </summary>
	private void NextStep()
	{
		step++;
		SoundManager.instance.PlaySingle(tutorialSound);
		tutorialText.text = Lang.Str("tutorial_step_" + step).ToUpper();
		tutorialPopupText.text = Lang.Str("tutorial_step_" + step).ToUpper();
	}

	private void ShowPopup()
	{
		tutorialText.gameObject.SetActive(false);

		StartCoroutine(ShowPopupCoroutine());
	}

	/// <summary>
	/// The half-second wait lets the hint text vanish before play freezes. The popup button only
	/// appears 1.5 seconds after the popup itself.
	/// </summary>
	private IEnumerator ShowPopupCoroutine()
	{
		yield return new WaitForSeconds(0.5f);

		GameController.instance.Timer.Pause();
		GameController.instance.CanSpawnBlocks = false;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		GameController.instance.CanPlay = false;

		tutorialPopupButtonText.transform.parent.gameObject.SetActive(false);
		tutorialPopup.SetActive(true);
		iTween.PunchScale(tutorialPopup, new Vector3(0.1f, 0.1f, 0.1f), 1);

		yield return new WaitForSeconds(1.5f);

		iTween.PunchScale(tutorialPopupButtonText.transform.parent.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 1);
		tutorialPopupButtonText.transform.parent.gameObject.SetActive(true);
	}

	private void StartTutorial()
	{
		// In a normal game the whole tutorial object is removed at game start.
		if (!GameData.isTutorial) {
			Destroy(gameObject);
		}
		else {
			canvasGroup.alpha = 1;

			projectilesNum.SetActive(false);
			timerText.SetActive(false);
			comboPanel.SetActive(false);
			Analytics.CustomEvent("tutorialStarted", new Dictionary<string, object>());
			NextStep();
			ShowPopup();
		}
	}

	private void Step0()
	{
		NextStep();

		ShowPopup();
	}

	private void Step1()
	{
		NextStep();

		Shooter.OnProjectilesNumberChange += Step2;
	}

	private void Step2(int number)
	{
		// A count below the starting number means the player fired. The step check ignores late
		// events.
		if (number < Constants.PROJECTILES_NUMBER && step == 1) {
			Shooter.OnProjectilesNumberChange -= Step2;

			NextStep();
		}
	}

	private void OnBlockDestroy(Block block, Projectile projectile)
	{
		numBlocksDestroyed++;
		// numBlocksDestroyed counts from the start of the game, so blocks destroyed before step 2
		// also count toward the five. At step 10, only a block carrying a SpecialEffect child
		// advances.
		if (numBlocksDestroyed >= 5 && step == 2) {
			Step3();
		}
		else if (step == 10 && block.GetComponentInChildren<SpecialEffect>()) {
			Step11();
		}
	}

	private void Step3()
	{
		projectilesNum.SetActive(true);
		timerText.SetActive(true);
		iTween.PunchScale(projectilesNum, new Vector3(1.5f, 1.5f, 1.5f), 2);
		iTween.PunchScale(timerText, new Vector3(1.5f, 1.5f, 1.5f), 2);
		NextStep();

		ShowPopup();

		SoundManager.instance.PlaySingle(tutorialSound);
		StartCoroutine(DisplayArrowsCoroutine());
	}

	private IEnumerator DisplayArrowsCoroutine()
	{
		for (int i = 0; i < 3; i++) {
			screenIndications[i].SetActive(true);
			iTween.PunchScale(screenIndications[i], new Vector3(0.3f, 0.3f, 0.3f), 1);
			yield return new WaitForSeconds(0.75f);
		}
	}

	private void Step4()
	{
		NextStep();
	
		ShowPopup();
	}

	private void Step5()
	{
		NextStep();

		if (OnReinitProjectiles != null) {
			OnReinitProjectiles();
		}

		GameController.OnScoreChange += OnScoreChange;
	}

	private void OnScoreChange(int score)
	{
		// Advances once the score passes 20, meaning at 21 or more.
		if (score > 20 && step == 5) {
			GameController.OnScoreChange -= OnScoreChange;
			Step6();
		}
	}

	private void Step6()
	{
		for (int i = 0; i < 3; i++) {
			screenIndications[i].SetActive(false);
		}
		comboPanel.SetActive(true);
		screenIndications[3].SetActive(true);
		iTween.PunchScale(screenIndications[3], new Vector3(0.3f, 0.3f, 0.3f), 1);
		iTween.PunchScale(comboPanel, new Vector3(1.5f, 1.5f, 1.5f), 2);
		ComboManager.instance.NewCombo();

		NextStep();
		ShowPopup();
	}

	private void Step7()
	{
		NextStep();
		ShowPopup();
	}

	private void Step8()
	{
		screenIndications[3].SetActive(false);
		NextStep();
		ComboManager.OnCombo += Step9;
	}

	private void Step9(int points, int comboValue)
	{
		numCombos++;
		// Needs three OnCombo events after step 8. numCombos is never reset, but Step9 is only
		// subscribed from Step8 on.
		if (numCombos >= 3) {
			ComboManager.OnCombo -= Step9;
			NextStep();
			ShowPopup();
		}
	}

	private void Step10()
	{
		NextStep();
		// Spawns a blue special block after 1 second and then every 3 seconds, until CancelInvoke
		// in Step11.
		InvokeRepeating("SpawnSpecialBlock", 1, 3);
	}

	private void SpawnSpecialBlock()
	{
		GameController.instance.SpawnSpecialBlock(BlockType.BLUE);
	}

	private void Step11()
	{
		CancelInvoke();
		NextStep();
		ShowPopup();
	}

	private void Step12()
	{
		NextStep();
		ShowPopup();
	}

	private void Step13()
	{
		tutorialPopupButtonText.text = Lang.Str("play");
		NextStep();
		ShowPopup();
	}

	private void End()
	{
		// Credits are saved before the tutorial flag is cleared and the game restarts as a normal
		// game.
		CreditPower.instance.SaveCredits();
		GameData.isTutorial = false;
		Analytics.CustomEvent("tutorialEnded", new Dictionary<string, object>());
		GameController.instance.RestartGame();
	}
}
