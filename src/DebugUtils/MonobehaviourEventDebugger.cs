using UnityEngine;

namespace DebugUtils
{
    public class MonobehaviourEventDebugger : MonoBehaviour
    {
        [System.Flags]
        public enum EDebugMode
        {
            /// <summary>
            /// Each mode is a bit of its own, so any of them can be combined.
            /// </summary>
            GoEnable        = 1,
            GoDisable       = 2,
            Trigger2DEnter  = 4,
            Trigger2DExit   = 8,

            EnableDisable   = GoEnable      | GoDisable,
            TriggerEnterAndExit  = Trigger2DEnter | Trigger2DExit,
        }

        /// <summary>
        /// Setting PauseBreak pauses the editor on each trigger event whose flag the mode holds.
        /// </summary>
        public EDebugMode DebugMode = EDebugMode.Trigger2DExit;
        public bool PauseBreak;

        void OnEnable()
        {
        }
        void OnDisable()
        {
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if ((DebugMode & EDebugMode.Trigger2DEnter) == 0)
                return;

            if (PauseBreak)
                Debug.Break();
        }
        void OnTriggerExit2D(Collider2D col)
        {
            if ((DebugMode & EDebugMode.Trigger2DExit) == 0)
                return;

            if (PauseBreak)
                Debug.Break();
        }
    }
}
