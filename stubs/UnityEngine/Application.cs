// Stand-in for the Unity engine's Application and Debug (UnityEngine), written for this project.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>The folder named by GAME_DATA_DIR, else "data" beside the program; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(AppContext.BaseDirectory, "data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    /// <summary>Prints "[Log] text", "[Warning] text", "[Error] text" and raises Host.Logged.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log("[Log] " + (message ?? "Null"));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Host.Log("[Warning] " + (message ?? "Null"));
        }

        public static void LogError(object message)
        {
            Host.Log("[Error] " + (message ?? "Null"));
        }

        internal static void LogException(Exception exception)
        {
            LogError(exception);
        }

        /// <summary>Pauses the editor; a player build goes on.</summary>
        public static void Break()
        {
        }
    }
}
