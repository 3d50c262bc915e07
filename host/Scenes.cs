/*
 * Builds the objects of both scenes in code. BuildLoading makes the loading manager and the
 * persistent services. BuildGame makes the camera, the managers, the canvas with its panels, and
 * the prefabs, wiring references directly or through Set for private fields. Node and Node<T>
 * create each named object under its parent. BuildGame ends by passing the game's components to
 * Blanks.Fill, so only references still empty at that point get blank objects.
 */
using System.Reflection;
using LormeTix.Bridge;
using LormeTix.CrossPromotion;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built from the game's real classes: scene 0 loads, scene 1 plays.
/// </summary>
public static class Scenes
{
    // The tutorial hand drags back and down from in front of player 1 (world units).
    public static readonly Vector3 TutorialDragStart = new Vector3(-6f, -1f, 0f);
    /// <summary>
    /// GameHost moves tay1 from start to end over the first second of each two-second loop.
    /// </summary>
    public static readonly Vector3 TutorialDragEnd = new Vector3(-9f, -2.5f, 0f);

    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // Passing false for worldPositionStays keeps the local position at zero, so each node
            // sits on its parent until it is moved.
            go.transform.SetParent(parent, false);
        }
        // Activation is set after parenting, and an inactive node hides its whole subtree.
        go.SetActive(active);
        return go;
    }

    public static T Node<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    /// <summary>Sets a serialized private field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        // A misspelt field name leaves GetField returning null, so the SetValue call throws at
        // once rather than setting nothing.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Scene 0: the loading screen and the persistent services.</summary>
    public static void BuildLoading()
    {
        GameObject loading = Node("LoadingManager");
        loading.AddComponent<LoadingManager>().loadingImg = Node<Image>("loadingImg", loading.transform);

        GameObject bridge = Node("BridgeController");
        bridge.AddComponent<BridgeController>();
        Node<YumiController>("YumiController", bridge.transform);
        Node<IAPController>("IAPController", bridge.transform);
        Node<SocialController>("SocialController", bridge.transform);
        Node<FacebookController>("FacebookController", bridge.transform);
        Node<AppsFlyerController>("AppsFlyerController", bridge.transform);
        Node<FlurryController>("FlurryController", bridge.transform);
        // A child of the persistent bridge, so its remote switches live across scenes.
        Node<JalvenorCoiLamCCGiKoBiet>("JalvenorCoiLamCCGiKoBiet", bridge.transform);

        GameObject promotion = Node("CrossPromotion");
        promotion.AddComponent<Controller>();
        promotion.AddComponent<Loader>();
    }

    /// <summary>Scene 1: the managers, the panels with their components, the prefabs.</summary>
    public static void BuildGame()
    {
        GameObject cam = Node("Main Camera");
        cam.tag = "MainCamera";
        // An orthographic size of 7.5 shows 15 world units from bottom to top, y -7.5 to 7.5,
        // around the camera at the origin.
        cam.AddComponent<Camera>().orthographicSize = 7.5f;
        cam.transform.position = new Vector3(0, 0, -10);

        // Built once; the same bows array goes to both GameController and Manager.
        GameObject[] bows = Prefabs.Bows();
        OutfitOfPlayer[] outfits = Prefabs.Outfits();

        Node<GameController>("GameController").bows = bows;
        BuildManager(bows, outfits);
        GameObject soundObject = Node("SoundAndAudioManager");
        soundObject.AddComponent<AudioSource>();
        soundObject.AddComponent<SoundAndAudioManager>();
        UIManager ui = BuildUI();
        // The language data is read from language.json as this node is made.
        Node<LanguageManager>("LanguageManager").dataLanguage = Data.Languages();
        BuildDailyBonus(ui);
        BuildNoel();
        Node<UpgradeManager>("UpgradeManager");
        Stores.Build(ui);

        // Inactive objects are included. The assembly check limits blanks to the game's own
        // components, so components from UnityEngine and the other libraries are skipped.
        foreach (Object c in Object.FindObjectsOfType(typeof(MonoBehaviour), true))
        {
            if (c.GetType().Assembly == typeof(GameController).Assembly)
            {
                Blanks.Fill((Component)c);
            }
        }
    }

    static void BuildManager(GameObject[] bows, OutfitOfPlayer[] outfits)
    {
        Manager manager = Node<Manager>("Manager");
        manager.bows = bows;
        manager.outfitOfPlayers = outfits;
        manager.startExpEnough = 3;
        manager.startHp = 30;
        // Three level bands: 1 to 9, 10 to 21 and 22 to 1000.
        manager.blackList = new[] { new BlackList { startLv = 1, endLv = 9 }, new BlackList { startLv = 10, endLv = 21 }, new BlackList { startLv = 22, endLv = 1000 } };
        manager.bosses = new Boss[0];
        manager.poolTF = Node("Pool").transform;
        manager.characterTF = Node("Characters").transform;
        manager.playerPrefab = Prefabs.Player();
        manager.enemyPrefab = Prefabs.Enemy();
        manager.bossPrefab = Prefabs.Boss();
        foreach (string effect in new[] { "effectBloodBody", "effectBloodHead", "effectFireArrow", "effectIceArrow", "effectExplosionArrow", "effectSmallFire", "effectBigFire", "effectTeleport" })
        {
            // The effects are private fields on Manager, so Set writes them; each is a hidden
            // ParticleSystem node under Manager.
            Set(manager, effect, Node<ParticleSystem>(effect, manager.transform, false).gameObject);
        }
        // The barrier starts hidden. Its child collider is named Body, which is what GameHost.Hit
        // finds for "hit barrier Body".
        BarrierController barrier = Node<BarrierController>("Barrier", null, false);
        barrier.transform.position = new Vector3(0, 0, 0);
        Node<Collider2D>("Body", barrier.transform);
        Set(barrier, "speedMove", 3f);
        Set(barrier, "speedRotate", 90f);
        barrier.minAndMaxY = new Vector2(-3f, 3f);
        manager.barrier = barrier;
    }

    static readonly string[] panels =
    {
        "mainPanel", "takePhotoPanel", "settingPanel", "vipAccessPanel", "blackListPanel", "coinStorePanel",
        "completeBlackListPanel", "outfitPanel", "bowStorePanel", "modeCampainPanel", "endLoseModeCampainPanel",
        "endWinModeCampainPanel", "mode2PlayerPanel", "endgamePvPPanel", "getNewWeaponPanel", "goldPanel",
        "EffectGoldGiftPanel", "starterPackPanel", "noelPackPanel", "revivePanel", "upgradeBowPanel", "ratePanel"
    };

    static UIManager BuildUI()
    {
        GameObject canvas = Node("Canvas");
        canvas.AddComponent<AudioSource>();
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.canvas = canvas.transform;
        foreach (string panel in panels)
        {
            // Only mainPanel and goldPanel start active; every other panel is hidden.
            Set(ui, panel, Node(panel, canvas.transform, panel == "mainPanel" || panel == "goldPanel"));
        }
        ui.bgMainPanel = Node("bgMainPanel", canvas.transform);
        ui.bgInGame = Node("bgInGame", canvas.transform, false);
        ui.goldPanel.AddComponent<Text>();
        ui.revivePanel.AddComponent<AudioSource>();
        ui.getNewWeaponPanel.AddComponent<AudioSource>();
        ui.revivePanel.AddComponent<ReviveController>();
        ui.mode2PlayerPanel.AddComponent<Mode2PlayerController>().timeMode2Player = 2;
        ui.outfitPanel.AddComponent<SuperScrollUI>();
        ui.bowStorePanel.AddComponent<SuperScrollUI>();
        ui.vipAccessPanel.AddComponent<VipAccessScroll>();
        ui.EffectGoldGiftPanel.AddComponent<EffectGoldGift>();
        ui.colorLevelUpgrade = new[] { Color.white, new Color(0.3f, 0.8f, 0.3f, 1f), new Color(0.9f, 0.6f, 0.1f, 1f) };
        ui.enoughUpgrade = new Color(0.3f, 0.8f, 0.3f, 1f);
        ui.canUpgrade = Color.white;
        ui.notCanUpgrade = new Color(0.5f, 0.5f, 0.5f, 1f);
        ui.useColorOutfitPanel = new Color(1f, 0.9f, 0.4f, 1f);

        ui.item = Node("item", canvas.transform, false).transform;
        ui.item.position = new Vector3(-10f, 5f, 0f);

        Transform campaign = ui.modeCampainPanel.transform;
        // animTutorial is placed under the campaign panel, so it is active in the hierarchy only
        // while that panel is shown, which is when GameHost plays its clip.
        ui.animTutorial = Node<Animator>("animTutorial", campaign);
        ui.tay0 = Node("tay0", ui.animTutorial.transform, false);
        ui.tay1 = Node("tay1", ui.animTutorial.transform, false);
        ui.animBoss = Node("animBoss", campaign, false);
        ui.animBoss.AddComponent<Animator>();
        ui.animBoss.AddComponent<AudioSource>();
        Node("bossWarning", ui.animBoss.transform, false);

        // The four VIP cards, 581 units apart: armor, daily gift, money, remove ads.
        ui.contentVipAccess = Node<RectTransform>("contentVipAccess", ui.vipAccessPanel.transform);
        string[] cards = { "Armor", "DailyGift", "Money", "RemoveAds" };
        for (int i = 0; i < cards.Length; i++)
        {
            RectTransform card = Node<RectTransform>("card" + cards[i], ui.contentVipAccess);
            // The anchored x positions run 0, 581, 1162 and 1743.
            card.anchoredPosition = new Vector2(581 * i, 0);
            card.gameObject.AddComponent<TweenUI>();
            // The fields are named by card, for example outerGlowMoney and infoMoney, and both
            // start hidden.
            Set(ui, "outerGlow" + cards[i], Node("outerGlow" + cards[i], card, false));
            Set(ui, "info" + cards[i], Node("info" + cards[i], card, false));
        }

        // The array is filled here with five hidden images, so Blanks.Fill leaves it alone even
        // though gift is listed in its sizes.
        ui.gift = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            ui.gift[i] = Node<Image>("gift" + i, ui.completeBlackListPanel.transform, false);
            ui.gift[i].gameObject.AddComponent<TweenUI>();
        }
        Set(ui, "goldBonus", new[] { 100, 150, 200, 300, 500 });
        Set(ui, "minRd", 20);
        Set(ui, "maxRd", 25);
        ui.contentCompleteBlackList = Node("contentCompleteBlackList", ui.completeBlackListPanel.transform).transform;
        ui.contentParentBlackList = Node("contentParentBlackList", ui.blackListPanel.transform).transform;
        // contentBlackList gets the row prefab from Prefabs rather than a scene node.
        ui.contentBlackList = Prefabs.BlackListRow();

        ui.animOutfit = Character("animOutfit", ui.outfitPanel.transform);
        ui.animGetNewWeapon = Character("animGetNewWeapon", ui.getNewWeaponPanel.transform);
        ui.animEndWinGame = Character("animEndWinGame", ui.endWinModeCampainPanel.transform);
        return ui;
    }

    // A menu character: a Spine graphic with its arrow and bow slots.
    static SkeletonGraphicAnimtion Character(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<SkeletonGraphic>();
        SkeletonGraphicAnimtion anim = go.AddComponent<SkeletonGraphicAnimtion>();
        // attachments is private, so Set writes it; each pair names a Spine slot and the region
        // shown in it.
        Set(anim, "attachments", new System.Collections.Generic.List<SlotRegionPair>
        {
            new SlotRegionPair { slot = "arrow", region = "arrow/1" },
            new SlotRegionPair { slot = "bow", region = "bowl/bow1" }
        });
        return anim;
    }

    static void BuildDailyBonus(UIManager ui)
    {
        DailyBonusManager daily = Node<DailyBonusManager>("DailyBonusManager");
        // missions.json is read as a whole into ScriptableObjectMission with the shared JSON
        // options.
        daily.scriptableObjectMission = Data.Load<ScriptableObjectMission>("missions.json");
        // Both daily panels hang under the canvas and start hidden.
        daily.dailyBonusPanel = Node("dailyBonusPanel", ui.canvas, false);
        daily.dailyMissionPanel = Node("dailyMissionPanel", ui.canvas, false);
        Set(daily, "goldBonus", new[] { 100, 200, 300, 400, 500 });
        daily.defaultColor = Color.white;
        daily.selectedColor = new Color(1f, 0.9f, 0.4f, 1f);
        daily.lockGift = new Color(0.5f, 0.5f, 0.5f, 1f);
        daily.unlockGift = Color.white;
    }

    static void BuildNoel()
    {
        NoelManager noel = Node<NoelManager>("NoelManager");
        // The private timings go in through Set: three gift times of 10, 30 and 60, and a wait
        // time of 20.
        Set(noel, "timeGift1", 10);
        Set(noel, "timeGift2", 30);
        Set(noel, "timeGift3", 60);
        Set(noel, "waitTime", 20f);
        noel.minX = Node("minX", noel.transform).transform;
        // minX and maxX sit at y 8, half a unit above the top edge the camera shows at 7.5, and
        // together span x -8 to 8.
        noel.minX.position = new Vector3(-8f, 8f, 0f);
        noel.maxX = Node("maxX", noel.transform).transform;
        noel.maxX.position = new Vector3(8f, 8f, 0f);
        noel.giftNoelPrefab = Prefabs.GiftNoel();
        noel.prefabEffectGift = Prefabs.Asset("prefabEffectGift");
        noel.prefabEffectGift.AddComponent<ParticleSystem>();
    }
}
