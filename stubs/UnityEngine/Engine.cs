/*
 * Stand-in for the Unity engine's player loop (it is not Unity's code). The host (example/)
 * registers the scenes it builds, loads one and runs frames; this class keeps the scene, runs
 * Awake, Start, Update, coroutines and Invoke as the engine does, destroys objects at the end of
 * the frame and copies prefabs for Instantiate. Prefabs are objects held outside the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double time;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static double now;
        internal static int frameCount;
        private static int building;

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>The scene's root objects, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes a built object out of the scene: it is then a prefab for Instantiate.</summary>
        public static void MakePrefab(GameObject go) { roots.Remove(go); }

        /// <summary>Input.GetKeyUp of this key is true during the next frame.</summary>
        public static void KeyUp(KeyCode key) { keysUp.Add(key); }

        /// <summary>Forgets the scene, the timers and the cached PlayerPrefs, as a new start does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); keysUp.Clear();
            pendingScene = null; now = 0; frameCount = 0; quitRequested = false;
            Application.targetFrameRate = -1;
            PlayerPrefs.data = null;
        }

        /// <summary>OnApplicationPause(paused) to every active script that has it.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour s in ActiveScripts().ToList()) Message(s, "OnApplicationPause", paused);
        }

        public static void RunFor(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end && !quitRequested) Frame();
        }

        public static void Frame()
        {
            // Each frame advances a fixed 1/targetFrameRate seconds, or 1/60 when no rate is set.
            // Unity instead measures deltaTime from the real length of the last frame, so here a
            // run of many seconds takes no real time.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += Time.deltaTime;
            frameCount++;
            List<MonoBehaviour> scripts = ActiveScripts().ToList();
            foreach (MonoBehaviour s in scripts.Where(s => s.awoken && !s.started && s.enabled))
            {
                s.started = true;
                Message(s, "Start");
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.started))
            {
                if (s.enabled && s.gameObject.activeInHierarchy && !s.destroyed) Message(s, "Update");
            }
            foreach (Invocation inv in invokes.Where(i => i.time <= now + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (inv.target) Message(inv.target, inv.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (frameCount >= c.resumeFrame && now >= c.resumeTime - 1e-6 && (c.waitFor == null || c.waitFor.done)) Step(c);
                if (c.done) coroutines.Remove(c);
            }
            EndOfFrame();
            keysUp.Clear();
        }

        private static void EndOfFrame()
        {
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            pendingDestroy.Clear();
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(go);
            building++;
            try { scenes[name](); } finally { building--; }
            foreach (GameObject go in roots.ToList()) Awaken(go);
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Active objects of the scene, depth first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(Active);
        }

        private static IEnumerable<GameObject> Active(GameObject go)
        {
            if (!go.activeSelf) return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Active(c.gameObject)));
        }

        private static IEnumerable<MonoBehaviour> ActiveScripts()
        {
            return ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>());
        }

        private static bool InScene(GameObject go) { return roots.Contains(go.transform.root.gameObject); }

        /// <summary>Runs Awake once on each script of the active part of go, when go is in the scene.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy || !InScene(go)) return;
            foreach (GameObject o in Active(go).ToList())
            {
                foreach (MonoBehaviour s in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (s.awoken) continue;
                    s.awoken = true;
                    Message(s, "Awake");
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            object current = c.routine.Current;
            c.resumeFrame = frameCount + 1;
            c.resumeTime = current is WaitForSeconds w ? now + w.seconds : 0;
            c.waitFor = current as Coroutine ?? (current is IEnumerator e2 ? c.owner.StartCoroutine(e2) : null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                if (m != null) return m;
            }
            return null;
        }

        private static void Message(MonoBehaviour s, string name, object arg = null)
        {
            MethodInfo m = FindMethod(s.GetType(), name);
            if (m != null) Call(s, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>Calls a script's method; an exception is printed and the frame goes on.</summary>
        internal static void Call(MonoBehaviour s, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(s, args);
                if (result is IEnumerator routine) s.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>
        /// Script exceptions are written to standard output with their stack trace. Unity logs them
        /// as errors in its own log instead.
        /// </summary>
        private static void Report(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        // ---- Instantiate: a live copy of the whole hierarchy ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            }
            finally { building--; }
            Awaken(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            // Only localPosition and sizeDelta are copied onto the new transform. Unity's
            // Instantiate also copies rotation and scale.
            go.transform.localPosition = source.transform.localPosition;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Scripts keep their public fields, engine parts all their state; references into the
        // original hierarchy point at the copy's own parts.
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)target).enabled = b.enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Only public fields of scripts are copied. Unity also copies private fields
                // marked SerializeField and skips public ones marked NonSerialized.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) flags |= BindingFlags.NonPublic;
                foreach (FieldInfo f in t.GetFields(flags)) f.SetValue(target, Remap(f.GetValue(source), map));
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
