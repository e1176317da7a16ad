// Stand-in for the Unity engine's platform services: time, screen, input set by the host,
// application, player prefs in a file, resources from the output folder and registered prefabs,
// scene loading, logging, and PostProcessing's GraphicsUtils.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 540 by 960 pixels, unlike Unity, which reports the actual screen size.
        /// </summary>
        public static int width = 540;
        public static int height = 960;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape, UpArrow, DownArrow }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// All three mouse queries always return false, while Unity reports real mouse buttons (and
        /// by default simulates them from touches).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>Host side: a finger touches the screen at a pixel position for the next frame.</summary>
        public static void Tap(Vector2 screenPosition)
        {
            touches.Add(new Touch { fingerId = touches.Count, position = screenPosition, phase = TouchPhase.Began });
        }

        /// <summary>Host side: a key goes down for the next frame and stays held while hold is true.</summary>
        public static void SetKey(KeyCode key, bool hold)
        {
            if (hold && held.Add(key)) down.Add(key);
            if (!hold) held.Remove(key);
        }

        internal static void EndFrame()
        {
            touches.Clear();
            down.Clear();
        }
    }

    public enum SystemLanguage { English, French }

    public static class Application
    {
        static string dataPath;

        /// <summary>A folder on this machine: PERSISTENT_DATA_PATH, else a folder in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arcade-game");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
            }
        }

        public static bool isEditor { get { return false; } }
        public static bool quitRequested;
        public static string lastOpenedURL;

        /// <summary>
        /// Only records and logs the URL; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only sets quitRequested and logs, while Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        /// <summary>
        /// Rewrites the whole file on every call, unlike Unity, which keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Host side: a prefab that Load returns for this path.</summary>
        public static void Register(string path, Object asset) { loaded[path] = asset; }

        public static Object Load(string path)
        {
            Object o;
            if (loaded.TryGetValue(path, out o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".png")) o = new Sprite(Path.GetFileName(path));
            else if (File.Exists(file + ".xml")) o = new TextAsset(File.ReadAllText(file + ".xml"));
            else if (File.Exists(file + ".txt")) o = new TextAsset(File.ReadAllText(file + ".txt"));
            if (o != null) loaded[path] = o;
            return o;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public float progress;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>At the end of the frame the scene's objects are destroyed and the host builds it again.</summary>
            public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.LoadScene(sceneName); }
        }
    }

    namespace PostProcessing
    {
        public static class GraphicsUtils
        {
            public static void Destroy(Object obj) { Object.DestroyImmediate(obj); }
        }
    }
}
