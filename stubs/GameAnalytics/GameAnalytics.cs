// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): Initialize and the design, progression and
// Google Play business events; each event is written to the log, nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        static bool initialized;

        public static void Initialize()
        {
            initialized = true;
            Debug.Log("GameAnalytics: initialized");
        }

        public static void NewDesignEvent(string eventName) { Send("design event " + eventName); }
        public static void NewDesignEvent(string eventName, float eventValue) { Send("design event " + eventName + " = " + eventValue); }
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) { Send("progression event " + progressionStatus + " " + progression01); }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Send("business event " + itemType + ":" + itemId + " " + amount + " " + currency + " (cart " + cartType + ")");
        }

        static void Send(string message)
        {
            if (initialized) Debug.Log("GameAnalytics: " + message);
            else Debug.LogWarning("GameAnalytics: not initialized, dropped " + message);
        }
    }
}
