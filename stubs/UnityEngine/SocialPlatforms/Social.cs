// Stand-in for the Unity engine's Social API (UnityEngine.Social), written for this project.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// This machine has no game service account: sign-in answers false and scores are not posted.
    /// </summary>
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }

        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback(false);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: no leaderboard service on this machine");
        }
    }
}
