/*
 * Fills one shop panel for a power. While the saved level is zero it shows the unlock condition.
 * Otherwise it shows the level's description, one bar per level and either the next upgrade cost
 * or a max-level marker. SetPower must be called first, since the other methods read the stored
 * power. Buying checks credits, saves the new level, spends the credits, then redraws.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class PowerPanel : MonoBehaviour
{
	[SerializeField] private GameObject activePanel;
	[SerializeField] private GameObject passivePanel;
	[SerializeField] private Image icon;
	[SerializeField] private Text description;
	[SerializeField] private Text level;
	[SerializeField] private TextMeshProUGUI costText;

	[SerializeField] private List<Image> levelRects;
	[SerializeField] private AudioClip upgradeSound;
	[SerializeField] private AudioClip cantBuySound;
	[SerializeField] private GameObject upgradeBtn;
	[SerializeField] private GameObject lvlMaxText;

	private SpecialEffect power;
	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void SetPower(SpecialEffect power)
	{
		this.power = power;
		UpdatePower();
	}

	public void BuyPowerUpgrade()
	{
		int currentLevel = SavePowersHelper.PowerLevel(power.PowerId);
		// UpgradeCosts is indexed by level minus one, so at level 1 entry 0 is the price of level
		// 2. The upgrade button is only shown from level 1 to 3.
		int upgradeCost = power.UpgradeCosts[currentLevel - 1];
		if (SaveHelper.Credits() >= upgradeCost) {
			SavePowersHelper.UpgradePower(power.PowerId);
			SaveHelper.SubstractCredits(upgradeCost);
			UpgradeAnimation();
			UpdatePower();
		}
		else {
			SoundManager.instance.PlaySingle(cantBuySound, 1);
			Camera.main.GetComponent<CameraShakeOneShot>().Shake(0.1f);
		}
	}

	public void UpgradeAnimation()
	{
		SoundManager.instance.PlaySingle(upgradeSound, 1);
		animator.SetTrigger("Upgrade");
	}

	private void UpdatePower()
	{
		int powerLevel = SavePowersHelper.PowerLevel(power.PowerId);
		icon.sprite = power.Icon;
		if (powerLevel > 0) {
			// Keys are built from the id, "_desc_" and the level, so a power "target" at level 2
			// reads "target_desc_2".
			description.text = Lang.Str(power.PowerId + "_desc_" + powerLevel).ToUpper();
			level.text = "LVL " + powerLevel;
			// Every bar is cleared first so a redraw never keeps bars from an earlier power or
			// level. levelRects needs at least as many entries as the level.
			for (int i = 0; i < levelRects.Count; i++) {
				levelRects[i].enabled = false;
			}
			for (int i = 0; i < powerLevel; i++) {
				levelRects[i].enabled = true;
			}
			activePanel.SetActive(true);
			passivePanel.SetActive(false);

			// Level 4 is treated as the maximum, and it hides the cost and button.
			if (powerLevel < 4) {
				costText.text = power.UpgradeCosts[powerLevel - 1] + "\n<sprite=0>";
				upgradeBtn.SetActive(true);
				lvlMaxText.SetActive(false);
			}
			else {
				upgradeBtn.SetActive(false);
				lvlMaxText.SetActive(true);
			}
		}
		else {
			activePanel.SetActive(false);
			passivePanel.SetActive(true);
			passivePanel.GetComponentInChildren<Text>().text = power.Condition();
		}
	}
}
