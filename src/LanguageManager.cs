using UnityEngine;
using UnityEngine.UI;
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;
    public ScriptableObjectLanguage dataLanguage;

    public bool vipPanel;
    public string level;
    public string vip;
    public string access;
    public string blackList;
    public string outfit;
    public string bowStore;
    public string coinStore;
    public string share;
    public string replay;
    public string menu;
    public string best;
    public string score;
    public string player;
    public string win;
    public string draw;
    public string left;
    public string right;
    public string visitUs;

    [Header("Main Panel")]
    public Text modeCampain;
    public Text mode2Player;
    public Text vipMain;
    public Text blackListMain;
    public Text outfitMain;
    public Text bowStoreMain;
    public Text coinStoreMain;

    [Header("TakePhoto Panel")]
    public Text beatMeIfYouCan;
    public Text archer;

    [Header("VipAccess Panel")]
    public Text vipAccessVipAccessPanel;
    public Text vipHelmet;
    public Text dailyGift;
    public Text money;
    public Text removeAds;
    public Text startForFree;
    public Text daysFreeTrialThen0000PerWeek;

    [Header("ModeCampain")]
    public Text howToPlay;
    public Text killHim;

    [Header("Revive")]
    public Text continueTitle;
    public Text continueBtn;
    public Text noThankBtn;

    [Header("Mode 2 Player")]
    public Text time;

    [Header("EndWinModeCampain Panel")]
    public Text nextLevel;
    public Text menuEndWin;
    public Text bestScoreEndWin;
    public Text crushYourEnemyTotally;

    [Header("EndLoseModeCampain Panel")]
    public Text replayEndLose;
    public Text menuEndLose;
    public Text bestScoreEndLose;
    public Text shareEndLose;

    [Header("EndMode2Player Panel")]
    public Text player1EndPvP;
    public Text player2EndPvP;
    public Text score1EndPvP;
    public Text score2EndPvP;
    public Text headShot1EndPvP;
    public Text headShot2EndPvP;
    public Text shareEndPvp;
    public Text replayEndPvP;
    public Text menuEndPvp;

    [Header("BlackList Panel")]
    public Text blackListBlackListPanel;
    public Text list;
    public Text titleCompletBlackList;

    [Header("CompleteBlackList Panel")]
    public Text getAReward;
    public Text spinAgain;

    [Header("DailyBonus Panel")]
    public Text dailyReward;
    public Text comeBackDailyToGiftBetterReward;
    public Text day1, day2, day3, day4, day5;
    public Text ok;

    [Header("Setting Panel")]
    public Text setting;
    public Text sound;
    public Text music;
    public Text control;
    public Text language;
    public Text restorePurchase;
    public Text onSound, onMusic, vipSetting, accessSetting;
    public Text offSound, offMusic;

    [Header("GetNewWeapon")]
    public Text equip;
    public Text noThank;

    [Header("BowStore Panel")]
    public Text unLockRandom;
    public Text bowStoreBowStorePanel;

    [Header("Outfit Panel")]
    public Text outfitOutFitPanel;

    [Header("Noti Panel")]
    public Text notiNotiPanel;

    [Header("CoinStore Panel")]
    public Text coinStorePanel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetLanguageTxt()
    {
        level = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.level;
        best = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best;
        score = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        player = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player;
        win = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.win;
        draw = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.draw;
        left = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.left;
        right = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.right;
        visitUs = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.visitUs;

        modeCampain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.modeCampain;
        mode2Player.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.mode2Player;
        vipMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.expertPack;
        outfitMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.outfit;
        bowStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bowStore;
        coinStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
        blackListMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.blackList;

        beatMeIfYouCan.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.beatMeIfYouCan;
        archer.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.archer;

        vipHelmet.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.vipHelmet.ToUpper();
        dailyGift.text = "130% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyGift;
        money.text = "150% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.money;
        removeAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds;
        startForFree.text = vipPanel == true ? dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[1] : dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[0];

        howToPlay.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.howToPlay;
        killHim.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.killHim;

        continueTitle.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt + "?";
        continueBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt;
        noThankBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThank;

        time.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.time;

        nextLevel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.nextLevel;
        menuEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        bestScoreEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        crushYourEnemyTotally.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.crushYourEnemyTotally;

        headShot1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;
        headShot2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;
        score1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        score2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        player1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 1";
        player2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 2";
        shareEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;
        replayEndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;

        replayEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        bestScoreEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        shareEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;

        getAReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.getAReward;
        spinAgain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.spinAgain;
        titleCompletBlackList.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.completeBlackList;

        dailyReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyReward;
        comeBackDailyToGiftBetterReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.comeBackDailyToGiftBetterReward;

        day1.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day1;
        day2.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day2;
        day3.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day3;
        day4.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day4;
        day5.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day5;
        ok.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.ok;

        setting.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.setting;
        sound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.sound;
        music.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.music;
        control.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.control;
        language.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.language;
        restorePurchase.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.restorePurchase;
        onSound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.on;
        onMusic.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.on;
        offSound.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.off;
        offMusic.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.off.ToUpper();

        equip.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.equip;
        noThank.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThank;

        unLockRandom.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.unLockRandom;
        bowStoreBowStorePanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bowStore;

        outfitOutFitPanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.outfit;

        coinStorePanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
    }

    public void SetVipText(bool hetTenDat)
    {
        vipPanel = hetTenDat;
        if (vipPanel)
        {
            UIManager.instance.PressedVipAccessBtnMainPanel();
        }
    }
}
