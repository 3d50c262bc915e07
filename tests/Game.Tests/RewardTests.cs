/*
 * Drives each reward the home screen offers through the game host: the video gold gift, the timed
 * home gift, the Christmas boxes, the daily bonus, daily missions and their final reward, the boss
 * list, the round's spin and the rate prompt, then the rules under them. PlayerPrefs is the shared
 * state: Relaunch and Restart save the prefs and build a new host on the same folder, so changes
 * to the save take effect as on a relaunch. LoseMatch walks through a lost campaign match and back
 * home, and that counts as a finished match, so the daily bonus, mission counts and rate prompt
 * advance through it. Gold is credited some time after the gift panel appears, so most claims are
 * followed by a wait before AssertGold.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each reward from the home screen, through the host's scene and commands, then the rules the
/// rewards rest on.
/// </summary>
public class RewardTests
{
    // The game launched again on the same save.
    static GameHost Restart()
    {
        // Save writes the changed prefs out, so the new host, reading the same folder, starts from
        // them.
        PlayerPrefs.Save();
        // The new host is rooted at the parent of persistentDataPath, where the running game's
        // save lives.
        GameHost host = new GameHost(Path.GetDirectoryName(Application.persistentDataPath));
        host.Wait(1);
        return host;
    }

    // A first launch, then a second one after setPrefs has changed the save.
    static GameHost Relaunch(Action setPrefs)
    {
        // The first launch creates the save; setPrefs then edits it before the relaunch reads it.
        TestGame.Start().Wait(1);
        setPrefs();
        return Restart();
    }

    // A campaign match lost as the player's last death ends it, then the way home.
    static void LoseMatch(GameHost host)
    {
        // The handlers run in the order the game's own lose flow calls them, and the one-second
        // wait lets the lose panel come up before Home is pressed.
        host.Click("UIManager.OnLoseGameModeCampain");
        host.Click("Manager.OnEndLoseGameCampain");
        host.Wait(1);
        host.Click("UIManager.PressedHomeLoseGameModeCampain");
    }

    static int Shown(GameHost host)
    {
        // The panel's text carries a leading sign, as in "+35"; Substring(1) drops it before
        // parsing.
        return int.Parse(host.Run("get UIManager.goldAddEffectGoldGift.text").Substring(1));
    }

    static void AssertGold(GameHost host, int gold)
    {
        // The value in memory, the saved pref and the home label must all agree, so a failure
        // shows which of the three was left behind.
        Assert.Equal(gold.ToString(), host.Run("get GameController.gold"));
        Assert.Equal(gold.ToString(), host.Pref("Gold"));
        Assert.Equal(gold.ToString(), host.Run("get UIManager.goldTxtMainPanel.text"));
    }

    // Twenty minutes have passed: the home gift is open whatever its wait.
    static void OpenHomeGift(GameHost host)
    {
        // TimeGift is the elapsed time in seconds; 20 × 60 = 1200 reaches the longest wait.
        PlayerPrefs.SetFloat("TimeGift", 20 * 60);
        // A short step lets the countdown see the new time and enable the button.
        host.Wait(0.1f);
        Assert.Equal("True", host.Run("get UIManager.giftMainPanel.raycastTarget"));
    }

    static string Yesterday()
    {
        // Formatted with the invariant culture, whatever CurrentCulture a test has set.
        return DateTime.Now.Date.AddDays(-1).ToString(CultureInfo.InvariantCulture);
    }

    // ---- each reward ----

    [Fact]
    public void GoldGiftPanelCreditsItsAmountOnceAndCloses()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);

        // The store's video button leads to the gold panel with +35.
        host.Click("UIManager.PressedWatchVideoBowStorePanel");
        host.Wait(0.5f);
        Assert.Equal("+35", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        Assert.Equal("True", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        // Half a second in, the panel shows the amount but nothing has been credited yet.
        AssertGold(host, 0);

        host.Wait(1.5f);
        AssertGold(host, 35);
        Assert.Equal("False", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        // Five more seconds show the amount is not credited twice.
        host.Wait(5);
        AssertGold(host, 35);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HomeGiftOpensWhenItsCountdownEndsAndCreditsItsGold()
    {
        // TimeGift 295 against a first wait of 300 s leaves 5 s, shown as "00 04" once a frame has
        // passed.
        GameHost host = Relaunch(() => PlayerPrefs.SetFloat("TimeGift", 295));
        Assert.Equal("00 04", host.Run("get UIManager.timeGiftTxt.text"));
        Assert.Equal("False", host.Run("get UIManager.giftMainPanel.raycastTarget"));

        host.Wait(5);
        Assert.Equal("00 00", host.Run("get UIManager.timeGiftTxt.text"));
        Assert.Equal("True", host.Run("get UIManager.giftMainPanel.raycastTarget"));
        host.Click("UIManager.PressedGiftBtnMainPanel");
        int gold = Shown(host);
        // A home gift pays between 30 and 49 gold.
        Assert.InRange(gold, 30, 49);
        host.Wait(2);

        AssertGold(host, gold);
        // After the claim the next wait is ten minutes, so two seconds in the label starts with
        // "09 5".
        Assert.StartsWith("09 5", host.Run("get UIManager.timeGiftTxt.text"));
        Assert.Equal("False", host.Run("get UIManager.giftMainPanel.raycastTarget"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ChristmasBoxOpensWhenItsTimerEndsAndCreditsItsReward()
    {
        // Thirteen seconds short of thirty minutes: ten seconds are checked to pass, then three
        // more open the box.
        GameHost host = Relaunch(() => PlayerPrefs.SetFloat("TimeGift2", 30 * 60 - 13));
        Assert.Equal("False", host.Run("get NoelManager.giftAnim2.raycastTarget"));
        // The timer keeps the game's time: ten seconds later it has grown by ten.
        float time = PlayerPrefs.GetFloat("TimeGift2");
        host.Wait(10);
        // One decimal of precision allows for the frame steps.
        Assert.Equal(time + 10, PlayerPrefs.GetFloat("TimeGift2"), 1);

        host.Wait(3);
        Assert.Equal("00 00", host.Run("get NoelManager.timeGiftTxt2.text"));
        Assert.Equal("True", host.Run("get NoelManager.giftAnim2.raycastTarget"));
        string label = host.Run("get NoelManager.giftTxt2.text");
        // The argument chooses box 2.
        host.Click("NoelManager.PressedGiftBtnNoel", "2");
        // The gold panel shows the box's own label.
        Assert.Equal(label, host.Run("get UIManager.goldAddEffectGoldGift.text"));
        int gold = Shown(host);
        // Box 2 pays 50 to 99 gold.
        Assert.InRange(gold, 50, 99);
        host.Wait(2);

        AssertGold(host, gold);
        // Each claim counts toward box 2's daily claim total.
        Assert.Equal("1", host.Pref("CountGiftNoel2"));
        Assert.Equal("False", host.Run("get NoelManager.giftAnim2.raycastTarget"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DailyBonusAfterTheFirstMatchGivesTheDaysGold()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);

        // The first finished match on a first day opens the daily bonus at Day 1.
        LoseMatch(host);
        Assert.Equal("True", host.Run("get DailyBonusManager.dailyBonusPanel.activeSelf"));
        Assert.Equal("1", host.Pref("Day"));
        host.Wait(0.5f);
        // The OK button only appears after a short delay, so the wait comes before the click.
        Assert.Equal("True", host.Run("get DailyBonusManager.okBtn.activeSelf"));
        host.Click("DailyBonusManager.GetGiftDaily");
        // Day 1 pays 100; Day 2 pays 200, as a later test shows.
        Assert.Equal("+100", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        host.Wait(2.5f);

        AssertGold(host, 100);
        Assert.Equal("False", host.Run("get DailyBonusManager.dailyBonusPanel.activeSelf"));
        // A second match on the same day does not open the panel again.
        LoseMatch(host);
        Assert.Equal("False", host.Run("get DailyBonusManager.dailyBonusPanel.activeSelf"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DailyBonusOfARoundsLastMatchLeadsToTheRoundsSpin()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);
        // As the win over the round's last boss leaves it.
        GameController.instance.level = GameController.instance.endLv + 1;

        LoseMatch(host);
        // Claiming the bonus after such a match goes on to the round-complete panel and starts its
        // spin.
        host.Click("DailyBonusManager.GetGiftDaily");
        host.Wait(3);

        Assert.Equal("True", host.Run("get UIManager.completeBlackListPanel.activeSelf"));
        host.Wait(2);
        Assert.Equal("True", host.Run("get UIManager.isRandomGift"));
        Assert.True(UIManager.instance.animCompleteBlackList.GetBool("IsRun"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FinishedDailyMissionIsClaimedForItsGoldAndScore()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);
        // Three lost matches finish the first mission.
        for (int i = 0; i < 3; i++)
        {
            LoseMatch(host);
        }

        host.Click("DailyBonusManager.PressedBtnMissionMainPanel");
        Assert.Equal("Play 3 campaign games <color=green>(3/3)</color>", host.Run("get DailyBonusManager.contentMission[0].text"));
        Assert.Equal("True", host.Run("get DailyBonusManager.btnGetGiftMission[0].raycastTarget"));
        // The second mission is not finished, so its button takes no clicks.
        Assert.Equal("False", host.Run("get DailyBonusManager.btnGetGiftMission[1].raycastTarget"));
        host.Click("DailyBonusManager.PressedGetGoldMission", "0");
        Assert.Equal("+50", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        host.Wait(2.5f);

        AssertGold(host, 50);
        // A claimed mission adds 20 points toward the 1000 goal.
        Assert.Equal("20/1000", host.Run("get DailyBonusManager.progressRewardTxt.text"));
        // Day1 holds one state per mission; the claimed first mission is now 2.
        Assert.Equal("2,0,0,0,0,0", host.Pref("Day1"));
        Assert.Equal("False", host.Run("get DailyBonusManager.btnGetGiftMission[0].raycastTarget"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThousandMissionPointsGiveTheFinalReward()
    {
        // Six days of six claimed missions each.
        GameHost host = Relaunch(() =>
        {
            for (int day = 1; day <= 6; day++)
            {
                PlayerPrefsX.SetIntArray("Day" + day, new[] { 2, 2, 2, 2, 2, 2 });
            }
        });

        host.Click("DailyBonusManager.PressedBtnMissionMainPanel");
        // Their points total 1050, over the 1000 goal, so the reward button takes clicks.
        Assert.Equal("1050/1000", host.Run("get DailyBonusManager.progressRewardTxt.text"));
        Assert.Equal("True", host.Run("get DailyBonusManager.rewardBtn.raycastTarget"));
        host.Click("DailyBonusManager.PressedRewardButton");
        host.Wait(1);

        // The final reward is 5000 gold, 15 heals, 15 shields and bow 34 equipped, and IsRewarded
        // is set, after which the button no longer takes clicks.
        AssertGold(host, 5000);
        Assert.Equal("15", host.Pref("Heal"));
        Assert.Equal("15", host.Pref("Shield"));
        Assert.Equal("34", host.Pref("CurBow"));
        Assert.Equal("1", host.Pref("IsRewarded"));
        Assert.Equal("False", host.Run("get DailyBonusManager.rewardBtn.raycastTarget"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BossListMarksTheBeatenBosses()
    {
        // Level 2 means the first boss has been beaten.
        GameHost host = Relaunch(() => PlayerPrefs.SetInt("Level", 2));

        host.Click("UIManager.PressedBlackListBtnMainPanel");
        host.Wait(2);

        Transform rows = UIManager.instance.contentParentBlackList;
        // Three rows; the third child under each row's first child is the beaten mark, shown only
        // for the first row.
        Assert.Equal(3, rows.childCount);
        Assert.True(rows.GetChild(0).GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.False(rows.GetChild(1).GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.False(rows.GetChild(2).GetChild(0).GetChild(2).gameObject.activeSelf);
        // The fourth child under the same parent holds the boss's name.
        Assert.Equal("Sly Fox", rows.GetChild(1).GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Text>().text);
        // After two seconds the last row is at full scale.
        Assert.Equal(Vector3.one, rows.GetChild(2).localScale);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PassedRoundSpinsTwiceForGoldThenGoesHome()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);

        // A draw where both spins stop on gold (slot 4, 2 %, would be the round's bow).
        UnityEngine.Random.InitState(1);
        // What the win over the round's last boss calls.
        host.Click("UIManager.OnCompleteBlackListPanel", "true");
        host.Wait(2);
        Assert.Equal("True", host.Run("get UIManager.completeBlackListPanel.activeSelf"));
        // The round-complete panel lists three items.
        Assert.Equal("3", host.Run("get UIManager.contentCompleteBlackList.childCount"));
        Assert.Equal("True", host.Run("get UIManager.isRandomGift"));
        host.Wait(5);
        int won = int.Parse(host.Run("get UIManager.giftRewarded"));
        int gold = Shown(host);
        // giftRewarded indexes the gold table: slot 0 pays 100, 1 pays 150, 2 pays 200 and 3 pays
        // 300.
        Assert.Equal(new[] { 100, 150, 200, 300 }[won], gold);
        // After the first spin the spin-again button is shown; after the second it is gone.
        Assert.Equal("True", host.Run("get UIManager.spinAgain.activeSelf"));
        host.Wait(2);
        AssertGold(host, gold);

        host.Click("UIManager.PressedSpinAgainCompleteBlackListPanel");
        host.Wait(7);
        int second = int.Parse(host.Run("get UIManager.giftRewarded"));
        // The second spin stops on a slot other than the first.
        Assert.NotEqual(won, second);
        gold += Shown(host);
        Assert.Equal("False", host.Run("get UIManager.spinAgain.activeSelf"));
        host.Wait(2);
        AssertGold(host, gold);

        // Back closes the panel and returns to the home panel.
        host.Click("UIManager.PressedBackBtnCompleteBlackListPanel");
        host.Wait(1);
        Assert.Equal("False", host.Run("get UIManager.completeBlackListPanel.activeSelf"));
        Assert.Equal("True", host.Run("get UIManager.mainPanel.activeSelf"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RatePromptAtTheTenthMatchOpensTheStorePage()
    {
        GameHost host = TestGame.Start();
        host.Wait(2);
        // Nine matches bring no prompt; the tenth opens it.
        for (int i = 0; i < 9; i++)
        {
            LoseMatch(host);
            Assert.Equal("False", host.Run("get UIManager.ratePanel.activeSelf"));
        }
        LoseMatch(host);
        Assert.Equal("True", host.Run("get UIManager.ratePanel.activeSelf"));

        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Console output is redirected for the click so the printed open-url line can be checked,
        // and finally puts the console back even if the click throws.
        Console.SetOut(output);
        try
        {
            host.Click("UIManager.PressedRateNowRatePanel");
        }
        finally
        {
            Console.SetOut(console);
        }

        // The store page is addressed by the host's identifier.
        Assert.Contains("open-url: http://play.google.com/store/apps/details?id=" + GameHost.Identifier, output.ToString());
        // Rating also stores IsRate as 1.
        Assert.Equal("1", host.Pref("IsRate"));
        Assert.Equal("False", host.Run("get UIManager.ratePanel.activeSelf"));
        Assert.Empty(EngineLoop.Errors);
    }

    // ---- the rules they rest on ----

    [Fact]
    public void HomeGiftWaitGrowsFiveTenFifteenThenStaysAtTwenty()
    {
        GameHost host = TestGame.Start();
        host.Wait(1);
        // Each claim resets TimeGift to 0 and stores the next wait in minutes: 10, 15, 20, and
        // after that 20 again.
        foreach (int next in new[] { 10, 15, 20, 20 })
        {
            OpenHomeGift(host);
            host.Click("UIManager.PressedGiftBtnMainPanel");
            Assert.Equal(next.ToString(), host.Pref("TimeOfGift"));
            Assert.Equal("0", host.Pref("TimeGift"));
            host.Wait(2);
        }
    }

    [Fact]
    public void VipHomeGiftGivesAThirdMore()
    {
        GameHost host = TestGame.Start();
        host.Wait(1);
        // A VIP player: the store holds the subscription, so the flag stands.
        GameController.instance.isVipAccess = 1;
        // Ten draws, each within 40 to 65, a third above the usual 30 to 49: 30 × 4/3 = 40 and 49
        // × 4/3 ≈ 65.
        for (int i = 0; i < 10; i++)
        {
            OpenHomeGift(host);
            host.Click("UIManager.PressedGiftBtnMainPanel");
            Assert.InRange(Shown(host), 40, 65);
            host.Wait(2);
        }
    }

    [Fact]
    public void ChristmasBoxLocksAfterFiveClaimsUntilANewDay()
    {
        GameHost host = TestGame.Start();
        host.Wait(1);
        for (int i = 0; i < 5; i++)
        {
            // Ten minutes have passed.
            PlayerPrefs.SetFloat("TimeGift1", 600);
            host.Wait(0.1f);
            // Box 1 opens after ten minutes.
            Assert.Equal("True", host.Run("get NoelManager.giftAnim1.raycastTarget"));
            host.Click("NoelManager.PressedGiftBtnNoel", "1");
            host.Wait(2);
        }
        // After five claims box 1 takes no clicks and its timer is hidden.
        Assert.Equal("5", host.Pref("CountGiftNoel1"));
        Assert.Equal("False", host.Run("get NoelManager.giftAnim1.raycastTarget"));
        Assert.Equal("False", host.Run("get NoelManager.timeGiftTxt1.transform.parent.gameObject.activeSelf"));

        // A relaunch on the same day keeps it locked even with a full timer.
        PlayerPrefs.SetFloat("TimeGift1", 600);
        host = Restart();
        Assert.Equal("False", host.Run("get NoelManager.giftAnim1.raycastTarget"));

        // A last-open date of yesterday makes the next launch a new day, which sets the count back
        // to 0 and opens the box again.
        PlayerPrefs.SetString("LastOpenDayNoel", Yesterday());
        host = Restart();
        Assert.Equal("0", host.Pref("CountGiftNoel1"));
        Assert.Equal("True", host.Run("get NoelManager.giftAnim1.raycastTarget"));
        Assert.Equal("True", host.Run("get NoelManager.timeGiftTxt1.transform.parent.gameObject.activeSelf"));
    }

    [Fact]
    public void DailyBonusComesOncePerDayAndEndsAfterTheFifth()
    {
        // The first launch on a device set to Korean, the next after a change of language.
        CultureInfo language = CultureInfo.CurrentCulture;
        // The culture changes before the first launch and is restored inside setPrefs, before the
        // relaunch; the same day must still bring no panel and no error.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        GameHost host = Relaunch(() =>
        {
            CultureInfo.CurrentCulture = language;
            // IsFirstGetGift 1 with Day 1 makes a save whose first bonus has been taken.
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            PlayerPrefs.SetInt("Day", 1);
        });
        LoseMatch(host);
        Assert.Equal("False", host.Run("get DailyBonusManager.dailyBonusPanel.activeSelf"));
        Assert.Empty(EngineLoop.Errors);

        // A last-open date of yesterday brings the bonus back, and Day moves to 2, which pays 200.
        PlayerPrefs.SetString("LastOpenDay", Yesterday());
        host = Restart();
        LoseMatch(host);
        Assert.Equal("2", host.Pref("Day"));
        host.Click("DailyBonusManager.GetGiftDaily");
        Assert.Equal("+200", host.Run("get UIManager.goldAddEffectGoldGift.text"));

        // Day 5 taken yesterday: no sixth bonus comes, and Day stays at 5.
        PlayerPrefs.SetInt("Day", 5);
        PlayerPrefs.SetString("LastOpenDay", Yesterday());
        host = Restart();
        LoseMatch(host);
        Assert.Equal("False", host.Run("get DailyBonusManager.dailyBonusPanel.activeSelf"));
        Assert.Equal("5", host.Pref("Day"));
    }

    [Fact]
    public void FifthDailyBonusUnlocksALockedBow()
    {
        GameHost host = Relaunch(() =>
        {
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            // Day 4 taken yesterday makes this the fifth bonus, the one that gives a bow.
            PlayerPrefs.SetInt("Day", 4);
            PlayerPrefs.SetString("LastOpenDay", Yesterday());
        });
        LoseMatch(host);
        Assert.Equal("True", host.Run("get DailyBonusManager.bowDailyBonus.activeSelf"));
        host.Click("DailyBonusManager.GetGiftDaily");
        host.Wait(2.5f);

        Assert.Equal("True", host.Run("get UIManager.getNewWeaponPanel.activeSelf"));
        // The save now holds two bows, the new one numbered 1 to 5, and no gold was paid.
        int[] owned = PlayerPrefsX.GetIntArray("BowUnlocked");
        Assert.Equal(2, owned.Length);
        Assert.InRange(owned[1], 1, 5);
        AssertGold(host, 0);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NewMissionDayAdvancesTheDayAndZeroesTheDailyCounters()
    {
        GameHost host = Relaunch(() =>
        {
            PlayerPrefs.SetInt("PlayModeCampainNTime", 3);
            // A mission day of yesterday moves DayMission to 2 and sets the play count back to 0.
            PlayerPrefs.SetString("LastOpenDayMission", Yesterday());
        });

        Assert.Equal("2", host.Pref("DayMission"));
        Assert.Equal("0", host.Pref("PlayModeCampainNTime"));
        host.Click("DailyBonusManager.PressedBtnMissionMainPanel");
        Assert.Equal("False", host.Run("get DailyBonusManager.notDay[1].activeSelf"));
        Assert.Equal("True", host.Run("get DailyBonusManager.notDay[0].activeSelf"));
    }

    [Fact]
    public void HomeMissionIconShowsWhileAMissionCanBeClaimed()
    {
        // Three plays finish the first mission, so the home icon shows at launch.
        GameHost host = Relaunch(() => PlayerPrefs.SetInt("PlayModeCampainNTime", 3));
        Assert.Equal("True", host.Run("get DailyBonusManager.haveGiftMission.activeSelf"));

        host.Click("DailyBonusManager.PressedBtnMissionMainPanel");
        host.Click("DailyBonusManager.PressedGetGoldMission", "0");
        // Claiming the one finished mission swaps the icon for its empty form.
        Assert.Equal("False", host.Run("get DailyBonusManager.haveGiftMission.activeSelf"));
        Assert.Equal("True", host.Run("get DailyBonusManager.notHaveGiftMission.activeSelf"));
    }

    [Fact]
    public void SpinAgainNeverStopsOnTheSlotAlreadyWon()
    {
        GameHost host = TestGame.Start();
        host.Wait(1);
        UIManager ui = UIManager.instance;
        for (int won = 0; won < 5; won++)
        {
            for (int seed = 0; seed < 30; seed++)
            {
                // seed * 5 + won gives each of the 150 runs its own seed, 30 for each slot already
                // won; won 2 with seed 3 gives 17.
                UnityEngine.Random.InitState(seed * 5 + won);
                // The slot already won is written straight into the field.
                Scenes.Set(ui, "giftRewarded", won);
                ui.StartCoroutine(ui.RandomGiftCompleteBlackList(0));
                // Each step advances 0.11 s, one spin step.
                EngineLoop.Step(0.11f);
                Assert.True(ui.isRandomGift);
                // One spin step a frame, until the spin stops; its payout is not waited for.
                for (int frame = 0; frame < 40 && ui.isRandomGift; frame++)
                {
                    EngineLoop.Step(0.11f);
                }
                // Stopping the coroutines skips the payout, so only the chosen slot is checked.
                ui.StopAllCoroutines();
                Assert.False(ui.isRandomGift);
                Assert.NotEqual(won.ToString(), host.Run("get UIManager.giftRewarded"));
            }
        }
    }

    [Fact]
    public void RatePromptLaterClosesAndARatedGameIsNotAskedAgain()
    {
        GameHost host = TestGame.Start();
        host.Wait(1);
        for (int i = 0; i < 10; i++)
        {
            LoseMatch(host);
        }
        // Later closes the prompt without storing IsRate, which Pref reports as "none".
        host.Click("UIManager.PressedLaterNowRatePanel");
        Assert.Equal("False", host.Run("get UIManager.ratePanel.activeSelf"));
        Assert.Equal("none", host.Pref("IsRate"));

        // On a save marked as rated, ten more matches bring no prompt.
        PlayerPrefs.SetInt("IsRate", 1);
        host = Restart();
        for (int i = 0; i < 10; i++)
        {
            LoseMatch(host);
        }
        Assert.Equal("False", host.Run("get UIManager.ratePanel.activeSelf"));
    }
}
