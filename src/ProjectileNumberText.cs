/*
 * Shows how many projectiles the shooter has left. It starts at Constants.PROJECTILES_NUMBER in
 * Awake and then follows Shooter.OnProjectilesNumberChange while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class ProjectileNumberText : MonoBehaviour
{
	private Text text;

	private void Awake()
	{
		text = GetComponent<Text>();
		OnProjectilesNumberChange(Constants.PROJECTILES_NUMBER);
	}

	private void OnEnable()
	{
		Shooter.OnProjectilesNumberChange += OnProjectilesNumberChange;
	}

	private void OnDisable()
	{
		Shooter.OnProjectilesNumberChange -= OnProjectilesNumberChange;
	}

	private void OnProjectilesNumberChange(int number)
	{
		text.text = number.ToString();
	}
}
