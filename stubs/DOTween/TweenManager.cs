// Stand-in for DOTween's internal tween runner (DG.Tweening.Core), written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Holds the live tweens and advances them once per frame on the engine's clock.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            PlayerLoop.Update += Update;
            PlayerLoop.Reset += tweens.Clear;
        }

        internal static void Init()
        {
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        internal static List<Tween> TweensOf(object target)
        {
            return tweens.FindAll(t => t.active && ReferenceEquals(t.target, target));
        }

        internal static void Kill(Tween tween, bool complete)
        {
            if (!tween.active)
                return;
            tween.active = false;
            tweens.Remove(tween);
            if (complete)
            {
                tween.GoToEnd();
                tween.RaiseComplete();
            }
        }

        private static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                    continue;
                if (tween.TargetDestroyed)
                {
                    tween.active = false;
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.playing)
                    continue;
                if (tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    tween.active = false;
                    tweens.Remove(tween);
                    tween.RaiseComplete();
                }
            }
        }
    }
}
