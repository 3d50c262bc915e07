// Stand-in for the Facebook SDK (Facebook.Unity): init, and app events printed as analytics lines.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            // Completion is reported at once, inside Init; onHideUnity is never called.
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("analytics: facebook activate");
        }

        public static void LogAppEvent(string logEvent)
        {
            Console.WriteLine("analytics: facebook " + logEvent);
        }
    }
}
