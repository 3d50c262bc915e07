using UnityEngine;

public class FlurryController : MonoBehaviour
{
    public void LogLevelEvent(int level)
    {
    }

    public void LogEventClickRewardedGetGoldOnLose()
    {
    }

    public void LogEventClickRewardedGetGoldOnWin()
    {
    }

    public void LogEventClickBeginnerPack()
    {
    }

    public void LogEventClickBuyNowBeginnerPack()
    {
    }
}
