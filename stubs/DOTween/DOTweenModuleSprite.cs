// Stand-in for DOTween's sprite module shortcuts (DG.Tweening, DOTweenModuleSprite), written for this project.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, p => target.color = TweenMath.Lerp(from, endValue, p));
        }
    }
}
