// Stand-in for DOTween's tween types (DG.Tweening: Tween, Tweener, TweenCallback, Ease, LoopType), written for this project.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        Flash,
        OutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// A tween runs from the value its target has when it starts (after its delay) to an end value,
    /// advanced once per frame by the tween manager in DG.Tweening.Core.
    /// </summary>
    public abstract class Tween
    {
        internal readonly object target;
        internal readonly float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;
        internal bool playing = true;
        private bool started;
        // Time in double, with a tolerance, as the engine keeps it: 60 frames make one second.
        private const double Epsilon = 1e-6;
        private double delayElapsed;
        private double elapsed;

        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tween(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object unityTarget && unityTarget == null; }
        }

        /// <summary>
        /// Advances by dt; returns true when the tween finished its last loop during this step.
        /// </summary>
        internal bool Step(float dt)
        {
            double step = dt;
            if (delayElapsed + Epsilon < delay)
            {
                delayElapsed += step;
                if (delayElapsed + Epsilon < delay)
                    return false;
                step = Math.Max(0.0, delayElapsed - delay);
            }
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += step;

            if (duration <= 0f || (loops >= 0 && elapsed + Epsilon >= (double)duration * LoopCount()))
            {
                apply(EndValue());
                return true;
            }
            if (loops < 0 && elapsed >= 2.0 * duration)
                elapsed %= 2.0 * duration;
            int loop = (int)(elapsed / duration);
            apply(ValueAt(loop, (float)(elapsed / duration - loop)));
            return false;
        }

        // loops: -1 is infinite, 0 counts as 1.
        private int LoopCount()
        {
            return loops > 0 ? loops : 1;
        }

        private float ValueAt(int loop, float fraction)
        {
            float position = loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - fraction : fraction;
            return EaseCurve.Evaluate(ease, position);
        }

        private float EndValue()
        {
            return ValueAt(LoopCount() - 1, 1f);
        }

        internal void Restart(bool includeDelay)
        {
            if (started)
                apply(EaseCurve.Evaluate(ease, 0f));
            elapsed = 0.0;
            delayElapsed = includeDelay ? 0.0 : delay;
            playing = true;
        }

        /// <summary>
        /// Jumps to the end of the last loop (infinite loops end where one loop ends).
        /// </summary>
        internal void GoToEnd()
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(EndValue());
        }

        internal void RaiseComplete()
        {
            if (onComplete == null)
                return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: OnComplete callback threw " + e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply)
        {
            DG.Tweening.Core.TweenManager.Add(this);
        }
    }

    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2.0);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1.0) / 2.0);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default:
                    return t;
            }
        }
    }
}
