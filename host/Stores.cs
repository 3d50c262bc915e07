/*
 * Builds the outfit and bow store slots under UIManager's two panels, reading one JSON array per
 * store, and wires the created nodes into UIManager's fields and the panels' SuperScrollUI.
 * Outfits take data[id - 1] and are appended to ui.outfitUI in ID order 1-20, so a slot's list
 * index is ID - 1. Bows take data[id] and are collected into an array indexed by ID before one
 * AddRange, so ui.bowUI stays in ID order although the Christmas row is built after the pack rows.
 * Both slot kinds share one child layout: pick, slot image, name text, and a last lock child on
 * pack slots.
 */
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The outfit and bow stores' rows and slots, in the hierarchy UIManager walks, filled from data/.
/// </summary>
public static class Stores
{
    public static void Build(UIManager ui)
    {
        // Each store reads its own file; the two builds share no state beyond UIManager.
        BuildOutfits(ui);
        BuildBows(ui);
    }

    static void BuildOutfits(UIManager ui)
    {
        JsonElement[] data = Data.Read("outfits.json");
        Transform panel = ui.outfitPanel.transform;
        ui.contentOutfitPanel = Scenes.Node("contentOutfitPanel", panel).transform;
        ui.infoObjOutfitPanel = Scenes.Node("infoObjOutfitPanel", panel, false);
        ui.infoObjOutfitPanel.AddComponent<InfoCharStoreUI>();
        // Three zeroed entries; AccessoryUI.UpdateMission ignores the value UIManager passes from
        // them for a locked slot.
        ui.outfitPanel.GetComponent<SuperScrollUI>().valueAccessory = new int[3];
        // Three rows of six regular outfits (IDs 1-18), then one row each for VIP (19) and Christmas (20).
        for (int row = 0; row < 5; row++)
        {
            Transform rowObject = Scenes.Node("outfitRow" + row, ui.contentOutfitPanel).transform;
            // Row 1 gives first = 6 and IDs 7-12; row 3 gives first = 18 + 0 = 18 and count 1, so
            // ID 19; row 4 gives ID 20.
            int first = row < 3 ? row * 6 : 18 + row - 3;
            int count = row < 3 ? 6 : 1;
            for (int id = first + 1; id <= first + count; id++)
            {
                JsonElement outfit = data[id - 1];
                AccessoryUI slot = Scenes.Node<AccessoryUI>("outfitSlot" + id, rowObject);
                slot.ID = id;
                slot.nameOutfit = outfit.GetProperty("name").GetString();
                // The mission value must name an entry of AccessoryUI's counters table, whose
                // index picks the PlayerPrefs key that is counted.
                slot.missionToAchiveOutFit = Data.As<MissionToAchiveOutFit>(outfit.GetProperty("mission"));
                slot.valueMission = outfit.GetProperty("valueMission").GetInt32();
                string[] mission = Data.As<string[]>(outfit.GetProperty("contentMission"));
                // contentMission needs at least three strings; a shorter array throws here.
                slot.contentMission1 = mission[0];
                slot.contentMission2 = mission[1];
                slot.contentMission3 = mission[2];
                // These two flags make AccessoryUI.OnEnable set canUse from VIP or Christmas pack
                // ownership instead of a mission.
                slot.isVipAccess = id == 19;
                slot.isNoel = id == 20;
                slot.unLockColor = Color.white;
                slot.lockColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                slot.pick = Scenes.Node("pick", slot.transform).transform;
                slot.shopSlotImg = Scenes.Node<Image>("slot", slot.transform);
                slot.nameOutfitTxt = Scenes.Node<Text>("name", slot.transform);
                slot.nameOutfitTxt.text = slot.nameOutfit;
                if (id > 18)
                {
                    // The lock overlay is the pack slot's last child.
                    Scenes.Node("lock", slot.transform);
                }
                ui.outfitUI.Add(slot);
            }
        }
    }

