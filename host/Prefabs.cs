/*
 * Builds the prefab objects that the scenes hand to the game's managers, each rooted in an object
 * made by Asset. Bows and Outfits make one object per element of their JSON file, applying its
 * fields first and then setting references and fixed values in code. The archers share one layout
 * from Archer, and Player, Enemy and Boss add placement and movement bounds for their role. The
 * body parts Archer names Head and Body are the names GameHost.Hit looks for.
 */
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs (assets outside the scene that Instantiate copies into it): the archers, the bows
/// and outfits from data/, their arrow, the health bar, the falling gift and the black-list row.
/// Blank objects stand for art.
/// </summary>
public static class Prefabs
{
    public static GameObject Asset(string name)
    {
        var go = new GameObject(name);
        EngineLoop.MakeAsset(go);
        return go;
    }

    public static GameObject[] Bows()
    {
        JsonElement[] data = Data.Read("bows.json");
        var bows = new GameObject[data.Length];
        // Built once and shared: every bow's arrowPrefab points at this same object.
        GameObject arrow = Arrow();
        for (int i = 0; i < data.Length; i++)
        {
            bows[i] = Asset("Bow " + i);
            BowScript bow = bows[i].AddComponent<BowScript>();
            // Fields set after Apply override JSON values of the same name, so forceDrag and
            // maxForce are always 6 and 30 whatever bows.json says.
            Data.Apply(bow, data[i]);
            bow.BowShaft = Scenes.Node("BowShaft", bows[i].transform);
            bow.bowUI = Asset("bowUI " + i);
            bow.arrowUI = Asset("arrowUI " + i);
            bow.arrowPrefab = arrow;
            bow.forceDrag = 6f;
            bow.maxForce = 30f;
            // The aim hint starts hidden and holds eight dots, Dot0 to Dot7.
            bow.hintFire = Scenes.Node("HintFire", bows[i].transform, false).transform;
            for (int j = 0; j < 8; j++)
            {
                Scenes.Node("Dot" + j, bow.hintFire);
            }
        }
        return bows;
    }

    // Flies under gravity 20 (world units/s²) and is removed 5 s after the shot.
    static GameObject Arrow()
    {
        GameObject go = Asset("Arrow");
        Arrow arrow = go.AddComponent<Arrow>();
        arrow.gravity = 20f;
        arrow.lifeTime = 5f;
        // The collider is a trigger, so contacts with it arrive as trigger events.
        go.AddComponent<Collider2D>().isTrigger = true;
        return go;
    }

    // The pooled bar over an archer's head: child 0 is the fill.
    static GameObject HealthBar()
    {
        GameObject bar = Asset("HealthBar");
        bar.transform.localPosition = new Vector3(0f, 2.5f, 0f);
        Scenes.Node<Image>("Fill", bar.transform);
        return bar;
    }

    public static OutfitOfPlayer[] Outfits()
    {
        JsonElement[] data = Data.Read("outfits.json");
        var outfits = new OutfitOfPlayer[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            GameObject outfit = Asset("Outfit " + i);
            OufitController controller = outfit.AddComponent<OufitController>();
            Data.Apply(controller, data[i]);
            // GetProperty throws when an element has no name, so each entry in outfits.json needs
            // one.
            controller.nameOutfit = data[i].GetProperty("name").GetString();
            controller.outfitUI = Asset("outfitUI " + i);
            // The helmet sits 1.9 units up, just above the archer's head at 1.5.
            Scenes.Node<Rigidbody2D>("Helmet", outfit.transform).transform.localPosition = new Vector3(0f, 1.9f, 0f);
            outfits[i] = new OutfitOfPlayer { outfit = outfit };
        }
        return outfits;
    }

    // An archer: child 0 is the visual root with the body parts, child 1 the part that joins it in a
    // moving match, where it walks 1.5 units a second.
    static T Archer<T>(string name, Vector3 position) where T : StickMan
    {
        GameObject root = Asset(name);
        root.transform.position = position;
        T man = root.AddComponent<T>();
        man.stickManAnimation = root.AddComponent<StickManAnimation>();
        man.stickManAnimation.anim = root.AddComponent<Animator>();
        man.audioSource = root.AddComponent<AudioSource>();
        // Each archer gets a health bar of its own, since HealthBar builds a new one on every
        // call.
        man.healthBarPrefab = HealthBar();
        man.speedMove = 1.5f;
        Transform visual = Scenes.Node("Visual", root.transform).transform;
        Scenes.Node("Legs", root.transform);
        Part("Head", visual, man, new Vector3(0f, 1.5f, 0f));
        Part("Body", visual, man, Vector3.zero);
        man.bowParent = Scenes.Node("BowParent", visual);
        man.armToBowParent = Scenes.Node("ArmToBowParent", visual);
        Transform upperArm = Scenes.Node("UpperArm", man.armToBowParent.transform).transform;
        Scenes.Node<Rigidbody2D>("LowerArm", upperArm);
        man.effectShield = Scenes.Node("EffectShield", root.transform, false);
        return man;
    }

