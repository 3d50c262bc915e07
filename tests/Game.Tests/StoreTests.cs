/*
 * Store tests run on saves built by hand: Start writes prefs.json with IsFirstPlay, the given
 * ints, the BowUnlocked list and further strings, then Restart opens a GameHost on that folder and
 * waits 3 seconds. The prefs field links the two, so Restart reopens whatever save Start wrote
 * last. Billing.SetPaying decides whether store purchases go through, and Dispose, which Xunit
 * runs after each test, turns it off again and requires that the engine logged no errors. The
 * tests cover outfit and bow stores, purchases and restore, VIP, mission unlocks, upgrade limits
 * and random bow unlocks.
 */
using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : IDisposable
{
    /// <summary>
    /// Folder of the current save, set by Start and reused by Restart; a second Start within a test
    /// replaces it.
    /// </summary>
    string prefs;

    // A fresh game on a save that has played before (ints has its "Level"), with these ints, owned
    // bows and strings saved besides.
    GameHost Start(string ints, string bows = "0", string strings = "")
    {
        prefs = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(prefs);
        // The JSON is built by concatenation, so ints and strings must begin with a comma; e.g.
        // ",\"Level\":1" gives {"ints":{"IsFirstPlay":1,"Level":1},...}, and bows is put in quotes
        // as a comma list such as "0,31".
        File.WriteAllText(Path.Combine(prefs, "prefs.json"), "{\"ints\":{\"IsFirstPlay\":1" + ints
            + "},\"floats\":{},\"strings\":{\"BowUnlocked\":\"" + bows + "\"" + strings + "}}");
        return Restart();
    }

    // The same save started again.
    GameHost Restart()
    {
        // Only the prefs folder is given here; the services tests also pass a web folder.
        GameHost host = new GameHost(prefs);
        host.Wait(3);
        return host;
    }

    // The store account is emptied, and every store job must have run without a game error.
    public void Dispose()
    {
        // Switching paying off keeps a paid store from leaking into the next test; the error check
        // covers every store job the test ran.
        Billing.SetPaying(false);
        Assert.Empty(UnityEngine.EngineLoop.Errors);
    }

    [Fact]
    public void OutfitStoreEquipsAnOwnedOutfitAndUpgradesItWithGold()
    {
        // 5000 gold with outfit 1 owned; outfit buttons are numbered one above the saved index, so
        // button 1 equips CurOutfit 0 and upgrades outfitLevel[0].
        GameHost host = Start(",\"Level\":1,\"Gold\":5000", "0", ",\"OutfitUnlocked\":\"1\"");
        host.Run("click UIManager.PressedOutFitBtnMainPanel");

        host.Run("click UIManager.PressedOutfitBtnOutfitPanel 2");
        // Outfit 2 is not owned, so nothing is equipped and its mission text is shown instead.
        Assert.Equal("-1", host.Run("get GameController.currentOutfit"));
        Assert.Equal("Earn 500 coins in total", host.Run("get UIManager.missionInfoCharOutfitPanel.text"));

        host.Run("click UIManager.PressedOutfitBtnOutfitPanel 1");
        Assert.Equal("0", host.Pref("CurOutfit"));
        Assert.Equal("2000", host.Run("get UIManager.goldEnoughUpgradeOutfitStore.text"));
        host.Run("click UIManager.PressedUpgradeOutfitStore");
        host.Wait(1);
        // The 2000 upgrade takes gold from 5000 to 3000; the next level costs 4000, more than is
        // left, and the upgrade button no longer takes clicks.
        Assert.Equal("3000", host.Pref("Gold"));
        Assert.Equal("1", host.Run("get UpgradeManager.outfitLevel[0]"));
        Assert.Equal("Rookie Rex +1", host.Run("get UIManager.outfitUI[0].nameOutfitTxt.text"));
        Assert.Equal("4000", host.Run("get UIManager.goldEnoughUpgradeOutfitStore.text"));
        Assert.Equal("False", host.Run("get UIManager.upgradeBtnOutfitStore.raycastTarget"));
    }

    [Fact]
    public void BowStoreEquipsAnOwnedBowAndUpgradesItWithPieces()
    {
        // Bow 0 saved four times: its ownership piece and three more.
        GameHost host = Start(",\"Level\":1", "0,0,0,0,5");
        host.Run("click UIManager.PressedBowStoreBtnMainPanel");

        // Bow 6 is not owned and stays unequipped; bow buttons use the saved index directly, so
        // button 5 saves CurBow 5 and shows its damage 11.25 and range 1.
        host.Run("click UIManager.PressedBowBtnBowStorePanel 6");
        Assert.Equal("0", host.Run("get GameController.currentBow"));
        host.Run("click UIManager.PressedBowBtnBowStorePanel 5");
        Assert.Equal("5", host.Pref("CurBow"));
        Assert.Equal("11.25", host.Run("get UIManager.infoDamageBowStorePanel.text"));
        Assert.Equal("1", host.Run("get UIManager.infoRangeBowStorePanel.text"));

        host.Run("click UIManager.PressedBowBtnBowStorePanel 0");
        // Bow 0's three extra pieces meet the 3 needed; after the upgrade the next level needs 6,
        // so the count reads 3/6 and the button is off.
        Assert.Equal("3/3", host.Run("get UIManager.pieceBowBowStore.text"));
        host.Run("click UIManager.PressedUpgraBowBowStore");
        Assert.Equal("1", host.Run("get UpgradeManager.bowLevel[0]"));
        Assert.Equal("Twig Bow +1", host.Run("get UIManager.bowUI[0].nameBowTxt.text"));
        Assert.Equal("3/6", host.Run("get UIManager.pieceBowBowStore.text"));
        Assert.Equal("False", host.Run("get UIManager.upgradeBtnBowStore.raycastTarget"));
    }

    [Fact]
    public void UnpaidPurchasesAndRestoreGrantNothing()
    {
        // With paying off, none of the five coin packs, three items, VIP, two packs or restore may
        // change gold, items, VIP, pack prefs or owned bows.
        GameHost host = Start(",\"Level\":1,\"Gold\":100");
        for (int i = 0; i < 5; i++)
        {
            host.Run("click UIManager.PressedBuyCoinCoinStore " + i);
        }
        for (int i = 0; i < 3; i++)
        {
            host.Run("click UIManager.PressedBuyItemCoinStore " + i);
        }
        host.Run("click UIManager.PressedGetVipAccessPanel");
        host.Run("click UIManager.PressedBuyNowStarterPackPanel");
        host.Run("click UIManager.PressedBuyNowNoelPackPanel");
        host.Run("click UIManager.PressedRestoreBtnSettingPanel");
        host.Wait(1);

        Assert.Equal("100", host.Pref("Gold"));
        Assert.Equal("0", host.Run("get GameController.heal"));
        Assert.Equal("0", host.Run("get GameController.shield"));
        Assert.Equal("0", host.Run("get GameController.isVipAccess"));
        Assert.Equal("none", host.Pref("IsStarterPack"));
        Assert.Equal("none", host.Pref("IsNoelPack"));
        Assert.Equal("0", host.Pref("BowUnlocked"));
    }

    [Fact]
    public void PaidPurchasesGrantCoinsItemsAndPacks()
    {
        GameHost host = Start(",\"Level\":1,\"Gold\":100");
        Billing.SetPaying(true);

        host.Run("click UIManager.PressedBuyCoinCoinStore 0");
        host.Run("click UIManager.PressedBuyItemCoinStore 2");
        host.Run("click UIManager.PressedBuyNowStarterPackPanel");
        host.Wait(1);
        // Coin pack 0, item 2 and the starter pack together take gold from 100 to 1800, give 25
        // heals and 25 shields, and add and equip bow 31.
        Assert.Equal("1800", host.Pref("Gold"));
        Assert.Equal("25", host.Pref("Heal"));
        Assert.Equal("25", host.Pref("Shield"));
        Assert.Equal("31", host.Pref("CurBow"));
        Assert.Equal("0,31", host.Pref("BowUnlocked"));

        // A new install restores the pack, not the coins.
        host = Start(",\"Level\":1");
        host.Run("click UIManager.PressedRestoreBtnSettingPanel");
        Assert.Equal("1", host.Pref("IsStarterPack"));
        Assert.Equal("0", host.Run("get GameController.gold"));
    }

    [Fact]
    public void PaidVipGivesBow30AndNoAdsUntilTheStoreEndsIt()
    {
        GameHost host = Start(",\"Level\":1");
        Billing.SetPaying(true);
        // The paid VIP equips bow 30 and turns ads off; after a second for the save, a restart
        // keeps bow 30 usable and isVipAccess 1.
        host.Run("click UIManager.PressedGetVipAccessPanel");
        Assert.Equal("30", host.Pref("CurBow"));
        Assert.True(UIManager.instance.CheckNoAds());

        host.Wait(1);
        host = Restart();
        host.Run("click UIManager.PressedBowStoreBtnMainPanel");
        Assert.Equal("True", host.Run("get UIManager.bowUI[30].canUse"));
        Assert.Equal("1", host.Run("get GameController.isVipAccess"));

        // The subscription has lapsed: the next start ends VIP and offers it again.
        Billing.SetPaying(false);
        // The errors from the paid part are checked here, before the lapsed start; Dispose checks
        // the rest.
        Assert.Empty(UnityEngine.EngineLoop.Errors);
        host = Restart();
        // With the store no longer paying, this start clears IsVipAccess and CurBow, turns ads
        // back on and shows the VIP panel with its trial offer.
        Assert.Equal("0", host.Pref("IsVipAccess"));
        Assert.Equal("0", host.Pref("CurBow"));
        Assert.False(UIManager.instance.CheckNoAds());
        Assert.Equal("True", host.Run("get UIManager.vipAccessPanel.activeSelf"));
        Assert.Equal("Start free trial", host.Run("get LanguageManager.startForFree.text"));
    }

    [Fact]
    public void VipCardsScrollBothWaysShowingTheOneLitCard()
    {
        // names is in card order, so card 3 is RemoveAds and card 2 is Money.
        GameHost host = Start(",\"Level\":1");
        host.Run("click UIManager.PressedVipAccessBtnMainPanel");
        // Left from armor comes round to remove ads, then money; right goes back to remove ads.
        string[] presses = { "Left", "Left", "Right" };
        int[] cards = { 3, 2, 3 };
        string[] names = { "Armor", "DailyGift", "Money", "RemoveAds" };
        for (int i = 0; i < presses.Length; i++)
        {
            host.Run("click UIManager.Pressed" + presses[i] + "VipAccesspanel");
            host.Wait(1);
            // After each press the lit card's x position must equal 581 times curBenefitVipAccess
            // with two decimals; e.g. a value of 2 gives "(1162.00, 0.00)". Only that card's outer
            // glow is active.
            string view = (581 * int.Parse(host.Run("get UIManager.curBenefitVipAccess"))).ToString("0.00");
            Assert.Equal("(" + view + ", 0.00)", host.Run("get UIManager.contentVipAccess.children[" + cards[i] + "].anchoredPosition"));
            for (int card = 0; card < 4; card++)
            {
                Assert.Equal((card == cards[i]).ToString(), host.Run("get UIManager.outerGlow" + names[card] + ".activeSelf"));
            }
        }
    }

    [Fact]
    public void OutfitsUnlockWhenTheirMissionIsMet()
    {
        // Outfit 1 asks for level 3, outfit 3 for 10 headshots, outfit 6 for 3 two-player games.
        GameHost host = Start(",\"Level\":3,\"HeadshotCount\":9,\"PlayMode2PlayerNTime\":3");
        Assert.Equal("Rookie Rex", host.Run("get UIManager.nameNewWeapon.text"));
        host.Run("click UIManager.PressedEquipGetNewWeaponPanel");
        Assert.Equal("0", host.Pref("CurOutfit"));
        Assert.Equal("Night Owl", host.Run("get UIManager.nameNewWeapon.text"));
        host.Run("click UIManager.PressedNoThankGetNewWeaponPanel");
        Assert.Equal("1,6", host.Pref("OutfitUnlocked"));

        host.Run("click UIManager.PressedOutFitBtnMainPanel");
        host.Run("click UIManager.PressedOutfitBtnOutfitPanel 3");
        // Outfit 3 is one headshot short at 9/10 and stays locked; outfitUI is indexed by outfit
        // number minus one, so [2] is outfit 3 and [5] is outfit 6.
        Assert.Equal("9/10", host.Run("get UIManager.progressTxtInfoOutfitPanel.text"));
        Assert.Equal("False", host.Run("get UIManager.outfitUI[2].canUse"));
        Assert.Equal("True", host.Run("get UIManager.outfitUI[5].canUse"));
        // The VIP outfit waits for its pack.
        Assert.Equal("False", host.Run("get UIManager.outfitUI[18].canUse"));
    }

    [Fact]
    public void UpgradesStopAtLevelSixAndCostMoreEachLevel()
    {
        // Both items start at level 5: the outfit's last upgrade costs 12000, taking 20000 to
        // 8000, then shows COMING SOON and turns its button off; the bow at level 5 shows 0/18 and
        // its button is off.
        GameHost host = Start(",\"Level\":1,\"Gold\":20000,\"CurOutfit\":0", "0", ",\"OutfitUnlocked\":\"1\",\"OutfitLevel\":\"5\",\"BowLevel\":\"5\"");
        host.Run("click UIManager.PressedOutFitBtnMainPanel");
        Assert.Equal("12000", host.Run("get UIManager.goldEnoughUpgradeOutfitStore.text"));
        host.Run("click UIManager.PressedUpgradeOutfitStore");
        Assert.Equal("8000", host.Pref("Gold"));
        Assert.Equal("COMING SOON", host.Run("get UIManager.goldEnoughUpgradeOutfitStore.text"));
        Assert.Equal("False", host.Run("get UIManager.upgradeBtnOutfitStore.raycastTarget"));

        host.Run("click UIManager.PressedBackBtnOutFitPanel");
        host.Run("click UIManager.PressedBowStoreBtnMainPanel");
        Assert.Equal("0/18", host.Run("get UIManager.pieceBowBowStore.text"));
        Assert.Equal("False", host.Run("get UIManager.upgradeBtnBowStore.raycastTarget"));
    }

    [Fact]
    public void RandomUnlockPicksOnlyLockedBowsForGold()
    {
        // Bows 0 to 27 are owned, so two locked bows remain for 2500 gold.
        string owned = string.Join(",", System.Linq.Enumerable.Range(0, 28));
        GameHost host = Start(",\"Level\":1,\"Gold\":2500", owned);
        host.Run("click UIManager.PressedBowStoreBtnMainPanel");
        Assert.Equal("True", host.Run("get SuperScrollUI.unLockBtn.raycastTarget"));

        // The first unlock opens the new-weapon panel, which is dismissed before the second
        // unlock.
        host.Run("click SuperScrollUI.PressedUnLockRandomBtn");
        host.Run("click UIManager.PressedNoThankGetNewWeaponPanel");
        host.Run("click SuperScrollUI.PressedUnLockRandomBtn");
        host.Wait(1);
        // The owned list stays first and the two new bows follow in either order; 2500 less the
        // two unlocks leaves 500, so each took 1000.
        Assert.Equal(owned + ",", host.Pref("BowUnlocked").Substring(0, owned.Length + 1));
        Assert.Equal(new[] { "28", "29" }, Sorted(host.Pref("BowUnlocked").Substring(owned.Length + 1)));
        Assert.Equal("500", host.Pref("Gold"));
        Assert.Equal("True", host.Run("get UIManager.bowUI[28].canUse"));
        // Nothing is left locked.
        Assert.Equal("False", host.Run("get SuperScrollUI.unLockBtn.raycastTarget"));
    }

    [Fact]
    public void RandomUnlockIsOffWhileGoldIsShort()
    {
        // 999 is one short of the 1000 each unlock took above, so the random-unlock button is off.
        GameHost host = Start(",\"Level\":1,\"Gold\":999");
        host.Run("click UIManager.PressedBowStoreBtnMainPanel");
        Assert.Equal("False", host.Run("get SuperScrollUI.unLockBtn.raycastTarget"));
    }

    static string[] Sorted(string list)
    {
        // Sorting is by string, which puts "28" before "29" here; it removes the random order of
        // the unlocks from the comparison.
        string[] items = list.Split(',');
        Array.Sort(items);
        return items;
    }
}
