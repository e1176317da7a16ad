using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The start: builds a scene, then turns typed commands into frames, touches, key presses and
    /// button clicks, and prints what the scene shows.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "Game";
            if (args.Length > 1) Scenes.BenchmarkSpawnType = int.Parse(args[1]);
            Scenes.Load(scene);
            EngineHost.Frame();
            Console.WriteLine("Scene " + scene + " loaded. Commands: wait S, tap X Y, click OBJECT METHOD [ARG], key escape|up|down [S], show, quit");
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try
                {
                    Run(line);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + line + " (" + e.Message + ")");
                }
            }
            return 0;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n && !Application.quitRequested; i++) EngineHost.Frame();
        }

        public static void Run(string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait":
                    Wait(Number(w[1]));
                    break;
                case "tap":
                    Input.Tap(Camera.main.WorldToScreenPoint(new Vector3(Number(w[1]), Number(w[2]), 0)));
                    EngineHost.Frame();
                    break;
                case "click":
                    GameObject target = Find(w[1]);
                    if (target == null)
                    {
                        Console.WriteLine("No active object " + w[1]);
                        return;
                    }
                    target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                    EngineHost.Frame();
                    break;
                case "key":
                    KeyCode key = w[1] == "escape" ? KeyCode.Escape : w[1] == "up" ? KeyCode.UpArrow : w[1] == "down" ? KeyCode.DownArrow : KeyCode.None;
                    if (key == KeyCode.None) throw new FormatException("unknown key");
                    Input.SetKey(key, true);
                    if (w.Length > 2) Wait(Number(w[2]));
                    else EngineHost.Frame();
                    Input.SetKey(key, false);
                    break;
                case "show":
                    foreach (string s in Show()) Console.WriteLine(s);
                    break;
                default:
                    throw new FormatException("unknown command");
            }
        }

        /// <summary>OBJECT or OBJECT#N: the Nth active scene object of that name, from 1.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            return EngineHost.SceneObjects().Where(g => g.name == parts[0] && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        static string Path(GameObject g, Dictionary<GameObject, string> labels)
        {
            string label = labels[g];
            return g.transform.parent == null ? label : Path(g.transform.parent.gameObject, labels) + "/" + label;
        }

        /// <summary>What the scene shows: texts, image sprites, blocks in play, animators, sound and bodies.</summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            var counts = new Dictionary<string, int>();
            var labels = new Dictionary<GameObject, string>();
            var sprites = new List<Tuple<string, Vector3>>();
            List<GameObject> active = EngineHost.SceneObjects().Where(o => o.activeInHierarchy).ToList();
            foreach (GameObject g in active)
            {
                counts[g.name] = counts.TryGetValue(g.name, out int c) ? c + 1 : 1;
                labels[g] = counts[g.name] > 1 ? g.name + "#" + counts[g.name] : g.name;
            }
            foreach (GameObject g in active)
            {
                string path = Path(g, labels);
                foreach (Component comp in g.GetComponents<Component>())
                {
                    string text = comp is Text ? ((Text)comp).text : comp is TMP_Text ? ((TMP_Text)comp).text : comp is TextMesh ? ((TextMesh)comp).text : null;
                    if (text != null) lines.Add(path + ": \"" + text.Replace("\n", "\\n") + "\"");
                    Image image = comp as Image;
                    if (image != null && image.enabled && image.sprite != null) lines.Add(path + ": [" + image.sprite.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("F2") : "")
                        + (((Color32)image.color).ToString() != "#FFFFFFFF" ? " " + (Color32)image.color : "") + "]");
                    Block block = comp as Block;
                    if (block != null)
                    {
                        Transform power = g.transform.Find("Power");
                        SpecialEffect effect = g.GetComponentInChildren<SpecialEffect>();
                        lines.Add("block " + block.BlockType + " at " + g.transform.position + (block.SpriteRenderer.isVisible ? "" : " (off screen)")
                            + (power != null ? " power " + (effect != null ? effect.PowerId : "none") : ""));
                    }
                    SpriteRenderer sprite = comp as SpriteRenderer;
                    if (sprite != null && sprite.enabled && sprite.sprite != null && g.GetComponentInParent<Block>() == null)
                        sprites.Add(Tuple.Create(g.name + ": [" + sprite.sprite.name + "]", g.transform.position));
                    if (comp is ParticleSystem) sprites.Add(Tuple.Create(g.name + ": (particles)", g.transform.position));
                    Animator animator = comp as Animator;
                    if (animator != null && animator.parameters.Count > 0)
                        lines.Add(path + " animator: " + string.Join(", ", animator.parameters.Select(p => p.Key + "=" + p.Value)));
                    AudioSource audio = comp as AudioSource;
                    if (audio != null) lines.Add(path + " volume " + audio.volume.ToString("F2") + " pitch " + audio.pitch.ToString("F2") + (audio.played.Count > 0 ? " last " + audio.played.Last() : ""));
                    CanvasGroup group = comp as CanvasGroup;
                    if (group != null) lines.Add(path + " alpha " + group.alpha);
                    Rigidbody body = comp as Rigidbody;
                    if (body != null) lines.Add(path + " angular velocity " + body.angularVelocity + " max " + body.maxAngularVelocity);
                    Renderer renderer = comp as Renderer;
                    if (renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.floats.Count > 0)
                        lines.Add(path + " material " + renderer.sharedMaterial.name + ": " + string.Join(", ", renderer.sharedMaterial.floats.Select(f => Shader.PropertyName(f.Key) + "=" + f.Value.ToString("F3"))));
                }
            }
            foreach (var group in sprites.GroupBy(p => p.Item1))
                lines.Add(group.Key + (group.Count() == 1 ? " at " + group.First().Item2 : " x" + group.Count()));
            lines.Add("time scale " + Time.timeScale + ", game time " + Time.time.ToString("F1") + " s, camera at " + Camera.main.transform.position);
            return lines;
        }
    }
}
