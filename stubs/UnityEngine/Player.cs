// Stand-in for the Unity player loop (Unity engine): the world of objects, lifecycle messages, frames, and the Player hook.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        /// <summary>
        /// The load type is ignored: RunInitializeOnLoadMethods invokes every marked parameterless
        /// static method in one pass, whenever it is called. Unity runs each method at the point
        /// its load type names.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
    public enum RuntimeInitializeLoadType { BeforeSceneLoad = 1 }

    // Stand-in hook: the Unity player's part (the start and tests drive the world through it).
    public static class Player
    {
        public static void Reset(string persistentDataPath)
        {
            Quit();
            World.Clear();
            Resources.registry.Clear();
            Time.Reset();
            Application.SetDataPath(persistentDataPath);
            PlayerPrefs.Load();
        }

        public static void RunInitializeOnLoadMethods(params Assembly[] assemblies)
        {
            var methods = assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0)
                .ToList();
            foreach (var m in methods)
            {
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        public static void Frame()
        {
            Time.BeginFrame();
            World.RunPosted();
            foreach (var b in World.behaviours.ToArray())
                if (b.enabledState && !b.started && !b.destroyed) { b.started = true; Lifecycle.Call(b, "Start", null, false, true); }
            // No FixedUpdate message is ever sent here. Only the fixed-phase coroutines resume,
            // once per Frame, whereas Unity calls FixedUpdate on its own fixed timestep, which can
            // be zero or several times a frame.
            Coroutines.Resume(Coroutines.Phase.Fixed);
            World.Send("Update");
            Coroutines.Resume(Coroutines.Phase.Normal);
            World.Send("LateUpdate");
            World.ProcessDestroyQueue();
        }

        public static bool RunUntil(Func<bool> done, double timeoutSeconds)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                if (done()) return true;
                if (sw.Elapsed.TotalSeconds >= timeoutSeconds) return false;
                var start = sw.Elapsed.TotalMilliseconds;
                Frame();
                if (done()) return true;
                var rest = 1000.0 / 60 - (sw.Elapsed.TotalMilliseconds - start);
                if (rest > 0) Thread.Sleep(TimeSpan.FromMilliseconds(rest));
            }
        }

        public static void Run(CancellationToken stop)
        {
            while (!stop.IsCancellationRequested)
            {
                var t0 = Environment.TickCount64;
                Frame();
                var rest = 16 - (int)(Environment.TickCount64 - t0);
                if (rest > 0) stop.WaitHandle.WaitOne(rest);
            }
        }

        public static void Quit()
        {
            foreach (var go in World.gameObjects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.Call(mb, "OnApplicationQuit");
            foreach (var go in World.gameObjects.Where(g => g.transform.parentTransform == null).ToArray()) World.DestroyNow(go);
            World.Clear();
        }
    }

    internal static class World
    {
        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        [ThreadStatic] internal static GameObject constructingOwner;

        internal static void Clear()
        {
            foreach (var g in gameObjects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            gameObjects = new List<GameObject>();
            behaviours = new List<Behaviour>();
            destroyQueue = new List<(Object, float)>();
            Coroutines.running = new List<Coroutine>();
            posted = new ConcurrentQueue<Action>();
        }

        internal static void Register(GameObject go) => gameObjects.Add(go);
        internal static object Construct(Type type, GameObject owner)
        {
            var prev = constructingOwner;
            constructingOwner = owner;
            try { return Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            finally { constructingOwner = prev; }
        }
        // Work handed from any thread to the frame thread; it runs at the start of the next Frame().
        internal static void Post(Action a) => posted.Enqueue(a);
        internal static void RunPosted()
        {
            var q = posted;
            for (int n = q.Count; n > 0 && q.TryDequeue(out var a); n--)
                try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Send(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.enabledState && b.started && !b.destroyed) Lifecycle.Call(b, message, null, false);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void ProcessDestroyQueue()
        {
            var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
            if (due.Count == 0) return;
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var all = go.Descendants(true).ToList();
                    foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is Behaviour b) Lifecycle.Deactivate(b, true);
                    foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) { b.awoken = false; Lifecycle.Call(b, "OnDestroy", null, false); }
                    go.transform.parentTransform?.children.Remove(go.transform);
                    go.transform.parentTransform = null;
                    foreach (var g in all)
                    {
                        foreach (var c in g.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
                        g.destroyed = true;
                        gameObjects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component comp:
                    if (comp is Behaviour beh)
                    {
                        Lifecycle.Deactivate(beh, true);
                        if (beh.awoken) { beh.awoken = false; Lifecycle.Call(beh, "OnDestroy", null, false); }
                        behaviours.Remove(beh);
                    }
                    comp.gameObject?.components.Remove(comp);
                    comp.destroyed = true;
                    break;
                case ScriptableObject so:
                    Lifecycle.Call(so, "OnDisable", null, false);
                    Lifecycle.Call(so, "OnDestroy", null, false);
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name + (withArg ? "/1" : "")), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0));
                cache[(type, name + (withArg ? "/1" : ""))] = m;
                return m;
            }
        }

        internal static void Call(Object target, string name) => Call(target, name, null, false);

        internal static object Call(Object target, string name, object arg, bool argOptional, bool coroutineAllowed = false)
        {
            var m = arg != null ? Find(target.GetType(), name, true) : null;
            object[] args = null;
            if (m != null) args = new[] { arg };
            else
            {
                m = Find(target.GetType(), name, false);
                if (m == null && arg == null && argOptional) { m = Find(target.GetType(), name, true); if (m != null) args = new object[] { null }; }
            }
            if (m == null) return null;
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, target); return null; }
            if (coroutineAllowed && result is IEnumerator routine && target is MonoBehaviour mb) Coroutines.Start(mb, routine, name);
            return result;
        }

        internal static void Activate(Behaviour b)
        {
            if (b.destroyed) return;
            if (!World.behaviours.Contains(b)) World.behaviours.Add(b);
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabledFlag && !b.enabledState) { b.enabledState = true; Call(b, "OnEnable"); }
        }

        internal static void Deactivate(Behaviour b, bool stopCoroutines)
        {
            if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
            if (stopCoroutines && b is MonoBehaviour mb) Coroutines.Stop(mb, c => true);
        }

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active) { if (go.activeInHierarchy) Activate(b); }
                else Deactivate(b, true);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.gameObject.destroyed && go.activeInHierarchy == active) Propagate(child.gameObject, active);
        }
    }
}
