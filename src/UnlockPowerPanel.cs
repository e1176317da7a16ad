using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls new power unlocked panel.
/// </summary>
[DisallowMultipleComponent]
public class UnlockPowerPanel : MonoBehaviour
{

    //  The current instance.
    public static UnlockPowerPanel instance = null;

    [SerializeField] private GameObject popup;
    [SerializeField] private Image popupIcon;
    [SerializeField] private AudioClip popupSound;

    // Start is called before the first frame update
    private void Start()
    {
        // instance is only set in Start, so it is null for callers before this Start has run.
        instance = this;
    }

    /// <summary>
    /// Shows the popup message.
    /// </summary>
    /// <param name="icon">Icon of the unlocked power.</param>
    public void ShowPopup (Sprite icon)
    {
        // The icon is assigned before activation, so the popup never shows the previous icon.
        popupIcon.sprite = icon;
        popup.SetActive(true);
        SoundManager.instance.PlaySingle(popupSound);
        StartCoroutine(DeactivatePopupCoroutine());
    }

    private IEnumerator DeactivatePopupCoroutine()
    {
        yield return new WaitForSeconds(3f);
        popup.SetActive(false);
    }
}
