/*
 * Initialises the Facebook SDK once, or marks the app active if it is already initialised, and
 * logs level events.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookController : MonoBehaviour
{
    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }
    private void OnInitComplete()
    {
        Debug.Log("OnInitComplete");
    }
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }
    public void LogLevelEvent(int level)
    {
        // The level number is part of the event name, so level 5 is logged as "level5".
        FB.LogAppEvent("level" + level);
    }
}
