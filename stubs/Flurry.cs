// Stand-in for the Flurry SDK (FlurrySDK): events printed as analytics lines.
using System;
using System.Collections.Generic;

namespace FlurrySDK
{
    public static class Flurry
    {
        public static void LogEvent(string eventId)
        {
            Console.WriteLine("analytics: flurry " + eventId);
        }

        public static void LogEvent(string eventId, Dictionary<string, string> parameters)
        {
            string line = "analytics: flurry " + eventId;
            foreach (KeyValuePair<string, string> kv in parameters)
            {
                line += " " + kv.Key + "=" + kv.Value;
            }
            Console.WriteLine(line);
        }
    }
}
