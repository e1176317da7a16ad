using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fades the in-game text out, then hides or destroys it.
/// </summary>
[DisallowMultipleComponent]
public class TextInGame : MonoBehaviour
{
    private TextMeshProUGUI text;
    [SerializeField] private bool destroy = true;

    // The first thing: We need to get our component:
    private void Awake ()
    {
        text = GetComponent<TextMeshProUGUI> ();
    }

    private void OnEnable()
    {
        StartCoroutine(DisappearCoroutine());
    }

    private IEnumerator DisappearCoroutine()
    {
        // Alpha drops by 2 each frame, from 255 down to 3, over 127 frames. Starting odd keeps the
        // byte from reaching 0 and wrapping.
        for (byte i = 255; i > 1; i -= 2)
        {
            yield return 0;
            Color32 color = text.color;
            color.a = i;
            text.color = color;
        }
        yield return new WaitForSeconds (1);
        if(!destroy)
        {
            // The object is only deactivated, so it can be enabled again. OnEnable restarts the
            // fade each time.
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
