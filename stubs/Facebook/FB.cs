// Stand-in for the Facebook SDK (not the real library): app events are printed, not sent.
using System.Collections.Generic;
using UnityEngine;
using static System.FormattableString;

namespace Facebook.Unity {
    public static class FB {
        private static bool initialized;

        /// <summary>
        /// Init completes at once here; the Facebook SDK initializes asynchronously and takes
        /// completion callbacks.
        /// </summary>
        public static void Init() { initialized = true; }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) {
            string evt = logEvent;
            if (valueToSum != null) evt += Invariant($" value={valueToSum}");
            if (parameters != null) foreach (var p in parameters) evt += Invariant($" {p.Key}={p.Value}");
            if (initialized) Debug.Log("FB event " + evt);
            else Debug.LogWarning("FB not initialized, dropped: " + evt);
        }
    }
}
