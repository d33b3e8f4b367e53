// Stand-in for the GameAnalytics SDK: an event is written to standard output, and sent nowhere.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression)
        {
            Console.WriteLine("GameAnalytics: " + status + " \"" + progression + "\"");
        }
    }
}
