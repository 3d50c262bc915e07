using UnityEngine;
using UnityEngine.UI;

// A bow slot of the bow store; ID is the 0-based bow id.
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
    public Color unLockColor, unLockColorTxt, lockColor, lockColorTxt;

    // Only an owned bow can be equipped.
    public void UpdateMission(bool isUnlocked)
    {
        canUse = isUnlocked;
        shopSlotImg.color = isUnlocked ? unLockColor : lockColor;
        nameBowTxt.color = isUnlocked ? unLockColorTxt : lockColorTxt;
        SetInfoBow();
    }

    public void SetInfoBow()
    {
        pieceBowTxt.text = "" + UpgradeManager.instance.bowPiece[ID];
        nameBowTxt.text = UpgradeManager.instance.bowLevel[ID] > 0 ? nameBow + " +" + UpgradeManager.instance.bowLevel[ID] : nameBow;
    }
}
