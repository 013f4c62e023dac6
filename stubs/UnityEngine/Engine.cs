// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, simulated time,
// cloning, destruction and scene loading. Its small control surface (Engine.Frame, RunSeconds, PressKey,
// FeedGps, RegisterScene, Reset ...) is for the player and the tests; no script uses it. Not Unity; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, int> buildIndices = new Dictionary<string, int>();
        internal static readonly List<Touch> touches = new List<Touch>();
        /// <summary>What GUI.Label drew in the last frame's OnGUI pass.</summary>
        public static readonly List<string> Labels = new List<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static bool inFrame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        /// <summary>Exceptions thrown by scripts' messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static int FrameCount { get; private set; }
        public static string ActiveScene { get; private set; } = "";

        // ---- control surface ----

        /// <summary>The build index (Build Settings position) is what OnLevelWasLoaded receives.</summary>
        public static void RegisterScene(string name, Action builder, int buildIndex = 0) { sceneBuilders[name] = builder; buildIndices[name] = buildIndex; }

        /// <summary>A finger on the screen until the next frame: Input.touches holds it, tap count 1.</summary>
        public static void Touch(int fingerId, float x, float y, TouchPhase phase = TouchPhase.Began)
        {
            touches.Add(new Touch { fingerId = fingerId, phase = phase, tapCount = 1, position = new Vector2(x, y) });
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        /// <summary>Holds an input axis (e.g. "Mouse X" while the user drags) at a value until set again.</summary>
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void FeedGps(double latitude, double longitude, float accuracy = 5f)
        {
            Input.location.Feed(new LocationInfo
            {
                latitude = (float)latitude, longitude = (float)longitude, horizontalAccuracy = accuracy, verticalAccuracy = accuracy,
                timestamp = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds
            });
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame();
        }

        /// <summary>Runs frames until the condition holds; false when it did not within the simulated seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.time + maxSeconds;
            while (!condition()) { if (Time.time >= end) return false; Frame(); }
            return true;
        }

        /// <summary>Every object of the loaded scenes, inactive ones too, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToList()) foreach (GameObject go in Subtree(root)) yield return go;
        }

        public static GameObject Find(string name) { return AllObjects().FirstOrDefault(go => go.name == name); }

        /// <summary>Clears everything for a fresh start (tests).</summary>
        public static void Reset()
        {
            // What scripts make while being destroyed (a singleton looked up in OnDisable, say) goes too.
            for (int pass = 0; pass < 10 && roots.Count > 0; pass++) foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); sceneBuilders.Clear();
            buildIndices.Clear(); touches.Clear(); Labels.Clear(); Exceptions.Clear(); keysDown.Clear(); keysNext.Clear(); Input.axes.Clear();
            pendingScene = null; ActiveScene = ""; FrameCount = 0;
            Time.time = 0;
            PlayerPrefs.Clear();
            Application.Reset();
            Input.location = new LocationDevice();
        }

        public static void Frame()
        {
            inFrame = true;
            FrameCount++;
            // Time moves by Time.deltaTime at the start of each simulated frame, whatever
            // wall-clock time has passed; in Unity, time follows the real time elapsed between
            // frames.
            Time.time += Time.deltaTime;
            keysDown.Clear();
            foreach (KeyCode k in keysNext) keysDown.Add(k);
            keysNext.Clear();
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
            // Only Start, Update and OnGUI are sent each frame in this stub; Unity also sends
            // FixedUpdate and LateUpdate, which no script receives here.
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");
            ResumeCoroutines(false);
            Labels.Clear();
            // OnGUI is sent once per frame here, while Unity may call it several times per frame,
            // once for each GUI event such as Layout and Repaint.
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "OnGUI");
            ResumeCoroutines(true);
            touches.Clear();
            inFrame = false;
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name; else LoadNow(name);
        }

        private static void LoadNow(string name)
        {
            foreach (GameObject root in roots.ToList()) if (!root.keepOnLoad) DestroyNow(root);
            ActiveScene = name;
            Console.WriteLine("[Scene] loaded " + name);
            if (sceneBuilders.TryGetValue(name, out Action builder)) builder();
            else Console.WriteLine("[Scene] no builder for scene '" + name + "'");
            buildIndices.TryGetValue(name, out int index);
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.isActiveAndEnabled) Send(mb, "OnLevelWasLoaded", index);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name whatever its access; an exception is logged, as Unity does.</summary>
        public static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
        }

        private static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        internal static void Attach(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Send(mb, "OnEnable"); }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            // Coroutines stop here whenever the script is disabled, including through enabled =
            // false on an active object; Unity stops them only when the game object is deactivated
            // or destroyed, and a disabled script's coroutines go on running.
            StopCoroutines(mb, c => true);
            Send(mb, "OnDisable");
        }

        internal static void EnableChanged(MonoBehaviour mb, bool wasActive)
        {
            if (mb.isActiveAndEnabled) Awaken(mb); else if (wasActive) Disable(mb);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList()) foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Applies a change of activation or parent and sends Awake/OnEnable/OnDisable to what it turns on or off.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> tree = Subtree(go).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (MonoBehaviour mb in tree[i].components.OfType<MonoBehaviour>().ToList())
                    if (now) Awaken(mb); else Disable(mb);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
                if (g.activeInHierarchy) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Awaken(mb);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (inFrame) destroyQueue.Add(obj); else DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go).ToList();
                foreach (GameObject g in tree) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) if (g.activeInHierarchy) Disable(mb);
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) KillComponent(c);
                }
            }
            else if (obj is Component c && c.gameObject != null)
            {
                if (c is MonoBehaviour mb) Disable(mb);
                c.gameObject.components.Remove(c);
                KillComponent(c);
            }
            else obj.destroyed = true;
        }

        private static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- cloning (Instantiate) ----

        internal static Object Clone(Object original, bool inactive = false)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (!inactive) Activate(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            if (source.transform is RectTransform) go.AddTransform(new RectTransform());
            go.transform.CopyValues(source.transform);
            go.transform.SetParentRaw(parent);
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what Unity serializes (public and [SerializeField] fields), pointing references inside the clone at the copies.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Namespace != "UnityEngine.UI" && t.Namespace != "UnityEngine") continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // A clone keeps its own fresh event: Unity does not copy listeners added at run time.
                    if (f.FieldType.Namespace == "UnityEngine.Events" || f.FieldType.BaseType?.Namespace == "UnityEngine.Events") continue;
                    // Unity serializes no dictionary: a clone keeps its own (a renderer's blend-shape weights, an animator's values).
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array a && !(value is string))
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other object, such as an instance of a [Serializable] class, is shared by
            // reference between the original and the clone; Unity's Instantiate gives the clone
            // its own serialized copy.
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || (co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                switch (co.waitFor)
                {
                    case WaitForSeconds _: ready = Time.time >= co.resumeAt - 1e-5f; break;
                    case Coroutine inner: ready = inner.done; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    default: ready = FrameCount > co.resumeFrame || endOfFrame; break;
                }
                if (ready) Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        private static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.resumeFrame = FrameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }
    }
}
