// Stand-in for the Unity player loop (engine not available here): the host program drives frames,
// loads scenes it builds in code and sends application messages. Unity messages (Awake, Start,
// Update...) are found by reflection, non-public and inherited ones too, the most-derived first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        public static event Action OnFrame;

        class Invocation { public MonoBehaviour host; public string method; public double due; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Component> loadPending = new List<Component>();
        static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneToLoad;
        static bool loading;

        public static IEnumerable<GameObject> LiveObjects { get { return objects.ToArray(); } }

        public static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Input.BeginFrame();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.awoken && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Send(b, "Update");
            // FixedUpdate runs once per frame, after Update, while timeScale is above zero; Unity
            // runs it on a fixed timestep before Update, which can be zero or several times in one
            // frame.
            if (Time.timeScale > 0)
                foreach (MonoBehaviour b in behaviours)
                    if (Runs(b) && b.started) Send(b, "FixedUpdate");
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.stepFrame != Time.frameCount && !Waiting(c)) Advance(c);
            routines.RemoveAll(c => c.done);
            RunInvokes();
            if (OnFrame != null)
                foreach (Action a in OnFrame.GetInvocationList()) Guard(a);
            foreach (Animator a in animators.ToArray()) a.Tick();
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (sceneToLoad != null) LoadScene();
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--) Frame();
        }

        public static void RegisterSceneLoader(string sceneName, Action build) { loaders[sceneName] = build; }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            if (loaders.TryGetValue(name, out Action build)) build();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded.");
        }

        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            Component[] list = loadPending.ToArray();
            loadPending.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.live && c.gameObject.activeInHierarchy && !c.awoken) Enable(c);
        }

        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList()) { g.live = false; objects.Remove(g); }
        }

        public static void SendApplicationPause(bool paused) { foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationPause", paused); }
        public static void SendApplicationQuit() { foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit"); }

        public static void Reset()
        {
            // The forgotten objects count as destroyed, so no lookup cached in a static finds them.
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component k in g.components) k.destroyed = true; }
            objects.Clear(); routines.Clear(); invokes.Clear(); animators.Clear(); toDestroy.Clear();
            loadPending.Clear(); loaders.Clear();
            OnFrame = null; sceneToLoad = null; loading = false;
            Time.frameCount = 0; Time.now = 0; Time.timeScale = 1;
            Input.EndFrame();
            Resources.cache.Clear();
            Application.dataPath = null; PlayerPrefs.prefs = null; Screen.size = null;
            Debug.unityLogger.logEnabled = true;
        }

        // ---- objects and messages ----

        static List<MonoBehaviour> Behaviours() { return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (GameObject g in Tree(go.transform.GetChild(i).gameObject)) yield return g;
        }

        internal static void Register(GameObject root)
        {
            foreach (GameObject g in Tree(root)) { g.live = true; objects.Add(g); }
            Wake(root);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed) return;
            // Deactivation here only ends the host's coroutines through Sweep; no OnDisable
            // message is sent, though Unity sends one.
            if (!wasActive && go.activeInHierarchy) Wake(go);
            else if (wasActive && !go.activeInHierarchy) Sweep();
        }

        static void Wake(GameObject root)
        {
            foreach (GameObject g in Tree(root).ToList())
                if (g.live && !g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Enable(c);
        }

        // Awake once (deferred to EndLoad while loading), then OnEnable.
        internal static void Enable(Component c)
        {
            if (loading && !c.awoken) { if (!loadPending.Contains(c)) loadPending.Add(c); return; }
            MonoBehaviour b = c as MonoBehaviour;
            if (!c.awoken) { c.awoken = true; if (b != null) Send(b, "Awake"); }
            if (b != null && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static bool Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                Type[] types = args.Select(a => a.GetType()).ToArray();
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                methods[(type, message)] = m;
            }
            if (m == null) return false;
            Guard(() => { if (m.Invoke(target, args) is IEnumerator routine) target.StartCoroutine(routine); });
            return true;
        }

        internal static void SendMessage(GameObject go, string method)
        {
            bool found = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) found |= Send(b, method);
            if (!found) Debug.LogError("AnimationEvent '" + method + "' on '" + go.name + "' has no receiver!");
        }

        // An exception in game code is reported and the frame goes on, as in the player.
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + " " + at);
            }
        }

        internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            // Destruction sends neither OnDisable nor OnDestroy to the removed behaviours, unlike
            // Unity, which calls both.
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            // A Transform passed on its own matches none of the branches, so destroying it does
            // nothing, where Unity logs an error and keeps the Transform.
            if (go != null)
            {
                go.transform.Detach();
                foreach (GameObject g in Tree(go).ToList())
                {
                    g.destroyed = g.transform.destroyed = true;
                    foreach (Component k in g.components) k.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (c != null && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
            else if (c == null) o.destroyed = true;
            Sweep();
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour host, IEnumerator routine)
        {
            var c = new Coroutine(host, routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        // Routines stop with their host's destruction or deactivation.
        static void Sweep()
        {
            foreach (Coroutine c in routines)
                if (c.host.destroyed || !c.host.gameObject.activeInHierarchy) c.done = true;
        }

        static bool Waiting(Coroutine c)
        {
            if (c.wait is WaitForSeconds) return (c.waitLeft -= Time.deltaTime) > 1e-4f;
            Coroutine other = c.wait as Coroutine;
            return other != null && !other.done;
        }

        // Runs the routine to its next yield; a yielded IEnumerator (CustomYieldInstruction too) runs nested.
        static void Advance(Coroutine c)
        {
            c.stepFrame = Time.frameCount;
            bool yielded = false;
            Guard(() =>
            {
                while (!c.done && c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w) c.waitLeft = w.seconds;
                    yielded = true;
                    return;
                }
            });
            if (!yielded) c.done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour host, string method, float time)
        {
            invokes.Add(new Invocation { host = host, method = method, due = Time.now + time });
        }

        internal static void CancelInvokes(MonoBehaviour host, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.host, host) && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || (!i.host.destroyed && Time.now < i.due - 1e-6)) continue;
                invokes.Remove(i);
                if (!i.host.destroyed && !Send(i.host, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.host.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
    }
}
