// The stand-in engine's player loop, driven by the host program or a test: frames stepped with a
// fixed deltaTime, lifecycle messages, coroutines, Destroy at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<MonoBehaviour> deferredAwake;
        static string pendingScene;
        static int assetDepth;

        public static int frameCount { get; private set; }
        /// <summary>Seconds of one frame before timeScale; the host sets it.</summary>
        public static float FrameTime = 1f / 60f;
        public static string ActiveScene { get; private set; } = "";
        public static Action<string> SceneLoaded;

        /// <summary>Registers the builder that creates a scene's objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static bool HasScene(string name) { return scenes.ContainsKey(name); }

        /// <summary>Objects created inside a call of this are prefabs (assets): no messages, found by nobody.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); } finally { assetDepth--; }
        }
        internal static bool BuildingAsset { get { return assetDepth > 0; } }

        /// <summary>Destroys every object, stops every coroutine and resets the clock and inputs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            pendingScene = null; deferredAwake = null; ActiveScene = "";
            frameCount = 0; Time.Reset(); Input.Reset(); Screen.Reset();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
        }
        internal static void Register(GameObject go) { go.live = true; objects.Add(go); }

        // ---- lifecycle ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
            methods[(t, name)] = m;
            return m;
        }
        /// <summary>
        /// Any message whose method returns an IEnumerator is run as a coroutine here, Awake and
        /// Update included, whereas Unity runs only some messages, such as Start, as coroutines.
        /// </summary>
        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            object r = Call(m, mb, null);
            if (r is IEnumerator e) StartCoroutine(mb, e);
        }
        static object Call(MethodInfo m, object target, object arg)
        {
            // An exception thrown inside a message escapes to whoever called Step or the
            // triggering method and cuts that frame short; Unity logs it and goes on calling the
            // other scripts.
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
        }
        /// <summary>Calls a method by name, as SendMessage, Invoke and animation events do.</summary>
        public static object Invoke(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            return m == null ? null : Call(m, mb, arg);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.awoken) return;
            mb.awoken = true;
            Message(mb, "Awake");
        }
        static void Enable(Behaviour b)
        {
            if (b.destroyed || !b.enabledFlag || !b.gameObject.Running) return;
            b.EngineEnable();
            if (b is MonoBehaviour mb) Message(mb, "OnEnable");
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b) || !c.gameObject.live || !c.gameObject.Running) return;
            if (deferredAwake != null && b is MonoBehaviour d) { deferredAwake.Add(d); return; }
            if (b is MonoBehaviour mb) Wake(mb);
            Enable(b);
        }

        internal static void Activated(GameObject go)
        {
            foreach (Transform t in go.transform.Walk(false))
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is Behaviour b)
                    {
                        if (deferredAwake != null && b is MonoBehaviour d && !d.awoken) { if (!deferredAwake.Contains(d)) deferredAwake.Add(d); continue; }
                        if (b is MonoBehaviour mb) Wake(mb);
                        Enable(b);
                    }
        }
        internal static void Deactivated(GameObject go)
        {
            foreach (Transform t in go.transform.Walk(false))
            {
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is Behaviour b && b.enabledFlag && !b.destroyed)
                    {
                        b.EngineDisable();
                        if (b is MonoBehaviour mb && mb.awoken) Message(mb, "OnDisable");
                    }
                coroutines.RemoveAll(co => co.owner.gameObject == t.gameObject);
            }
        }
        internal static void Reparented(GameObject go, bool wasRunning)
        {
            bool now = go.Running;
            if (go.live && wasRunning != now)
            {
                if (now) Activated(go);
                else
                {
                    // Deactivated already ran its walk on the old parent; replay it here on the subtree.
                    bool keep = go.activeSelfFlag; go.activeSelfFlag = true;
                    Transform p = go.transform.parentT; go.transform.parentT = null;
                    Deactivated(go);
                    go.transform.parentT = p; go.activeSelfFlag = keep;
                }
            }
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!b.gameObject.Running) return;
            if (value)
            {
                if (b is MonoBehaviour mb) Wake(mb);
                Enable(b);
            }
            else
            {
                b.EngineDisable();
                if (b is MonoBehaviour mb && mb.awoken) Message(mb, "OnDisable");
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        public static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.Running) Deactivated(go);
                foreach (Transform t in go.transform.Walk(true))
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    coroutines.RemoveAll(co => co.owner.gameObject == t.gameObject);
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                // Destroying a Transform destroys its whole object here; Unity refuses to do so
                // and logs an error telling the caller to destroy the GameObject instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.enabledFlag && c.gameObject.Running)
                {
                    b.EngineDisable();
                    if (b is MonoBehaviour m && m.awoken) Message(m, "OnDisable");
                }
                if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == c);
            }
            else o.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && match(c)) { c.done = true; coroutines.Remove(c); }
        }
        internal static bool HasCoroutine(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            return coroutines.Exists(c => c.owner == owner && !c.done && match(c));
        }
        internal static IEnumerator Delayed(MonoBehaviour mb, string method, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            Invoke(mb, method, null);
            while (repeat >= 0f)
            {
                yield return new WaitForSeconds(repeat);
                Invoke(mb, method, null);
            }
        }

        static bool endOfFrame;
        static void Advance(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator e = c.stack.Peek();
                if (!e.MoveNext()) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other) { c.waiting = () => !other.done; return; }
                if (y is WaitForSeconds w) { float until = Time.time + w.seconds; c.waiting = () => Time.time < until - 1e-5f; return; }
                if (y is WaitForSecondsRealtime r) { float until = Time.realtimeSinceStartup + r.seconds; c.waiting = () => Time.realtimeSinceStartup < until - 1e-5f; return; }
                if (y is WaitForEndOfFrame) { c.waiting = () => !endOfFrame; return; }
                // Any other yielded value, such as null, WaitForFixedUpdate or an AsyncOperation,
                // resumes one frame later here; Unity waits for the next fixed step or for the
                // operation to finish.
                int frame = frameCount;
                c.waiting = () => frameCount == frame;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }
        static void RunCoroutines(bool atEndOfFrame)
        {
            endOfFrame = atEndOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.Running) continue;
                if (c.waiting != null && c.waiting()) continue;
                Advance(c);
            }
            endOfFrame = false;
        }

        // ---- frames ----
        /// <summary>Runs one frame: Start for new behaviours, Update, coroutines, LateUpdate, then the end of frame.</summary>
        public static void Step()
        {
            // FixedUpdate and OnGUI are never called and no physics step runs in this frame,
            // unlike Unity's player loop.
            frameCount++;
            Time.Advance(FrameTime);
            Input.BeginFrame();
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.Running)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabledFlag && mb.awoken) all.Add(mb);
            foreach (MonoBehaviour mb in all)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in all) if (mb.isActiveAndEnabled) Message(mb, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour mb in all) if (mb.isActiveAndEnabled) Message(mb, "LateUpdate");
            RunCoroutines(true);
            EndOfFrame();
            Input.EndFrame();
        }
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }
        /// <summary>Steps frames until the simulated clock has moved by the given seconds.</summary>
        public static void StepSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f) Step();
        }
        /// <summary>Steps frames until the condition holds; false if it still fails after maxFrames.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
            return condition();
        }

        static void EndOfFrame()
        {
            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.time + 1e-5f) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
                pendingDestroy.RemoveAll(p => p.Key.destroyed);
                BuildScene(name);
            }
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered by the host.");
            pendingScene = name;
        }

        /// <summary>Builds a scene now: its objects awake after the builder has set every field, as a loaded scene's do.</summary>
        public static void BuildScene(string name)
        {
            ActiveScene = name;
            List<MonoBehaviour> outer = deferredAwake;
            deferredAwake = new List<MonoBehaviour>();
            scenes[name]();
            List<MonoBehaviour> toWake = deferredAwake;
            deferredAwake = outer;
            foreach (MonoBehaviour mb in toWake)
                if (!mb.destroyed && mb.gameObject.Running && !mb.awoken) { Wake(mb); Enable(mb); }
            SceneLoaded?.Invoke(name);
        }
    }
}
