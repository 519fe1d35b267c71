// Stand-in for InControl's PlayerActionSet (InControl), written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// A set of actions bound to keyboard keys. While not Enabled its actions report nothing.
    /// </summary>
    public class PlayerActionSet
    {
        // Sets with keys held at ClearInputState; swept each frame until those keys are released.
        private static readonly List<PlayerActionSet> clearedSets = new List<PlayerActionSet>();

        // Keys that count as not pressed until they are released, with the frame they were cleared in.
        private readonly Dictionary<KeyCode, int> clearedKeys = new Dictionary<KeyCode, int>();

        static PlayerActionSet()
        {
            PlayerLoop.Update += SweepClearedKeys;
            PlayerLoop.Reset += () =>
            {
                foreach (PlayerActionSet set in clearedSets)
                    set.clearedKeys.Clear();
                clearedSets.Clear();
            };
        }

        public bool Enabled { get; set; } = true;

        protected PlayerAction CreatePlayerAction(string name)
        {
            return new PlayerAction(this);
        }

        /// <summary>
        /// Keys held now count as not pressed until they are released.
        /// </summary>
        public void ClearInputState()
        {
            foreach (Key key in System.Enum.GetValues(typeof(Key)))
            {
                KeyCode keyCode = PlayerAction.ToKeyCode(key);
                if (Input.GetKey(keyCode))
                    clearedKeys[keyCode] = Time.frameCount;
            }
            if (clearedKeys.Count > 0 && !clearedSets.Contains(this))
                clearedSets.Add(this);
        }

        /// <summary>
        /// False for a cleared key, until it is released; a new press after that counts again.
        /// </summary>
        internal bool Counts(KeyCode keyCode)
        {
            int clearedFrame;
            if (!clearedKeys.TryGetValue(keyCode, out clearedFrame))
                return true;
            if (Input.GetKeyDown(keyCode) && Time.frameCount > clearedFrame)
            {
                clearedKeys.Remove(keyCode);
                return true;
            }
            return false;
        }

        // A cleared key is forgotten once it has been up for a whole frame, so its release is not
        // reported either.
        private static void SweepClearedKeys()
        {
            foreach (PlayerActionSet set in clearedSets.ToArray())
            {
                foreach (KeyCode keyCode in new List<KeyCode>(set.clearedKeys.Keys))
                {
                    if (!Input.GetKey(keyCode) && !Input.GetKeyUp(keyCode))
                        set.clearedKeys.Remove(keyCode);
                }
                if (set.clearedKeys.Count == 0)
                    clearedSets.Remove(set);
            }
        }
    }
}
