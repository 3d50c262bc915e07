using UnityEngine;
using UnityEngine.UI;

// An outfit slot of the outfit store; ID is 1-based, so the outfit index is ID - 1.
public class AccessoryUI : MonoBehaviour
{
    // The saved counter of each mission, in the order of MissionToAchiveOutFit.
    static readonly string[] counters = { null, "Level", "MaxGold", "HeadshotCount", "PlayModeCampainNTime", "PlayMode2PlayerNTime", "WinAbsoluteNTime", "ShareGameNTime" };

    public int ID;
    public string nameOutfit;
    public bool isVipAccess, isNoel;
    public bool canUse;
    public MissionToAchiveOutFit missionToAchiveOutFit;
    public string contentMission1, contentMission2, contentMission3;
    public int valueCurrent, valueMission;
    public Transform pick;
    public Text nameOutfitTxt;
    public Image shopSlotImg;
    public Color unLockColor, lockColor;

    // The VIP and Christmas outfits get no UpdateMission: they can be used once their pack is owned.
    void OnEnable()
    {
        if (isVipAccess)
        {
            canUse = GameController.instance.isVipAccess == 1;
        }
        else if (isNoel)
        {
            canUse = PlayerPrefs.GetInt("IsNoelPack") == 1;
        }
    }

    // A locked outfit counts its mission and returns itself once the mission is met. The value
    // UIManager passes for a locked slot (its group's SuperScrollUI.valueAccessory entry) is not
    // used: the mission's target is the slot's own valueMission.
    public AccessoryUI UpdateMission(bool isUnlocked, int value)
    {
        canUse = isUnlocked;
        SetColorShopSlot();
        SetLevelOutfit();
        if (isUnlocked)
        {
            return null;
        }
        valueCurrent = Mathf.Min(PlayerPrefs.GetInt(counters[(int)missionToAchiveOutFit]), valueMission);
        return valueCurrent >= valueMission ? this : null;
    }

    public void SetLevelOutfit()
    {
        int level = UpgradeManager.instance.outfitLevel[ID - 1];
        nameOutfitTxt.text = level > 0 ? nameOutfit + " +" + level : nameOutfit;
    }

    public void SetColorShopSlot()
    {
        shopSlotImg.color = canUse ? unLockColor : lockColor;
    }
}
