using System;

namespace Com.PridadexGames.Runtime.Unity
{
    public static class Utils
    {
        /// <summary>
        /// The label, then the time as hours:minutes:seconds, e.g. "Time: 01:02:03" for 3723 seconds.
        /// </summary>
        public static string FormatTime(float seconds, string localizedTimerText)
        {
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            return string.Format("{0}: {1:00}:{2:00}:{3:00}", localizedTimerText, (int)time.TotalHours, time.Minutes, time.Seconds);
        }
    }
}
