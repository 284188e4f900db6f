// Stand-in for Unity's player loop (Unity engine), stepped by the host one frame at a time on a
// frame clock: pending scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines, then the destroys that are due.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly List<Action> pendingLoads = new List<Action>();

        /// <summary>Called around each OnGUI pass (the IMGUI stand-in records its controls there).</summary>
        public static event Action BeforeGUI, AfterGUI;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            foreach (Action load in pendingLoads.ToList())
            {
                pendingLoads.Remove(load);
                load();
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !IsLive(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.FixedStep();
                foreach (MonoBehaviour mb in Live()) if (mb.started && IsLive(mb)) Call(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && IsLive(mb)) Call(mb, "Update");
            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (inv.repeat >= 0f) inv.time += Math.Max(inv.repeat, FrameTime);
                else invokes.Remove(inv);
                if (!Object.Alive(inv.target)) { invokes.Remove(inv); continue; }
                Call(inv.target, inv.method);
            }
            StepCoroutines(false);
            foreach (MonoBehaviour mb in Live()) if (mb.started && IsLive(mb)) Call(mb, "LateUpdate");
            GUIPass();
            StepCoroutines(true);
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (Object.Alive(d.Key)) d.Key.DestroyNow();
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One OnGUI pass over the live behaviours.</summary>
        public static void GUIPass()
        {
            BeforeGUI?.Invoke();
            // OnGUI runs once per frame here, with no event, whereas Unity calls it several times
            // a frame, at least once for layout and once for repaint, plus once for each input
            // event.
            foreach (MonoBehaviour mb in Live()) if (IsLive(mb)) Call(mb, "OnGUI");
            AfterGUI?.Invoke();
        }

        /// <summary>Ends everything: the objects, the clock and what was waiting (a new start).</summary>
        public static void Reset()
        {
            foreach (GameObject root in GameObject.SceneRoots()) Object.DestroyImmediate(root);
            Placeholders.ForgetPrefabs();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingLoads.Clear();
            Time.Reset();
            SceneManagement.SceneManager.ResetLoaded();
            Application.quitRequested = false;
        }

        /// <summary>The player quits: OnApplicationQuit to the live behaviours, then every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
            foreach (GameObject root in GameObject.SceneRoots()) Object.DestroyImmediate(root);
        }

        static List<MonoBehaviour> Live() { return behaviours.ToList(); }

        static bool IsLive(MonoBehaviour mb) { return mb.live && !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy; }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    if (!c.Waiting(endOfFrame)) c.Step();
                }
            }
        }

        // --- life of components

        /// <summary>Awake (once), then OnEnable when enabled, for a component of an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                if (!behaviours.Contains(mb)) behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // --- messages

        /// <summary>Calls a message method (any access, no parameter) if the behaviour has one.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object result = m.Invoke(mb, null);
                // An IEnumerator returned by any message is started as a coroutine here, Update
                // and LateUpdate included, whereas Unity does this only for Start and some event
                // messages; an Update written as a coroutine does not run as one there.
                if (result is System.Collections.IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>The method of that name taking no parameter, or one the value fits.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            if (messages.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && (found == null || value == null)) found = m;
                    else if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { found = m; break; }
                    else if (ps.Length == 1 && value == null && found == null && !ps[0].ParameterType.IsValueType) found = m;
                }
            }
            messages[key] = found;
            return found;
        }

        // --- invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + Math.Max(time, 0f), repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
        }
    }
}
