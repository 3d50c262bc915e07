using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An outfit slot of the outfit store; ID is 1-based, so the outfit index is ID - 1.
/// </summary>
public class AccessoryUI : MonoBehaviour
{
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

    public AccessoryUI UpdateMission(bool isUnlocked, int value)
    {
        return null;
    }

    public void SetLevelOutfit()
    {
    }

    public void SetColorShopSlot()
    {
    }
}
