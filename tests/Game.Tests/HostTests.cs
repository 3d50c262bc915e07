/*
 * Checks a first launch on an empty save: after three seconds the home panel is open with zero
 * gold and "Level 1", the first-play flag is stored, and no engine error is logged.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void FirstRunOpensTheHomeScreenAtLevelOne()
    {
        GameHost host = TestGame.Start();

        host.Wait(3);

        Assert.Equal("True", host.Run("get UIManager.mainPanel.activeSelf"));
        Assert.Equal("0", host.Run("get UIManager.goldTxtMainPanel.text"));
        Assert.Equal("Level 1", host.Run("get UIManager.levelTxtMainPanel.text"));
        Assert.Equal("1", host.Pref("IsFirstPlay"));
        Assert.Empty(EngineLoop.Errors);
    }
}
