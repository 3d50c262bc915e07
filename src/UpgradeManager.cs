using UnityEngine;

/// <summary>
/// Bow pieces and the upgrade levels of bows and outfits. The levels are saved; the pieces are
/// rebuilt from "BowUnlocked" by UIManager.Start on every load.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;
    public int[] bowPiece, bowLevel, outfitLevel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        bowPiece = new int[35];
        bowLevel = new int[35];
        outfitLevel = new int[20];
        PlayerPrefsX.GetIntArray("BowLevel").CopyTo(bowLevel, 0);
        PlayerPrefsX.GetIntArray("OutfitLevel").CopyTo(outfitLevel, 0);
    }

    public void UpgradeBow(int id)
    {
        bowLevel[id] += 1;
        PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
    }

    public void UpgradeOutfit(int id)
    {
        outfitLevel[id] += 1;
        PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
    }
}
