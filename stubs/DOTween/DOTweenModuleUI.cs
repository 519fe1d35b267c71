// Stand-in for DOTween's UI module shortcuts (DG.Tweening, DOTweenModuleUI), written for this project.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// Covers Image and Text.
        /// </summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, p => target.color = TweenMath.Lerp(from, endValue, p));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a,
                p => target.color = TweenMath.WithAlpha(target.color, TweenMath.Lerp(from, endValue, p)));
        }

        /// <summary>
        /// Adds its change (endValue minus the color at creation) to the color each frame instead of
        /// setting it, so several such tweens on one Graphic blend.
        /// </summary>
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            float applied = 0f;
            return new Tweener(target, duration, () => applied = 0f, p =>
            {
                target.color = TweenMath.Add(target.color, from, endValue, p - applied);
                applied = p;
            });
        }
    }
}
