// Stand-in for Unity UI: the Text, Image and ScrollRect members the game uses.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform viewport;
        public RectTransform content;
    }
}