    static void Part(string name, Transform parent, StickMan man, Vector3 position)
    {
        GameObject part = Scenes.Node(name, parent);
        part.transform.localPosition = position;
        part.AddComponent<Collider2D>();
        part.AddComponent<SpriteRenderer>();
        // The back-reference lets a hit on this part be traced to the archer that owns it.
        part.AddComponent<BodyPart>().stickMan = man;
    }

    public static GameObject Player()
    {
        PlayerController player = Archer<PlayerController>("Player", new Vector3(-9f, -3f, 0f));
        // Player 1 spawns at (-9, -3), inside its box of x -11 to -5 and y -5 to 1 on the left of
        // the screen.
        player.minXAndMinY = new Vector2(-11f, -5f);
        player.maxXAndMaxY = new Vector2(-5f, 1f);
        player.hp = 6f;
        return player.gameObject;
    }

    public static GameObject Enemy()
    {
        EnemyController enemy = Archer<EnemyController>("Enemy", new Vector3(8f, -3.5f, 0f));
        enemy.minXAndMinY = new Vector2(4f, -4f);
        enemy.maxXAndMaxY = new Vector2(11f, 2f);
        // A negative x scale mirrors the enemy so it faces left, toward the player.
        enemy.transform.localScale = new Vector3(-1f, 1f, 1f);
        enemy.timeFire = 3f;
        // Three rows the enemy can stand on, at y -3.5, -1 and 1.5, each spanning a range of x.
        enemy.postionEnemys = new[]
        {
            new PostionEnemy { minXAndY = new Vector2(4f, -3.5f), maxXAndY = new Vector2(10f, -3.5f) },
            new PostionEnemy { minXAndY = new Vector2(5f, -1f), maxXAndY = new Vector2(10f, -1f) },
            new PostionEnemy { minXAndY = new Vector2(6f, 1.5f), maxXAndY = new Vector2(11f, 1.5f) }
        };
        return enemy.gameObject;
    }

    public static GameObject Boss()
    {
        BossController boss = Archer<BossController>("Boss", new Vector3(8f, -3.5f, 0f));
        boss.isBoss = true;
        boss.minXAndMinY = new Vector2(4f, -4f);
        boss.maxXAndMaxY = new Vector2(11f, 2f);
        boss.accelAngle = 60f;
        boss.accelForce = 15f;
        // An empty array is set rather than leaving the field null.
        boss.postionEnemys = new PostionEnemy[0];
        // checkTeleport starts hidden, with a collider of its own.
        boss.checkTeleport = Scenes.Node("checkTeleport", boss.transform, false);
        boss.checkTeleport.AddComponent<Collider2D>();
        return boss.gameObject;
    }

    // Falls 3 units a second to the ground at y -4.5.
    public static GameObject GiftNoel()
    {
        GameObject gift = Asset("GiftNoel");
        GiftNoel noel = gift.AddComponent<GiftNoel>();
        noel.speedFall = 3f;
        noel.minY = -4.5f;
        gift.AddComponent<Collider2D>();
        return gift;
    }

    // A boss row of the black list: child 0 holds the character [0], the bow [1], the defeat mark [2]
    // with its stamp, and the boss's name [3].
    public static GameObject BlackListRow()
    {
        GameObject row = Asset("BlackListRow");
        // The row component sits on the root, while its parts hang under Content in the child
        // order listed above.
        row.AddComponent<BlackListUI>();
        Transform content = Scenes.Node("Content", row.transform).transform;
        Scenes.Node<AddOutfitStickMan>("Character", content);
        Scenes.Node("Bow", content);
        Scenes.Node("Stamp", Scenes.Node("Defeat", content).transform);
        Scenes.Node<Text>("Name", content);
        return row;
    }
}
