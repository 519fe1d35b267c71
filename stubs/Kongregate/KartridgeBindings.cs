// Stand-in for the Kongregate Kartridge SDK bindings (Kongregate.KartridgeBindings), written for this project.
using UnityEngine;

namespace Kongregate
{
    /// <summary>
    /// The SDK calls the game makes. This machine has no Kartridge client, so it never connects:
    /// no user, no token, stats go nowhere. Events reach the listener only through RaiseEvent.
    /// </summary>
    public static class KartridgeBindings
    {
        public delegate void KongregateEventListener(string name, string payload);

        private static KongregateEventListener listener;

        static KartridgeBindings()
        {
            PlayerLoop.Reset += () => listener = null;
        }

        public static void KongregateAPI_Initialize(uint gameId, string settings, string options)
        {
        }

        public static void KongregateAPI_SetEventListener(KongregateEventListener eventListener)
        {
            listener = eventListener;
        }

        public static void KongregateAPI_Update()
        {
        }

        public static bool KongregateAPI_IsReady()
        {
            return false;
        }

        public static bool KongregateAPI_IsConnected()
        {
            return false;
        }

        public static void KongregateAPI_Shutdown()
        {
        }

        public static string KongregateServices_GetUsername()
        {
            return string.Empty;
        }

        public static long KongregateServices_GetUserId()
        {
            return 0;
        }

        public static string KongregateServices_GetGameAuthToken()
        {
            return string.Empty;
        }

        public static void KongregateStats_Submit(string statName, long value)
        {
        }

        /// <summary>
        /// For tests: delivers an event to the listener set, as the client would.
        /// </summary>
        public static void RaiseEvent(string name, string payload)
        {
            if (listener != null)
                listener(name, payload);
        }
    }
}
