// Stand-in for More Effective Coroutines (MovementEffects.Timing, MEC Free with tags), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public enum Segment
    {
        Update,
        LateUpdate,
        SlowUpdate
    }

    /// <summary>
    /// Runs IEnumerator&lt;float&gt; coroutines that belong to no object, so they outlive whoever
    /// started them. A coroutine yields the time, on its segment's clock, at which it resumes.
    /// </summary>
    public static class Timing
    {
        /// <summary>
        /// Yielded to resume on the next frame.
        /// </summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        private sealed class Routine
        {
            internal IEnumerator<float> iterator;
            internal Segment segment;
            internal string tag;
            internal float resumeAt;
            internal int lastFrame;
            internal bool killed;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        // Update and LateUpdate follow scaled time; SlowUpdate follows Time.realtimeSinceStartup.
        private static double scaledTime;
        private static double? currentTime;

        // Yielded times are floats: a wait is over when the clock is within this of it.
        private const double Tolerance = 1e-4;

        static Timing()
        {
            PlayerLoop.Update += Update;
            PlayerLoop.Reset += () =>
            {
                routines.Clear();
                scaledTime = 0.0;
                currentTime = null;
            };
        }

        /// <summary>
        /// The time to yield to resume after waitTime seconds on the running coroutine's clock.
        /// </summary>
        public static float WaitForSeconds(float waitTime)
        {
            return (float)((currentTime ?? scaledTime) + waitTime);
        }

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update, null);
        }

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, Segment timing)
        {
            return RunCoroutine(coroutine, timing, null);
        }

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            return RunCoroutine(coroutine, Segment.Update, tag);
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield, then from the frame loop.
        /// </summary>
        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, Segment timing, string tag)
        {
            var routine = new Routine { iterator = coroutine, segment = timing, tag = tag };
            routines.Add(routine);
            Advance(routine);
            return coroutine;
        }

        /// <summary>
        /// Stops every coroutine run with this tag; returns how many were stopped.
        /// </summary>
        public static int KillCoroutines(string tag)
        {
            int count = 0;
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.tag == tag && !routine.killed)
                {
                    routine.killed = true;
                    routines.Remove(routine);
                    count++;
                }
            }
            return count;
        }

        private static double Clock(Segment segment)
        {
            return segment == Segment.SlowUpdate ? Time.realtimeSinceStartup : scaledTime;
        }

        private static void Advance(Routine routine)
        {
            double? outer = currentTime;
            currentTime = Clock(routine.segment);
            routine.lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = routine.iterator.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError("MEC: coroutine threw " + e);
                more = false;
            }
            finally
            {
                currentTime = outer;
            }
            if (more && !routine.killed)
            {
                routine.resumeAt = routine.iterator.Current;
            }
            else
            {
                routine.killed = true;
                routines.Remove(routine);
            }
        }

        private static void Update()
        {
            scaledTime += Time.deltaTime;
            RunSegment(Segment.Update);
            RunSegment(Segment.LateUpdate);
            RunSegment(Segment.SlowUpdate);
        }

        private static void RunSegment(Segment segment)
        {
            double now = Clock(segment);
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.segment != segment || routine.killed || routine.lastFrame == Time.frameCount)
                    continue;
                if (routine.resumeAt > now + Tolerance)
                    continue;
                Advance(routine);
            }
        }
    }
}
