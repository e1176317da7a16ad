// Stand-in for Unity Analytics: custom events are printed and kept in Events.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        /// <summary>
        /// Always returns Ok in this stub, while Unity can also return failure results.
        /// </summary>
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
        {
            var parts = new List<string>();
            if (data != null)
            {
                foreach (var pair in data)
                {
                    parts.Add(pair.Key + "=" + pair.Value);
                }
            }
            string line = name + " {" + string.Join(", ", parts) + "}";
            Events.Add(line);
            Debug.Log("Analytics event: " + line);
            return AnalyticsResult.Ok;
        }
    }
}
