// Stand-in for GameAnalyticsSDK (not the real library): events are printed, not sent.
using UnityEngine;
using static System.FormattableString;

namespace GameAnalyticsSDK {
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public static class GameAnalytics {
        private static bool initialized;

        /// <summary>
        /// Initialize reads no game keys here; the GameAnalytics SDK takes them from its Settings
        /// asset.
        /// </summary>
        public static void Initialize() { initialized = true; }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression) { Send($"progression {status} {progression}"); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score) { Send($"progression {status} {progression} {score}"); }
        public static void NewDesignEvent(string eventId) { Send("design " + eventId); }
        public static void NewDesignEvent(string eventId, float value) { Send(Invariant($"design {eventId} {value}")); }
        // Kept on one line: exception texts span several.
        public static void NewErrorEvent(GAErrorSeverity severity, string message) { Send($"error {severity} {message.Replace('\n', ' ')}"); }

        private static void Send(string evt) {
            if (initialized) Debug.Log("GameAnalytics " + evt);
            else Debug.LogWarning("GameAnalytics not initialized, dropped: " + evt);
        }
    }
}
