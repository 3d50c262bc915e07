// Stand-in for the AppsFlyer SDK: rich events printed as analytics lines.
using System;
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void init(string devKey, string callbackObjectName)
    {
    }

    /// <summary>
    /// Only prints a console line; the real SDK sends the event to AppsFlyer.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string line = "analytics: appsflyer " + eventName;
        foreach (KeyValuePair<string, string> kv in eventValues)
        {
            line += " " + kv.Key + "=" + kv.Value;
        }
        Console.WriteLine(line);
    }
}
