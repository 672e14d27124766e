// Stand-in for the Unity engine's player loop (not a Unity API): the host program and the tests drive
// the game through StandIn. It keeps the live objects, sends the script messages as Unity orders
// them, runs Invokes, advances simulated time by a fixed step per frame, and boots the
// build scenes and the [RuntimeInitializeOnLoadMethod] methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>The folder Resources.Load reads.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Simulated seconds per frame.</summary>
        public static float FrameSeconds = 1f / 30f;
        /// <summary>Every Debug.LogError and every exception caught from a script message.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static double time, levelLoadTime;
        internal static int frameCount;
        /// <summary>Runs once a frame after LateUpdate (UniRx's end-of-frame step).</summary>
        internal static event Action endOfFrame;

        internal class PendingInvoke { public MonoBehaviour owner; public string method; public double due; }

        /// <summary>
        /// Starts afresh (Reset), registers build scenes 0..sceneCount-1, loads scene 0, then runs the
        /// [RuntimeInitializeOnLoadMethod] static methods declared in the given assemblies.
        /// </summary>
        public static void Boot(int sceneCount, params Assembly[] scriptAssemblies)
        {
            Reset();
            SceneManager.Register(sceneCount);
            SceneManager.LoadNow(0, LoadSceneMode.Single);
            foreach (var asm in scriptAssemblies)
                foreach (var t in asm.GetTypes())
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0 && !t.ContainsGenericParameters)
                            Call(null, m, null);
        }

        /// <summary>
        /// One frame: time advances; scene loads due this frame complete; Start for new behaviours;
        /// Update; navigation agents move; Invokes that are due; LateUpdate; the end-of-frame
        /// step; then the objects destroyed during the frame go.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            time += FrameSeconds;
            SceneManager.ProcessPending();

            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.started && Live(mb)) { mb.started = true; any = true; Send(mb, "Start"); }
            }
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Send(mb, "Update");

            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && !go.IsAsset)
                    foreach (var c in go.components.ToArray())
                        if (c is AI.NavMeshAgent agent && agent.enabled) agent.Tick();

            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > time + 1e-6 || !invokes.Remove(inv)) continue;
                if (!inv.owner.destroyed) Send(inv.owner, inv.method);
            }

            foreach (var mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Send(mb, "LateUpdate");

            endOfFrame?.Invoke();

            FlushDestroyed();
        }

        /// <summary>Steps frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Destroys every object and scene, drops pending work and listeners, time and frame back to 0.</summary>
        public static void Reset()
        {
            for (int guard = 0; guard < 10 && objects.Count > 0; guard++)
                foreach (var go in objects.ToArray())
                    if (go.transform.parentT == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            SceneManager.Clear();
            Resources.Clear();
            Random.rng = new System.Random(0);
            time = levelLoadTime = 0;
            frameCount = 0;
            Errors.Clear();
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationFocus and OnApplicationPause, in Android's order.</summary>
        public static void Pause(bool paused)
        {
            if (paused) Broadcast("OnApplicationFocus", false);
            Broadcast("OnApplicationPause", paused);
            if (!paused) Broadcast("OnApplicationFocus", true);
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, message, args);
        }

        static bool Live(MonoBehaviour mb) => mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy;

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name (public or not) declared on the script's classes.</summary>
        static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && !c.IsGenericMethodDefinition && (m == null || c.GetParameters().Length > m.GetParameters().Length)) m = c;
            return messageCache[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var m = FindMessage(target.GetType(), name);
            if (m != null) Call(target, m, args);
        }

        static void Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            object[] pass = ps.Length == 0 ? null : new object[ps.Length];
            for (int i = 0; pass != null && i < ps.Length; i++)
                pass[i] = args != null && i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
            try { m.Invoke(target, pass); }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (Exception ex) when (ex is ArgumentException || ex is TargetParameterCountException) { LogException(ex); }
        }

        /// <summary>Runs an engine callback into script code; an exception is logged, as Unity does.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }

        /// <summary>Prints an exception the way Unity's console shows it and records it in Errors.</summary>
        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Console.Error.WriteLine(text);
            Errors.Add(text);
        }

        // ---- life cycle ----

        /// <summary>go has just become active in the hierarchy: Awake (first time) and OnEnable down its hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.activeSelf && go.activeInHierarchy) Activate(ch.go);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabledSelf && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnabled = true; Send(mb, "OnEnable"); }
        }

        /// <summary>go has just become inactive in the hierarchy: OnDisable down its hierarchy; its Invokes are dropped.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { Disable(mb); DropInvokes(mb); }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.activeSelf) Deactivate(ch.go);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        static void DropInvokes(MonoBehaviour mb) => invokes.RemoveAll(i => i.owner == mb);

        internal static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy && !go.IsAsset) Deactivate(go);
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Disable(mb); DropInvokes(mb); if (mb.awoken) Send(mb, "OnDestroy"); behaviours.Remove(mb); }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) { DropInvokes(mb); if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy"); behaviours.Remove(mb); }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.go);
        }
    }
}
