/*
 * Shows the points earned by each combo as "Combo +N" on a TextMeshPro label and fires the
 * Animator's "Combo" trigger, listening to ComboManager.OnCombo only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(TextMeshProUGUI))]
public class ComboText : MonoBehaviour
{
	private Animator animator;
	private TextMeshProUGUI text;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		text = GetComponent<TextMeshProUGUI>();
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
		// Only comboPoints is shown; the block count is ignored here.
		text.text = "Combo +" + comboPoints;
		animator.SetTrigger("Combo");
	}
}
