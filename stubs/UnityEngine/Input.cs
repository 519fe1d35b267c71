// Stand-in for the Unity engine's keyboard Input and KeyCode (UnityEngine), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>Keys held by the host; a press is seen from the next frame on.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        internal static void Hold(KeyCode key)
        {
            held.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in held)
            {
                if (!current.Contains(k))
                {
                    down.Add(k);
                }
            }
            foreach (KeyCode k in current)
            {
                if (!held.Contains(k))
                {
                    up.Add(k);
                }
            }
            current.Clear();
            current.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            current.Clear();
            down.Clear();
            up.Clear();
        }
    }
}
