/*
 * Plays the campaign through GameHost: Run sends text commands (click a handler, get a field, hit
 * a target's body part) and returns a reply, Wait advances game time in seconds, and Pref reads a
 * saved value, while some tests set Manager, GameController and UpgradeManager fields directly.
 * The tests cover the tutorial through the boss to the next level, death with one revive, bow
 * damage and multi-arrow shots, the enemy goal, and what heal and shield cost. Most end by
 * asserting that EngineLoop.Errors is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    /// <summary>
    /// Opens the campaign with fixed waits before and after the button; the bow tests repeat these
    /// steps by hand so they can act before or right after the level loads.
    /// </summary>
    static GameHost StartCampaign()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        host.Run("click UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(2);
        return host;
    }

    // The enemy shoots every 4.5 s and its arrows last 5 s, so one is in flight after this wait.
    static string EnemyHits(GameHost host, string part)
    {
        host.Wait(4.6f);
        // The tests expect the reply to echo the command when the hit lands.
        return host.Run("hit player1 " + part);
    }

    static Arrow[] ArrowsInFlight(StickMan shooter)
    {
        // Only active arrows that are still flying and were shot by the given stick man count, so
        // arrows no longer flying or shot by anyone else are left out.
        return Object.FindObjectsOfType(typeof(Arrow), false).Cast<Arrow>().Where(a => a.isFlying && a.stickMan == shooter).ToArray();
    }

    [Fact]
    public void TheLevelPlaysFromTheTutorialToTheWinAndTheNextLevel()
    {
        GameHost host = StartCampaign();
        Assert.Equal("6", host.Run("get Manager.player1.curHp"));
        Assert.Equal("Level 1", host.Run("get UIManager.levelTxtModeCampainPanel.text"));

        // The tutorial's hand has already drawn and shot.
        Assert.Equal("hit enemy Head", host.Run("hit enemy Head"));
        // After the first hit the tutorial counts as played both in memory and in the saved prefs,
        // and its animation is off.
        Assert.Equal("1", host.Run("get GameController.isPlayTutorial"));
        Assert.Equal("1", host.Pref("IsPlayTutorial"));
        Assert.Equal("False", host.Run("get UIManager.animTutorial.gameObject.activeSelf"));
        Assert.Equal("hit enemy Head", TestGame.Shoot(host, "enemy", "Head"));
        // The goal is three (expEnough is 3 in the goal test): after the second hit the boss is
        // not due, after the third animBoss is active.
        Assert.Equal("False", host.Run("get Manager.isSpawnBoss"));
        Assert.Equal("hit enemy Body", TestGame.Shoot(host, "enemy", "Body"));
        Assert.Equal("True", host.Run("get UIManager.animBoss.activeSelf"));

        // Two seconds give the boss time to appear, as in the goal test; three head shots then
        // empty its health bar.
        host.Wait(2);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("hit boss Head", TestGame.Shoot(host, "boss", "Head"));
        }
        host.Wait(0.5f);
        Assert.Equal("0", host.Run("get UIManager.healthBarModeCampainPanel.fillAmount"));
        // Three more seconds bring the win panel; by then the level is 2 and both the level and
        // the gold are saved.
        host.Wait(3);

        Assert.Equal("True", host.Run("get UIManager.endWinModeCampainPanel.activeSelf"));
        Assert.Equal("2", host.Run("get GameController.level"));
        Assert.Equal("2", host.Pref("Level"));
        string gold = host.Run("get GameController.gold");
        Assert.True(int.Parse(gold) > 0);
        Assert.Equal(gold, host.Pref("Gold"));

        // Resuming hides the win panel and starts level 2, where exp starts again: one hit makes
        // it 1.
        host.Run("click UIManager.PressedResumeWinGameModeCampain");
        host.Wait(1);
        Assert.Equal("False", host.Run("get UIManager.endWinModeCampainPanel.activeSelf"));
        Assert.Equal("Level 2", host.Run("get UIManager.levelTxtModeCampainPanel.text"));
        Assert.Equal("hit enemy Head", TestGame.Shoot(host, "enemy", "Head"));
        Assert.Equal("1", host.Run("get GameController.exp"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DeathOffersOneReviveThenTheLossPanel()
    {
        GameHost host = StartCampaign();
        // The first hit ends the tutorial, as in the level test, before the enemy's shots are
        // counted.
        host.Run("hit enemy Head");

        // Each body hit costs 3 of the 6 HP: 6 to 3, then 3 to 0, which kills.
        Assert.Equal("hit player1 Body", EnemyHits(host, "Body"));
        Assert.Equal("3", host.Run("get Manager.player1.curHp"));
        Assert.Equal("hit player1 Body", EnemyHits(host, "Body"));
        Assert.Equal("True", host.Run("get Manager.player1.isDie"));
        host.Wait(3.2f);
        Assert.Equal("True", host.Run("get UIManager.revivePanel.activeSelf"));

        // Continuing revives with full HP and a shield.
        host.Run("click ReviveController.PressedContinueBtn");
        host.Wait(1);
        Assert.Equal("False", host.Run("get UIManager.revivePanel.activeSelf"));
        Assert.Equal("6", host.Run("get Manager.player1.curHp"));
        Assert.Equal("True", host.Run("get Manager.player1.isShield"));

        // The second death gets no revive offer: after the same wait the loss panel shows, with
        // score 2 and nothing left under characterTF.
        EnemyHits(host, "Head");
        EnemyHits(host, "Head");
        host.Wait(3.2f);
        Assert.Equal("False", host.Run("get UIManager.revivePanel.activeSelf"));
        Assert.Equal("True", host.Run("get UIManager.endLoseModeCampainPanel.activeSelf"));
        Assert.Equal("2", host.Run("get UIManager.scoreTxtEndLoseGameModeCampain.text"));
        Assert.Equal("0", host.Run("get Manager.characterTF.childCount"));

        // Restarting hides the loss panel and brings the player back at 6 HP.
        host.Run("click UIManager.PressedRestartLoseGameModeCampain");
        host.Wait(1);
        Assert.Equal("False", host.Run("get UIManager.endLoseModeCampainPanel.activeSelf"));
        Assert.Equal("6", host.Run("get Manager.player1.curHp"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NoThanksTakesTheLossPath()
    {
        GameHost host = StartCampaign();
        host.Run("hit enemy Head");
        EnemyHits(host, "Body");
        EnemyHits(host, "Body");
        host.Wait(3.2f);

        // Declining the revive shows the loss panel at once, with no wait.
        host.Run("click ReviveController.PressedNoThanksBtn");

        Assert.Equal("False", host.Run("get UIManager.revivePanel.activeSelf"));
        Assert.Equal("True", host.Run("get UIManager.endLoseModeCampainPanel.activeSelf"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BowDamageGrowsWithUpgradesAndAShieldStopsIt()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        // Set before the campaign button, so the bow is built from bowLevel[0] = 2 and has damage
        // 16.
        UpgradeManager.instance.bowLevel[0] = 2;
        host.Run("click UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(2);
        Assert.Equal(16f, Manager.instance.player1.bow.damage, 3);

        host.Run("hit enemy Head");
        host.Wait(4.6f);
        // A shield taken while the enemy's arrow flies keeps HP at 6 through a body hit; 2.1 s
        // later, past the 2 s passed in, it is off.
        Manager.instance.player1.GetShieldItem(2f, true);
        Assert.Equal("hit player1 Body", host.Run("hit player1 Body"));
        Assert.Equal(6f, Manager.instance.player1.curHp);
        host.Wait(2.1f);
        Assert.False(Manager.instance.player1.isShield);
    }

    [Fact]
    public void MultiArrowBowsShootTogetherOrOneAfterAnother()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        host.Run("click UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(2);
        host.Run("hit enemy Head");
        BowScript bow = Manager.instance.player1.bow;
        int count = GameController.instance.countArrow;

        // Together: three arrows leave at once, each with its own vertical speed, and countArrow
        // rises by three.
        bow.isTrippleArrowTogether = true;
        bow.FireArrow(new Vector3(-2f, -1f, 0f), false);
        Arrow[] together = ArrowsInFlight(bow.stickMan);
        Assert.Equal(3, together.Length);
        Assert.Equal(3, together.Select(a => a.velocity.y).Distinct().Count());
        Assert.Equal(count + 3, GameController.instance.countArrow);

        // After six seconds none of the three counts as flying, so the next checks see only new
        // arrows.
        host.Wait(6);
        bow.isTrippleArrowTogether = false;
        // One after another: a single arrow leaves at once and the second within 0.2 s.
        bow.isDoubleArrowDiscrete = true;
        bow.FireArrow(new Vector3(-2f, -1f, 0f), false);
        Assert.Single(ArrowsInFlight(bow.stickMan));
        host.Wait(0.2f);
        Assert.Equal(2, ArrowsInFlight(bow.stickMan).Length);
    }

    [Fact]
    public void AnEnemyKillBringsTheNextEnemyUntilTheGoalThenTheBoss()
    {
        GameHost host = StartCampaign();
        host.Run("hit enemy Head");
        // The goal is 3; with exp set to 1 the next kill makes 2, below the goal, so one live
        // enemy remains, and the kill after makes 3, which calls the boss.
        Assert.Equal(3f, Manager.instance.expEnough);
        Assert.Equal(1, Object.FindObjectsOfType(typeof(EnemyController), false).Cast<EnemyController>().Count(e => !e.isDie));

        GameController.instance.exp = 1;
        TestGame.Shoot(host, "enemy", "Body");
        Assert.False(Manager.instance.isSpawnBoss);
        Assert.Equal(1, Object.FindObjectsOfType(typeof(EnemyController), false).Cast<EnemyController>().Count(e => !e.isDie));

        TestGame.Shoot(host, "enemy", "Body");
        Assert.True(Manager.instance.isSpawnBoss);
        host.Wait(2);
        // Two seconds after the goal no enemy is left and a boss exists.
        Assert.Empty(Object.FindObjectsOfType(typeof(EnemyController), false));
        Assert.NotNull(Object.FindObjectOfType<BossController>());
    }

    [Fact]
    public void HealAndShieldCostAnItemOrOneHundredGold()
    {
        GameHost host = StartCampaign();
        PlayerController player = Manager.instance.player1;
        // One heal item, 150 gold and 1 HP: the first heal spends the item and leaves gold at 150.
        GameController.instance.heal = 1;
        GameController.instance.gold = 150;
        player.curHp = 1;

        host.Run("click UIManager.PressedHealBtnModeCampain");
        Assert.Equal(6f, player.curHp);
        Assert.Equal("0", host.Pref("Heal"));
        Assert.Equal(150, GameController.instance.gold);

        player.curHp = 1;
        // With no item left, healing costs 100 gold: 150 to 50, already saved; UseNHeal counts
        // both heals.
        host.Run("click UIManager.PressedHealBtnModeCampain");
        Assert.Equal(6f, player.curHp);
        Assert.Equal("50", host.Pref("Gold"));
        Assert.Equal("2", host.Pref("UseNHeal"));

        // With no shield item and 50 gold, under the 100 needed, the button gives no shield.
        host.Run("click UIManager.PressedShieldBtnModeCampain");
        Assert.False(player.isShield);
        Assert.Equal("0", host.Pref("UseNShield"));

        // GetShieldItem gives a shield directly and charges no gold.
        player.GetShieldItem(2f, true);
        Assert.True(player.isShield);
        Assert.Equal(50, GameController.instance.gold);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ADeadManTakesNeitherHealNorShield()
    {
        GameHost host = StartCampaign();
        host.Run("hit enemy Head");
        // One heal and one shield item, then two body hits kill the player.
        GameController.instance.heal = 1;
        GameController.instance.shield = 1;
        EnemyHits(host, "Body");
        EnemyHits(host, "Body");
        PlayerController player = Manager.instance.player1;
        Assert.True(player.isDie);

        // Neither button acts on a dead player, even while the revive panel is up, and neither
        // item is spent.
        host.Run("click UIManager.PressedHealBtnModeCampain");
        host.Run("click UIManager.PressedShieldBtnModeCampain");
        Assert.Equal(0f, player.curHp);
        Assert.False(player.isShield);
        host.Wait(3.2f);
        Assert.Equal("True", host.Run("get UIManager.revivePanel.activeSelf"));
        host.Run("click UIManager.PressedHealBtnModeCampain");
        Assert.Equal(1, GameController.instance.heal);
        Assert.Equal(1, GameController.instance.shield);
        Assert.Equal("0", host.Pref("UseNHeal"));
        Assert.Empty(EngineLoop.Errors);
    }
}
