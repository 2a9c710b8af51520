// Stand-ins for the AppsFlyer and Facebook SDKs' analytics calls: not rebuilt; each event is logged with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log("AppsFlyer event " + eventName + " " + string.Join(",", eventValues.Select(kv => kv.Key + "=" + kv.Value)));
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB event " + logEvent + " " + valueToSum + " " + string.Join(",", (parameters ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)));
    }
}
