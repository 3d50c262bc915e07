// Stand-in for the Yumi mediation ad SDK: a loaded ad is ready; showing it raises its events on the next frame.
using System;
using UnityEngine;

namespace YumiMediationSDK.Api
{
    public class YumiInterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        bool ready;

        public YumiInterstitialAd(string placementId, string channelId, string versionId)
        {
            // The three ids are ignored and the ad is ready at once, where the real SDK has to
            // request and load an ad first.
            ready = true;
        }

        public bool IsInterstitialReady()
        {
            return ready;
        }

        public void ShowInterstitial()
        {
            if (!ready)
            {
                return;
            }
            ready = false;
            Console.WriteLine("ad: interstitial");
            Action raise = null;
            raise = () =>
            {
                EngineLoop.Frame -= raise;
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            };
            EngineLoop.Frame += raise;
        }

        public void DestroyInterstitial()
        {
            ready = false;
            OnAdClosed = null;
        }
    }

    public class YumiRewardVideoAd
    {
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool ready;
        static YumiRewardVideoAd playing;
        Action end;

        public void LoadRewardVideoAd(string placementId, string channelId, string versionId)
        {
            // Likewise ready at once, with no ad requested.
            ready = true;
        }

        public bool IsRewardVideoReady()
        {
            return ready;
        }

        // The video plays to its end on the next frame: rewarded, then closed.
        public void PlayRewardVideo()
        {
            if (!ready)
            {
                return;
            }
            ready = false;
            Console.WriteLine("ad: rewarded");
            playing = this;
            end = () => Close(true);
            EngineLoop.Frame += end;
        }

        /// <summary>For tests only: the player closes the playing video before its end.</summary>
        public static void CloseBeforeEnd()
        {
            if (playing != null)
            {
                playing.Close(false);
            }
        }

        void Close(bool watched)
        {
            EngineLoop.Frame -= end;
            playing = null;
            if (watched && OnAdRewarded != null)
            {
                OnAdRewarded(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void DestroyRewardVideo()
        {
            ready = false;
            OnAdRewarded = null;
            OnAdClosed = null;
        }
    }
}

namespace YumiMediationSDK.Common
{
    // Fixed config ids, as the SDK's settings asset would hold them.
    public static class YumiMediationSDKSetting
    {
        public static string GetGameVersion
        {
            get { return "game-version"; }
        }

        public static string ChannelId()
        {
            return "channel";
        }

        public static string RewardVideoPlacementId()
        {
            return "rewarded-placement";
        }

        public static string InterstitialPlacementId()
        {
            return "interstitial-placement";
        }
    }
}
