/*
 * Flashes a combo bonus each time ComboManager raises OnCombo, written either as extra blocks or
 * as a time bonus, and fires the Animator's "Combo" trigger.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class ComboBonusText : MonoBehaviour
{
	[SerializeField] private bool isTimeBonus;

	private Text text;
	private Animator animator;

	private void Awake()
	{
		text = GetComponent<Text>();
		animator = GetComponent<Animator>();
	}

	private void OnEnable()
	{
		ComboManager.OnCombo += OnCombo;
	}

	private void OnDisable()
	{
		ComboManager.OnCombo -= OnCombo;
	}

	private void OnCombo(int comboPoints, int numComboBlocks)
	{
		// The time form puts the block count in the minutes, so 3 combo blocks read "+03:00".
		if (isTimeBonus) {
			text.text = "+0" + numComboBlocks + ":00";
		}
		else {
			text.text = "+" + numComboBlocks;
		}
		animator.SetTrigger("Combo");
	}
}
