/*
 * Serializable DOTween timing and easing settings for fading one Graphic in, waiting, then fading
 * it out.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cat.UI
{ 
    [Serializable]
    public struct SplashData
    {
        public float InSecs;
        public Ease EaseFcnIn;
        public float DelayToFadeOut;
        public float OutSecs;
        public Ease EaseFcnOut;
        public Graphic Image;
    }
}
