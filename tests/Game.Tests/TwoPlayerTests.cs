/*
 * Tests for the two-player mode: a full match from first shots to the end panel, replay and back,
 * scoring for each side and setting, and the end notice. StartMatch starts a fresh game, may swap
 * control, sets the mode's timeMode2Player before opening it, and lets 2 seconds pass. Shoot drags
 * on one half of the screen, and "hit" commands make an arrow strike a player's part.
 * ArrowInFlight finds a shooter's one flying arrow so its direction can be checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TwoPlayerTests
{
    static GameHost StartMatch(bool isControlSwapped)
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        if (isControlSwapped)
        {
            host.Run("click UIManager.PressedControlBtnSettingPanel");
        }
        // Set before the mode opens so the match uses it; with 1, the timer reads "00 59" once the
        // match is under way and the end panel is up after 60.1 s more of waiting.
        UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().timeMode2Player = 1;
        host.Run("click UIManager.PressedMode2PlayerBtnMainPanel");
        host.Wait(2);
        return host;
    }

    // A drag away from the other player on one half of the 1280-pixel-wide screen, released.
    static void Shoot(GameHost host, bool isLeftHalf)
    {
        // Left-half shots drag 100 pixels to the left and right-half shots 100 to the right, away
        // from the player standing on the other side.
        int x = isLeftHalf ? 300 : 1000;
        int back = isLeftHalf ? -100 : 100;
        host.Run("touch Began " + x + " 300");
        host.Run("touch Moved " + (x + back) + " 250");
        host.Run("touch Ended " + (x + back) + " 250");
    }

    static Arrow ArrowInFlight(StickMan shooter)
    {
        // Single fails on none or on two or more, so each call expects exactly one flying arrow
        // from that shooter.
        return Object.FindObjectsOfType(typeof(Arrow), false).Cast<Arrow>().Single(a => a.isFlying && a.stickMan == shooter);
    }

    [Fact]
    public void AMatchIsPlayedToItsEndThenReplayedAndLeft()
    {
        GameHost host = StartMatch(false);
        Assert.Equal("0", host.Run("get UIManager.scorePlayer1TxtMode2Player.text"));
        Assert.Equal("0", host.Run("get UIManager.scorePlayer2TxtMode2Player.text"));
        Assert.Equal("00 59", host.Run("get UIManager.timeMode2PlayerTxt.text"));
        PlayerController player1 = Manager.instance.player1;
        PlayerController player2 = Manager.instance.player2;

        // Two fingers at once, one on each half: each player draws with its own and shoots at the other.
        host.Run("touch Began 300 300");
        // A touch command can carry two touches: the second finger begins at 1000 while the first
        // moves, then the first ends while the second moves, and the second ends last.
        host.Run("touch Moved 250 280 Began 1000 300");
        host.Run("touch Ended 200 250 Moved 1100 250");
        host.Run("touch Ended 1100 250");
        Assert.True(ArrowInFlight(player1).velocity.x > 0);
        Assert.True(ArrowInFlight(player2).velocity.x < 0);
        // A head hit on player 2 scores 2 for player 1 and a body hit on player 1 scores 1 for
        // player 2.
        Assert.Equal("hit player2 Head", host.Run("hit player2 Head"));
        Assert.Equal("hit player1 Body", host.Run("hit player1 Body"));
        Assert.Equal("2", host.Run("get UIManager.scorePlayer1TxtMode2Player.text"));
        Assert.Equal("1", host.Run("get UIManager.scorePlayer2TxtMode2Player.text"));

        // The dead come back after 3 s with a 2-second shield.
        host.Wait(3.1f);
        // The respawned player 2 is a new object, and the character holder has exactly two
        // children again.
        Assert.NotEqual(player2, Manager.instance.player2);
        Assert.True(Manager.instance.player1.isShield && Manager.instance.player2.isShield);
        Assert.Equal("2", host.Run("get Manager.characterTF.childCount"));
        host.Wait(2);
        Assert.False(Manager.instance.player1.isShield || Manager.instance.player2.isShield);

        // From half time the barrier stands between them, moving.
        host.Wait(25);
        Assert.Equal("True", host.Run("get Manager.barrier.gameObject.activeSelf"));
        float y = Manager.instance.barrier.transform.position.y;
        host.Wait(1);
        Assert.NotEqual(y, Manager.instance.barrier.transform.position.y);
        // The match ends with the barrier hidden, player 1 ahead 2 to 1 with one headshot, the
        // two-player count saved as 1 and both characters removed.
        host.Wait(29);
        Assert.Equal("True", host.Run("get UIManager.endgamePvPPanel.activeSelf"));
        Assert.Equal("False", host.Run("get Manager.barrier.gameObject.activeSelf"));
        Assert.Equal("Player 1 wins", host.Run("get UIManager.noticeEndgameModePvP.text"));
        Assert.Equal("2", host.Run("get UIManager.score1EndPvP.text"));
        Assert.Equal("1", host.Run("get UIManager.score2EndPvP.text"));
        Assert.Equal("1", host.Run("get UIManager.headShot1EndPvP.text"));
        Assert.Equal("0", host.Run("get UIManager.headShot2EndPvP.text"));
        Assert.Equal("1", host.Pref("PlayMode2PlayerNTime"));
        Assert.Equal("0", host.Run("get Manager.characterTF.childCount"));

        // Replay resets the scores and headshots and spawns two characters; back returns to the
        // main panel with gold shown and no characters left.
        host.Run("click UIManager.PressedReplayBtnEndGamePvP");
        host.Wait(1);
        Assert.Equal("False", host.Run("get UIManager.endgamePvPPanel.activeSelf"));
        Assert.Equal("0", host.Run("get UIManager.scorePlayer1TxtMode2Player.text"));
        Assert.Equal("0", host.Run("get GameController.headShot1"));
        Assert.Equal("2", host.Run("get Manager.characterTF.childCount"));
        host.Run("click UIManager.PressedBackBtnMode2Player");
        host.Wait(1);
        Assert.Equal("True", host.Run("get UIManager.mainPanel.activeSelf"));
        Assert.Equal("False", host.Run("get UIManager.mode2PlayerPanel.activeSelf"));
        Assert.Equal("True", host.Run("get UIManager.goldPanel.activeSelf"));
        Assert.Equal("0", host.Run("get Manager.characterTF.childCount"));
        Assert.Empty(EngineLoop.Errors);
    }

    // Player 1 stands on the left, or on the right when the Control setting is swapped; the other
    // player shoots from its own half and a kill scores for it.
    [Theory]
    [InlineData(false, "player2", "Head", 2, 0, 1, 0)]
    [InlineData(false, "player1", "Body", 0, 1, 0, 0)]
    [InlineData(true, "player2", "Body", 1, 0, 0, 0)]
    [InlineData(true, "player1", "Head", 0, 2, 0, 1)]
    public void AKillScoresTwoForAHeadshotAndOneOtherwiseForTheOtherPlayer(bool isControlSwapped, string target, string part, int score1, int score2, int headShot1, int headShot2)
    {
        GameHost host = StartMatch(isControlSwapped);
        // The shooter is the player who is not the target, shooting from its own half; e.g.
        // swapped with target player1, player 2 stands left, so the drag is on the left half.
        bool isPlayer1Left = !isControlSwapped;
        Shoot(host, target == "player2" ? isPlayer1Left : !isPlayer1Left);
        Assert.Equal("hit " + target + " " + part, host.Run("hit " + target + " " + part));

        Assert.Equal(score1, GameController.instance.score1);
        Assert.Equal(score2, GameController.instance.score2);
        Assert.Equal(headShot1, GameController.instance.headShot1);
        Assert.Equal(headShot2, GameController.instance.headShot2);
        Assert.Equal("" + score1, host.Run("get UIManager.scorePlayer1TxtMode2Player.text"));
        Assert.Equal("" + score2, host.Run("get UIManager.scorePlayer2TxtMode2Player.text"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Theory]
    [InlineData(3, 1, "Player 1 wins")]
    [InlineData(1, 2, "Player 2 wins")]
    [InlineData(2, 2, "Draw")]
    public void TheEndPanelNamesTheHigherScoreOrADraw(int score1, int score2, string notice)
    {
        GameHost host = StartMatch(false);
        GameController.instance.score1 = score1;
        GameController.instance.score2 = score2;
        // 0.2 s from 59.9 crosses the end of the match; the higher score wins and equal scores
        // give Draw.
        UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().timePlayCurMode2Player = 59.9f;
        host.Wait(0.2f);
        Assert.Equal(notice, host.Run("get UIManager.noticeEndgameModePvP.text"));
    }
}
