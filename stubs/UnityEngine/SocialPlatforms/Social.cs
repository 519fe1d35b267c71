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
        /// <summary>
        /// For tests only: a leaderboard service the local user is signed in to. It takes each
        /// reported score with its board and answers whether it accepts it. None on every engine
        /// reset.
        /// </summary>
        public static Func<long, string, bool> TestLeaderboard;

        static Social()
        {
            PlayerLoop.Reset += () => TestLeaderboard = null;
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return TestLeaderboard != null; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(authenticated);
            }
        }

        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback(TestLeaderboard != null && TestLeaderboard(score, board));
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: no leaderboard service on this machine");
        }
    }
}