    static void BuildBows(UIManager ui)
    {
        JsonElement[] data = Data.Read("bows.json");
        Transform panel = ui.bowStorePanel.transform;
        ui.contentBowStorePanel = Scenes.Node("contentBowStorePanel", panel).transform;
        ui.infoObjBowStorePanel = Scenes.Node("infoObjBowStorePanel", panel, false);
        ui.infoObjBowStorePanel.AddComponent<InfoCharStoreUI>();
        ui.animBowSelectedBowStore = Scenes.Node<Animator>("animBowSelectedBowStore", panel);
        ui.animBowSelectedBowStore.gameObject.AddComponent<BowUIAnim>();
        ui.bowParentSelectedBowStore = Scenes.Node("bowParentSelectedBowStore", ui.animBowSelectedBowStore.transform).transform;
        ui.arrowParentSelectedBowStore = Scenes.Node("arrowParentSelectedBowStore", ui.animBowSelectedBowStore.transform).transform;
        // Each holds the one bow (arrow) shown, which the store recycles and spawns again.
        Scenes.Node("bowShown", ui.bowParentSelectedBowStore);
        Scenes.Node("arrowShown", ui.arrowParentSelectedBowStore);
        ui.weaponSelectedBowStore = Scenes.Node("weaponSelectedBowStore", panel).transform;
        SuperScrollUI scroll = ui.bowStorePanel.GetComponent<SuperScrollUI>();
        scroll.isUnLockRandom = true;
        scroll.unLockBtn = Scenes.Node<Image>("unLockRandomBtn", panel);
        scroll.priceUnLock = 1000;

        var slots = new BowUI[data.Length];
        // Five rows of six regular bows (IDs 0-29).
        for (int row = 0; row < 5; row++)
        {
            Transform rowObject = Scenes.Node("bowRow" + row, ui.contentBowStorePanel).transform;
            // Row r holds IDs 6r to 6r + 5, e.g. row 2 holds 12-17.
            for (int id = row * 6; id < row * 6 + 6; id++)
            {
                slots[id] = Slot(id, data[id], rowObject);
            }
        }
        // Rows of two: a pack bow and its label (VIP 30, starter 31, daily-mission reward 34).
        foreach (int id in new[] { 30, 31, 34 })
        {
            Transform rowObject = Scenes.Node("bowRow" + id, ui.contentBowStorePanel).transform;
            slots[id] = Slot(id, data[id], rowObject);
            slots[id].isVipAccess = id == 30;
            slots[id].isStarterPack = id == 31;
            slots[id].isDailyMission = id == 34;
            // The label is added after the slot, so it is the row's second child.
            Scenes.Node<Text>("label", rowObject);
        }
        // The Christmas row of three: bows 32 and 33 and a label.
        Transform noelRow = Scenes.Node("bowRowNoel", ui.contentBowStorePanel).transform;
        slots[32] = Slot(32, data[32], noelRow);
        slots[33] = Slot(33, data[33], noelRow);
        Scenes.Node<Text>("label", noelRow);
        ui.bowUI.AddRange(slots);
    }

    /// <summary>
    /// Creates one bow slot under the given row and fills its name, colours and child nodes; the
    /// caller sets any pack flags afterwards.
    /// </summary>
    static BowUI Slot(int id, JsonElement bow, Transform row)
    {
        BowUI slot = Scenes.Node<BowUI>("bowSlot" + id, row);
        slot.ID = id;
        slot.nameBow = bow.GetProperty("name").GetString();
        slot.unLockColor = Color.white;
        slot.unLockColorTxt = Color.white;
        slot.lockColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        slot.lockColorTxt = new Color(0.7f, 0.7f, 0.7f, 1f);
        // The character asset is looked up by a name built from the ID, e.g. ID 7 loads "character
        // 7".
        slot.character = Prefabs.Asset("character " + id);
        slot.pick = Scenes.Node("pick", slot.transform).transform;
        slot.shopSlotImg = Scenes.Node<Image>("slot", slot.transform);
        // The slot image starts in the lock grey until BowUI.UpdateMission recolours it.
        slot.shopSlotImg.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        slot.nameBowTxt = Scenes.Node<Text>("name", slot.transform);
        slot.nameBowTxt.text = slot.nameBow;
        slot.pieceBowTxt = Scenes.Node<Text>("piece", slot.transform);
        // IDs 30-34 are the pack and Christmas bows; regular bows 0-29 get no lock child.
        if (id >= 30)
        {
            // The lock overlay is the pack slot's last child.
            Scenes.Node("lock", slot.transform);
        }
        return slot;
    }
}
