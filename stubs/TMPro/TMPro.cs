// Stand-in for TextMeshPro: the text components and alignment the game uses.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center,
        Left,
        Right
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }
}
