/*
 * Fires the "ShopClicked" trigger on the collection Animator when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : MonoBehaviour
{
	[SerializeField] private Animator animatorCollection;

	public void PurchaseClick()
	{
		animatorCollection.SetTrigger("ShopClicked");
	}
}
