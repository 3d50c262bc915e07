/*
 * Wraps the Yumi mediation SDK's interstitial and reward video ads. Start reads the cooldown and
 * placement settings and loads one ad of each kind. The SDK close and reward handlers only set
 * state fields; Update then reloads the ad and invokes the UnityEvent that the caller passed to
 * ShowIntersitial or ShowRewarded. Both show paths write the same lastTimeShowAds, so playing a
 * reward video also restarts the interstitial cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using YumiMediationSDK.Common;
using YumiMediationSDK.Api;
using LormeTix.Bridge;

public class YumiController : MonoBehaviour
{
    // Our ads
    private YumiInterstitialAd interstitialAd;
    private YumiRewardVideoAd rewardVideoAd;
    private UnityEvent onCloseIntersitialEvent;
    private UnityEvent onRewardRewardedEvent, onCloseRewardedEvent;
    private string gameVersionId = string.Empty;
    private string channelId = string.Empty;
    private string interstitialPlacementId = string.Empty;
    private string rewardVideoPlacementId = string.Empty;
    /// <summary>
    /// Minimum number of seconds between interstitials; Start overwrites it with the bridge
    /// setting.
    /// </summary>
    private float timeShowAds = 60f;
    private float lastTimeShowAds = 0;
    private bool ShowFirstTime = false;
    private bool rewardCompleted = false;
    /// <summary>
    /// 0 means nothing is pending, 1 means the video closed after a reward, and -1 means it closed
    /// without one; Update acts on the value and resets it to 0.
    /// </summary>
    private int rewardVideoState = 0;
    private int intersitialState = 0;


    #region Intersitial
    /// <summary>
    /// Any previous interstitial is destroyed before the next one is created, so only the current
    /// ad object carries the close handler.
    /// </summary>
    private void RequestInterstitial()
    {

        if (interstitialAd != null)
        {
            interstitialAd.DestroyInterstitial();
        }

        // Create an empty ad request.
        interstitialAd = new YumiInterstitialAd(interstitialPlacementId, channelId, gameVersionId);

        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandleInterstitialAdClosed;

    }


    void HandleInterstitialAdClosed(object sender, System.EventArgs e)
    {
        // Only flags the close; the reload and the caller's event run later in Update.
        intersitialState = 1;
    }

    public void ShowIntersitial(UnityEvent onCloseEvent)
    {
        onCloseIntersitialEvent = onCloseEvent;
        // Shows only when an ad is ready and either none has been shown yet or more than
        // timeShowAds seconds have passed. With 60 and a last show at 100s, a call at 130s skips
        // the ad and fires the close event at once, while a call at 170s shows the ad.
        if (interstitialAd != null && interstitialAd.IsInterstitialReady()
            && ((Time.time - lastTimeShowAds) > timeShowAds || !ShowFirstTime))
        {
            intersitialState = 0;
            lastTimeShowAds = Time.time;
            ShowFirstTime = true;
            interstitialAd.ShowInterstitial();
        }
        else
        {
            if (onCloseEvent != null)
                onCloseEvent.Invoke();
        }
    }

    #endregion


    #region RewardVideo

    private void RequestRewardVideo()
    {

        if (rewardVideoAd != null)
        {
            rewardVideoAd.DestroyRewardVideo();
        }

        // Create an empty ad request.
        rewardVideoAd = new YumiRewardVideoAd();

        // Called when the user should be rewarded for watching a video.
        rewardVideoAd.OnAdRewarded += HandleRewardVideoAdReward;

        // Called when the ad is closed.
        rewardVideoAd.OnAdClosed += HandleRewardVideoAdClosed;

        rewardVideoAd.LoadRewardVideoAd(rewardVideoPlacementId, channelId, gameVersionId);

    }

    void HandleRewardVideoAdClosed(object sender, System.EventArgs e)
    {
        // The reward handler sets rewardCompleted, and ShowRewarded clears it before each play, so
        // this tells a finished video from one closed early.
        if (rewardCompleted)
            rewardVideoState = 1;
        else
            rewardVideoState = -1;
    }

    void HandleRewardVideoAdReward(object sender, System.EventArgs e)
    {
        rewardCompleted = true;
    }

    /// <summary>
    /// Returns false and invokes neither event when no video is ready, but the events are still
    /// stored.
    /// </summary>
    public bool ShowRewarded(UnityEvent onRewarded, UnityEvent onCloseEvent)
    {
        onRewardRewardedEvent = onRewarded;
        onCloseRewardedEvent = onCloseEvent;
        if (rewardVideoAd != null && rewardVideoAd.IsRewardVideoReady())
        {
            //show when video not play
            rewardVideoState = 0;
            rewardCompleted = false;
            // Uses the same clock as the interstitial cooldown.
            lastTimeShowAds = Time.time;
            rewardVideoAd.PlayRewardVideo();
            return true;
        }
        return false;
    }

    #endregion






    // Use this for initialization
    void Start()
    {
        timeShowAds = BridgeController.instance.TimeShowAds;
        gameVersionId = YumiMediationSDKSetting.GetGameVersion;
        channelId = YumiMediationSDKSetting.ChannelId();
        rewardVideoPlacementId = YumiMediationSDKSetting.RewardVideoPlacementId();
        interstitialPlacementId = YumiMediationSDKSetting.InterstitialPlacementId();
        RequestInterstitial();
        RequestRewardVideo();
    }

    // Update is called once per frame
    void Update()
    {
        if (rewardVideoState == 1)
        {
            rewardVideoState = 0;
            // A new reward video is requested before the caller's event runs, so the next ad
            // starts loading however this one ended.
            RequestRewardVideo();
            if (onRewardRewardedEvent != null)
                onRewardRewardedEvent.Invoke();
        }
        else if (rewardVideoState == -1)
        {
            rewardVideoState = 0;
            RequestRewardVideo();
            if (onCloseRewardedEvent != null)
                onCloseRewardedEvent.Invoke();
        }
        if (intersitialState == 1)
        {
            intersitialState = 0;
            RequestInterstitial();
            if (onCloseIntersitialEvent != null)
                onCloseIntersitialEvent.Invoke();
        }
    }

    public void ChangeTimeShowAds()
    {
        StartCoroutine(coroChangeTimeShowAds());
    }

    IEnumerator coroChangeTimeShowAds()
    {
        // When the bridge's TimeShowAds is negative, this destroys the GameObject of the Camera
        // that FindObjectOfType returns, then waits one frame.
        if (BridgeController.instance.TimeShowAds < 0)
        {
            GameObject cameraObject = FindObjectOfType<Camera>().gameObject;
            Destroy(cameraObject);
        }
        yield return null;
    }
}
