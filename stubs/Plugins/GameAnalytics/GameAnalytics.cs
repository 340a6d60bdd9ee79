// Stand-in of the analytics SDK: each event the game's GAManager sends is written as one line to the
// log. An analytics service is not rebuilt.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("Analytics design: " + eventName);

        public static void NewErrorEvent(GAErrorSeverity severity, string message) => Debug.Log("Analytics error " + severity + ": " + message);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log("Analytics progression " + status + ": " + progression01 + " / " + progression02 + " / " + progression03 + " (" + score + ")");
        }
    }
}
