// Stand-in for DOTween's static entry class (DG.Tweening.DOTween), written for this project.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static void Init()
        {
            TweenManager.Init();
        }

        /// <summary>
        /// Kills every tween of the target; returns how many were killed.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            var killed = TweenManager.TweensOf(target);
            foreach (Tween tween in killed)
                TweenManager.Kill(tween, complete);
            return killed.Count;
        }
    }
}
