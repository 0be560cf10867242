// Stand-in for Unity Analytics (UnityEngine.Analytics). Sends nothing; logs what is asked.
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
        public static AnalyticsResult SetUserId(string userId)
        {
            Debug.Log("Analytics: user " + userId);
            // Always Ok here; Unity's call can return other results, such as AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: event " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
