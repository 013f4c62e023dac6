// Stand-in for the AppsFlyer SDK (global AppsFlyer class): records the calls, sends nothing; see README.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public static class AppsFlyer
{
    /// <summary>Every call, in order: method, its string argument, the event values (trackRichEvent only). Also printed.</summary>
    public static readonly List<(string Call, string Arg, Dictionary<string, string> Values)> Recorded = new List<(string, string, Dictionary<string, string>)>();

    public static void init(string devKey) => Record("init", devKey, null);

    public static void setAppID(string appId) => Record("setAppID", appId, null);

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) => Record("trackRichEvent", eventName, eventValues);

    static void Record(string call, string arg, Dictionary<string, string> values)
    {
        Recorded.Add((call, arg, values));
        Console.WriteLine("[AppsFlyer] " + call + " " + arg + (values == null ? "" : " " + JsonConvert.SerializeObject(values)));
    }
}
