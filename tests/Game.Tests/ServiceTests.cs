/*
 * Xunit tests that drive the game through GameHost by clicking UI handlers, waiting game seconds
 * and reading fields and saved prefs, covering ads, remote config, cross promotion and analytics.
 * Output captured by Printed.By is checked for tagged lines such as "ad: interstitial" or
 * "analytics: ...". Most tests start from a fresh save with TestGame.Start and wait 3 seconds
 * before the first click. The remote-config and promotion tests build their own web folder with
 * Www and pass it as the second GameHost argument, so the host serves the file written there.
 */
using System.IO;
using System.Linq;
using LormeTix.CrossPromotion;
using UnityEngine;
using Xunit;
using YumiMediationSDK.Api;

public class ServiceTests
{
    // A web folder of its own: FILE (a path under the served hosts) holds TEXT.
    static string Www(string file, string text)
    {
        // Each call gets its own random folder under the temp path, so tests never read each
        // other's files; FILE may hold subfolders, which the next line creates before writing.
        string www = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(www, file)));
        File.WriteAllText(Path.Combine(www, file), text);
        return www;
    }

    static int Count(string printed, string line)
    {
        // Only whole lines are counted, trimmed of padding and a trailing \r, so a tag inside a
        // longer line does not count; e.g. "x\r\nad: interstitial\n" with "ad: interstitial" gives
        // 1.
        return printed.Split('\n').Count(l => l.Trim() == line);
    }

    [Fact]
    public void InterstitialShowsBeforeTheFirstMatchThenTheMatchStarts()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);

        string printed = Printed.By(() => host.Click("UIManager.PressedModeCampainBtnMainPanel"));
        Assert.Equal(1, Count(printed, "ad: interstitial"));
        // Right after the click the interstitial is up and the campaign panel is still closed; 0.1
        // s later the match panel has opened.
        Assert.Equal("False", host.Run("get UIManager.modeCampainPanel.activeSelf"));

        host.Wait(0.1f);
        Assert.Equal("True", host.Run("get UIManager.modeCampainPanel.activeSelf"));
    }

    [Fact]
    public void NoInterstitialForThreeDaysOfVip()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        // With VIP set, entering a match shows no interstitial and the panel opens at once; once
        // DayOpenVIP is saved as 3, the next lose-to-home click shows one again.
        GameController.instance.isVipAccess = 1;

        string printed = Printed.By(() => host.Click("UIManager.PressedModeCampainBtnMainPanel"));
        Assert.Equal(0, Count(printed, "ad: interstitial"));
        Assert.Equal("True", host.Run("get UIManager.modeCampainPanel.activeSelf"));

        PlayerPrefs.SetInt("DayOpenVIP", 3);
        printed = Printed.By(() => host.Click("UIManager.PressedHomeLoseGameModeCampain"));
        Assert.Equal(1, Count(printed, "ad: interstitial"));
    }

    [Fact]
    public void RewardedVideoRewardsOnlyWhenWatchedToItsEnd()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);

        host.Click("UIManager.PressedWatchVideooutfitPanel");
        // The first video is closed before its end, so no gold panel opens and the offer panel
        // stays; the second is watched through, giving +35 and closing the offer.
        YumiRewardVideoAd.CloseBeforeEnd();
        host.Wait(0.5f);
        Assert.Equal("False", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        Assert.Equal("True", host.Run("get UIManager.watchAdsOutfitPanel.activeSelf"));

        host.Click("UIManager.PressedWatchVideooutfitPanel");
        host.Wait(0.5f);
        Assert.Equal("True", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        Assert.Equal("+35", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        Assert.Equal("False", host.Run("get UIManager.watchAdsOutfitPanel.activeSelf"));
    }

    [Fact]
    public void RemoteConfigIsSavedAsWritten()
    {
        // The served config uses lower-camel keys; each is saved under the capitalised pref name
        // with its value as written, a 0 included.
        string www = Www("storage.example/game-config/android_config.txt",
            "{\"allowSkip\": 0, \"showVipPackageAtStart\": 2, \"timeShowAds\": 45, \"preloadResources\": 3}");
        var host = new GameHost(Path.Combine(www, "prefs"), www);

        host.Wait(1);

        Assert.Equal("0", host.Pref("AllowSkip"));
        Assert.Equal("2", host.Pref("ShowVipPackageAtStart"));
        Assert.Equal("45", host.Pref("TimeShowAds"));
        Assert.Equal("3", host.Pref("PreloadResources"));
    }

    [Fact]
    public void CrossPromotionLoadsThePromotedAppAndItsVideo()
    {
        GameHost host = null;

        string printed = Printed.By(() =>
        {
            host = TestGame.Start();
            host.Wait(3);
        });

        // The default promotion data loads the promoted app's icon, banner and video at start, so
        // the video flag is set, the store URL names that app and the cached video file exists.
        Assert.Contains("log: Done load Icon:com.example.otherarcher", printed);
        Assert.Contains("log: Done load Banner com.example.otherarcher", printed);
        Assert.Contains("log: Done load Video com.example.otherarcher", printed);
        Assert.Equal("True", host.Run("get GameController.isVideoReady"));
        Assert.Equal("https://play.example/store/apps/details?id=com.example.otherarcher", Controller.instance.GetStoreURL());
        Assert.True(File.Exists(Controller.instance.GetVideo()));

        // The same list where the video's download fails: nothing is cached in its place.
        string www = Www("promo-data.example/appdata.txt", File.ReadAllText(Path.Combine(GameHost.Folder, "www", "promo-data.example", "appdata.txt")));
        host = new GameHost(Path.Combine(www, "prefs"), www);
        host.Wait(3);
        Assert.Equal("False", host.Run("get GameController.isVideoReady"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "otherarcher.mp4")));
    }

    [Fact]
    public void AnalyticsEventsArrive()
    {
        GameHost host = null;

        string printed = Printed.By(() =>
        {
            host = TestGame.Start();
            host.Wait(3);
            // Each of these four clicks must leave its own flurry event; the level1 events come
            // from starting the game.
            host.Click("UIManager.OnStartStarterPackPanel");
            host.Click("UIManager.PressedBuyNowStarterPackPanel");
            host.Click("UIManager.PressedAdsBtnLoseGameModeCampain");
            host.Click("UIManager.PressedAdsBtnWinGameModeCampain");
        });

        Assert.Contains("analytics: facebook level1", printed);
        Assert.Contains("analytics: appsflyer user_gameplay level=1", printed);
        Assert.Contains("analytics: flurry user_gameplay level=1", printed);
        Assert.Contains("analytics: flurry click_beginner_pack", printed);
        Assert.Contains("analytics: flurry click_buy_now_beginner_pack", printed);
        Assert.Contains("analytics: flurry click_rewarded_get_gold_on_lose", printed);
        Assert.Contains("analytics: flurry click_rewarded_get_gold_on_win", printed);
    }

    // Rules

    [Fact]
    public void InterstitialWaitsTimeShowAdsSecondsAfterTheLastOne()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        // This click shows the first interstitial; the later checks count from it.
        host.Click("UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(0.1f);

        string printed = Printed.By(() =>
        {
            host.Click("UIManager.PressedHomeLoseGameModeCampain");
            // About 55 s after the first ad the next match starts with no ad, and 6 s more (about
            // 61 s) one is shown, so the wait ends between those two points.
            host.Wait(55);
            host.Click("UIManager.PressedModeCampainBtnMainPanel");
        });
        Assert.Equal(0, Count(printed, "ad: interstitial"));
        Assert.Equal("True", host.Run("get UIManager.modeCampainPanel.activeSelf"));

        host.Click("UIManager.PressedHomeLoseGameModeCampain");
        host.Wait(6);
        printed = Printed.By(() => host.Click("UIManager.PressedModeCampainBtnMainPanel"));
        Assert.Equal(1, Count(printed, "ad: interstitial"));
    }

    [Fact]
    public void PromotedAppChangesEveryThreeLoads()
    {
        // The list's first entry has a moregameid naming two apps, separated by a colon, each with
        // its own androidlink, so the store URL shows which of them is promoted.
        string www = Www("promo-data.example/appdata.txt", "[" +
            "{\"appid\": \"com.example.stickarcher\", \"appactive\": 1, \"moregameid\": \"com.example.a:com.example.b\"}," +
            "{\"appid\": \"com.example.a\", \"appactive\": 1, \"androidlink\": \"a\"}," +
            "{\"appid\": \"com.example.b\", \"appactive\": 1, \"androidlink\": \"b\"}]");
        string shown = "";

        for (int launch = 0; launch < 6; launch++)
        {
            // Every launch reuses the same prefs folder, so whatever the game saves about earlier
            // loads carries to the next; the expected "aabbba" is a for two launches, b for the
            // next three, then a again.
            new GameHost(Path.Combine(www, "prefs"), www).Wait(1);
            shown += Controller.instance.GetStoreURL();
        }

        Assert.Equal("aabbba", shown);
    }
}
