// Stand-in for InControl's PlayerAction (InControl), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// An action of a PlayerActionSet, pressed while any of its bound keys is held; read straight
    /// from the engine's Input, so WasPressed is true in the frame a bound key went down.
    /// </summary>
    public class PlayerAction
    {
        private readonly PlayerActionSet owner;
        private readonly List<KeyCode> bindings = new List<KeyCode>();

        internal PlayerAction(PlayerActionSet owner)
        {
            this.owner = owner;
        }

        internal static KeyCode ToKeyCode(Key key)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString());
        }

        public void AddDefaultBinding(Key key)
        {
            KeyCode keyCode = ToKeyCode(key);
            if (!bindings.Contains(keyCode))
                bindings.Add(keyCode);
        }

        public bool IsPressed
        {
            get { return HeldNow(); }
        }

        public bool WasPressed
        {
            get { return HeldNow() && !HeldLastFrame(); }
        }

        public float Value
        {
            get { return IsPressed ? 1f : 0f; }
        }

        private bool HeldNow()
        {
            if (!owner.Enabled)
                return false;
            foreach (KeyCode keyCode in bindings)
            {
                if (owner.Counts(keyCode) && Input.GetKey(keyCode))
                    return true;
            }
            return false;
        }

        private bool HeldLastFrame()
        {
            if (!owner.Enabled)
                return false;
            foreach (KeyCode keyCode in bindings)
            {
                if (!owner.Counts(keyCode))
                    continue;
                if ((Input.GetKey(keyCode) && !Input.GetKeyDown(keyCode)) || Input.GetKeyUp(keyCode))
                    return true;
            }
            return false;
        }
    }
}
