/*
 * Tests for the settings panel and the features reached from it: control side, sound and music
 * switches, language cycling, legal and social links, follow rewards, sharing, the photo panel and
 * the background-music cycle. Home gives a fresh game with settings open, and most tests click its
 * buttons and then read fields or prefs through the host. LanguageTexts reads every Text field of
 * LanguageManager by reflection, so a language switch can be checked across all of them at once
 * instead of one by one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static GameHost Home()
    {
        // Three seconds of start-up run before the settings button is pressed, as in the other
        // test classes.
        GameHost host = TestGame.Start();
        host.Wait(3);
        host.Click("UIManager.PressedSettingBtnMainPanel");
        return host;
    }

    // The texts SetLanguageTxt writes (the others keep their prefab text).
    static string[] LanguageTexts()
    {
        // The arrays from two calls are compared index by index, so both calls must list the
        // fields in the same order; fields that are not of type Text are skipped.
        return typeof(LanguageManager).GetFields().Where(f => f.FieldType == typeof(Text))
            .Select(f => ((Text)f.GetValue(LanguageManager.instance)).text).ToArray();
    }

    [Fact]
    public void ControlSwapsTheSidesOfTheMatch()
    {
        GameHost host = Home();
        Assert.Equal("Left", host.Run("get UIManager.controlTxtSettingPanel.text"));

        // One press switches Left to Right, saved as Control 1; in the match that follows, player
        // 1 stands at positive x and fires Left, and the item moves right too.
        host.Click("UIManager.PressedControlBtnSettingPanel");
        host.Click("UIManager.PressedBackBtnSettingPanel");
        host.Click("UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(0.5f);

        Assert.Equal("Right", host.Run("get UIManager.controlTxtSettingPanel.text"));
        Assert.Equal("1", host.Pref("Control"));
        Assert.Equal("Left", host.Run("get Manager.player1.dirFire"));
        Assert.True(Manager.instance.player1.transform.position.x > 0);
        Assert.True(UIManager.instance.item.position.x > 0);
    }

    [Fact]
    public void SoundSwitchesTheBackgroundMusicAndMusicTheEffects()
    {
        GameHost host = Home();
        Assert.Equal("True", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));

        // Turning Sound off stops the background music within a second and saves Sound 0; turning
        // it on resumes at once; the third press leaves it off, and entering a match keeps it off.
        host.Click("UIManager.PressedSoundBtnSettingPanel");
        host.Wait(1);
        Assert.Equal("False", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));
        Assert.Equal("0", host.Pref("Sound"));
        host.Click("UIManager.PressedSoundBtnSettingPanel");
        Assert.Equal("True", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));
        host.Click("UIManager.PressedSoundBtnSettingPanel");
        host.Click("UIManager.PressedBackBtnSettingPanel");
        host.Click("UIManager.PressedModeCampainBtnMainPanel");
        host.Wait(1);
        Assert.Equal("False", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));

        // The effects follow the music setting: the follow reward's box sound.
        host.Click("UIManager.PressedMusicBtnSettingPanel");
        host.Click("UIManager.PressedInsBtnSettingPanel");
        Assert.Equal("0", host.Pref("Audio"));
        Assert.Equal("False", host.Run("get SoundAndAudioManager.otherSource.isPlaying"));
        host.Click("UIManager.PressedMusicBtnSettingPanel");
        host.Click("UIManager.PressedFBBtnSettingPanel");
        Assert.Equal("True", host.Run("get SoundAndAudioManager.otherSource.isPlaying"));
        Assert.Equal("openBox", host.Run("get SoundAndAudioManager.otherSource.clip.name"));
    }

    [Fact]
    public void LanguageChangesEveryTextToTheDataWords()
    {
        GameHost host = Home();
        string[] english = LanguageTexts();

        // "false" steps forward through the languages: English to RUS, then GER, saved as Language
        // 2.
        host.Click("UIManager.PressedLanguageBtnSettingPanel", "false");
        string[] russian = LanguageTexts();
        Assert.Equal("RUS", host.Run("get UIManager.languageTxtSettingPanel.text"));
        Assert.Equal("Кампания", host.Run("get LanguageManager.modeCampain.text"));
        Assert.Equal("Настройки", host.Run("get LanguageManager.setting.text"));
        Assert.Equal("Уровень 1", host.Run("get UIManager.levelTxtMainPanel.text"));
        Assert.Equal("Слева", host.Run("get UIManager.controlTxtSettingPanel.text"));
        for (int i = 0; i < english.Length; i++)
        {
            // Every text that was not empty in English must differ in Russian; empty ones are
            // skipped, and the English text is the failure message.
            Assert.True(english[i] == "" || english[i] != russian[i], english[i]);
        }

        host.Click("UIManager.PressedLanguageBtnSettingPanel", "false");
        Assert.Equal("GER", host.Run("get UIManager.languageTxtSettingPanel.text"));
        Assert.Equal("Kampagne", host.Run("get LanguageManager.modeCampain.text"));
        Assert.Equal("Einstellungen", host.Run("get LanguageManager.setting.text"));
        Assert.Equal("Links", host.Run("get UIManager.controlTxtSettingPanel.text"));
        Assert.Equal("2", host.Pref("Language"));
    }

    [Fact]
    public void TermsAndPrivacyOpenTheirPages()
    {
        GameHost host = Home();

        string printed = Printed.By(() =>
        {
            host.Click("UIManager.PressedTermOfService");
            host.Click("UIManager.PressedPrivacyPolicy");
        });

        // Both legal buttons open their pages, seen as printed open-url lines.
        Assert.Contains("open-url: http://publisher.example/terms-of-service/", printed);
        Assert.Contains("open-url: http://publisher.example/privacy-policy/", printed);
    }

    [Fact]
    public void FollowingOpensThePagesAndGivesTheGoldGift()
    {
        GameHost host = Home();

        string printed = Printed.By(() =>
        {
            host.Click("UIManager.PressedFBBtnSettingPanel");
            host.Wait(0.5f);
        });

        // The first Facebook follow opens the page, shows a +100 gold gift, saves isShareFb 1 and
        // relabels the button; the Instagram follow then saves isShareIns 1 and brings
        // ShareGameNTime to 2.
        Assert.Contains("open-url: https://www.facebook.com/example-studio", printed);
        Assert.Equal("True", host.Run("get UIManager.EffectGoldGiftPanel.activeSelf"));
        Assert.Equal("+100", host.Run("get UIManager.goldAddEffectGoldGift.text"));
        Assert.Equal("1", host.Pref("isShareFb"));
        Assert.Equal("Visit us", host.Run("get UIManager.fbTxtSettingPanel.text"));

        printed = Printed.By(() => host.Click("UIManager.PressedInsBtnSettingPanel"));
        Assert.Contains("open-url: https://www.instagram.com/example_studio/", printed);
        Assert.Equal("1", host.Pref("isShareIns"));
        Assert.Equal("2", host.Pref("ShareGameNTime"));
    }

    [Fact]
    public void ShareHandsTheScreenshotToNativeShare()
    {
        GameHost host = Home();

        string printed = Printed.By(() =>
        {
            host.Click("UIManager.PressedShareBtnLoseGameModeCampain");
            host.Wait(0.1f);
        });
        // The first share saves ShareGameNTime 1, and the second share, from the PvP end panel,
        // leaves it at 1.
        Assert.Equal("1", host.Pref("ShareGameNTime"));
        printed += Printed.By(() =>
        {
            host.Click("UIManager.PressedShareBtnEndGamePvP");
            host.Wait(0.1f);
        });
        Assert.Equal("1", host.Pref("ShareGameNTime"));

        // Both shares write the screenshot to this fixed path in the temporary cache and print a
        // share line that begins with the path and a space; the file must start with the PNG
        // signature.
        string file = Path.Combine(Application.temporaryCachePath, "shared img.png");
        Assert.Equal(2, printed.Split('\n').Count(l => l.StartsWith("share: " + file + " ")));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
    }

    [Fact]
    public void TakePhotoShowsLevelBestScoreBowAndOutfit()
    {
        GameHost host = TestGame.Start();
        host.Wait(3);
        // The values are set on GameController before the panel opens, so the panel must read them
        // then: level text, best score 42, and bow 3 and outfit 1 as the first child of their
        // holders, with the player tinted by outfit 1's skin.
        GameController.instance.bestScore = 42;
        GameController.instance.currentBow = 3;
        GameController.instance.currentOutfit = 1;

        host.Click("UIManager.PressedTakePhotoBtnMainPanel");

        Assert.Equal("True", host.Run("get UIManager.takePhotoPanel.activeSelf"));
        Assert.Equal("Level 1", host.Run("get UIManager.levelTakePhotoPanel.text"));
        Assert.Equal("42", host.Run("get UIManager.bestScoreTakePhotoPanel.text"));
        Assert.StartsWith("bowUI 3", UIManager.instance.bowTakePhotoPanel.GetChild(0).name);
        Assert.StartsWith("outfitUI 1", UIManager.instance.oufitTakePhotoPanel.GetChild(0).name);
        Assert.Equal(Manager.instance.outfitOfPlayers[1].outfit.GetComponent<OufitController>().skin, UIManager.instance.playerTakePhoto[0].color);
    }

    // Rules

    [Theory]
    [InlineData(false, "RUS", "GER", "ENG")]
    [InlineData(true, "GER", "RUS", "ENG")]
    public void LanguageStepsBothWays(bool left, string first, string second, string third)
    {
        GameHost host = Home();

        foreach (string expected in new[] { first, second, third })
        {
            host.Click("UIManager.PressedLanguageBtnSettingPanel", left ? "true" : "false");
            Assert.Equal(expected, host.Run("get UIManager.languageTxtSettingPanel.text"));
        }
    }

    [Fact]
    public void FollowRewardIsGivenOnlyOnce()
    {
        GameHost host = Home();
        // The first follow brings gold to 100; a second follow still opens the page but leaves
        // gold at 100 in memory and in the save, and ShareGameNTime at 1.
        host.Click("UIManager.PressedFBBtnSettingPanel");
        host.Wait(2f);
        Assert.Equal("100", host.Run("get GameController.gold"));

        string printed = Printed.By(() =>
        {
            host.Click("UIManager.PressedFBBtnSettingPanel");
            host.Wait(2f);
        });

        Assert.Contains("open-url: https://www.facebook.com/example-studio", printed);
        Assert.Equal("100", host.Run("get GameController.gold"));
        Assert.Equal("100", host.Pref("Gold"));
        Assert.Equal("1", host.Pref("ShareGameNTime"));
    }

    [Fact]
    public void BackgroundMusicPlays36SecondsThenRests10()
    {
        GameHost host = TestGame.Start();

        // At 37.5 s the music is stopped and at 47.5 s it plays again, which fits 36 seconds of
        // play followed by 10 of rest.
        host.Wait(37.5f);
        Assert.Equal("False", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));
        host.Wait(10);
        Assert.Equal("True", host.Run("get SoundAndAudioManager.audioSourceBG.isPlaying"));
    }
}
