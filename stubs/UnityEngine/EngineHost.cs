// Stand-in for the Unity engine's player loop. The host (examples/Play, tests) builds scenes and
// prefabs, then runs frames: physics steps, Start, Update, coroutines, Invoke, visibility,
// end-of-frame work, delayed destruction and scene loads, with the messages sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<long> contacts = new HashSet<long>();
        static float fixedTime;
        static string pendingScene;
        static AsyncOperation pendingLoad;

        /// <summary>While true, new objects get no messages; EndScene wakes them, as a scene load does.</summary>
        public static bool Loading;
        /// <summary>Builds the named scene again when SceneManager loads it.</summary>
        public static Action<string> SceneBuilder;
        public static int frameCount;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        public static void BeginScene() { Loading = true; }

        public static void EndScene()
        {
            Loading = false;
            foreach (GameObject g in roots.ToList())
            {
                if (g.activeSelf) Activate(g);
            }
        }

        /// <summary>Takes a hierarchy out of the scene: a prefab, which gets no messages.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        /// <summary>Destroys every scene object and forgets all scheduled work.</summary>
        public static void Clear()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            pendingScene = null;
        }

        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots.ToList()) Walk(r, list);
            return list;
        }

        static void Walk(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children) Walk(c.gameObject, list);
        }

        static List<T> Active<T>()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();
        }

        internal static bool InScene(GameObject g) { return !Loading && !g.destroyed && !g.root.asset; }

        internal static void Register(GameObject g) { roots.Add(g); }

        internal static void ParentChanged(GameObject g, bool wasActive)
        {
            if (g.transform.parent == null)
            {
                if (!g.asset && !roots.Contains(g)) roots.Add(g);
            }
            else
            {
                roots.Remove(g);
            }
            ActivationChanged(g, wasActive);
        }

        internal static void ActivationChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive || !InScene(g)) return;
            if (now) Activate(g);
            else Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                if (!g.activeInHierarchy) return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Call(mb, "OnEnable");
            }
            foreach (Transform c in g.transform.children.ToList())
            {
                if (c.gameObject.activeSelf && g.activeInHierarchy) Activate(c.gameObject);
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                StopCoroutines(mb, null);
                CancelInvokes(mb, null);
            }
            foreach (Renderer r in g.GetComponents<Renderer>()) r.visible = false;
            foreach (Transform c in g.transform.children.ToList())
            {
                if (c.gameObject.activeSelf) Deactivate(c.gameObject);
            }
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !InScene(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !b.gameObject.activeInHierarchy || !InScene(b.gameObject)) return;
            Call(mb, b.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- Messages

        static MethodInfo Method(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length >= argCount
                        && x.GetParameters().Skip(argCount).All(p => p.IsOptional));
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a method by name, private ones too; an exception is printed, as the engine logs it.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] full = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object a = i < args.Length ? args[i] : ps[i].DefaultValue;
                if (a != null && !ps[i].ParameterType.IsInstanceOfType(a))
                {
                    a = Convert.ChangeType(a, ps[i].ParameterType, CultureInfo.InvariantCulture);
                }
                full[i] = a;
            }
            try
            {
                return m.Invoke(target, full);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// A missing method is silently ignored here, whereas Unity's SendMessage with its default
        /// RequireReceiver option logs an error.
        /// </summary>
        internal static void SendMessage(Component c, string name, object value)
        {
            if (value != null) Call(c, name, value);
            else Call(c, name);
        }

        static void Broadcast(GameObject g, string name, object arg)
        {
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                if (!g.activeInHierarchy || mb.destroyed) continue;
                if (arg == null) Call(mb, name);
                else Call(mb, name, arg);
            }
        }

        // ---- Cloning

        internal static Object Clone(Object original)
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : (GameObject)original;

            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (InScene(copy) && copy.activeSelf) Activate(copy);
            return comp != null ? map[comp] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasLoading = Loading;
            Loading = true;
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            Loading = wasLoading;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform.SetParent(parent, false);
            }
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                    }
                }
            }
            Behaviour b = from as Behaviour;
            if (b != null && !b.enabled) ((Behaviour)to).enabled = false;
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CloneValue(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(CloneValue(e, map));
                return l;
            }
            // Dictionaries are copied entry by entry here; Unity does not serialize dictionaries,
            // so its clones keep the field's initial value.
            if (v is IDictionary)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CloneValue(e.Value, map);
                return d;
            }
            // Any other object, including an instance of a serializable class, is shared with the
            // clone by reference; Unity gives each clone its own copy of such serialized fields.
            return v;
        }

        // ---- Destruction

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject g = obj as GameObject;
            Component c = obj as Component;
            if (g != null)
            {
                if (InScene(g) && g.activeInHierarchy) Deactivate(g);
                DestroyTree(g);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (c != null && !(c is Transform))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && InScene(c.gameObject))
                {
                    if (mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                    CancelInvokes(mb, null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in g.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !g.root.asset) Call(mb, "OnDestroy");
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                    CancelInvokes(mb, null);
                }
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        // ---- Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            // Only WaitForSeconds, WaitForEndOfFrame and a Coroutine are waited on; anything else,
            // including a nested IEnumerator, which Unity would run as a nested coroutine, just
            // resumes next frame.
            object y = c.routine.Current;
            c.resumeFrame = frameCount + 1;
            c.resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.waitFor = y as Coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && (method == null || c.method == method)) c.done = true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame || (c.waitFor != null && !c.waitFor.done)) continue;
                if (!endOfFrame && (frameCount < c.resumeFrame || Time.time < c.resumeTime)) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (Object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (!invokes.Contains(e) || Time.time < e.time) continue;
                if (e.repeat < 0) invokes.Remove(e);
                else e.time += e.repeat;
                if (e.owner && e.owner.gameObject.activeInHierarchy) Call(e.owner, e.method);
            }
        }

        // ---- The frame

        /// <summary>Runs one frame of 1/60 s (scaled by Time.timeScale).</summary>
        public static void Frame()
        {
            // Every frame advances exactly 1/60 s of unscaled time, whatever the wall clock does;
            // Unity measures the real time between frames. At timeScale 0.5, Time.time grows by
            // 1/120 s per frame.
            frameCount++;
            Time.unscaledDeltaTime = 1f / 60f;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Active<MonoBehaviour>())
                {
                    if (mb.isActiveAndEnabled && mb.started) Call(mb, "FixedUpdate");
                }
                PhysicsStep(Time.fixedDeltaTime);
            }

            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled && mb.started && !mb.destroyed) Call(mb, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            UpdateVisibility();
            RunCoroutines(true);

            foreach (var d in destroyQueue.ToList())
            {
                if (Time.time >= d.Value)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                Clear();
                SceneBuilder(scene);
                pendingLoad.isDone = true;
                pendingLoad.progress = 1;
            }
        }

        internal static AsyncOperation LoadScene(string name)
        {
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        // ---- Physics and visibility

        static void PhysicsStep(float dt)
        {
            // Bodies are moved by plain Euler steps of gravity and accumulated force only; there
            // is no drag and no collision response, so overlapping bodies pass through each other,
            // unlike Unity's 2D physics.
            foreach (Rigidbody2D rb in Active<Rigidbody2D>())
            {
                rb.velocity = rb.velocity + (Physics2D.gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
            }
            // 3D bodies only get torque added to angularVelocity, capped at maxAngularVelocity;
            // nothing moves or rotates them, unlike Unity's physics.
            foreach (Rigidbody rb in Active<Rigidbody>())
            {
                rb.angularVelocity = rb.angularVelocity + rb.torque * dt;
                if (rb.angularVelocity.magnitude > rb.maxAngularVelocity)
                {
                    rb.angularVelocity = rb.angularVelocity / rb.angularVelocity.magnitude * rb.maxAngularVelocity;
                }
                rb.torque = Vector3.zero;
            }

            List<Collider2D> colliders = Active<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !a.Overlaps(b)) continue;
                    long key = Math.Min(a.id, b.id) * 100000000L + Math.Max(a.id, b.id);
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    // Only enter messages are sent, once when a pair starts overlapping; Unity
                    // also sends Stay and Exit messages, which never arrive here.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Broadcast(a.gameObject, "OnTriggerEnter2D", b);
                        Broadcast(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Broadcast(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Broadcast(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void UpdateVisibility()
        {
            // Visibility is judged against Camera.main alone, as an orthographic box widened by
            // the renderer's scale rather than its bounds; Unity counts any camera, including the
            // editor's scene view, that would render it.
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (Renderer r in Active<Renderer>())
            {
                Vector3 p = r.transform.position, s = r.transform.lossyScale, c = cam.transform.position;
                float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
                bool visible = r.enabled && Math.Abs(p.x - c.x) < w + Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) < h + Math.Abs(s.y) / 2;
                if (visible == r.visible) continue;
                r.visible = visible;
                Broadcast(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }
}
