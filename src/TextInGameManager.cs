using UnityEngine;
using TMPro;

/// <summary>
/// Spawn and keep objects on object pooler.
/// </summary>
[DisallowMultipleComponent]
public class TextInGameManager : MonoBehaviour
{
    public static TextInGameManager instance = null;
    [SerializeField] private GameObject textInGamePrefab;
    private ObjectPooler textPooler;

    /// <summary>
    /// The last Awake to run owns the static instance. The pool exists from Awake on, before
    /// DisplayMessage can be used.
    /// </summary>
    void Awake()
    {
        // Make sure it's a singleton:
        instance = this;
        // We have to disable text prefab, place this script in scene than create the pooler:
        textPooler = new ObjectPooler(textInGamePrefab, 5, true, this.transform);
    }

    /// <summary>
    /// Show message on the screen
    /// </summary>
    /// <param name="message">message.</param>
    /// <param name="position">Position.</param>
    /// <param name="color">Color.</param>
    /// <param name="scale">Scale.</param>
    public void DisplayMessage(string message, Vector3 position, Color32 color, float scale = 1.4f)
    {
        GameObject text = textPooler.PooledObject();
        // Every message, reused or new, ends up under this manager's transform.
        text.transform.SetParent(this.transform);
        text.transform.localScale = new Vector3(scale, scale, scale);
        text.transform.position = position;

        // Update the message text:
        TextMeshProUGUI textMeshPro = text.GetComponent<TextMeshProUGUI>();
        textMeshPro.text = message;
        // The color is set before SetActive, so the fade starts with it. The fade replaces the
        // alpha from the first frame, so a caller's alpha barely shows.
        textMeshPro.color = color;

        // Enable the text GameObject:
        text.SetActive (true);

        // Move up and punch the scale:
        iTween.MoveAdd (text, iTween.Hash ("y", 3f, "time", 2.5f));
        // Both tweens start together: the rise lasts 2.5 s and the punch 1 s.
        iTween.PunchScale (text, iTween.Hash ("amount", new Vector3 (2f, 2f, 0f), "time", 1f));
    }
}
