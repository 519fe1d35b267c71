using UnityEngine;

namespace DebugUtils
{
    public class MonobehaviourEventDebugger : MonoBehaviour
    {
        [System.Flags]
        public enum EDebugMode
        {
            /// <summary>
            /// GoEnable is 0, so masking with it is always 0; values 1, 2 and 3 overlap as bits, so
            /// 3 equals GoDisable | Trigger2DEnter.
            /// </summary>
            GoEnable        = 0,
            GoDisable       = 1,
            Trigger2DEnter  = 2,
            Trigger2DExit   = 3,

            EnableDisable   = GoEnable      | GoDisable,
            TriggerEnterAndExit  = Trigger2DEnter | Trigger2DExit,
        }

        /// <summary>
        /// Setting PauseBreak pauses the editor whenever the mode shares bits with Trigger2DExit.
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
            if ((DebugMode & EDebugMode.Trigger2DExit) == 0)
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
