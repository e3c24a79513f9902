// Stand-in for the Unity engine's player loop: the scene (its root objects), the MonoBehaviour
// life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Invoke, deferred Destroy and scene loading from a scene table that the host registers.
// The host (stubs/Player, or a test) registers the scenes, loads the first one and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_enabledCalled = new HashSet<MonoBehaviour>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<CoroutineState> s_coroutines = new List<CoroutineState>();
        static readonly List<InvokeItem> s_invokes = new List<InvokeItem>();
        static readonly List<Component> s_pendingLifeCycle = new List<Component>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Type> s_typeCache = new Dictionary<string, Type>();
        static int s_suspend;
        static string s_pendingScene;
        static AsyncOperation s_pendingOperation;

        /// <summary>The scene loaded last.</summary>
        public static string CurrentScene { get; private set; }

        /// <summary>Registers a scene: its builder creates the root objects and adds the scripts it holds.</summary>
        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Loads a scene at once (the first scene at start).</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in s_roots.ToArray())
                if (!root.m_dontDestroy) DestroyNow(root);
            CurrentScene = name;
            using (SuspendLifeCycle())
                BuildThenWire(build);
        }

        static List<Component> s_unwired;

        /// <summary>
        /// Builds objects as a scene or a prefab holds them: fields are wired after the builder
        /// has set them, so that only what it left unassigned gets a placeholder.
        /// </summary>
        internal static void BuildThenWire(Action build)
        {
            List<Component> outer = s_unwired;
            s_unwired = new List<Component>();
            try { build(); }
            finally
            {
                List<Component> list = s_unwired;
                s_unwired = outer;
                foreach (Component c in list) Placeholders.Wire(c);
            }
        }

        /// <summary>Wires the component's fields now, or after the scene or prefab being built.</summary>
        internal static void WireOrDefer(Component c)
        {
            if (s_unwired != null) s_unwired.Add(c);
            else Placeholders.Wire(c);
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            s_pendingScene = name;
            s_pendingOperation = op;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            RunDue();

            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!Alive(b) || !b.isActiveAndEnabled || s_started.Contains(b) || !s_awoken.Contains(b)) continue;
                s_started.Add(b);
                Call(b, "Start");
            }
            // No FixedUpdate is called in this loop, unlike Unity, which calls FixedUpdate on a
            // fixed time step between frames.
            foreach (MonoBehaviour b in s_behaviours.ToArray())
                if (Alive(b) && b.isActiveAndEnabled && s_started.Contains(b)) Call(b, "Update");

            StepCoroutines();

            foreach (MonoBehaviour b in s_behaviours.ToArray())
                if (Alive(b) && b.isActiveAndEnabled && s_started.Contains(b)) Call(b, "LateUpdate");

            FlushDestroyed();

            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                AsyncOperation op = s_pendingOperation;
                s_pendingScene = null;
                s_pendingOperation = null;
                LoadScene(scene);
                if (op != null) op.Finish();
            }
        }

        /// <summary>The player quits: every script hears OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Alive(b)) Call(b, "OnApplicationQuit");
        }

        /// <summary>Clears everything: objects, scenes' state, time. For a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear(); s_behaviours.Clear(); s_awoken.Clear(); s_started.Clear(); s_enabledCalled.Clear();
            s_destroyQueue.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_pendingLifeCycle.Clear();
            s_pendingScene = null; s_pendingOperation = null; CurrentScene = null;
            Time.Reset();
        }

        // ---------- scene objects ----------

        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return s_roots.ToArray(); }

        /// <summary>The root objects of the scene, for the host's display.</summary>
        public static IList<GameObject> RootObjects { get { return s_roots.Where(r => !r.m_destroyed).ToList(); } }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            foreach (GameObject r in s_roots.ToArray()) stack.Push(r.transform);
            List<GameObject> result = new List<GameObject>();
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.gameObject.m_destroyed) continue;
                result.Add(t.gameObject);
                for (int i = t.Children.Count - 1; i >= 0; i--) stack.Push(t.Children[i]);
            }
            result.Reverse();
            return result;
        }

        internal static IEnumerable<Component> AllSceneComponents()
        {
            foreach (GameObject g in AllSceneObjects())
                foreach (Component c in g.m_components.ToArray())
                    if (!c.m_destroyed) yield return c;
        }

        public static Type FindType(string name)
        {
            Type t;
            lock (s_typeCache)
            {
                if (s_typeCache.TryGetValue(name, out t)) return t;
                // the scripts loaded beside the engine (a host may load a fresh copy of both)
                foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(EngineHost).Assembly).Assemblies)
                {
                    t = a.GetType(name, false);
                    if (t != null) break;
                }
                s_typeCache[name] = t;
            }
            return t;
        }

        // ---------- life cycle ----------

        internal sealed class Suspension : IDisposable
        {
            public void Dispose()
            {
                if (--s_suspend == 0)
                {
                    Component[] pending = s_pendingLifeCycle.ToArray();
                    s_pendingLifeCycle.Clear();
                    StartLifeCycle(pending);
                }
            }
        }

        internal static IDisposable SuspendLifeCycle() { s_suspend++; return new Suspension(); }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_isAsset) return;
            if (s_suspend > 0) { s_pendingLifeCycle.Add(c); return; }
            StartLifeCycle(new[] { c });
        }

        internal static void StartLifeCycle(IEnumerable<Component> components)
        {
            List<MonoBehaviour> list = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in list) if (!s_behaviours.Contains(b)) s_behaviours.Add(b);
            foreach (MonoBehaviour b in list)
                if (Alive(b) && b.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(MonoBehaviour b)
        {
            if (!s_awoken.Contains(b))
            {
                s_awoken.Add(b);
                Call(b, "Awake");
            }
            if (Alive(b) && b.isActiveAndEnabled && !s_enabledCalled.Contains(b))
            {
                s_enabledCalled.Add(b);
                Call(b, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.m_isAsset) return;
            MonoBehaviour[] list = go.GetComponentsInChildren(typeof(MonoBehaviour), true).Cast<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (!s_behaviours.Contains(b)) continue;
                if (nowActive)
                {
                    if (b.gameObject.activeInHierarchy && s_suspend == 0) Awaken(b);
                }
                else if (s_enabledCalled.Remove(b))
                {
                    Call(b, "OnDisable");
                    StopCoroutines(b, null);
                }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !s_behaviours.Contains(b) || s_suspend > 0) return;
            if (b.isActiveAndEnabled) Awaken(b);
            else if (s_enabledCalled.Remove(b)) Call(b, "OnDisable");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj.m_destroyQueued) return;
            obj.m_destroyQueued = true;
            s_destroyQueue.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] list = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                go.m_destroyed = true;
                Transform p = go.transform.parent;
                if (p != null) p.Children.Remove(go.transform);
                s_roots.Remove(go);
                go.transform.m_destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                DestroyComponent(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (s_enabledCalled.Remove(b)) Call(b, "OnDisable");
                if (s_awoken.Contains(b)) Call(b, "OnDestroy");
                StopCoroutines(b, null);
                CancelInvoke(b, null);
                s_behaviours.Remove(b);
                s_awoken.Remove(b);
                s_started.Remove(b);
            }
            c.m_destroyed = true;
            if (c.gameObject != null) c.gameObject.m_components.Remove(c);
        }

        static bool Alive(Component c) { return !c.m_destroyed && c.gameObject != null && !c.gameObject.m_destroyed; }

        // ---------- calling scripts by method name ----------

        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "|" + name + "|" + argCount;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
            if (found == null && argCount == 1) found = FindMethod(type, name, 0);
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method (Awake, Update, OnClick ...) if the script has one.</summary>
        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            Invoke(b, m, null);
        }

        internal static bool CallMessage(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            Invoke(c, m, args);
            return true;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                IEnumerator e = r as IEnumerator;
                if (e != null && target is MonoBehaviour && m.Name != "GetEnumerator") StartCoroutine((MonoBehaviour)target, e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        // ---------- coroutines ----------

        sealed class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public Coroutine handle;
            public object wait;
            public float waitUntil;
            public int yieldFrame;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine handle = new Coroutine();
            if (routine == null) { handle.done = true; return handle; }
            CoroutineState s = new CoroutineState { owner = owner, routine = routine, handle = handle };
            s.stack.Push(routine);
            handle.routine = routine;
            if (!Advance(s)) s_coroutines.Add(s);
            return handle;
        }

        /// <summary>Runs the routine up to its next wait; true when it has ended.</summary>
        static bool Advance(CoroutineState s)
        {
            while (s.stack.Count > 0)
            {
                if (!Alive(s.owner) || !s.owner.gameObject.activeInHierarchy) { Finish(s); return true; }
                IEnumerator top = s.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(s); return true; }
                if (!more) { s.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { s.stack.Push((IEnumerator)y); continue; }
                s.wait = y;
                s.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) s.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                return false;
            }
            Finish(s);
            return true;
        }

        static void Finish(CoroutineState s)
        {
            s.stack.Clear();
            s.handle.done = true;
        }

        static bool Ready(CoroutineState s)
        {
            object w = s.wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= s.waitUntil;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            // Any other yielded value, WaitForEndOfFrame included, resumes on the next frame here,
            // while Unity resumes WaitForEndOfFrame at the end of the same frame and
            // WaitForFixedUpdate after the next physics step.
            return true;
        }

        static void StepCoroutines()
        {
            foreach (CoroutineState s in s_coroutines.ToArray())
            {
                if (s.handle.done) { s_coroutines.Remove(s); continue; }
                if (Time.frameCount <= s.yieldFrame || !Ready(s)) continue;
                if (Advance(s)) s_coroutines.Remove(s);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (CoroutineState s in s_coroutines.ToArray())
                if (s.owner == owner && (methodName == null || s.routine.GetType().Name.Contains("<" + methodName + ">")))
                {
                    Finish(s);
                    s_coroutines.Remove(s);
                }
        }

        internal static void StopCoroutine(MonoBehaviour owner, object routine)
        {
            foreach (CoroutineState s in s_coroutines.ToArray())
                if (s.owner == owner && (s.routine == routine || s.handle == routine))
                {
                    Finish(s);
                    s_coroutines.Remove(s);
                }
        }

        // ---------- Invoke and timed actions ----------

        sealed class InvokeItem
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public Action action;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_invokes.Add(new InvokeItem { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void Schedule(float delay, Action action)
        {
            s_invokes.Add(new InvokeItem { action = action, due = Time.time + delay, repeat = -1f });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Any(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunDue()
        {
            foreach (InvokeItem i in s_invokes.ToArray())
            {
                if (i.due > Time.time || !s_invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else s_invokes.Remove(i);
                if (i.action != null) { i.action(); continue; }
                if (!Alive(i.owner)) { s_invokes.Remove(i); continue; }
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Invoke(i.owner, m, null);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
        internal IEnumerator routine;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress is a fixed 0.5 until the load finishes here, while Unity reports the actual
        /// loading progress.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0.5f; } }
        internal void Finish() { m_done = true; }
    }

    public static class Time
    {
        static float s_time, s_delta, s_realtime;
        static int s_frames;
        public static float timeScale = 1f;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_delta; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get { return s_frames; } }

        internal static void Advance(float dt)
        {
            s_delta = dt * timeScale;
            unscaledDeltaTime = dt;
            s_time += s_delta;
            // realtimeSinceStartup only grows by the dt passed to Step (without timeScale), not by
            // the wall clock as in Unity, so it matches real time only when the host steps frames
            // at real speed.
            s_realtime += dt;
            s_frames++;
        }

        internal static void Reset() { s_time = s_delta = s_realtime = 0; s_frames = 0; timeScale = 1f; }
    }
}
