// Stand-in for DOTween's tween control extensions (DG.Tweening.TweenExtensions), written for this project.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }
    }
}
