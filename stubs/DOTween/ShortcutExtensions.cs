// Stand-in for DOTween's Transform and Component shortcuts (DG.Tweening.ShortcutExtensions), written for this project.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, p =>
            {
                Vector3 position = target.position;
                position.y = TweenMath.Lerp(from, endValue, p, snapping);
                target.position = position;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, p =>
            {
                Vector3 position = target.localPosition;
                position.x = TweenMath.Lerp(from, endValue, p, snapping);
                target.localPosition = position;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, p =>
            {
                Vector3 position = target.localPosition;
                position.y = TweenMath.Lerp(from, endValue, p, snapping);
                target.localPosition = position;
            });
        }

        /// <summary>
        /// Kills the tweens whose target is this component, without their OnComplete unless complete
        /// is true; returns how many were killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        /// <summary>
        /// Restarts the live tweens whose target is this component; returns how many restarted.
        /// </summary>
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var restarted = TweenManager.TweensOf(target);
            foreach (Tween tween in restarted)
                tween.Restart(includeDelay);
            return restarted.Count;
        }
    }

    internal static class TweenMath
    {
        internal static float Lerp(float from, float to, float p, bool snapping = false)
        {
            float value = from + (to - from) * p;
            return snapping ? (float)System.Math.Round(value) : value;
        }

        internal static Color Lerp(Color from, Color to, float p)
        {
            return new Color(Lerp(from.r, to.r, p), Lerp(from.g, to.g, p), Lerp(from.b, to.b, p), Lerp(from.a, to.a, p));
        }

        internal static Color Add(Color c, Color from, Color to, float k)
        {
            return new Color(c.r + (to.r - from.r) * k, c.g + (to.g - from.g) * k, c.b + (to.b - from.b) * k, c.a + (to.a - from.a) * k);
        }

        internal static Color WithAlpha(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }
    }
}
