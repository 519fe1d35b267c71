using System;
using DG.Tweening;
using UnityEngine;

namespace Cat.UI
{
    /// <summary>
    /// Shows the splash images one after another: each fades in, stays, and fades out with the times
    /// and eases of its SplashData. The callback runs once the last one is gone.
    /// </summary>
    public class SplashSystem
    {
        private readonly SplashSystemConfig config;
        private readonly Action onFinished;

        public SplashSystem(SplashSystemConfig config, Action onFinished)
        {
            this.config = config;
            this.onFinished = onFinished;
        }

        public void Play()
        {
            foreach (SplashData splash in config.SplashDatas)
            {
                Color color = splash.Image.color;
                color.a = 0f;
                splash.Image.color = color;
            }

            PlaySplash(0);
        }

        private void PlaySplash(int index)
        {
            if (index >= config.SplashDatas.Length)
            {
                onFinished();
                return;
            }

            SplashData splash = config.SplashDatas[index];
            splash.Image.DOFade(1f, splash.InSecs).SetEase(splash.EaseFcnIn).OnComplete(() =>
            {
                splash.Image.DOFade(0f, splash.OutSecs).SetDelay(splash.DelayToFadeOut).SetEase(splash.EaseFcnOut).OnComplete(() =>
                {
                    PlaySplash(index + 1);
                });
            });
        }
    }
}
