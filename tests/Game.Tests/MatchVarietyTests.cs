/*
 * Plays campaign matches through the game host and checks rules that hold inside a match: the
 * boss's teleport dodge and its shield, arrows sticking in the barrier, moving matches, two-enemy
 * levels above thirty, bomb, ice and fire arrows, the falling gift and the equipped outfit. Each
 * test writes a save as preference pairs for TestGame.Start, waits for the home screen, presses
 * the campaign button and then advances time with Wait. CallBoss brings the boss with a single
 * head shot, and LivingEnemies leaves out dead and inactive enemies. The tests read and set the
 * game's singletons directly, so the order of the steps inside a test matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchVarietyTests
{
    // A campaign match at that level with the tutorial done and that bow equipped; the match is
    // started again until its roll gives a moving one or a static one, as asked.
    static GameHost StartMatch(int level, bool isMove = false, int bow = 0)
    {
        // Whether the match moves is rolled while the match starts, so the only way to choose it
        // is to start over; the loop returns only once a start gives the kind asked for.
        while (true)
        {
            // IsFirstPlay and IsPlayTutorial set to 1 skip the first-run flow and the tutorial, so
            // the campaign button leads straight into a match at the given level with bow CurBow.
            GameHost host = TestGame.Start(("IsFirstPlay", 1), ("Level", level), ("IsPlayTutorial", 1), ("CurBow", bow));
            // Three seconds let the home screen come up before the button is pressed; two more let
            // the match place its player and enemies.
            host.Wait(3);
            host.Run("click UIManager.PressedModeCampainBtnMainPanel");
            host.Wait(2);
            if (Manager.instance.player1.isMove == isMove)
            {
                return host;
            }
        }
    }

    // The next kill reaches the level's goal.
    static BossController CallBoss(GameHost host)
    {
        // Every kill adds one point of exp (see the bomb test), so setting exp one below the
        // truncated goal makes the next kill reach it: with a goal of 10, exp becomes 9 and the
        // kill makes 10.
        GameController.instance.exp = (int)Manager.instance.expEnough - 1;
        TestGame.Shoot(host, "enemy", "Head");
        host.Wait(2);
        // FindObjectOfType returns null if no boss has appeared within the two seconds.
        return Object.FindObjectOfType<BossController>();
    }

    static EnemyController[] LivingEnemies()
    {
        // The false argument leaves inactive objects out, and the isDie filter drops enemies that
        // are dead but still active.
        return Object.FindObjectsOfType(typeof(EnemyController), false).Cast<EnemyController>().Where(e => !e.isDie).ToArray();
    }

    [Fact]
    public void AnArrowEnteringCheckTeleportMakesTheBossJumpToAnotherLane()
    {
        GameHost host = StartMatch(2);
        BossController boss = CallBoss(host);
        // The lane index before the dodge; it also indexes the lane table read further down.
        int lane = boss.idPostion;
        TestGame.Fire(host);
        // At level 2 the zone never shows, and a hidden zone is not struck.
        Assert.Equal("no checkTeleport on boss", host.Run("hit boss checkTeleport"));
        // The hit that found no zone left the boss in its lane.
        Assert.Equal(lane, boss.idPostion);
        // Shown just before the strike: the boss hides it again whenever it shoots.
        boss.checkTeleport.SetActive(true);

        // A hit on the shown zone makes the boss vanish at once; 0.6 s later it is back in another
        // lane.
        Assert.Equal("hit boss checkTeleport", host.Run("hit boss checkTeleport"));
        Assert.False(boss.gameObject.activeSelf);
        host.Wait(0.6f);

        Assert.True(boss.gameObject.activeSelf);
        Assert.False(boss.checkTeleport.activeSelf);
        // The new lane differs from the old one, the boss stands at that lane's y from the enemy
        // prefab's position table, and its hp is full again.
        Assert.NotEqual(lane, boss.idPostion);
        Assert.Equal(Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[boss.idPostion].minXAndY.y, boss.transform.position.y);
        Assert.Equal(boss.hp, boss.curHp);
        // Its fire rolls come 0.6 s apart at level 1, 5% sooner each level.
        Assert.Equal("0.57", host.Run("get BossController.waitTime"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AShieldedBossTakesNoHarmAndDoesNotDodge()
    {
        GameHost host = StartMatch(2);
        BossController boss = CallBoss(host);
        TestGame.Fire(host);
        boss.checkTeleport.SetActive(true);
        // With the shield up, the same teleport hit no longer makes the boss vanish, a body hit
        // costs no hp, and the shield's hit sound plays instead.
        boss.GetShieldItem(2f, true);

        Assert.Equal("hit boss checkTeleport", host.Run("hit boss checkTeleport"));
        Assert.True(boss.gameObject.activeSelf);
        Assert.Equal("hit boss Body", host.Run("hit boss Body"));
        Assert.Equal(boss.hp, boss.curHp);
        Assert.Equal("attackShield", host.Run("get BossController.audioSource.clip"));
    }

    [Fact]
    public void AnArrowStopsOnTheBarrierAndMovesWithItDoingNoHarm()
    {
        GameHost host = StartMatch(2);
        // The barrier is first hidden to show that a shot then finds none, then started with
        // OnStart and shown again for the real shot.
        Manager.instance.barrier.gameObject.SetActive(false);
        Assert.Equal("no barrier", TestGame.Shoot(host, "barrier", "Body"));
        Manager.instance.barrier.OnStart();
        Manager.instance.barrier.gameObject.SetActive(true);
        // Taken before the shot, so the enemy's hp can be checked afterwards.
        EnemyController enemy = LivingEnemies()[0];

        Assert.Equal("hit barrier Body", TestGame.Shoot(host, "barrier", "Body"));
        // The arrow now hangs under the barrier in the hierarchy and is no longer flying.
        Arrow arrow = Manager.instance.barrier.GetComponentInChildren<Arrow>();
        Assert.False(arrow.isFlying);
        Assert.Equal("trungGo", host.Run("get SoundAndAudioManager.otherSource.clip"));
        // The arrow's height above the barrier stays the same to three decimals over half a
        // second, so it moves with the barrier.
        float offset = arrow.transform.position.y - Manager.instance.barrier.transform.position.y;
        host.Wait(0.5f);
        Assert.Equal(offset, arrow.transform.position.y - Manager.instance.barrier.transform.position.y, 3);
        // Neither the enemy nor the player, at a full 6 hp, is harmed by the stuck arrow.
        Assert.Equal(enemy.hp, enemy.curHp);
        Assert.Equal(6f, Manager.instance.player1.curHp);

        // A pass of its lower bound every 4 s: from the tenth on, the barrier also spins.
        host.Wait(40);
        Assert.Equal("True", host.Run("get BarrierController.isRotate"));
        Vector3 angles = Manager.instance.barrier.transform.eulerAngles;
        host.Wait(1);
        // A second later the angles have changed, so the barrier is actually turning and not only
        // flagged to.
        Assert.NotEqual(angles, Manager.instance.barrier.transform.eulerAngles);
    }

    [Fact]
    public void InAMovingMatchThePlayerAndTheEnemyWalkInsideTheirBounds()
    {
        // Level 25 with isMove true: StartMatch retries until the roll gives a moving match.
        GameHost host = StartMatch(25, true);
        StickMan player = Manager.instance.player1;
        EnemyController enemy = LivingEnemies()[0];
        // The enemy's animator is in its walking state.
        Assert.True(enemy.stickManAnimation.anim.GetBool("IsMove"));
        float playerX = player.transform.position.x, enemyX = enemy.transform.position.x;

        // One frame's step: a longer sample can end where it began, after a turn at a bound.
        host.Frame();
        // One frame moves each man by speedMove × FrameTime, to four decimals; Abs allows for
        // walking either way.
        Assert.Equal(player.speedMove * GameHost.FrameTime, Mathf.Abs(player.transform.position.x - playerX), 4);
        Assert.Equal(enemy.speedMove * GameHost.FrameTime, Mathf.Abs(enemy.transform.position.x - enemyX), 4);
        // Twenty samples half a second apart cover ten seconds; the 0.1 slack on each bound allows
        // a single step past it before the turn.
        for (int i = 0; i < 20; i++)
        {
            host.Wait(0.5f);
            Assert.InRange(player.transform.position.x, player.minXAndMinY.x - 0.1f, player.maxXAndMaxY.x + 0.1f);
            Assert.InRange(enemy.transform.position.x, enemy.minXAndMinY.x - 0.1f, enemy.maxXAndMaxY.x + 0.1f);
        }
    }

    [Fact]
    public void AboveLevelThirtyTheMatchGoesOnOnlyWhenBothEnemiesAreDead()
    {
        GameHost host = StartMatch(31);
        // Above level thirty the match starts with two living enemies.
        Assert.Equal(2, LivingEnemies().Length);
        // exp is set two short of the goal, so the first kill leaves it one short and brings no
        // boss, and the second kill reaches it: with a goal of 10, 8 becomes 9 and then 10.
        GameController.instance.exp = (int)Manager.instance.expEnough - 2;

        TestGame.Shoot(host, "enemy", "Head");
        Assert.Single(LivingEnemies());
        Assert.False(Manager.instance.isSpawnBoss);

        TestGame.Shoot(host, "enemy", "Head");
        Assert.Empty(LivingEnemies());
        Assert.True(Manager.instance.isSpawnBoss);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ABombArrowHurtsTheMenNearWhereItStrikes()
    {
        // Bow 24 shoots bombs.
        GameHost host = StartMatch(2, false, 24);
        EnemyController enemy = LivingEnemies()[0];

        // A body shot from the bomb bow kills the enemy outright, which adds one point of exp.
        TestGame.Shoot(host, "enemy", "Body");
        Assert.True(enemy.isDie);
        Assert.Equal(1, GameController.instance.exp);
        Assert.Equal("arrowExplosion", host.Run("get SoundAndAudioManager.otherSource.clip"));
        // The explosion effect is placed where the enemy stood; the player keeps a full 6 hp, and
        // exactly one living enemy is found afterwards.
        Assert.Equal(enemy.transform.position, Manager.instance.effectExplosionArrow.transform.position);
        Assert.Equal(6f, Manager.instance.player1.curHp);
        Assert.Single(LivingEnemies());
    }

    [Fact]
    public void AnIceArrowFreezesItsTargetForThreeSeconds()
    {
        // Bow 32 shoots ice.
        GameHost host = StartMatch(2, false, 32);
        BossController boss = CallBoss(host);

        TestGame.Shoot(host, "boss", "Body");
        // The ice arrow also does the bow's normal damage.
        Assert.Equal(boss.hp - Manager.instance.player1.bow.damage, boss.curHp);
        Assert.True(boss.isFreeze);
        // Still frozen at 2.9 s and thawed by 3.1 s, which brackets the three seconds.
        host.Wait(2.9f);
        Assert.True(boss.isFreeze);
        host.Wait(0.2f);
        Assert.False(boss.isFreeze);
    }

    [Fact]
    public void AFireArrowBurnsItsTargetOneHpASecondForTwoSeconds()
    {
        // Bow 28 shoots fire.
        GameHost host = StartMatch(2, false, 28);
        BossController boss = CallBoss(host);

        TestGame.Shoot(host, "boss", "Body");
        // The hp just after the hit, below full, before any burn tick.
        float hp = boss.curHp;
        Assert.True(boss.hp > hp);
        // 1.05 s leaves slack past the first tick at one second; the ticks at 1 s and 2 s take hp
        // − 1 and then hp − 2, and two more seconds show no third tick.
        host.Wait(1.05f);
        Assert.Equal(hp - 1, boss.curHp);
        host.Wait(1f);
        Assert.Equal(hp - 2, boss.curHp);
        host.Wait(2f);
        Assert.Equal(hp - 2, boss.curHp);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheFallingGiftLandsAndGoesBackToThePool()
    {
        GameHost host = StartMatch(2);
        GiftNoel gift = Object.FindObjectOfType<GiftNoel>();
        // A gift is already falling when the match starts.
        Assert.Equal("True", host.Run("get NoelManager.isFalling"));

        // Left alone for five seconds it lands, its object is deactivated and isFalling drops.
        host.Wait(5);
        Assert.False(gift.gameObject.activeSelf);
        Assert.Equal("False", host.Run("get NoelManager.isFalling"));
    }

    [Fact]
    public void AGiftShotOutOfTheAirGivesItsGold()
    {
        GameHost host = StartMatch(2);
        GiftNoel gift = Object.FindObjectOfType<GiftNoel>();

        // A hit on the gift removes it at once and ends the fall.
        Assert.Equal("hit gift Body", TestGame.Shoot(host, "gift", "Body"));
        Assert.False(gift.gameObject.activeSelf);
        Assert.Equal("False", host.Run("get NoelManager.isFalling"));
        // It pays 35 through the shared gold panel, and a gift particle effect plays.
        Assert.Equal("+35", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        Assert.Equal("True", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        Assert.Contains(Object.FindObjectsOfType(typeof(ParticleSystem), false).Cast<ParticleSystem>(), e => e.name.StartsWith("prefabEffectGift") && e.isPlaying);
    }

    [Fact]
    public void Player1WearsTheEquippedOutfitWithSixHpPlusItsLevelAndLosesTheHelmetAtDeath()
    {
        // Started by hand rather than through StartMatch, so the outfit's level can be set between
        // the home screen and the match.
        GameHost host = TestGame.Start(("IsFirstPlay", 1), ("Level", 2), ("IsPlayTutorial", 1), ("CurOutfit", 2));
        host.Wait(3);
        // Outfit 2 at level 3: hp is 6 + 3 = 9, as asserted below.
        UpgradeManager.instance.outfitLevel[2] = 3;
        host.Run("click UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(2);
        PlayerController player = Manager.instance.player1;
        OufitController outfit = player.GetComponentInChildren<OufitController>();

        Assert.Equal(9f, player.hp);
        Assert.Equal(9f, player.curHp);
        Assert.Equal("Head", player.helmet.transform.parent.name);
        // Every body part is tinted with the outfit's skin colour.
        Assert.All(player.GetComponentsInChildren<BodyPart>(), p => Assert.Equal(outfit.skin, p.GetComponent<SpriteRenderer>().color));

        // A bomb of 9 takes all 9 hp; at death the helmet moves from the head to the player's
        // root, and its rigidbody loses all its constraints.
        player.GetBomb(9f);
        Assert.Equal(player.transform, player.helmet.transform.parent);
        Assert.Equal(RigidbodyConstraints2D.None, player.helmet.GetComponent<Rigidbody2D>().constraints);
    }
}
