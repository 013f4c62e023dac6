// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): records the events, sends nothing; see README.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every event sent, in order (also printed).</summary>
        public static readonly List<(string Name, IDictionary<string, object> Data)> Recorded = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Recorded.Add((customEventName, eventData));
            Console.WriteLine("[Analytics] CustomEvent " + customEventName + " " + JsonConvert.SerializeObject(eventData));
        }
    }
}
