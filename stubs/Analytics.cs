/*
 * Stand-in for Unity Analytics (UnityEngine.Analytics): an event is logged, not sent.
 */
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics event: " + customEventName);
    }
}
