/*
 * Starts the AppsFlyer SDK with a dev key and the app identifier, and reports level progress as a
 * rich event.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }
    public void LogLevelEvent(int level)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        // Concatenating with string.Empty turns the level into text, so level 3 is sent as "3".
        eventValues.Add("level", level + string.Empty);
        AppsFlyer.trackRichEvent("user_gameplay", eventValues);
    }
}
