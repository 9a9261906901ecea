// Stand-in for Unity coroutines (Unity engine): Coroutine, yield instructions, AsyncOperation, the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    /// <summary>
    /// Unlike Unity's AsyncOperation, this stub has no isDone, progress or completed event; only
    /// the internal done flag, checked in Ready, ends a coroutine's wait on it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitOn;
        internal float resumeAt;
        internal int lastFrame;
        internal bool finished;
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Normal }
        internal static List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (var c in running.ToArray()) if (c.owner == (object)mb && !c.finished && match(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            running.Remove(c);
            foreach (var w in running.ToArray()) if (w.waitOn == c && !w.finished) Step(w);
        }

        static void Step(Coroutine c)
        {
            while (!c.finished)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Finish(c); Debug.LogException(e, c.owner); return; }
                if (c.finished) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitOn = cur;
                c.lastFrame = Time.frameCount;
                if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            switch (c.waitOn)
            {
                case WaitForFixedUpdate _: return phase == Phase.Fixed && Time.frameCount > c.lastFrame;
                case object _ when phase != Phase.Normal: return false;
                case WaitForSeconds _: return Time.time >= c.resumeAt && Time.frameCount > c.lastFrame;
                case Coroutine other: return other.finished;
                case AsyncOperation op: return op.done && Time.frameCount > c.lastFrame;
                case CustomYieldInstruction y: return Time.frameCount > c.lastFrame && !y.keepWaiting;
                default: return phase == Phase.Normal && Time.frameCount > c.lastFrame;
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (var c in running.ToArray())
                if (!c.finished && Ready(c, phase)) Step(c);
        }
    }
}
