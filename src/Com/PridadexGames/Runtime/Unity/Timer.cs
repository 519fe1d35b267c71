using System;
using System.Collections.Generic;
using MovementEffects;

namespace Com.PridadexGames.Runtime.Unity
{
    public static class Timer
    {
        /// <summary>
        /// Calls onDone once, after the given seconds of game time. The countdown does not depend
        /// on any object staying alive.
        /// </summary>
        public static void Countdown(float seconds, Action onDone)
        {
            Timing.RunCoroutine(WaitAndCall(seconds, onDone));
        }

        private static IEnumerator<float> WaitAndCall(float seconds, Action onDone)
        {
            yield return Timing.WaitForSeconds(seconds);
            onDone();
        }
    }
}
