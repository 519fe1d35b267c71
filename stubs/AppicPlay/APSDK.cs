// Stand-in for the AppicPlay ads SDK (AppicPlay.APSDK), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppicPlay
{
    /// <summary>
    /// Ads are not rebuilt: a reward video is always available and, when shown, reports on a later
    /// frame that it was watched.
    /// </summary>
    public static class APSDK
    {
        private static readonly List<KeyValuePair<int, Action<bool>>> pending = new List<KeyValuePair<int, Action<bool>>>();

        static APSDK()
        {
            PlayerLoop.Update += Update;
            PlayerLoop.Reset += pending.Clear;
        }

        public static bool isRewardVideoADAvaliable()
        {
            return true;
        }

        public static void showRewardVideoAD(Action<bool> onFinished)
        {
            pending.Add(new KeyValuePair<int, Action<bool>>(Time.frameCount, onFinished));
        }

        public static void showSplashAD()
        {
            Debug.Log("APSDK: splash ad");
        }

        private static void Update()
        {
            foreach (var answer in pending.ToArray())
            {
                if (answer.Key >= Time.frameCount)
                    continue;
                pending.Remove(answer);
                if (answer.Value != null)
                    answer.Value(true);
            }
        }
    }
}
