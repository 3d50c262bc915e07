using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bow slot of the bow store; ID is the 0-based bow id.
/// </summary>
public class BowUI : MonoBehaviour
{
    public int ID;
    public string nameBow;
    public bool isVipAccess, isStarterPack, isDailyMission;
    public bool canUse;
    public GameObject character;
    public Transform pick;
    public Text pieceBowTxt, nameBowTxt;
    public Image shopSlotImg;
    public Color unLockColor, unLockColorTxt;

    public void UpdateMission(bool isUnlocked)
    {
    }

    public void SetInfoBow()
    {
    }
}
