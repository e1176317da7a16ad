/*
 * On Awake, fills the attached Text with the Lang translation of langID, uppercased if the flag is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class TranslateText : MonoBehaviour
{
    [SerializeField] private string langID = string.Empty;
    [SerializeField] private bool uppercase;

    private void Awake()
    {
        if (uppercase)
        {
            GetComponent<Text>().text = Lang.Str(langID).ToUpper();
        }
        else
        {
            GetComponent<Text>().text = Lang.Str(langID);
        }
    }
}
