/*
 * Switches between the tabbed pages of a collection screen. Tabs and viewports are parallel lists
 * matched by index, and the selected page's viewport and its "Content" child become the
 * ScrollRect's targets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CollectionPaginator : MonoBehaviour
{
	[SerializeField] private AudioClip flipPageSound;
	[SerializeField] private ScrollRect scrollRect;
	[SerializeField] private List<RectTransform> viewports;
	[SerializeField] private List<GameObject> tabs;

	/// <summary>
	/// -1 means no page has been chosen yet, so the SetPage(0) call from Start always gets past the
	/// early return.
	/// </summary>
	private int currentPage = -1;

	private void Start()
	{
		SetPage(0);
	}

	public void SetPage(int index)
	{
		if (currentPage == index) {
			return;
		}
		// The flip sound is skipped for that first selection from Start.
		if (currentPage > -1) {
			SoundManager.instance.PlaySingle(flipPageSound, 1);
		}
		currentPage = index;

		for (int i = 0; i < tabs.Count; i++) {
			if (i != index) {
				tabs[i].transform.Find("BottomLine").gameObject.SetActive(true);
				viewports[i].gameObject.SetActive(false);
			}
			else {
				tabs[i].transform.Find("BottomLine").gameObject.SetActive(false);
				viewports[i].gameObject.SetActive(true);
				scrollRect.viewport = viewports[i];
				scrollRect.content = viewports[i].Find("Content").GetComponent<RectTransform>();
			}
		}
	}
}
