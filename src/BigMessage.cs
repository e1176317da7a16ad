using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BigMessage : MonoBehaviour
{
	[SerializeField] private Text text;

	public static BigMessage instance = null;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Each call restarts the 3-second timer, so the latest message stays its full time.
	/// </summary>
	public void Display(string str)
	{
		text.text = str;
		text.gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(DisplayCoroutine());
	}

	private IEnumerator DisplayCoroutine()
	{
		yield return new WaitForSeconds(3);
		text.gameObject.SetActive(false);
	}
}
