// Stand-in for the Unity engine's camera, renderers, materials, particles, animator, audio and
// canvas group. Nothing is drawn: these keep the values the scripts set, for display and tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        static Camera cached;

        public static Camera main
        {
            get
            {
                // Unlike Unity, whose Camera.main is the first enabled camera tagged MainCamera,
                // this stub checks only that the camera's GameObject is active and tagged, and
                // does not check whether the Camera component is enabled.
                if (cached && cached.gameObject.activeInHierarchy && cached.CompareTag("MainCamera")) return cached;
                cached = EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return cached;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Only an orthographic camera with no rotation is modelled here. Unity's
        /// ViewportToWorldPoint also handles perspective and rotated cameras. Here v.z is simply
        /// added to the camera's z.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The z of the result is always 0 in this stub, whereas Unity returns the point's
            // distance from the camera in world units.
            return new Vector3(((p.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, 0);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>Host side: makes a shader known to Find.</summary>
        public static void Register(string name) { shaders[name] = new Shader { name = name }; }
        public static Shader Find(string name)
        {
            Shader s;
            return shaders.TryGetValue(name, out s) ? s : null;
        }
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        public static string PropertyName(int id) { return ids.First(p => p.Value == id).Key; }
    }

    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public float GetFloat(int id)
        {
            float v;
            return floats.TryGetValue(id, out v) ? v : 0;
        }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        internal bool visible;
        public bool isVisible { get { return visible; } }
        /// <summary>
        /// Unity's material getter makes and assigns a per-renderer copy of the shared material.
        /// This stub returns and sets sharedMaterial itself, so a change made through material
        /// reaches every renderer sharing it.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public int cleared;
        public void Clear() { cleared++; }
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public string text;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colors, GradientAlphaKey[] alphas) { colorKeys = colors; alphaKeys = alphas; }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool colorOverLifetimeEnabled;
        public Gradient colorOverLifetimeGradient;

        public MainModule main { get { return new MainModule { system = this }; } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { system = this }; } }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.colorOverLifetimeEnabled; } set { system.colorOverLifetimeEnabled = value; } }
            public Gradient color { get { return system.colorOverLifetimeGradient; } set { system.colorOverLifetimeGradient = value; } }
        }
    }

    public sealed class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Host side: does what the animation clips would when a trigger is set.</summary>
        public System.Action<string> onTrigger;

        public void SetTrigger(string name)
        {
            parameters[name] = "triggered";
            if (onTrigger != null) onTrigger(name);
        }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public AudioClip clip;
        public readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip c) { played.Add(c == null ? "none" : c.name); }
        public void Play() { played.Add(clip == null ? "none" : clip.name); }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
