// Stand-in for the engine's analytics service (records each event and logs one line), the
// advertisement namespace, and the old script runtime's helpers (Boo.Lang.Runtime.RuntimeServices)
// that no registry serves. Not the real services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    // Only the namespace is used: no advertisement is shown here.
    public static class Advertisement { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, object right)
        {
            return left + (right is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : right + string.Empty);
        }
        public static bool EqualityOperator(object left, object right)
        {
            if (left is UnityEngine.Object || right is UnityEngine.Object) return (left as UnityEngine.Object) == (right as UnityEngine.Object);
            return Equals(left, right);
        }
    }
}
