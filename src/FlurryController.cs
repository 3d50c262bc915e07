/*
 * Sends Flurry analytics events for gameplay and store clicks. LogLevelEvent reports the level
 * under "user_gameplay" with the level as a string parameter, so level 12 gives {"level": "12"}.
 * Each other method logs one event name with no parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using FlurrySDK;

public class FlurryController : MonoBehaviour
{
    public void LogLevelEvent(int level)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("level", level + string.Empty);
        Flurry.LogEvent("user_gameplay", eventValues);
    }

    public void LogEventClickRewardedGetGoldOnLose()
    {
        Flurry.LogEvent("click_rewarded_get_gold_on_lose");
    }

    public void LogEventClickRewardedGetGoldOnWin()
    {
        Flurry.LogEvent("click_rewarded_get_gold_on_win");
    }

    public void LogEventClickBeginnerPack()
    {
        Flurry.LogEvent("click_beginner_pack");
    }

    public void LogEventClickBuyNowBeginnerPack()
    {
        Flurry.LogEvent("click_buy_now_beginner_pack");
    }
}
