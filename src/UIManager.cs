/*
 * Drives the game's menu and in-game panels: the main menu with its timed gift, the outfit and bow
 * stores, the VIP carousel, the black-list boss roster and its reward spin, the coin store and the
 * packs, the campaign and two-player screens, and settings. Shared state lives mostly in
 * GameController.instance, UpgradeManager.instance and PlayerPrefs. This class keeps the unlocked
 * and locked item lists and the boss roster, and saves them through PlayerPrefsX. Awake registers
 * the singleton and reads the gift interval. Start loads the saved arrays, rebuilds the roster
 * when needed, fills texts and ends in OnHome. Purchases and ads go through BridgeController, and
 * rewards are granted only inside the callbacks it receives.
 */
using LormeTix.Bridge;
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A single scene object that other components reach through UIManager.instance. Panels are
/// switched by toggling GameObjects, so each handler hides and shows the panels itself.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while it is still null, so a second UIManager leaves this pointing at the
    /// first one.
    /// </summary>
    public static UIManager instance = null;

    public GameObject bgMainPanel;
    public GameObject bgInGame;

    public Transform canvas;

    /// <summary>
    /// Indexed in PressedUpgraBowBowStore by Mathf.CeilToInt((bowLevel + 1) / 5f): levels 0 to 4
    /// give index 1 and level 5 gives index 2, so at least three entries are needed.
    /// </summary>
    public Color[] colorLevelUpgrade;
    /// <summary>
    /// enoughUpgrade and notCanUpgrade tint the outfit and bow upgrade buttons, paired with
    /// raycastTarget so a greyed button also ignores taps.
    /// </summary>
    public Color enoughUpgrade, canUpgrade, notCanUpgrade;

    [Header("Store")]
    public List<BowUI> bowUI = new List<BowUI>();
    /// <summary>
    /// Indexed by outfit index (AccessoryUI.ID - 1) through GameController.currentOutfit, so entry
    /// order must follow the outfit IDs.
    /// </summary>
    public List<AccessoryUI> outfitUI = new List<AccessoryUI>();
    /// <summary>
    /// Filled by UpdateListOutfitUnlockeds with outfits whose UpdateMission returned non-null. The
    /// equip and no-thanks handlers consume it from the front, one reward panel at a time.
    /// </summary>
    private List<AccessoryUI> newOutfits = new List<AccessoryUI>();

    /// <summary>
    /// Boss roster for the current block of levels startLv..endLv, one entry per level. Position k
    /// in the bow list pairs with position k in the outfit list. Saved as "BowBoss" and
    /// "OutfitBoss".
    /// </summary>
    public List<int> bowBlackLists = new List<int>();
    public List<int> outfitBlackLists = new List<int>();

    /// <summary>
    /// Holds AccessoryUI IDs, which start at 1. The store scans compare each entry minus one
    /// against a 0-based slot counter.
    /// </summary>
    public List<int> outfitUnlockeds = new List<int>();
    /// <summary>
    /// Rebuilt by OnStartOutfitPanel and UpdateListOutfitUnlockeds. GetOutfitUnlockOutfitPanel
    /// removes an outfit from it once earned.
    /// </summary>
    public List<AccessoryUI> outfitLockeds = new List<AccessoryUI>();

    /// <summary>
    /// Holds 0-based bow IDs that are compared directly to slot positions. Start adds one
    /// UpgradeManager piece for every entry, so each listed unlock counts as one piece.
    /// </summary>
    public List<int> bowUnlockeds = new List<int>();
    /// <summary>
    /// Rebuilt by OnStartBowStorePanel from the regular bow rows only. OnHome uses 30 minus its
    /// count as the number of owned regular bows.
    /// </summary>
    public List<BowUI> bowlockeds = new List<BowUI>();

    /// <summary>
    /// Copies of the roster taken just before RandomBlackList replaces it, so the completion panel
    /// can still show the bosses that were beaten.
    /// </summary>
    private List<int> oldOutfitBlackLists = new List<int>();
    private List<int> oldBowBlackLists = new List<int>();

    [Header("Panel")]
    public GameObject mainPanel;
    public GameObject takePhotoPanel, settingPanel, vipAccessPanel, blackListPanel,
        coinStorePanel, completeBlackListPanel, outfitPanel, bowStorePanel,
        modeCampainPanel, endLoseModeCampainPanel, endWinModeCampainPanel,
        mode2PlayerPanel, endgamePvPPanel, getNewWeaponPanel, goldPanel, EffectGoldGiftPanel, 
        starterPackPanel, noelPackPanel, revivePanel, upgradeBowPanel, ratePanel;

    [Header("AnimatorPanel")]
    public Animator vipAccessAnim;
    public Animator takePhotoAnim;
    public Animator endgamePvPAnim;

    [Header("MainPanel")]
    public Text goldTxtMainPanel;
    public Text levelTxtMainPanel, bestScoreTxtMainPanel, timeGiftTxt;

    /// <summary>
    /// While false, SetTimeGiftText keeps adding elapsed time; once true the countdown stops.
    /// </summary>
    private bool isGiftCollected;
    /// <summary>
    /// Seconds left until the gift opens, recomputed each fixed step from timeGift and the stored
    /// elapsed time.
    /// </summary>
    private int timeGiftCur;
    /// <summary>
    /// Gift interval in minutes. Awake overwrites the inspector value with "TimeOfGift", which
    /// reads 0 when the key is absent, so on a first run the gift is ready at once.
    /// </summary>
    [SerializeField] private int timeGift;

    public Image giftMainPanel;
    public GameObject vipAccessMainPanel;
    public Transform goldMainPanel;
    public ParticleSystem goldEffectMainPanel;
    public Image progressBlackListMainPanel, progressOutfitMainPanel, progressBowStoreMainPanel;
    public SkeletonGraphic giftAnim;
    /// <summary>
    /// Lets SetGiftBtnMainPanel start a looping Spine animation once per state. SetTimeGiftText
    /// clears it when stateGift no longer matches the countdown, so the new animation plays.
    /// </summary>
    private bool isRunGiftAnim;
    StateGift stateGift;

    [Header("TakePhoto")]
    public Text levelTakePhotoPanel;
    public Text bestScoreTakePhotoPanel;
    public Transform oufitTakePhotoPanel, bowTakePhotoPanel;
    public Image[] playerTakePhoto;

    [Header("BlackList")]
    public GameObject contentBlackList;
    public Transform contentParentBlackList;
    public GameObject rewardBtnBlackList;

    [Header("Coin Store")]
    public GameObject itemTabShadowCoinStore, coinTabShadowCoinStore, itemTabCoinStore, coinTabCoinStore, scrollItemCoinStore, scrollCoinCoinStore;

    [Header("SettingPanel")]
    public Text controlTxtSettingPanel;
    public Text languageTxtSettingPanel;
    public GameObject[] soundSettingPanel;
    public GameObject[] musicSettingPanel;
    public Text fbTxtSettingPanel, insTxtSettingPanel, vipAccessSettingPanel;
    public Image fbImgSettingPanel;
    public Image insImgSettingPanel;
    public Transform vipTfSettingPanel;

    [Header("VipAccess Panel")]
    public int curBenefitVipAccess;
    public RectTransform contentVipAccess;
    /// <summary>
    /// Anchored x of the card at the right end of the carousel. Start seeds it from the last child,
    /// and the two scroll-end handlers move it as cards are recycled.
    /// </summary>
    public float lastAxisContent;
    public GameObject outerGlowArmor, infoArmor;
    public GameObject outerGlowDailyGift, infoDailyGift;
    public GameObject outerGlowMoney, infoMoney;
    public GameObject outerGlowRemoveAds, infoRemoveAds;
    public SkeletonGraphic animVipPanel;
    [HideInInspector]
    public int lastOpenedDaysVIP = 0;

    [Header("OutfitPanel")]
    public Transform outfitSelectedImgOutfitPanel;
    public Transform bowSelectedImgOutfitPanel, arrowSelectedImgOutfitPanel;
    public Text outfitSelectedTxtOutfitPanel;
    public Transform contentOutfitPanel;
    public SkeletonAnimation stickManAnim;
    [HideInInspector] public int outfitSelected;
    public GameObject infoObjOutfitPanel;
    public Color useColorOutfitPanel;
    /// <summary>
    /// The slot pressed last in the outfit store. Its colour is restored with SetColorShopSlot when
    /// another slot is pressed.
    /// </summary>
    public AccessoryUI curOutfitSelectedOutfitPanel;
    public GameObject infoCharOutfitPanel;
    public Image progressInfoCharOutfitPanel;
    public Text missionInfoCharOutfitPanel;
    public Text progressTxtInfoOutfitPanel;
    /// <summary>
    /// 1-based ID of the outfit shown in the new-weapon panel; PressedEquipGetNewWeaponPanel
    /// subtracts one to get the outfit index.
    /// </summary>
    private int idCurrentOutfitUnlock;
    public GameObject watchAdsOutfitPanel;
    public Image progressDmgOutfit, progressHpOutfit;
    public Image upgradeBtnOutfitStore;
    public Text goldEnoughUpgradeOutfitStore;

    [Header("BowStorePanel")]
    public Transform outfitSelectedImgBowStorePanel;
    public Text bowSelectedTxtBowStorePanel;
    public Transform contentBowStorePanel;
    [HideInInspector] public int bowSelected;
    public GameObject infoObjBowStorePanel;
    public GameObject infoCharBowStorePanel;
    public Image infoBowBowStorePanel;
    public Text infoDamageBowStorePanel, infoRangeBowStorePanel, infoNameBowStorePanel;
    public Transform weaponSelectedBowStore;
    /// <summary>
    /// 0-based ID of the bow shown in the new-weapon panel, equipped unchanged by
    /// PressedEquipGetNewWeaponPanel.
    /// </summary>
    private int idCurrentBowUnlock;
    public GameObject watchAdsBowStorePanel;
    public Image progressDmgBowStore, progressHpBowStore;
    /// <summary>
    /// SetValueInfoBowSelecetedBowStorePanel toggles indices 0 to 4, so at least five images are
    /// required.
    /// </summary>
    public Image[] amountArrowBowStore;
    public Image upgradeBtnBowStore;
    public Text pieceBowBowStore;
    public Transform bowParentSelectedBowStore, arrowParentSelectedBowStore;
    public Animator animBowSelectedBowStore;

    [Header("ModeCampainPanel")]
    public Text scoreTxtModeCampainPanel;
    public Text levelTxtModeCampainPanel;
    public Text healTxtModeCampainPanel;
    public GameObject healValueTxtModeCampainPanel;
    public Image healImgModeCampainPanel;
    public Text shieldTxtModeCampainPanel;
    public GameObject shieldValueTxtModeCampainPanel;
    public Image shieldImgModeCampainPanel;
    public Image progressBarModeCampainPanel;
    public Image healthBarModeCampainPanel;
    public GameObject valueHealModeCampain, valueShieldModeCampain;

    public Transform item;
    /// <summary>
    /// Item holder position recorded in Awake. OnStartModeCampain mirrors its x when the control
    /// setting is 1.
    /// </summary>
    private Vector3 startPosItem;
    public GameObject animBoss;
    public Text nameBoss;
    public GameObject startHintFire1, endHintFire1;
    public LineRenderer lineHintFire1;
    public GameObject startHintFire2, endHintFire2;
    public LineRenderer lineHintFire2;
    public Animator animTutorial;
    public GameObject tay0, tay1;

    [Header("Mode2PlayerPanel")]
    public Text scorePlayer1TxtMode2Player;
    public Text scorePlayer2TxtMode2Player, timeMode2PlayerTxt;

    [Header("EndLoseGameModeCampain")]
    public Text scoreTxtEndLoseGameModeCampain;
    public Text levelTxtEndLoseGameModeCampain;
    public GameObject watchAdsLoseGame;
    public Image bannerEndLoseGame;

    [Header("EndWinGameModeCampain")]
    public Text scoreTxtEndWinGameModeCampain;
    public Text levelTxtEndWinGameModeCampain;
    public Text nameNextBossEndWinGameModeCampain;
    public GameObject fxWin;
    public Image[] skinStickManEndWinGameModeCampain;
    public GameObject watchAdsWinGame;

    [Header("Endgame ModePvP")]
    public Text noticeEndgameModePvP;
    public Text score1EndPvP, score2EndPvP, headShot1EndPvP, headShot2EndPvP;

    [Header("CompleteBlackList")]
    public GameObject bowCompleteBlackList;
    public GameObject coinCompleteBlackList;
    /// <summary>
    /// First holds a random bow ID from 1 to 11. If that ID is found among the locked bows, it is
    /// replaced by the bow's index in bowlockeds, which EndRandomGiftCompleteBlackList then uses.
    /// </summary>
    private int rdBowCompleteBlackList;
    /// <summary>
    /// The five reward slots of the completion spin, always addressed as curGift % 5.
    /// </summary>
    public Image[] gift;
    public GameObject[] giftRewardedImg;
    /// <summary>
    /// Gold for spin slots 0 to 3. Slot 4 is the bow prize, or 200 gold when no bow prize is shown.
    /// </summary>
    [SerializeField] private int[] goldBonus;
    /// <summary>
    /// While true, Update advances the spin. EndRandomGiftCompleteBlackList clears it before its
    /// first yield, so the end coroutine starts only once.
    /// </summary>
    public bool isRandomGift;
    /// <summary>
    /// Step counter of the spin; it only grows during a spin, and the lit slot is curGift % 5.
    /// </summary>
    private int curGift;
    private float curTime;
    /// <summary>
    /// Bounds for the first random draw in RandomGiftCompleteBlackList. The rdBonus branches that
    /// follow then set rd to a value from 20 to 24.
    /// </summary>
    [SerializeField] private int minRd,maxRd;
    private int rd;
    /// <summary>
    /// Slot already won in the current completion round. -2 means none, set in Start and when the
    /// panel closes. The spin skips this slot, and the negative value is what allows one paid
    /// spin-again.
    /// </summary>
    [SerializeField] private int giftRewarded;
    public GameObject spinAgain;
    public GameObject backCompleteBlackList;
    public Transform contentCompleteBlackList;
    public Animator animCompleteBlackList;

    [Header("EffectGoldGift")]
    public Text goldAddEffectGoldGift;
    public ParticleSystem effectGoldGoldGift;

    public Transform newBowGetNewWeaponPanel;
    [Header("Skeleton Graphic")]
    public SkeletonGraphicAnimtion animOutfit, animGetNewWeapon, animEndWinGame;
    public GameObject newBowPanel, effectNewBow;
    public Text nameNewWeapon;
    /// <summary>
    /// Tells the equip and no-thanks handlers whether the new-weapon panel shows a bow (true) or an
    /// outfit (false).
    /// </summary>
    public bool isEquipBow;

    public GameObject iconStarterPack, iconNoelPack;

    public Text nameNewOutfitNotiPanel;

    [Header("Upgrade Panel")]
    public Transform bowParentUpgradePanel, arrowParentUpgradePanel;
    public Text nameUpgradePanel, damageAddedTxtUpgradePanel;

    /// <summary>
    /// Handles of the running bar-fill coroutines, kept so a new store selection can stop the
    /// previous animation before it writes the same bars.
    /// </summary>
    private Coroutine coInfoDmg;
    private Coroutine coInfoHp;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Hands this object's AudioSource to SoundAndAudioManager, so that manager's instance must
        // already be set when this Awake runs.
        SoundAndAudioManager.instance.otherSource = GetComponent<AudioSource>();
        // The position is captured before any mode moves the item, so later starts can reset or
        // mirror it.
        startPosItem = item.position;

        timeGift = PlayerPrefs.GetInt("TimeOfGift");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Assumes the carousel children are laid out left to right and that the last child is the
        // right-most card.
        lastAxisContent = contentVipAccess.GetChild(contentVipAccess.childCount - 1).GetComponent<RectTransform>().anchoredPosition.x;

        // Each saved bow ID also adds one to bowPiece. SetValueUpgradeBowSelectedBowStorePanel
        // later subtracts this owned copy when it shows the piece counter.
        int[] curUnlockBows = PlayerPrefsX.GetIntArray("BowUnlocked");
        for (int i = 0; i < curUnlockBows.Length; i++)
        {
            bowUnlockeds.Add(curUnlockBows[i]);
            UpgradeManager.instance.bowPiece[curUnlockBows[i]]++;
        }

        int[] curUnlockOutfits = PlayerPrefsX.GetIntArray("OutfitUnlocked");
        for (int i = 0; i < curUnlockOutfits.Length; i++)
        {
            outfitUnlockeds.Add(curUnlockOutfits[i]);
        }

        // The roster lists are cleared before loading so a reload cannot append to values set in
        // the inspector.
        bowBlackLists.Clear();
        int[] curBowBlackLists = PlayerPrefsX.GetIntArray("BowBoss");
        for (int i = 0; i < curBowBlackLists.Length; i++)
        {
            bowBlackLists.Add(curBowBlackLists[i]);
        }

        outfitBlackLists.Clear();
        int[] curOutfitBlackLists = PlayerPrefsX.GetIntArray("OutfitBoss");
        for (int i = 0; i < curOutfitBlackLists.Length; i++)
        {
            outfitBlackLists.Add(curOutfitBlackLists[i]);
        }

        // Builds a new roster when none was saved, or when the player's level has passed endLv
        // (the last block was finished without the completion panel).
        if(bowBlackLists.Count == 0 || GameController.instance.endLv < GameController.instance.level)
        {
            RandomBlackList();
        }

        // Hides the shop icons of packs already bought; the flags are 1 once bought.
        if(PlayerPrefs.GetInt("IsStarterPack") == 1)
        {
            iconStarterPack.SetActive(false);
        }

        if(PlayerPrefs.GetInt("IsNoelPack") == 1)
        {
            iconNoelPack.SetActive(false);
        }

        if(PlayerPrefs.GetInt("IsVipAccess") == 1)
        {
            vipAccessMainPanel.gameObject.SetActive(false);
            vipAccessSettingPanel.gameObject.SetActive(false);
        }

        // Language texts are set first so the label setters below read the current language.
        // OnStartBowStorePanel must run before OnHome, because OnHome counts bowlockeds.
        LanguageManager.instance.SetLanguageTxt();
        SetGoldTxtMainPanel(GameController.instance.gold);
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetScoreTxtModeCampain(GameController.instance.score);
        SetControlSettingPanel();
        SetSoundSettingPanel();
        SetMusicSettingPanel();
        SetLanguageSettingPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();
        OnStartBowStorePanel();
        // Starts with no slot won, so the first spin of a round skips nothing and can offer a spin
        // again.
        giftRewarded = -2;
        // May open the new-outfit panel for missions completed offline, or the rate panel.
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    private void FixedUpdate()
    {
        // Running in FixedUpdate makes the Time.fixedDeltaTime added per call in SetTimeGiftText
        // match real time.
        SetTimeGiftText();
    }

    // Update is called once per frame
    void Update()
    {
        // Spin step: every 0.1 s curGift moves to the next slot, stepping over giftRewarded with
        // an extra increment. The new slot is lit and the previous one hidden; when the previous
        // was the skipped slot, the one before it is hidden. Example: giftRewarded 3 and curGift 2
        // to 3 becomes 4, so slot 4 is lit and slot 2 hidden. With giftRewarded at -2 no slot is
        // skipped, since a remainder never equals a negative value.
        if(isRandomGift)
        {
            if (curGift < rd)
            {
                curTime += Time.deltaTime;
                // Leftover time past 0.1 s is dropped when the timer resets, so a step takes at
                // least 0.1 s and at most about one frame more.
                if (curTime > 0.1f)
                {
                    curTime = 0;
                    curGift++;
                    if (curGift % 5 == giftRewarded)
                    {
                        curGift++;
                    }
                    gift[curGift % 5].gameObject.SetActive(true);
                    gift[curGift % 5].GetComponent<Image>().DOKill();
                    gift[curGift % 5].GetComponent<Image>().color = Color.white;
                    if (curGift > 0)
                    {
                        if ((curGift - 1) % 5 == giftRewarded)
                        {
                            if (curGift > 1)
                            {
                                gift[(curGift - 2) % 5].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            gift[(curGift - 1) % 5].gameObject.SetActive(false);
                        }
                    }
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                // Runs when curGift reaches rd. The coroutine clears isRandomGift before its first
                // yield, so a later frame does not start it again.
                StartCoroutine(EndRandomGiftCompleteBlackList());
            }
        }
    }


    #region home
    public void OnHome()
    {
        // Share of the current block already cleared. Example: startLv 10, endLv 13, level 12
        // gives 2 / 4 = 0.5. The cast makes this a float division.
        progressBlackListMainPanel.fillAmount = (float)(GameController.instance.level - GameController.instance.startLv) / (GameController.instance.endLv - GameController.instance.startLv + 1);

        int curOutfits = outfitUnlockeds.Count;
        // Assumes 30 regular bows. Pack and reward bows are added below, against a total of 35,
        // and outfits against a total of 20.
        int curBows = 30 - bowlockeds.Count;

        // Example: 5 regular bows locked, with VIP and the Noel pack owned, gives 25 + 1 + 2 = 28
        // bows, a fill of 0.8.
        if(GameController.instance.isVipAccess == 1)
        {
            curBows++;
            curOutfits++;
        }

        if(PlayerPrefs.GetInt("IsStarterPack") == 1)
        {
            curBows++;
        }

        if(PlayerPrefs.GetInt("IsNoelPack") == 1)
        {
            curBows += 2;
            curOutfits++;
        }

        if (PlayerPrefs.GetInt("IsRewarded") == 1) 
        {
            curBows++;
        }

        progressBowStoreMainPanel.fillAmount = curBows/35.0f;
        progressOutfitMainPanel.fillAmount = curOutfits/20.0f;
        DailyBonusManager.instance.UpdateMissionIconOnHome();
    }

    public void PressedSettingBtnMainPanel()
    {
        mainPanel.SetActive(false);
        settingPanel.SetActive(true);
    }

    public void PressedTakePhotoBtnMainPanel()
    {
        takePhotoPanel.SetActive(true);
        SetLevelTxtTakePhotoPanel();
        SetBestScoreTakePhotoPanel();
        SetOutfitAndBowTakePhotoPanel();
        takePhotoAnim.Play(0,0,0);
    }

    public void PressedAchiveBtnMainPanel()
    {
    }

    /// <summary>
    /// The panel switch and the start of the campaign run inside the callback passed to
    /// ShowIntersitialAd, so they happen when the bridge invokes it. Background audio is re-enabled
    /// only when sound is on.
    /// </summary>
    public void PressedModeCampainBtnMainPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            modeCampainPanel.SetActive(true);
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });

        BridgeController.instance.ShowIntersitialAd(false, showComplete);
    }

    /// <summary>
    /// Same flow as the campaign button, but it opens the two-player panel and starts the
    /// two-player mode.
    /// </summary>
    public void PressedMode2PlayerBtnMainPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            mode2PlayerPanel.SetActive(true);
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            GameController.instance.stateGame = StateGame.RunningGame;
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });

        BridgeController.instance.ShowIntersitialAd(false, showComplete);
    }

    public void PressedVipAccessBtnMainPanel()
    {
        goldPanel.SetActive(false);
        vipAccessPanel.SetActive(true);
        vipAccessAnim.Play(0,0,0);
        SetOuterGlowVipAccessPanel(false, false);
    }

    public void PressedNoelPackBtnMainPanel()
    {
        goldPanel.SetActive(false);
        noelPackPanel.SetActive(true);
    }

    public void PressedBlackListBtnMainPanel()
    {
        OnStartBlackListPanel(false);
    }

    /// <summary>
    /// Shows the store, previews the equipped outfit with the equipped bow, and fills the damage
    /// and health bars. The watch-ads button is re-enabled on every open.
    /// </summary>
    public void PressedOutFitBtnMainPanel()
    {
        mainPanel.SetActive(false);
        outfitPanel.SetActive(true);
        watchAdsOutfitPanel.SetActive(true);
        OnStartOutfitPanel();

        // An outfit index of -1 (none, as CancelVip sets) or 0 uses skin "0"; any other value uses
        // that outfit's Spine skin.
        if (GameController.instance.currentOutfit <= 0)
        {
            animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }
        else
        {
            animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }

        animOutfit.OnCompleteTweenEndAnim();

        // Damage grows by 30% of base per bow level: base 10 at level 2 gives 10 + 2 × 0.3 × 10 =
        // 16, a fill of 16 / 25 = 0.64.
        float dmg = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            dmg += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * dmg;
        }

        progressDmgOutfit.fillAmount = dmg / 25.0f;

        // Health is 6 plus one per outfit level, over a 60 maximum: level 3 gives 9 / 60 = 0.15.
        // The level lookup is skipped when no outfit is equipped (-1).
        float hp = 6.0f;
        if (GameController.instance.currentOutfit >= 0)
        {
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                hp += 1.0f * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
        }
        progressHpOutfit.fillAmount = hp / 60.0f;

        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);

        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }

    /// <summary>
    /// Opens the bow store, rebuilds the locked list and shows the equipped bow's stats, upgrade
    /// counter and preview.
    /// </summary>
    public void PressedBowStoreBtnMainPanel()
    {
        mainPanel.SetActive(false);
        bowStorePanel.SetActive(true);
        OnStartBowStorePanel();
        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);

        float hp = 6.0f;
        if (GameController.instance.currentOutfit >= 0)
        {
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                hp += 1.0f * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
        }
        progressHpBowStore.fillAmount = hp / 60.0f;

        float dmg = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            dmg += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * dmg;
        }

        progressDmgOutfit.fillAmount = dmg / 25.0f;

        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);

        // The preview bow and arrow are pool objects. They are swapped only when a preview already
        // exists, and the old ones are recycled before new ones are spawned.
        if(bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            GameObject bow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore,Vector3.zero);
            bow.transform.localScale = Vector3.one;

            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            GameObject arrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
            arrow.transform.localScale = Vector3.one;
        }

        animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();

        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }

    public void PressedCoinStoreMainPanel()
    {
        mainPanel.SetActive(false);
        coinStorePanel.SetActive(true);
    }

    public void SetGoldTxtMainPanel(int gold)
    {
        // Concatenating with "" turns the int into its decimal text.
        goldTxtMainPanel.text = "" + gold;
    }

    public void SetLevelTxtMainPanel()
    {
        levelTxtMainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void SetBestScoreTxtMainPanel()
    {
        bestScoreTxtMainPanel.text = LanguageManager.instance.best + ": " + GameController.instance.bestScore;
    }

    /// <summary>
    /// Adds elapsed fixed time to "TimeGift" whether or not the main menu is visible, but updates
    /// the label only while the main panel is active. Remaining seconds are timeGift × 60 −
    /// ceil(elapsed). Example: timeGift 10 and elapsed 125.3 give 600 − 126 = 474, shown as "07
    /// 54".
    /// </summary>
    public void SetTimeGiftText()
    {
        if(!isGiftCollected)
        {
            PlayerPrefs.SetFloat("TimeGift", PlayerPrefs.GetFloat("TimeGift") + Time.fixedDeltaTime);
            if (mainPanel.activeSelf)
            {
                timeGiftCur = timeGift * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift"));
                // At zero or below the gift opens. isRunGiftAnim is cleared only when the state
                // was Idle, so the open animation starts once.
                if (timeGiftCur <= 0)
                {
                    if (stateGift == StateGift.Idle)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(true);
                    timeGiftTxt.text = "00 00";
                }
                else
                {
                    // Coming back from Open to counting (after a collect), the flag is reset so
                    // the idle animation plays once.
                    if (stateGift == StateGift.Open)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(false);
                    int minute = (timeGiftCur) / 60;
                    int second = (timeGiftCur) % 60;
                    // Minutes and seconds are each padded to two digits and separated by a space.
                    if (minute < 10)
                    {
                        if (second < 10)
                        {
                            timeGiftTxt.text = "0" + minute + " 0" + second;
                        }
                        else
                        {
                            timeGiftTxt.text = "0" + minute + " " + second;
                        }
                    }
                    else
                    {
                        if (second < 10)
                        {
                            timeGiftTxt.text = minute + " 0" + second;
                        }
                        else
                        {
                            timeGiftTxt.text = minute + " " + second;
                        }
                    }
                }
            }
        }  
    }

    /// <summary>
    /// raycastTarget decides whether the gift image accepts taps, so the button works only in the
    /// Open state.
    /// </summary>
    public void SetGiftBtnMainPanel(bool isActive)
    {
        if (isActive)
        {
            giftMainPanel.raycastTarget = true;
            stateGift = StateGift.Open;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "open", true);
                isRunGiftAnim = true;
            }
        }
        else
        {
            giftMainPanel.raycastTarget = false;
            stateGift = StateGift.Idle;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim = true;
            }
        }
    }

    public void PressedGiftBtnMainPanel()
    {
        // The int overload excludes the upper bound, giving 30 to 49. VIP adds a third by integer
        // division: 45 becomes 60.
        int goldAdded = UnityEngine.Random.Range(30, 50);
        if(GameController.instance.isVipAccess == 1)
        {
            goldAdded += goldAdded / 3;
        }
        goldAddEffectGoldGift.text = "+" + goldAdded;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        EffectGoldGiftPanel.SetActive(true);
        effectGoldGoldGift.Play();
        // Each collect lengthens the interval 5 → 10 → 15 → 20 minutes, and any other value
        // becomes 20. From the first-run value 0 it jumps straight to 20.
        if (timeGift == 5)
        {
            timeGift = 10;
            PlayerPrefs.SetInt("TimeOfGift", 10);
        }
        else if (timeGift == 10)
        {
            timeGift = 15;
            PlayerPrefs.SetInt("TimeOfGift", 15);
        }
        else if (timeGift == 15)
        {
            timeGift = 20;
            PlayerPrefs.SetInt("TimeOfGift", 20);
        }
        else
        {
            timeGift = 20;
            PlayerPrefs.SetInt("TimeOfGift", 20);
        }
        // Resets the elapsed time so the next countdown starts from the full new interval.
        PlayerPrefs.SetFloat("TimeGift", 0);
    }
    #endregion

    #region TakePhotoPanel
    public void PressedBackBtnTakePhotoPanel()
    {
        takePhotoPanel.SetActive(false);
    }

    public void SetLevelTxtTakePhotoPanel()
    {
        levelTakePhotoPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void SetBestScoreTakePhotoPanel()
    {
        bestScoreTakePhotoPanel.text = "" + GameController.instance.bestScore;
    }

    /// <summary>
    /// Instantiates copies of the equipped bow and outfit UI prefabs under the photo holders. The
    /// player images take the outfit's skin colour only when an outfit is equipped.
    /// </summary>
    public void SetOutfitAndBowTakePhotoPanel()
    {
        Instantiate(Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI, bowTakePhotoPanel);
        if (GameController.instance.currentOutfit >= 0)
        {
            for(int i = 0; i < playerTakePhoto.Length; i++)
            {
                playerTakePhoto[i].color = Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().skin;
            }
            Instantiate(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().outfitUI, oufitTakePhotoPanel);
        }
    }
    #endregion

    #region VipAccessPanel
    /// <summary>
    /// curBenefitVipAccess has no bounds. Its value modulo 4, taken as 0..3 also below zero, picks
    /// the card: 0 armor, 1 daily gift, 2 money, 3 remove ads. The new card is lit and the
    /// neighbour just left is dimmed; moving left comes from the next card, moving right from the
    /// previous one.
    /// </summary>
    public void SetOuterGlowVipAccessPanel(bool isLeft, bool isDoTween)
    {
        // The double modulo keeps negative values in 0..3: -1 gives ((-1 % 4) + 4) % 4 = 3.
        switch ((curBenefitVipAccess % 4 + 4) % 4)
        {
            case 0:
                outerGlowArmor.SetActive(true);
                animVipPanel.AnimationState.SetAnimation(0, "BOW", false);
                infoArmor.SetActive(true);

                outerGlowRemoveAds.SetActive(false);
                infoRemoveAds.SetActive(false);

                // Card 0 dims card 3 without a condition, which covers arriving from the right
                // where card 3 came before; arriving from the left it also dims card 1.
                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if (isLeft)
                {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);

                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 1:
                outerGlowDailyGift.SetActive(true);
                infoDailyGift.SetActive(true);

                outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if (isLeft)
                {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);

                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                else
                {
                    outerGlowArmor.SetActive(false);
                    infoArmor.SetActive(false);

                    outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 2:
                outerGlowMoney.SetActive(true);
                infoMoney.SetActive(true);

                outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if (isLeft)
                {
                    outerGlowRemoveAds.SetActive(false);
                    infoRemoveAds.SetActive(false);

                    outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                else
                {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);

                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 3:
                // For card 3 the neighbour left behind is card 2 when moving right and card 0 when
                // moving left.
                if (!isLeft)
                {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);

                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                else
                {
                    outerGlowArmor.SetActive(false);
                    infoArmor.SetActive(false);

                    outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                outerGlowRemoveAds.SetActive(true);
                infoRemoveAds.SetActive(true);

                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                break;
        }
        // The target x is -581 × curBenefitVipAccess, one card width per step: a value of -2
        // scrolls to 1162. The completion handler matching the direction recycles a card
        // afterwards.
        if (isDoTween)
        {
            if (isLeft)
            {
                contentVipAccess.DOAnchorPos3D(new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y, contentVipAccess.anchoredPosition3D.z), 0.5f).SetEase(Ease.Linear).OnComplete(OnEndScrollLeftVipAccessPanel);
            }
            else
            {
                contentVipAccess.DOAnchorPos3D(new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y, contentVipAccess.anchoredPosition3D.z), 0.5f).SetEase(Ease.Linear).OnComplete(OnEndScrollRightVipAccessPanel);
            }
        }

    }

    /// <summary>
    /// After a right scroll, the card just passed is moved to the right end so the row never runs
    /// out. It becomes the new last card.
    /// </summary>
    public void OnEndScrollRightVipAccessPanel()
    {
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
        if (curBenefitVipAccess % 4 == 0)
        {
            // A remainder of 0 is treated on its own as child 3. Otherwise child (c % 4 + 3) % 4
            // is moved: with curBenefitVipAccess 1, child 0 goes to lastAxisContent + 581.
            contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581.0f, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            lastAxisContent = contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x;
        }
        else
        {
            contentVipAccess.GetChild((curBenefitVipAccess % 4 + 3) % 4).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581.0f, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            lastAxisContent = contentVipAccess.GetChild((curBenefitVipAccess % 4 + 3) % 4).GetComponent<RectTransform>().anchoredPosition.x;
        }

    }

    public void OnEndScrollLeftVipAccessPanel()
    {
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
        // 2324 is four card widths (4 × 581). The current card, last in the row, is moved that far
        // to the left of lastAxisContent, and the card before it becomes the last.
        contentVipAccess.GetChild((curBenefitVipAccess % 4 + 4) % 4).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent - 2324.0f, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        // The card before the one just moved is now the right-most, one card width to the left.
        lastAxisContent -= 581.0f;
    }

    public void PressedLeftVipAccesspanel()
    {
        // Decrements before refreshing so the glow and scroll target use the new card.
        curBenefitVipAccess--;
        SetOuterGlowVipAccessPanel(true, true);
        // Restarts the automatic scroll timer so it does not move the carousel right after a
        // manual press.
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();

    }

    public void PressedRightVipAccesspanel()
    {
        curBenefitVipAccess++;
        SetOuterGlowVipAccessPanel(false, true);
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
    }

    public void PressedBackBtnVipAccesPanel()
    {
        vipAccessPanel.SetActive(false);
        goldPanel.SetActive(true);
    }

    public void PressedGetVipAccessPanel()
    {
        // The product ID string is matched exactly against the purchase result in the callback.
        string sku = "expert_package_499";
        UnityStringEvent purchaseComplete = new UnityStringEvent();

        purchaseComplete.AddListener((result) =>
        {
            // Granting happens only when the result equals this product's ID. It equips bow 30 and
            // outfit 18, unlocks bow 30 with one piece, and saves today as the first VIP day.
            if (result.Equals(sku))
            {
                GameController.instance.isVipAccess = 1;
                PlayerPrefs.SetInt("IsVipAccess", GameController.instance.isVipAccess);
                GameController.instance.currentBow = 30;
                GameController.instance.currentOutfit = 18;
                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                vipAccessMainPanel.gameObject.SetActive(false);
                vipAccessSettingPanel.gameObject.SetActive(false);
                vipAccessPanel.SetActive(false);
                bowUnlockeds.Add(30);
                UpgradeManager.instance.bowPiece[30]++;
                PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
                OnHome();
                goldPanel.SetActive(true);
                // Stored as the date's default string; CheckNoAds and UpdateDateDataDailyMission
                // read it back with DateTime.Parse.
                PlayerPrefs.SetString("LastOpenDayVIP", DateTime.Now.Date.ToString());
            }
        });
        BridgeController.instance.PurchaseProduct(sku, purchaseComplete);

    }

    /// <summary>
    /// True while VIP is owned and "DayOpenVIP" is below 3. Each call made at least one calendar
    /// day after the saved date adds one to the counter and saves today, so after three such day
    /// changes it returns false.
    /// </summary>
    public bool CheckNoAds()
    {
        if(GameController.instance.isVipAccess == 1 && PlayerPrefs.GetInt("DayOpenVIP") < 3)
        {
            // A missing date defaults to today, which gives 0 days and leaves the counter
            // unchanged.
            DateTime oldDate = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayVIP", DateTime.Now.Date.ToString()));
            DateTime newDate = DateTime.Now.Date;

            lastOpenedDaysVIP = (newDate - oldDate).Days;
            if(lastOpenedDaysVIP >= 1)
            {
                PlayerPrefs.SetInt("DayOpenVIP", PlayerPrefs.GetInt("DayOpenVIP") + 1);
                PlayerPrefs.SetString("LastOpenDayVIP", DateTime.Now.Date.ToString());
            }
            return true;
        }
        return false;
    }

    public void UpdateDateDataDailyMission()
    {
        DateTime oldDate = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayVIP", DateTime.Now.Date.ToString()));
        DateTime newDate = DateTime.Now.Date;

        lastOpenedDaysVIP = (newDate - oldDate).Days;
    }
    #endregion

    #region BlackListPanel
    /// <summary>
    /// Rebuilds the roster list for levels startLv..endLv. Each item uses child 0 for the stickman,
    /// 1 for the bow, 2 for the defeated mark and 3 for the name.
    /// </summary>
    public void OnStartBlackListPanel(bool isComplete)
    {
        blackListPanel.SetActive(true);
        int curLevel = 0;
        int endLevel = 0;
        rewardBtnBlackList.SetActive(false);
        // Destroy takes effect at the end of the frame, so the children can be removed while they
        // are still being enumerated.
        foreach (Transform item in contentParentBlackList)
        {
            Destroy(item.gameObject);
        }
        
        curLevel = GameController.instance.startLv;
        endLevel = GameController.instance.endLv;

        for (int i = 0; i <= endLevel - curLevel; i++)
        {
            GameObject blackListItem = Instantiate(contentBlackList, contentParentBlackList);
            blackListItem.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
            Instantiate(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, blackListItem.transform.GetChild(0).GetChild(0));
            Instantiate(Manager.instance.bows[bowBlackLists[i]].GetComponent<BowScript>().bowUI, blackListItem.transform.GetChild(0).GetChild(1));
            // The number beaten is (level − startLv) modulo the block size. With startLv 10, endLv
            // 13 and level 12 that is 2, so items 0 and 1 get the defeat animation and items 2 and
            // 3 lose the mark.
            if(i+1 > (GameController.instance.level - curLevel) % (endLevel - curLevel + 1))
            {
                blackListItem.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                // Defeat marks start after every entry animation. With 4 bosses the first comes at
                // (3 + 2) × 0.25 = 1.25 s, and each later one 0.25 s after the previous.
                StartCoroutine(blackListItem.GetComponent<BlackListUI>().SetBossDefeat(( endLevel - curLevel + 2) * (0.25f) + (0.25f) * i));
            }
            blackListItem.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;
            // Entry animations are staggered 0.25 s per item.
            StartCoroutine(blackListItem.GetComponent<BlackListUI>().OnStartBlackList((0.25f) * i));
        }
    }

    public void PressedBackBtnBlackListPanel()
    {
        blackListPanel.SetActive(false);
        mainPanel.SetActive(true);
    }


    public void PressedRewardBlackListPanel()
    {
        OnCompleteBlackListPanel(true);
    }
    #endregion

    #region CoinStorePanel

    /// <summary>
    /// After buying, the unlock lists and home counters are refreshed. The store that opened the
    /// coin store gets its unlock buttons and upgrade counter updated; otherwise the main panel
    /// returns.
    /// </summary>
    public void PressedBackBtnCoinStorePanel()
    {
        coinStorePanel.SetActive(false);
        UpdateListOutfitUnlockeds();
        OnHome();
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        }
        else if (outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        }
        else
        {
            mainPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The two tab handlers mirror each other: the chosen tab and its scroll view are shown and the
    /// other tab is shown in its shadow form.
    /// </summary>
    public void PressedItemTabCoinStore()
    {
        itemTabCoinStore.SetActive(true);
        itemTabShadowCoinStore.SetActive(false);
        coinTabCoinStore.SetActive(false);
        coinTabShadowCoinStore.SetActive(true);
        scrollItemCoinStore.SetActive(true);
        scrollCoinCoinStore.SetActive(false);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }
    public void PressedCoinTabCoinStore()
    {
        coinTabCoinStore.SetActive(true);
        coinTabShadowCoinStore.SetActive(false);
        itemTabCoinStore.SetActive(false);
        itemTabShadowCoinStore.SetActive(true);
        scrollItemCoinStore.SetActive(false);
        scrollCoinCoinStore.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }

    /// <summary>
    /// Index 0 to 4 picks a product and its coin amount (700, 2250, 4500, 8000, 20000). Coins are
    /// added through EffectCoinMoneyPanel only in the purchase callback. Other indexes do nothing.
    /// </summary>
    public void PressedBuyCoinCoinStore(int index)
    {
        switch(index)
        {
            case 0:
                {
                    string sku = "coin700_099";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            StartCoroutine(EffectCoinMoneyPanel(700,true));
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 1:
                {
                    string sku = "coin2250_299";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            StartCoroutine(EffectCoinMoneyPanel(2250, true));
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 2:
                {
                    string sku = "coin4500_499";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            StartCoroutine(EffectCoinMoneyPanel(4500, true));
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 3:
                {
                    string sku = "coin8000_999";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            StartCoroutine(EffectCoinMoneyPanel(8000, true));
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 4:
                {
                    string sku = "coin20000_1999";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            StartCoroutine(EffectCoinMoneyPanel(20000, true));
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
        }
    }

    /// <summary>
    /// Index 0 adds 15 heals, 1 adds 15 shields, 2 adds both. Each count is saved to PlayerPrefs as
    /// soon as the matching purchase result arrives.
    /// </summary>
    public void PressedBuyItemCoinStore(int index)
    {
        switch (index)
        {
            case 0:
                {
                    string sku = "health_15_199";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            GameController.instance.heal += 15;
                            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                        }
                    });

                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 1:
                {
                    string sku = "shield_15_199";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            GameController.instance.shield += 15;
                            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
            case 2:
                {
                    string sku = "health_shield_15_299";
                    UnityStringEvent purchaseComplete = new UnityStringEvent();

                    purchaseComplete.AddListener((result) =>
                    {
                        if (result.Equals(sku))
                        {
                            GameController.instance.heal += 15;
                            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                            GameController.instance.shield += 15;
                            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                        }
                    });
                    BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
                }
                break;
        }
    }
    #endregion

    #region CompleteBlackListPanel
    /// <summary>
    /// The finished roster is copied before RandomBlackList overwrites it. That call starts a new
    /// block at the current level, and the 0.5 s coroutine then builds the completion panel from
    /// the copies.
    /// </summary>
    public void OnCompleteBlackListPanel(bool isRandom)
    {
        oldOutfitBlackLists.Clear();
        oldBowBlackLists.Clear();
        for (int i = 0; i < outfitBlackLists.Count; i++)
        {
            oldOutfitBlackLists.Add(outfitBlackLists[i]);
        }

        for (int i = 0; i < bowBlackLists.Count; i++)
        {
            oldBowBlackLists.Add(bowBlackLists[i]);
        }

        RandomBlackList();

        StartCoroutine(OnCompleteBlackListPanelCoroutine(isRandom));
    }

    public IEnumerator OnCompleteBlackListPanelCoroutine(bool isRandom)
    {
        yield return new WaitForSeconds(0.5f);
        if (isRandom)
        {
            // Rebuilds bowlockeds first, so the random bow prize is checked against what is
            // actually still locked.
            OnStartBowStorePanel();
            spinAgain.SetActive(false);
            backCompleteBlackList.SetActive(false);
            if (bowCompleteBlackList.transform.childCount > 0)
            {
                Destroy(bowCompleteBlackList.transform.GetChild(0).gameObject);
            }
            // The int overload gives IDs 1 to 11. The loop keeps the matching index when that bow
            // is still locked. When it is not found, count reaches the list size and gold is
            // offered instead.
            rdBowCompleteBlackList = UnityEngine.Random.Range(1, 12);
            int count = 0;
            for (int i = 0; i < bowlockeds.Count; i++)
            {
                if (rdBowCompleteBlackList == bowlockeds[i].ID)
                {
                    rdBowCompleteBlackList = i;
                    break;
                }
                count++;
            }

            if (bowlockeds.Count == count)
            {
                coinCompleteBlackList.SetActive(true);
                bowCompleteBlackList.SetActive(false);
            }
            else
            {
                coinCompleteBlackList.SetActive(false);
                bowCompleteBlackList.SetActive(true);
                Instantiate(bowlockeds[rdBowCompleteBlackList].character, bowCompleteBlackList.transform);
            }

            completeBlackListPanel.SetActive(true);
            for (int i = 0; i < oldOutfitBlackLists.Count; i++)
            {
                GameObject blackListItem = Instantiate(contentBlackList, contentCompleteBlackList);
                blackListItem.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
                Instantiate(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, blackListItem.transform.GetChild(0).GetChild(0));
                Instantiate(Manager.instance.bows[oldBowBlackLists[i]].GetComponent<BowScript>().bowUI, blackListItem.transform.GetChild(0).GetChild(1));
                // All bosses but the last show the defeated mark at once. The last gets its defeat
                // animation after (count + 1) × 0.25 s: 1.25 s for four bosses.
                if(i < oldOutfitBlackLists.Count - 1)
                {
                    blackListItem.transform.GetChild(0).GetChild(2).GetChild(0).transform.localScale = Vector3.one;
                    blackListItem.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    StartCoroutine(blackListItem.GetComponent<BlackListUI>().SetEndBossDefeat((oldOutfitBlackLists.Count + 1) * 0.25f));
                }
                blackListItem.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;
                StartCoroutine(blackListItem.GetComponent<BlackListUI>().OnStartBlackList(0.25f * i));
            }
        }
    }

    /// <summary>
    /// Sizes the next block by level: 3 bosses up to level 9, 4 up to 21, then 5. It stores startLv
    /// = level and endLv = level + count − 1, then fills both roster lists in order and saves them.
    /// </summary>
    public void RandomBlackList()
    {
        int numOfBoss = 3;
        if (GameController.instance.level <= 9)
        {
            numOfBoss = 3;
        }
        else if (GameController.instance.level <= 21)
        {
            numOfBoss = 4;
        }
        else
        {
            numOfBoss = 5;
        }

        GameController.instance.startLv = GameController.instance.level;
        PlayerPrefs.SetInt("StartLv", GameController.instance.startLv);

        GameController.instance.endLv = GameController.instance.level + numOfBoss - 1;
        PlayerPrefs.SetInt("EndLv", GameController.instance.endLv);

        bowBlackLists.Clear();
        List<int> temBow = new List<int>();
        outfitBlackLists.Clear();
        List<int> temOutfit = new List<int>();

        // Bow pool by 18-level band: levels 0 to 17 use bow1, 18 to 35 bow2Discrete, 36 to 53
        // bow2Together followed by bow3Discrete, and later levels bow3Together. Indices wrap
        // around the pool.
        switch (GameController.instance.level / 18)
        {
            case 0:
                {
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        // Example: level 10 with 4 bosses uses indices 9 to 12 modulo the pool
                        // size, and outfits 9, 10, 11 and 12.
                        int rd = ((GameController.instance.level - 1) + i) % (GameController.instance.bow1.Count);
                        temBow.Add(GameController.instance.bow1[rd]);
                        bowBlackLists.Add(GameController.instance.bow1[rd]);
                    }
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % 18;
                        temOutfit.Add(rd);
                        outfitBlackLists.Add(rd);
                    }
                }
                break;
            case 1:
                {
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % GameController.instance.bow2Discrete.Count;
                        temBow.Add(GameController.instance.bow2Discrete[rd]);
                        bowBlackLists.Add(GameController.instance.bow2Discrete[rd]);
                    }
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % 18;
                        temOutfit.Add(rd);
                        outfitBlackLists.Add(rd);
                    }
                }
                break;
            case 2:
                {
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        // Both lists are treated as one pool: indices below bow2Together.Count
                        // come from it and the rest from bow3Discrete.
                        int rd = ((GameController.instance.level - 1) + i) % (GameController.instance.bow2Together.Count + GameController.instance.bow3Discrete.Count);
                        if(rd < GameController.instance.bow2Together.Count)
                        {
                            temBow.Add(GameController.instance.bow2Together[rd]);
                            bowBlackLists.Add(GameController.instance.bow2Together[rd]);
                        }
                        else
                        {
                            temBow.Add(GameController.instance.bow3Discrete[rd - GameController.instance.bow2Together.Count]);
                            bowBlackLists.Add(GameController.instance.bow3Discrete[rd - GameController.instance.bow2Together.Count]);
                        }
                    }
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % 18;
                        temOutfit.Add(rd);
                        outfitBlackLists.Add(rd);
                    }
                }
                break;
            default:
                {
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % (GameController.instance.bow3Together.Count);
                        temBow.Add(GameController.instance.bow3Together[rd]);
                        bowBlackLists.Add(GameController.instance.bow3Together[rd]);
                    }
                    for (int i = 0; i < numOfBoss; i++)
                    {
                        int rd = ((GameController.instance.level - 1) + i) % 18;
                        temOutfit.Add(rd);
                        outfitBlackLists.Add(rd);
                    }
                }
                break;
        }

        // The temporary lists hold the same values as the roster lists and are what gets saved.
        PlayerPrefsX.SetIntArray("BowBoss", temBow.ToArray());
        PlayerPrefsX.SetIntArray("OutfitBoss", temOutfit.ToArray());
    }

    /// <summary>
    /// Clears the panel and resets the spin so the next completion starts fresh, then refreshes
    /// unlocks, which may open a new-outfit reward.
    /// </summary>
    public void PressedBackBtnCompleteBlackListPanel()
    {
        foreach(Transform item in contentCompleteBlackList)
        {
            Destroy(item.gameObject);
        }
        animCompleteBlackList.SetBool("IsRun", false);
        animCompleteBlackList.Play(0, 0, 0);
        completeBlackListPanel.SetActive(false);
        // Back to "none won", so the next round skips no slot and can offer a spin again.
        giftRewarded = -2;
        gift[curGift % 5].gameObject.SetActive(false);
        for (int i = 0; i < giftRewardedImg.Length; i++)
        {
            giftRewardedImg[i].gameObject.SetActive(false);
        }
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    /// <summary>
    /// Picks the step count rd: 2% 24 (slot 4), 28% 20 (slot 0), 28% 21, 24% 22, 18% 23. The
    /// landing slot is rd % 5, moved by any skipped steps. It then lights the first slot and starts
    /// the spin in Update.
    /// </summary>
    public IEnumerator RandomGiftCompleteBlackList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rd = UnityEngine.Random.Range(minRd, maxRd);
        float rdBonus = UnityEngine.Random.Range(0f, 1f);
        if (rdBonus < 0.02f)
        {
            rd = 24;
        }
        else if (rdBonus < 0.3f)
        {
            rd = 20;
        }
        else if (rdBonus < 0.58f)
        {
            rd = 21;
        }
        else if (rdBonus < 0.82f)
        {
            rd = 22;
        }
        else
        {
            rd = 23;
        }
        // Landing on the slot already won is avoided by one step less: slot 2 won and rd 22 become
        // 21, landing on slot 1. Slot 0 is left out here and handled by the start below.
        if (rd % 5 == giftRewarded && giftRewarded != 0)
        {
            rd--;
        }

        // When slot 0 was won, the spin starts on slot 1. A draw of 20 then passes 19 → 20, skips
        // to 21 and ends on slot 1.
        if (giftRewarded == 0)
        {
            curGift = 1;
        }
        else
        {
            curGift = 0;
        }
        gift[curGift % 5].gameObject.SetActive(true);
        gift[curGift % 5].GetComponent<Image>().DOKill();
        gift[curGift % 5].GetComponent<Image>().color = Color.white;
        isRandomGift = true;
    }

    /// <summary>
    /// Clears isRandomGift before yielding, records the slot landed on, and shows the colour tween
    /// after 0.25 s. After a further 1.5 s it grants the prize. Spin-again is offered only when
    /// nothing had been won before this spin.
    /// </summary>
    public IEnumerator EndRandomGiftCompleteBlackList()
    {
        isRandomGift = false;
        bool isSpinAgain = giftRewarded < 0;
        giftRewarded = curGift % 5;

        yield return new WaitForSeconds(0.25f);
        gift[giftRewarded].GetComponent<TweenUI>().OnStartTweenColor();

        yield return new WaitForSeconds(1.5f);
        if (curGift % 5 < 4)
        {
            goldAddEffectGoldGift.text = "+" + goldBonus[curGift % 5];
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        }
        else
        {
            // Slot 4 gives the random locked bow when the bow prize is showing; otherwise it shows
            // 200 gold.
            if (bowCompleteBlackList.activeSelf)
            {
                GetBowUnlockBowStorePanel(bowlockeds[rdBowCompleteBlackList]);
            }
            else
            {
                goldAddEffectGoldGift.text = "+" + 200;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
            }
        }
        spinAgain.SetActive(isSpinAgain);
        backCompleteBlackList.SetActive(true);
        giftRewardedImg[giftRewarded].SetActive(true);
    }

    /// <summary>
    /// After the rewarded ad, the lit slot is hidden and a new spin starts after 0.25 s. The won
    /// slot stays in giftRewarded, so it is skipped.
    /// </summary>
    public void PressedSpinAgainCompleteBlackListPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            spinAgain.SetActive(false);
            gift[curGift % 5].gameObject.SetActive(false);
            StartCoroutine(RandomGiftCompleteBlackList(0.25f));
        });
        BridgeController.instance.ShowRewardedAd(showComplete);
    }
    #endregion

    #region Policy
    public void PressedTermOfService()
    {
        Application.OpenURL("http://publisher.example/terms-of-service/");
    }

    public void PressedPrivacyPolicy()
    {
        Application.OpenURL("http://publisher.example/privacy-policy/");
    }
    #endregion

    #region OutfitPanel
    /// <summary>
    /// Scans the outfit rows. A row with more than 2 children holds regular slots, counted across
    /// rows by i from 0, and a slot is owned when outfitUnlockeds contains i + 1. Locked slots get
    /// the mission target valueAccessory[(ID − 1) / 6], one value per group of six: ID 8 uses entry
    /// 1.
    /// </summary>
    public void OnStartOutfitPanel()
    {
        infoObjOutfitPanel.SetActive(false);
        int i = 0;

        outfitLockeds.Clear();
        foreach (Transform item in contentOutfitPanel)
        {
            if (item.childCount > 2)
            {
                for(int j = 0; j < item.childCount; j++)
                {
                    int count = 0;
                    for (int k = 0; k < outfitUnlockeds.Count; k++)
                    {
                        if (outfitUnlockeds[k] - 1 == i)
                        {
                            item.GetChild(j).GetComponent<AccessoryUI>().UpdateMission(true, 0);
                            break;
                        }
                        count++;
                    }
                    if (count == outfitUnlockeds.Count)
                    {
                        item.GetChild(j).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(item.GetChild(j).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(item.GetChild(j).GetComponent<AccessoryUI>());
                    }
                    i++;
                }
            }
            else
            {
                // Rows with 2 or fewer children hold one special outfit. Its last child is the
                // lock overlay, hidden once VIP or the Noel pack is owned.
                if(item.GetChild(0).GetComponent<AccessoryUI>().isVipAccess)
                {
                    if(GameController.instance.isVipAccess == 1)
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                    }
                    else
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                    }
                }
                else if(item.GetChild(0).GetComponent<AccessoryUI>().isNoel)
                {
                    if (PlayerPrefs.GetInt("IsNoelPack") == 1)
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                    }
                    else
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                    }
                }
            }
        }

        outfitPanel.GetComponent<SuperScrollUI>().SetValueContentScroll();
    }

    /// <summary>
    /// Same scan as OnStartOutfitPanel over the regular rows only. A locked slot whose
    /// UpdateMission returns non-null is queued as newly earned. The first of these opens the
    /// reward panel; with none, the rate panel opens when countPlay is exactly 10 and the game was
    /// not rated.
    /// </summary>
    public void UpdateListOutfitUnlockeds()
    {
        int i = 0;

        newOutfits.Clear();
        outfitLockeds.Clear();
        foreach (Transform item in contentOutfitPanel)
        {
            if (item.childCount > 2)
            {

                for (int j = 0; j < item.childCount; j++)
                {
                    int count = 0;
                    for (int k = 0; k < outfitUnlockeds.Count; k++)
                    {
                        if (outfitUnlockeds[k] - 1 == i)
                        {
                            item.GetChild(j).GetComponent<AccessoryUI>().UpdateMission(true, 0);
                            break;
                        }
                        count++;
                    }
                    if (count == outfitUnlockeds.Count)
                    {
                        AccessoryUI checkNew = item.GetChild(j).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(item.GetChild(j).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(item.GetChild(j).GetComponent<AccessoryUI>());
                        if (checkNew != null)
                        {
                            newOutfits.Add(checkNew);
                        }
                    }
                    i++;
                }
            }
        }

        if (newOutfits.Count > 0)
        {
            GetOutfitUnlockOutfitPanel(newOutfits[0]);
        }
        else if(GameController.instance.countPlay == 10 && PlayerPrefs.GetInt("IsRate") == 0)
        {
            OpenRatePanel();
        }
    }

    public void PressedBackBtnOutFitPanel()
    {
        outfitPanel.SetActive(false);
        mainPanel.SetActive(true);

        UpdateListOutfitUnlockeds();
        OnHome();
    }

    /// <summary>
    /// The cost (level + 1) × 2000 is taken from the level before the upgrade, so the coin step
    /// must come first: level 2 costs 6000. The button and bars then refresh from the new level.
    /// </summary>
    public void PressedUpgradeOutfitStore()
    {
        StartCoroutine(EffectCoinMoneyPanel(-(UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] + 1) * 2000,false));
        UpgradeManager.instance.UpgradeOutfit(GameController.instance.currentOutfit);
        animOutfit.OnUpgradeAnim();
        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, true);
        outfitUI[GameController.instance.currentOutfit].SetLevelOutfit();
    }

    /// <summary>
    /// Health is 6 plus the level. After an upgrade the bar grows from the previous value (hp − 1);
    /// on a plain selection it grows from 0.
    /// </summary>
    public void SetValueInfoOutfitSelectedOutfitStorePanel(int ID, bool isUpgrade)
    {
        float hp = 6.0f;
        float hpStart;
        if (UpgradeManager.instance.outfitLevel[ID] > 0)
        {
            hp += 1.0f * UpgradeManager.instance.outfitLevel[ID];
            if (isUpgrade)
            {
                hpStart = hp - 1.0f;
            }
            else
            {
                hpStart = 0.0f;
            }
        }
        else
        {
            hpStart = 0.0f;
        }
        coInfoHp = StartCoroutine(SetAnimProgressInfoHpOutfitPanel(hp / 60.0f, hpStart / 60.0f));

        // On a plain selection the damage bar also animates, from 0 to the equipped bow's base
        // damage over 50.
        if (!isUpgrade)
        {
            float dmg = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
            coInfoDmg = StartCoroutine(SetAnimProgressInfoDamageOutfitPanel(dmg / 50.0f, 0));
        }
    }

    public void SetValueUpgradeOutfitSelectedOufitStorePanel(int ID)
    {
        // Only outfits 0 to 17 can be upgraded. Owned and below level 6: the cost is shown and the
        // button works when gold covers it (level 5 costs 12000). Level 6 shows "COMING SOON", and
        // unowned slots show a disabled "2000". Any other index, including -1, shows "COMING
        // SOON".
        if (ID >= 0 && ID < 18)
        {
            if (outfitUI[ID].canUse)
            {
                if (UpgradeManager.instance.outfitLevel[ID] < 6)
                {
                    if (GameController.instance.gold >= (UpgradeManager.instance.outfitLevel[ID] + 1) * 2000)
                    {
                        upgradeBtnOutfitStore.raycastTarget = true;
                        upgradeBtnOutfitStore.color = enoughUpgrade;
                        goldEnoughUpgradeOutfitStore.text = "" + (UpgradeManager.instance.outfitLevel[ID] + 1) * 2000;
                    }
                    else
                    {
                        upgradeBtnOutfitStore.color = notCanUpgrade;
                        upgradeBtnOutfitStore.raycastTarget = false;
                        goldEnoughUpgradeOutfitStore.text = "" + (UpgradeManager.instance.outfitLevel[ID] + 1) * 2000;
                    }
                }
                else
                {
                    upgradeBtnOutfitStore.color = notCanUpgrade;
                    upgradeBtnOutfitStore.raycastTarget = false;
                    goldEnoughUpgradeOutfitStore.text = "COMING SOON";
                }
            }
            else
            {
                upgradeBtnOutfitStore.color = notCanUpgrade;
                upgradeBtnOutfitStore.raycastTarget = false;
                goldEnoughUpgradeOutfitStore.text = "2000";
            }
        }
        else
        {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = "COMING SOON";
        }
    }

    public void PressedOutfitBtnOutfitPanel(AccessoryUI accessoryUI)
    {
        // AccessoryUI IDs start at 1, so ID − 1 is the index into Manager's outfit list.
        animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[accessoryUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animOutfit.OnCompleteTweenEndAnim();

        // Mission text is chosen by language index 0, 1 or 2; any other value leaves the previous
        // text.
        switch (GameController.instance.language)
        {
            case 0:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission1;
                break;
            case 1:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission2;
                break;
            case 2:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission3;
                break;
        }

        // Running bar animations are stopped so they cannot overwrite the values the new selection
        // starts.
        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }
        SetValueUpgradeOutfitSelectedOufitStorePanel(accessoryUI.ID - 1);
        SetValueInfoOutfitSelectedOutfitStorePanel(accessoryUI.ID - 1, false);

        outfitSelectedTxtOutfitPanel.text = accessoryUI.nameOutfit;
        progressTxtInfoOutfitPanel.text = accessoryUI.valueCurrent + "/" + accessoryUI.valueMission;
        progressInfoCharOutfitPanel.fillAmount = (float)accessoryUI.valueCurrent / accessoryUI.valueMission;

        // Only an owned outfit is equipped and saved. A locked one is previewed, and its info
        // bubble is placed at its pick point when it has a mission.
        if (accessoryUI.canUse)
        {
            infoObjOutfitPanel.SetActive(false);
            if (curOutfitSelectedOutfitPanel != null)
            {
                curOutfitSelectedOutfitPanel.SetColorShopSlot();
            }
            curOutfitSelectedOutfitPanel = accessoryUI;
            curOutfitSelectedOutfitPanel.shopSlotImg.color = useColorOutfitPanel;

            GameController.instance.currentOutfit = accessoryUI.ID - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
        }
        else
        {
            if(accessoryUI.missionToAchiveOutFit != MissionToAchiveOutFit.None)
            {
                infoObjOutfitPanel.SetActive(true);
                infoObjOutfitPanel.transform.position = accessoryUI.pick.position;
                infoObjOutfitPanel.transform.GetComponent<InfoCharStoreUI>().parent = accessoryUI.pick;
            }
            else
            {
                infoObjOutfitPanel.SetActive(false);
            }

            if (curOutfitSelectedOutfitPanel != null)
            {
                curOutfitSelectedOutfitPanel.SetColorShopSlot();
            }
            curOutfitSelectedOutfitPanel = accessoryUI;
        }
    }

    /// <summary>
    /// Fills in 7 steps, 0.02 s apart, each (progress − prevProgress) / 7 and capped at the target:
    /// 0 to 0.35 moves 0.05 per step. When the target is below the start, the first step is already
    /// below the target and jumps straight to it.
    /// </summary>
    public IEnumerator SetAnimProgressInfoDamageOutfitPanel(float progress, float prevProgress)
    {
        progressDmgOutfit.fillAmount = prevProgress;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressDmgOutfit.fillAmount + (progress - prevProgress) / count > progress)
            {
                progressDmgOutfit.fillAmount = progress;
            }
            else
            {
                progressDmgOutfit.fillAmount = progressDmgOutfit.fillAmount + (progress - prevProgress) / count;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public IEnumerator SetAnimProgressInfoHpOutfitPanel(float progress, float prevProgress)
    {
        progressHpOutfit.fillAmount = prevProgress;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressHpOutfit.fillAmount + (progress - prevProgress) / count > progress)
            {
                progressHpOutfit.fillAmount = progress;
            }
            else
            {
                progressHpOutfit.fillAmount = progressHpOutfit.fillAmount + (progress - prevProgress) / count;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void PressedInfoBtnOutfitPanel()
    {
        infoCharOutfitPanel.SetActive(true);
    }

    /// <summary>
    /// Despite its name, the parameter is an outfit slot. It is marked owned and saved, removed
    /// from the locked list, and shown in the reward panel. isEquipBow is cleared so the panel
    /// buttons treat it as an outfit, and a bow model left from an earlier bow reward is destroyed.
    /// </summary>
    public void GetOutfitUnlockOutfitPanel(AccessoryUI bowUI)
    {
        getNewWeaponPanel.SetActive(true);
        nameNewWeapon.text = bowUI.nameOutfit;
        if (GameController.instance.music == 1)
        {
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        }
        animGetNewWeapon.gameObject.SetActive(true);
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);
        outfitUnlockeds.Add(bowUI.ID);
        bowUI.canUse = true;
        bowUI.shopSlotImg.color = bowUI.unLockColor;
        bowUI.nameOutfitTxt.color = bowUI.lockColor;
        animGetNewWeapon.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[bowUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animGetNewWeapon.OnStart(Manager.instance.outfitOfPlayers[bowUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim, true);
        PlayerPrefsX.SetIntArray("OutfitUnlocked", outfitUnlockeds.ToArray());
        idCurrentOutfitUnlock = bowUI.ID;
        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        outfitLockeds.Remove(bowUI);
        isEquipBow = false;
    }

    /// <summary>
    /// The rewarded-ad callback shows the +35 effect and hides the button until
    /// PressedOutFitBtnMainPanel shows it again.
    /// </summary>
    public void PressedWatchVideooutfitPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            watchAdsOutfitPanel.SetActive(false);

            goldAddEffectGoldGift.text = "+" + 35;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });

        BridgeController.instance.ShowRewardedAd(showComplete);
    }
    #endregion

    #region BowStorePanel
    /// <summary>
    /// Scans the bow rows. A row with more than 3 children holds regular slots, counted across rows
    /// by i from 0, and owned when bowUnlockeds contains i. A 2-child row holds a VIP, starter-pack
    /// or daily-mission bow. A 3-child row holds the two Noel bows.
    /// </summary>
    public void OnStartBowStorePanel()
    {
        watchAdsBowStorePanel.SetActive(true);
        int i = 0;
        bowlockeds.Clear();
        foreach (Transform item in contentBowStorePanel)
        {
            if (item.childCount > 3)
            {
                for (int j = 0; j < item.childCount; j++)
                {
                    int count = 0;
                    for (int k = 0; k < bowUnlockeds.Count; k++)
                    {
                        if (bowUnlockeds[k] == i)
                        {
                            item.GetChild(j).GetComponent<BowUI>().UpdateMission(true);
                            break;
                        }
                        count++;
                    }
                    if (count == bowUnlockeds.Count)
                    {
                        item.GetChild(j).GetComponent<BowUI>().UpdateMission(false);
                        bowlockeds.Add(item.GetChild(j).GetComponent<BowUI>());
                    }
                    i++;
                }
            }
            else if(item.childCount == 2)
            {
                // A special bow's last child is its lock overlay, and canUse follows the matching
                // purchase or reward flag.
                if (item.GetChild(0).GetComponent<BowUI>().isVipAccess)
                {
                    if (GameController.instance.isVipAccess == 1)
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                }
                else if(item.GetChild(0).GetComponent<BowUI>().isStarterPack)
                {
                    if (PlayerPrefs.GetInt("IsStarterPack") == 1)
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                }
                else if (item.GetChild(0).GetComponent<BowUI>().isDailyMission)
                {
                    if (PlayerPrefs.GetInt("IsRewarded") == 1)
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                }
            }
            else if (item.childCount == 3)
            {
                if (PlayerPrefs.GetInt("IsNoelPack") == 1)
                {
                    item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                    item.GetChild(0).GetComponent<BowUI>().canUse = true;

                    // Child 0's child count indexes the overlay of both Noel slots, so the two
                    // must share the same structure.
                    item.GetChild(1).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(false);
                    item.GetChild(1).GetComponent<BowUI>().canUse = true;
                }
                else
                {
                    item.GetChild(0).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                    item.GetChild(0).GetComponent<BowUI>().canUse = false;

                    item.GetChild(1).GetChild(item.GetChild(0).childCount - 1).gameObject.SetActive(true);
                    item.GetChild(1).GetComponent<BowUI>().canUse = false;
                }
            }
        }

        bowStorePanel.GetComponent<SuperScrollUI>().SetValueContentScroll();
    }

    public void PressedBackBtnBowStorePanel()
    {
        bowStorePanel.SetActive(false);
        mainPanel.SetActive(true);
        OnHome();
    }

    /// <summary>
    /// Swaps the pooled preview, refreshes the counter and bars, and places the bow's character
    /// model. An owned bow is equipped and saved: regular bows get the info bubble at their pick
    /// point, pack bows open the info panel.
    /// </summary>
    public void PressedBowBtnBowStorePanel(BowUI accessoryUI)
    {
        if (bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
        }
        GameObject bow = Manager.instance.bows[accessoryUI.ID].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero);
        bow.transform.localScale = Vector3.one;

        GameObject arrow = Manager.instance.bows[accessoryUI.ID].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
        arrow.transform.localScale = Vector3.one;

        animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();

        bowSelected = accessoryUI.ID;
        bowSelectedTxtBowStorePanel.text = accessoryUI.nameBow;

        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }
        SetValueUpgradeBowSelectedBowStorePanel(accessoryUI.ID);
        SetValueInfoBowSelecetedBowStorePanel(accessoryUI.ID, false);
        
        float hp = 6.0f;
        if (GameController.instance.currentOutfit >= 0)
        {
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                hp += 1.0f * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
        }
        // Health does not depend on the bow, so it uses the equipped outfit's level with the same
        // 6 + level over 60 formula.
        coInfoHp = StartCoroutine(SetAnimProgressInfoHpBowStorePanel(hp / 60.0f, 0));

        infoNameBowStorePanel.text = accessoryUI.nameBow;

        if (weaponSelectedBowStore.childCount > 0)
        {
            Destroy(weaponSelectedBowStore.GetChild(0).gameObject);
        }
        GameObject weapon = Instantiate(accessoryUI.character, weaponSelectedBowStore);
        weapon.transform.localScale = new Vector3(1, 1, 1);
        weapon.transform.localPosition = Vector3.zero;

        if (accessoryUI.canUse)
        {
            GameController.instance.currentBow = accessoryUI.ID;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if (!accessoryUI.isStarterPack && !accessoryUI.isVipAccess)
            {
                infoObjBowStorePanel.SetActive(true);
                infoObjBowStorePanel.transform.position = accessoryUI.pick.position;
                infoObjBowStorePanel.transform.GetComponent<InfoCharStoreUI>().parent = accessoryUI.pick;
            }
            else
            {
                infoCharBowStorePanel.SetActive(true);
            }
        }
        else
        {
            infoObjBowStorePanel.SetActive(false);
        }
    }

    /// <summary>
    /// The label shows the next level and the colour tier Mathf.CeilToInt((level + 1) / 5f). The
    /// damage text shows 30% of base damage, the gain of one level. These are computed before
    /// UpgradeBow raises the level.
    /// </summary>
    public void PressedUpgraBowBowStore()
    {
        nameUpgradePanel.text = bowUI[GameController.instance.currentBow].nameBow + " +" + (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1);
        damageAddedTxtUpgradePanel.text = "" + Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage * 0.3f;
        nameUpgradePanel.color = colorLevelUpgrade[Mathf.CeilToInt((UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1) / 5.0f)];

        if (bowParentUpgradePanel.childCount > 0)
        {
            bowParentUpgradePanel.GetChild(0).gameObject.Recycle();
            arrowParentUpgradePanel.GetChild(0).gameObject.Recycle();
        }

        GameObject bow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentUpgradePanel);
        bow.transform.localScale = Vector3.one;
        GameObject arrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentUpgradePanel);
        arrow.transform.localScale = Vector3.one;

        upgradeBowPanel.SetActive(true);
        UpgradeManager.instance.UpgradeBow(GameController.instance.currentBow);
        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, true);
        bowUI[GameController.instance.currentBow].SetInfoBow();
    }

    /// <summary>
    /// The piece counter leaves out the owned copy (bowPiece − 1) and needs (level + 1) × 3. With 7
    /// pieces at level 1 it shows 6/6 and enables the button.
    /// </summary>
    public void SetValueUpgradeBowSelectedBowStorePanel(int ID)
    {
        if (UpgradeManager.instance.bowPiece[ID] > 0 && UpgradeManager.instance.bowLevel[ID] < 6)
        {
            pieceBowBowStore.text = "" + (UpgradeManager.instance.bowPiece[ID] - 1) + "/" + (UpgradeManager.instance.bowLevel[ID] + 1) * 3;
            if (UpgradeManager.instance.bowPiece[ID] - 1 >= (UpgradeManager.instance.bowLevel[ID] + 1) * 3)
            {
                upgradeBtnBowStore.raycastTarget = true;
                upgradeBtnBowStore.color = enoughUpgrade;
            }
            else
            {
                upgradeBtnBowStore.color = notCanUpgrade;
                upgradeBtnBowStore.raycastTarget = false;
            }
        }
        else
        {
            upgradeBtnBowStore.color = notCanUpgrade;
            upgradeBtnBowStore.raycastTarget = false;
            // Maxed bows and IDs from 30 up (the pack bows) show "COMING SOON"; other unowned bows
            // show 0 against the requirement.
            if (UpgradeManager.instance.bowLevel[ID] >= 6 || ID >= 30)
            {
                pieceBowBowStore.text = "COMING SOON";
            }
            else
            {
                pieceBowBowStore.text = "0/" + (UpgradeManager.instance.bowLevel[ID] + 1) * 3;
            }
        }
    }

    public void SetValueInfoBowSelecetedBowStorePanel(int ID, bool isUpgrade)
    {
        float dmg = Manager.instance.bows[ID].GetComponent<BowScript>().damage;
        float dmgOld = dmg;
        // Same formula as the store open: base × (1 + 0.3 × level). On upgrade the bar grows from
        // the base value over 50, otherwise from 0.
        if (UpgradeManager.instance.bowLevel[ID] > 0)
        {
            dmg += 0.3f * UpgradeManager.instance.bowLevel[ID] * dmg;
        }

        if (isUpgrade)
        {
            coInfoDmg = StartCoroutine(SetAnimProgressInfoDamageBowStorePanel(dmg / 50.0f, dmgOld / 50.0f));
        }
        else
        {
            coInfoDmg = StartCoroutine(SetAnimProgressInfoDamageBowStorePanel(dmg / 50.0f, 0));
        }

        infoDamageBowStorePanel.text = "" + dmg;
        // Flags are checked in this order and the first match sets the arrow count: 2 for either
        // double flag, 3 for either triple flag, otherwise 1.
        if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = "" + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowTogether)
        {
            infoRangeBowStorePanel.text = "" + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = "" + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowTogether)
        {
            infoRangeBowStorePanel.text = "" + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else
        {
            infoRangeBowStorePanel.text = "" + 1;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(false);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
    }

    public IEnumerator SetAnimProgressInfoDamageBowStorePanel(float progress, float start)
    {
        progressDmgBowStore.fillAmount = start;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressDmgBowStore.fillAmount + (progress - start) / count > progress)
            {
                progressDmgBowStore.fillAmount = progress;
            }
            else
            {
                progressDmgBowStore.fillAmount = progressDmgBowStore.fillAmount + (progress - start) / count;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    
    /// <summary>
    /// Starts the bar at 0 whatever start is, with steps of (progress − start) / 7; the callers in
    /// this class pass 0.
    /// </summary>
    public IEnumerator SetAnimProgressInfoHpBowStorePanel(float progress, float start)
    {
        progressHpBowStore.fillAmount = 0;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressHpBowStore.fillAmount + (progress - start) / count > progress)
            {
                progressHpBowStore.fillAmount = progress;
            }
            else
            {
                progressHpBowStore.fillAmount = progressHpBowStore.fillAmount + (progress - start) / count;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void PressedInfoBtnBowStorePanel()
    {
        infoCharBowStorePanel.SetActive(true);
    }

    /// <summary>
    /// Marks the bow owned, adds one piece, saves the list and shows its character model in the
    /// reward panel. isEquipBow is set so the equip button equips a bow. The counter refreshed is
    /// the equipped bow's, not the new one's.
    /// </summary>
    public void GetBowUnlockBowStorePanel(BowUI bowUI)
    {
        bowUI.canUse = true;
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);

        bowUnlockeds.Add(bowUI.ID);
        UpgradeManager.instance.bowPiece[bowUI.ID]++;
        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        bowUI.pieceBowTxt.text = "" + UpgradeManager.instance.bowPiece[bowUI.ID];
        nameNewWeapon.text = bowUI.nameBow;
        bowUI.shopSlotImg.color = bowUI.unLockColor;
        bowUI.nameBowTxt.color = bowUI.unLockColorTxt;

        PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
        idCurrentBowUnlock = bowUI.ID;

        getNewWeaponPanel.SetActive(true);
        if (GameController.instance.music == 1)
        {
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        }

        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        GameObject bow = Instantiate(bowUI.character, Vector3.zero, Quaternion.identity, newBowGetNewWeaponPanel);
        bow.transform.localScale = Vector3.one;
        bow.transform.localPosition = Vector3.zero;
        bowlockeds.Remove(bowUI);
        isEquipBow = true;
    }

    public void PressedWatchVideoBowStorePanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            watchAdsBowStorePanel.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 35;
            EffectGoldGiftPanel.SetActive(true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            effectGoldGoldGift.Play();
        });

        BridgeController.instance.ShowRewardedAd(showComplete);
    }
    #endregion

    #region Setting
    public void PressedBackBtnSettingPanel()
    {
        UpdateListOutfitUnlockeds();
        OnHome();
        settingPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void PressedControlBtnSettingPanel()
    {
        // The control value flips between 0 and 1. The player score labels are swapped to match
        // the new side.
        GameController.instance.control = 1 - GameController.instance.control;
        PlayerPrefs.SetInt("Control", GameController.instance.control);
        ConvertScoreTxtMode2PlayerFollowControl();
        SetControlSettingPanel();
    }

    public void SetControlSettingPanel()
    {
        if (GameController.instance.control == 0)
        {
            controlTxtSettingPanel.text = LanguageManager.instance.left;
        }
        else
        {
            controlTxtSettingPanel.text = LanguageManager.instance.right;
        }
    }

    public void PressedSoundBtnSettingPanel()
    {
        GameController.instance.sound = 1 - GameController.instance.sound;
        PlayerPrefs.SetInt("Sound", GameController.instance.sound);

        SetSoundSettingPanel();
    }

    public void SetSoundSettingPanel()
    {
        // Each array has two entries: the one at the current value is hidden and the other is
        // shown.
        soundSettingPanel[GameController.instance.sound].SetActive(false);
        soundSettingPanel[1 - GameController.instance.sound].SetActive(true);

        SoundAndAudioManager.instance.SetSound(SoundAndAudioManager.instance.GetComponent<AudioSource>());
    }

    public void PressedMusicBtnSettingPanel()
    {
        GameController.instance.music = 1 - GameController.instance.music;
        PlayerPrefs.SetInt("Audio", GameController.instance.music);

        SetMusicSettingPanel();
    }

    public void SetMusicSettingPanel()
    {
        musicSettingPanel[GameController.instance.music].SetActive(false);
        musicSettingPanel[1 - GameController.instance.music].SetActive(true);
    }

    public void PressedLanguageBtnSettingPanel(bool isLeft)
    {
        if (isLeft)
        {
            // Adding 2 modulo 3 steps left without going negative: 0 becomes 2.
            GameController.instance.language = (GameController.instance.language + (3 - 1)) % 3;
        }
        else
        {
            GameController.instance.language = (GameController.instance.language + 1) % 3;
        }

        // After saving, each text that depends on language is refreshed.
        PlayerPrefs.SetInt("Language", GameController.instance.language);
        LanguageManager.instance.SetLanguageTxt();
        SetControlSettingPanel();
        SetLanguageSettingPanel();
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();
    }

    public void SetLanguageSettingPanel()
    {
        switch(GameController.instance.language)
        {
            case 0:
                {
                    languageTxtSettingPanel.text = "ENG";
                }
                break;
            case 1:
                {
                    languageTxtSettingPanel.text = "RUS";
                }
                break;
            case 2:
                {
                    languageTxtSettingPanel.text = "GER";
                }
                break;
        }
    }

    public void SetFbTxtSettingPanel()
    {
        // Once shared, the label changes and the icon is hidden. The share handlers grant the +100
        // effect only while the flag is 0, so it is given once.
        if(PlayerPrefs.GetInt("isShareFb") == 1)
        {
            fbTxtSettingPanel.text = LanguageManager.instance.visitUs;
            fbImgSettingPanel.gameObject.SetActive(false);
        }
    }

    public void PressedFBBtnSettingPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("isShareFb") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();

                PlayerPrefs.SetInt("isShareFb", 1);
                SetFbTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });

        BridgeController.instance.ShowFacebook(showComplete);
    }

    public void PressedInsBtnSettingPanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            if(PlayerPrefs.GetInt("isShareIns") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();

                PlayerPrefs.SetInt("isShareIns", 1);
                SetInsTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });

        BridgeController.instance.ShowInstagram(showComplete);
    }

    public void SetInsTxtSettingPanel()
    {
        if(PlayerPrefs.GetInt("isShareIns") == 1)
        {
            insTxtSettingPanel.text = LanguageManager.instance.visitUs;
            insImgSettingPanel.gameObject.SetActive(false);

        }
    }

    public void PressedRestoreBtnSettingPanel()
    {
        BridgeController.instance.RestorePurchase();
    }

    /// <summary>
    /// Removes VIP and resets the equipment to bow 0 and no outfit (-1), then shows the VIP buttons
    /// again.
    /// </summary>
    public void CancelVip()
    {
        GameController.instance.isVipAccess = 0;
        PlayerPrefs.SetInt("IsVipAccess", 0);
        GameController.instance.currentBow = 0;
        GameController.instance.currentOutfit = -1;
        PlayerPrefs.SetInt("CurBow", 0);
        PlayerPrefs.SetInt("CurOutfit", -1);
        vipAccessMainPanel.gameObject.SetActive(true);
        vipAccessSettingPanel.gameObject.SetActive(true);
    }

    public void PressedVipAccessBtnSettingPanel()
    {
        vipAccessPanel.SetActive(true);
        vipAccessAnim.Play(0, 0, 0);
        goldPanel.SetActive(false);
    }
    #endregion

    #region ModeCampainPanel

    public void OnStartModeCampain()
    {
        // Taps on the gold panel's text are disabled while playing; the home handlers enable them
        // again.
        goldPanel.GetComponent<Text>().raycastTarget = false;
        item.gameObject.SetActive(true);
        animBoss.SetActive(false);
        // Control 1 mirrors the item holder across x.
        if (GameController.instance.control == 0)
        {
            item.position = startPosItem;
        }
        else
        {
            item.position = new Vector3(-startPosItem.x, startPosItem.y, startPosItem.z);
        }
        scoreTxtModeCampainPanel.text = "" + PlayerPrefs.GetInt("CurScore");
        levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
        progressBarModeCampainPanel.fillAmount = 0;
        SetHealTxtModeCampain();
        SetShieldTxtModeCampain();

        // Once the tutorial has been played, its animation is hidden and the super hint flag is
        // set.
        if(GameController.instance.isPlayTutorial == 1)
        {
            animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }
    }

    public void SetScoreTxtModeCampain(int score)
    {
        scoreTxtModeCampainPanel.text = "" + score;
    }

    public void SetProgressBarLevel(float expEnough)
    {
        // At zero experience the bar is set directly, which resets it to empty without animating.
        if (GameController.instance.exp == 0)
        {
            progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
        }
        else
        {
            StartCoroutine(SetAnimProgressBarLevel(expEnough));
        }
    }

    /// <summary>
    /// Rises by 0.1 every 0.02 s until it meets exp / expEnough, capped there: 0.2 to 0.45 goes
    /// 0.3, 0.4, 0.45. It only moves upward.
    /// </summary>
    public IEnumerator SetAnimProgressBarLevel(float expEnough)
    {
        while (progressBarModeCampainPanel.fillAmount < GameController.instance.exp / expEnough)
        {
            if (progressBarModeCampainPanel.fillAmount + 0.1f > GameController.instance.exp / expEnough)
            {
                progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
            }
            else
            {
                progressBarModeCampainPanel.fillAmount = progressBarModeCampainPanel.fillAmount + 0.1f; ;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void OnBossStartAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(true);
        animBoss.GetComponent<Animator>().enabled = true;
        animBoss.SetActive(true);
        if (GameController.instance.music == 1)
        {
            animBoss.GetComponent<AudioSource>().Play();
        }
        // The boss index is (level − startLv) modulo the block size, the same position used by the
        // roster panel.
        nameBoss.text = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(false);
    }

    public void OnBossEndAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void PressedHealBtnModeCampain()
    {
        Manager.instance.player1.GetHealItem(false);
    }

    public void SetHealTxtModeCampain()
    {
        // An empty text hides the count at zero. With no heals and under 100 gold the button is
        // dimmed and ignores taps. Otherwise the value marker shows only when the count is zero.
        if (GameController.instance.heal == 0)
        {
            healTxtModeCampainPanel.text = "";
        }
        else
        {
            healTxtModeCampainPanel.text = "" + GameController.instance.heal;
        }
        if (GameController.instance.gold < 100 && GameController.instance.heal == 0)
        {
            healImgModeCampainPanel.color = new Color(1, 1, 1, 0.3f);
            healImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.heal > 0)
            {
                valueHealModeCampain.SetActive(false);
            }
            else
            {
                valueHealModeCampain.SetActive(true);
            }
            healImgModeCampainPanel.color = Color.white;
            healImgModeCampainPanel.raycastTarget = true;
        }
    }

    public void PressedShieldBtnModeCampain()
    {
        Manager.instance.player1.GetShieldItem(5.0f, false);
    }

    public void SetShieldTxtModeCampain()
    {
        if (GameController.instance.shield == 0)
        {
            shieldTxtModeCampainPanel.text = "";
        }
        else
        {
            shieldTxtModeCampainPanel.text = "" + GameController.instance.shield;
        }
        if (GameController.instance.gold < 100 && GameController.instance.shield == 0)
        {
            shieldImgModeCampainPanel.color = new Color(1, 1, 1, 0.3f);
            shieldImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.shield > 0)
            {
                valueShieldModeCampain.SetActive(false);
            }
            else
            {
                valueShieldModeCampain.SetActive(true);
            }
            shieldImgModeCampainPanel.color = Color.white;
            shieldImgModeCampainPanel.raycastTarget = true;
        }
    }

    /// <summary>
    /// Score and best score are updated and saved at once, and only the shown number is animated.
    /// Below 10 it counts by one; otherwise it takes 10 steps of coinAdd / 10 with the remainder on
    /// the last: 37 gives 3 × 9 then 10. A negative amount below 10 leaves the text unchanged.
    /// </summary>
    public IEnumerator EffectScoreModeCampainPanel(int coinAdd)
    {
        int score = GameController.instance.score;
        GameController.instance.score += coinAdd;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);

        if (GameController.instance.bestScore < GameController.instance.score)
        {
            GameController.instance.bestScore = GameController.instance.score;
            PlayerPrefs.SetInt("BestScore", GameController.instance.score);
            instance.SetBestScoreTxtMainPanel();
        }

        if (coinAdd < 10)
        {
            for (int i = 0; i < coinAdd; i++)
            {
                yield return new WaitForSeconds(0.025f);
                score += 1;
                SetScoreTxtModeCampain(score);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.025f);
                if (i == 9)
                {
                    score += (coinAdd - (coinAdd / 10) * 9);
                }
                else
                {
                    score += coinAdd / 10;
                }
                SetScoreTxtModeCampain(score);
            }
        }
    }

    public void RunEffectScoreModeCampain(int coinAdd)
    {
        StartCoroutine(EffectScoreModeCampainPanel(coinAdd));
    }

    /// <summary>
    /// Stops background audio, ends the game state and shows the lose panel with the best score,
    /// then refreshes home counters and unlocks.
    /// </summary>
    public void OnLoseGameModeCampain()
    {
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameLose);
        watchAdsLoseGame.SetActive(true);
        GameController.instance.stateGame = StateGame.EndGame;
        modeCampainPanel.SetActive(false);
        endLoseModeCampainPanel.SetActive(true);
        SetScoreTxtLoseGameModeCampain();
        SetLevelTxtLoseGameModeCampain();
        OnHome();
        UpdateListOutfitUnlockeds();
    }

    public void SetScoreTxtLoseGameModeCampain()
    {
        scoreTxtEndLoseGameModeCampain.text = "" + GameController.instance.bestScore;
    }

    public void SetLevelTxtLoseGameModeCampain()
    {
        levelTxtEndLoseGameModeCampain.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void PressedShareBtnLoseGameModeCampain()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });

        BridgeController.instance.ShareGame(showComplete);
    }

    /// <summary>
    /// Calls JalvenorCoiLamCCGiKoBiet first, then shows the rewarded ad, whose callback hides the
    /// button and shows +35. The click is logged through the FlurryController found in the scene.
    /// </summary>
    public void PressedAdsBtnLoseGameModeCampain()
    {
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnReward();
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            watchAdsLoseGame.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 35;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });

        BridgeController.instance.ShowRewardedAd(showComplete);

        FindObjectOfType<FlurryController>().LogEventClickRewardedGetGoldOnLose();
    }

    /// <summary>
    /// The campaign restarts only inside the interstitial callback.
    /// </summary>
    public void PressedRestartLoseGameModeCampain()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endLoseModeCampainPanel.SetActive(false);
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });

        BridgeController.instance.ShowIntersitialAd(true, showComplete);
    }

    /// <summary>
    /// Going home does not wait for the ad: null is passed and the menu is restored at once.
    /// </summary>
    public void PressedHomeLoseGameModeCampain()
    {
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endLoseModeCampainPanel.SetActive(false);
        modeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Called after the level has advanced, so the label shows level − 1. The next boss comes from
    /// the roster position of the new level. Home counters and unlocks are refreshed only when
    /// isCheckMission is true.
    /// </summary>
    public void OnWinGameModeCampain(bool isCheckMission)
    {
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        watchAdsWinGame.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        GameController.instance.stateGame = StateGame.EndGame;
        SetScoreTxtWinGameModeCampain();
        SetLevelTxtWinGameModeCampain();
        SetLevelTxtMainPanel();
        modeCampainPanel.SetActive(false);
        endWinModeCampainPanel.SetActive(true);
        nameNextBossEndWinGameModeCampain.text = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        animEndWinGame.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim);
        animEndWinGame.OnStart(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim, true);
        if (isCheckMission)
        {
            OnHome();
            UpdateListOutfitUnlockeds();
        }
    }

    public void SetScoreTxtWinGameModeCampain()
    {
        scoreTxtEndWinGameModeCampain.text = "" + GameController.instance.score;
    }

    public void SetLevelTxtWinGameModeCampain()
    {
        levelTxtEndWinGameModeCampain.text = LanguageManager.instance.level + " " + ( GameController.instance.level - 1);
    }

    public void SetImageNextBossWinGameModeCampain()
    {

    }

    public void PressedShareBtnWinGameModeCampain()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {

        });

        BridgeController.instance.ShowInstagram(showComplete);
    }

    public void PressedAdsBtnWinGameModeCampain()
    {
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnReward();
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            watchAdsWinGame.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 35;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });

        BridgeController.instance.ShowRewardedAd(showComplete);

        FindObjectOfType<FlurryController>().LogEventClickRewardedGetGoldOnWin();
    }

    public void PressedResumeWinGameModeCampain()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endWinModeCampainPanel.SetActive(false);
            progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
            SetShieldTxtModeCampain();
            SetHealTxtModeCampain();
            Manager.instance.OnStartGameModeCampain();
            animBoss.SetActive(false);
            // The level label is read from the saved "Level" value, not from GameController.
            levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + PlayerPrefs.GetInt("Level");
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });

        BridgeController.instance.ShowIntersitialAd(true, showComplete);
    }

    public void PressedHomeWinGameModeCampain()
    {
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        modeCampainPanel.SetActive(false);
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endWinModeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }
    #endregion

    #region Mode2Player
    /// <summary>
    /// Hides the item holder and gold panel and resets the clock and scores for a new two-player
    /// round.
    /// </summary>
    public void OnStartMode2Player()
    {
        item.gameObject.SetActive(false);
        goldPanel.SetActive(false);
        scorePlayer1TxtMode2Player.text = "" + 0;
        scorePlayer2TxtMode2Player.text = "" + 0;
        GameController.instance.timePlayCurMode2Player = 0;
        GameController.instance.isPlayMode2Player = true;
    }

    /// <summary>
    /// Swaps the two label references so SetScoreTxtPlayer writes each player's score to the label
    /// on their side.
    /// </summary>
    public void ConvertScoreTxtMode2PlayerFollowControl()
    {
        Text temp = scorePlayer1TxtMode2Player;
        scorePlayer1TxtMode2Player = scorePlayer2TxtMode2Player;
        scorePlayer2TxtMode2Player = temp;
    }

    public void SetTimeTxtMode2Player(int time)
    {
        int minute = (time) / 60;
        int second = (time) % 60;
        if (minute < 10)
        {
            if (second < 10)
            {
                timeMode2PlayerTxt.text = "0" + minute + " 0" + second;
            }
            else
            {
                timeMode2PlayerTxt.text = "0" + minute + " " + second;
            }
        }
        else
        {
            if (second < 10)
            {
                timeMode2PlayerTxt.text = minute + " 0" + second;
            }
            else
            {
                timeMode2PlayerTxt.text = minute + " " + second;
            }
        }
    }

    public void PressedBackBtnMode2Player()
    {
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        goldPanel.SetActive(true);
        Manager.instance.OnEndGamePvP();
    }

    public void SetScoreTxtPlayer(bool isPlayer1)
    {
        if (isPlayer1)
        {
            scorePlayer1TxtMode2Player.text = "" + GameController.instance.score1;
        }
        else
        {
            scorePlayer2TxtMode2Player.text = "" + GameController.instance.score2;
        }
    }

    public void OnEndGamePvP()
    {
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        Manager.instance.OnEndGamePvP();
        // The higher score wins and equal scores give a draw, each with its own sound.
        if (GameController.instance.score1 > GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 1 " + LanguageManager.instance.win;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }
        else if (GameController.instance.score1 < GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 2 " + LanguageManager.instance.win;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }
        else
        {
            noticeEndgameModePvP.text = LanguageManager.instance.draw;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameDraw);
        }

        score1EndPvP.text = "" + GameController.instance.score1;
        headShot1EndPvP.text = "" + GameController.instance.headShot1;
        score2EndPvP.text = "" + GameController.instance.score2;
        headShot2EndPvP.text = "" + GameController.instance.headShot2;

        endgamePvPPanel.SetActive(true);

        UpdateListOutfitUnlockeds();
        OnHome();
    }

    public void PressedShareBtnEndGamePvP()
    {
        BridgeController.instance.ShareGame(null);
    }

    public void PressedReplayBtnEndGamePvP()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            endgamePvPPanel.SetActive(false);
            GameController.instance.stateGame = StateGame.RunningGame;
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });

        BridgeController.instance.ShowIntersitialAd(true, showComplete);
    }

    public void PressedHomeBtnEndGamePvP()
    {
        BridgeController.instance.ShowIntersitialAd(true, null);
        endgamePvPPanel.SetActive(false);
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }
    #endregion

    #region GetNewWeapon
    /// <summary>
    /// Equips whatever the reward panel showed: the bow ID for a bow, or the outfit ID − 1 for an
    /// outfit. The open store's preview is refreshed too.
    /// </summary>
    public void PressedEquipGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);

        if (isEquipBow)
        {
            GameController.instance.currentBow = idCurrentBowUnlock;
            
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if (newBowGetNewWeaponPanel.childCount > 0)
            {
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }
            if (bowStorePanel.activeSelf)
            {
                if (bowParentSelectedBowStore.childCount > 0)
                {
                    bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
                    GameObject bow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero);
                    bow.transform.localScale = Vector3.one;

                    arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
                    GameObject arrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
                    arrow.transform.localScale = Vector3.one;
                }
                animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();
                SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
                SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);
            }
        }
        else
        {
            GameController.instance.currentOutfit = idCurrentOutfitUnlock - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
            if (outfitPanel.activeSelf)
            {
                if (GameController.instance.currentOutfit <= 0)
                {
                    animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
                }
                else
                {
                    animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
                }

                animOutfit.OnCompleteTweenEndAnim();

                SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
                SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, false);
            }
            animGetNewWeapon.gameObject.SetActive(false);
        }

        // The shown outfit is dropped from the front of the queue and the next queued outfit, if
        // any, is shown.
        if (newOutfits.Count > 0)
        {
            newOutfits.RemoveAt(0);
            if (newOutfits.Count > 0)
            {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }

    /// <summary>
    /// Closes without equipping, removes the bow model or hides the outfit animation, and advances
    /// the outfit queue the same way.
    /// </summary>
    public void PressedNoThankGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);

        if (!isEquipBow)
        {
            animGetNewWeapon.gameObject.SetActive(false);
        }
        else
        {
            if (newBowGetNewWeaponPanel.childCount > 0)
            {
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }
        }
        if (newOutfits.Count > 0)
        {
            newOutfits.RemoveAt(0);
            if (newOutfits.Count > 0)
            {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }
    #endregion

    #region GoldMoneyPanel
    /// <summary>
    /// Gold is changed and saved at once; only positive amounts also raise maxGold. The open
    /// store's unlock buttons are refreshed, then the shown value counts up. Example 700: nine
    /// steps of 70 and a last of 700 − 630 = 70. A negative amount below 10 in size skips the loop,
    /// and a larger one falls in 10 equal steps.
    /// </summary>
    public IEnumerator EffectCoinMoneyPanel(int coinAdd, bool isSound)
    {
        int gold = GameController.instance.gold;

        GameController.instance.gold += coinAdd;
        if (coinAdd > 0)
        {
            GameController.instance.maxGold += coinAdd;
            PlayerPrefs.SetInt("MaxGold", GameController.instance.maxGold);
        }
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }
        else if (outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }
        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
        if (Mathf.Abs(coinAdd) < 10)
        {
            for (int i = 0; i < coinAdd; i++)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                gold += 1;
                SetGoldTxtMainPanel(gold);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                if (i == 9)
                {
                    gold += (coinAdd - (coinAdd / 10) * 9);
                }
                else
                {
                    gold += coinAdd / 10;
                }
                SetGoldTxtMainPanel(gold);
            }
        }
    }

    public void RunEffectGold(int goldAdded, bool isSound)
    {
        StartCoroutine(EffectCoinMoneyPanel(goldAdded, isSound));
    }
    #endregion

    #region Starter Pack
    public void OnStartStarterPackPanel()
    {
        starterPackPanel.SetActive(true);  
        FindObjectOfType<FlurryController>().LogEventClickBeginnerPack();
    }

    public void PressedBackBtnStarterPanel()
    {
        starterPackPanel.SetActive(false);
    }

    /// <summary>
    /// The pack is granted inside the purchase callback: 10 heals and 10 shields, 1000 gold, and
    /// bow 31 unlocked with one piece and equipped. The panel icon is hidden once bought.
    /// </summary>
    public void PressedBuyNowStarterPackPanel()
    {
        string sku = "begineer_pack_299";
        UnityStringEvent purchaseComplete = new UnityStringEvent();

        purchaseComplete.AddListener((result) =>
        {
            if (result.Equals(sku))
            {
                GameController.instance.heal += 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 10;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                StartCoroutine(EffectCoinMoneyPanel(1000,true));
                starterPackPanel.SetActive(false);
                GameController.instance.currentBow = 31;
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                PlayerPrefs.SetInt("IsStarterPack", 1);
                iconStarterPack.SetActive(false);
                bowUnlockeds.Add(31);
                UpgradeManager.instance.bowPiece[31]++;
                PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
            }
        });
        BridgeController.instance.PurchaseProduct(sku, purchaseComplete);

        FindObjectOfType<FlurryController>().LogEventClickBuyNowBeginnerPack();
    }
    #endregion

    #region Noel pack
    public void OnStartNoelPackPanel()
    {
        noelPackPanel.SetActive(true);


    }

    public void PressedBackBenNoelPackPanel()
    {
        noelPackPanel.SetActive(false);
    }

    /// <summary>
    /// The pack is granted inside the purchase callback: 8 heals and 7 shields, 1500 gold, bows 32
    /// and 33 unlocked with a piece each, and bow 32 and outfit 19 equipped.
    /// </summary>
    public void PressedBuyNowNoelPackPanel()
    {
        string sku = "christmast_pack_999";
        UnityStringEvent purchaseComplete = new UnityStringEvent();

        purchaseComplete.AddListener((result) =>
        {
            if (result.Equals(sku))
            {
                GameController.instance.heal += 8;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 7;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                StartCoroutine(EffectCoinMoneyPanel(1500, true));
                noelPackPanel.SetActive(false);
                GameController.instance.currentBow = 32;
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                PlayerPrefs.SetInt("IsNoelPack", 1);
                GameController.instance.currentOutfit = 19;
                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                iconNoelPack.SetActive(false);
                bowUnlockeds.Add(32);
                UpgradeManager.instance.bowPiece[32]++;
                bowUnlockeds.Add(33);
                UpgradeManager.instance.bowPiece[33]++;
                PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
            }
        });
        BridgeController.instance.PurchaseProduct(sku, purchaseComplete);
    }
    #endregion

    public void OpenRatePanel()
    {
        ratePanel.SetActive(true);
    }

    /// <summary>
    /// "IsRate" is set only in the rate callback, so closing with later can show the panel again.
    /// </summary>
    public void PressedRateNowRatePanel()
    {
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            PlayerPrefs.SetInt("IsRate", 1);
            ratePanel.SetActive(false);
        });
        BridgeController.instance.RateGame(showComplete);
    }

    public void PressedLaterNowRatePanel()
    {
        ratePanel.SetActive(false);
    }
}
