using Cat.UI;
using DG.Tweening;
using Necro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Splash: two splash images faded in and out in turn by the SplashController, while the menu
/// loads behind them.
/// </summary>
internal static class SplashScene
{
    internal static void Build()
    {
        var canvas = Make.Ui("SplashCanvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();

        Image first = Make.Img("SplashLogo1", canvas.transform, Color.clear);
        Image second = Make.Img("SplashLogo2", canvas.transform, Color.clear);

        var controller = Make.Go("SplashController").AddComponent<SplashController>();
        controller.SplashSystemConfig = Make.Struct<SplashSystemConfig>(
            "SplashDatas", new[] { Splash(first), Splash(second) });
    }

    private static SplashData Splash(Graphic image)
    {
        return Make.Struct<SplashData>(
            "InSecs", 0.5f,
            "EaseFcnIn", Ease.InSine,
            "DelayToFadeOut", 1f,
            "OutSecs", 0.5f,
            "EaseFcnOut", Ease.OutSine,
            "Image", image);
    }
}
