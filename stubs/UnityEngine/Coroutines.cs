// Stand-in for the Unity engine's coroutines, yield instructions and Invoke (UnityEngine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int resumeFrame;
        internal double until;
        internal bool done;

        internal void Finish()
        {
            done = true;
            Coroutines.running.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.unscaledTimeAsDouble + seconds;
                }
                if (Time.unscaledTimeAsDouble + Time.Epsilon >= until)
                {
                    until = -1;
                    return false;
                }
                return true;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    /// <summary>Runs the coroutines and Invoke calls of MonoBehaviours, stepped by the frame loop.</summary>
    internal static class Coroutines
    {
        internal sealed class InvokeCall
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner && co.routine == routine)
                {
                    co.Finish();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.Finish();
                }
            }
        }

        /// <summary>Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Finish();
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.Finish();
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = yielded;
                co.resumeFrame = yielded is WaitForEndOfFrame && Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
                if (yielded is WaitForSeconds wait)
                {
                    co.until = Time.timeAsDouble + wait.seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _:
                    return Time.timeAsDouble + Time.Epsilon >= co.until;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        internal static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (Object.IsNull(call.owner))
                {
                    invokes.Remove(call);
                }
                else if (Time.timeAsDouble + Time.Epsilon >= call.due && invokes.Remove(call))
                {
                    var m = Messages.Find(call.owner.GetType(), call.method, null);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                        continue;
                    }
                    try
                    {
                        m.Invoke(call.owner, null);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || (co.waitingFor is WaitForEndOfFrame) != endOfFrame || Time.frameCount < co.resumeFrame)
                {
                    continue;
                }
                if (Object.IsNull(co.owner))
                {
                    co.Finish();
                    continue;
                }
                if (Ready(co))
                {
                    Step(co);
                }
            }
        }

        internal static void Reset()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
