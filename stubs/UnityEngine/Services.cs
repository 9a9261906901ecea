// Stand-in for UnityEngine.Analytics and UnityEngine.XR (Unity engine): analytics events are only logged; no XR device is present.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
            Debug.Log($"Analytics.CustomEvent: {customEventName} {{{data}}}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRDevice
    {
        public static bool isPresent => false;
        public static string model => "";
    }
}
