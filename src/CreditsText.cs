/*
 * Keeps a Text showing the player's credit balance, set once in Start and refreshed on each
 * SaveHelper.OnCreditChange while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class CreditsText : MonoBehaviour
{
	private Text text;

	private void Awake()
	{
		text = GetComponent<Text>();
	}

	private void OnEnable()
	{
		SaveHelper.OnCreditChange += OnCreditChange;
	}

	private void OnDisable()
	{
		SaveHelper.OnCreditChange -= OnCreditChange;
	}

	private void Start()
	{
		text.text = SaveHelper.Credits().ToString();
	}

	private void OnCreditChange()
	{
		text.text = SaveHelper.Credits().ToString();
	}
}
