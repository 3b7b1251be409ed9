// Stands in for Unity Analytics (UnityEngine.Analytics): custom events are recorded in memory and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // Host side: every custom event sent, in order (a copy of its data).
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
