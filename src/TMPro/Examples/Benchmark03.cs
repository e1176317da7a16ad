/*
 * On Start, spawns NumberOfNPC yellow "@" labels at the world origin, all at font size 96. They
 * are TextMeshPro components when SpawnType is 0 and legacy TextMesh components using TheFont
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public Font TheFont;
        public int NumberOfNPC = 12;

        void Awake()
        {
        }


        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Any nonzero SpawnType takes the TextMesh branch.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro txt = go.AddComponent<TextMeshPro>();
                    txt.alignment = TextAlignmentOptions.Center;
                    txt.fontSize = 96;
                    txt.text = "@";
                    txt.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh txt = go.AddComponent<TextMesh>();
                    // TextMesh draws through its renderer, so the renderer is given the font's
                    // material; TheFont must be assigned or this line throws.
                    txt.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    txt.font = TheFont;
                    txt.anchor = TextAnchor.MiddleCenter;
                    txt.fontSize = 96;
                    txt.color = new Color32(255, 255, 0, 255);
                    txt.text = "@";
                }
            }
        }
    }
}
