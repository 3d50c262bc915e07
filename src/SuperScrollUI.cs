using UnityEngine;
using UnityEngine.UI;

// The scroll of a store panel. The bow store's carries the unlock-random button, which unlocks a
// random locked bow for priceUnLock gold; outfits unlock by mission and have none.
public class SuperScrollUI : MonoBehaviour
{
    // One entry per group of six outfits (outfit store only).
    public int[] valueAccessory;
    public bool isUnLockRandom;
    public Image unLockBtn;
    public int priceUnLock;

    public void SetUnlockBtn()
    {
        if (!isUnLockRandom)
        {
            return;
        }
        bool canUnLock = GameController.instance.gold >= priceUnLock && UIManager.instance.bowlockeds.Count > 0;
        unLockBtn.raycastTarget = canUnLock;
        unLockBtn.color = canUnLock ? UIManager.instance.enoughUpgrade : UIManager.instance.notCanUpgrade;
    }

    // Called once the store's slots are refreshed.
    public void SetValueContentScroll()
    {
        SetUnlockBtn();
    }

    public void PressedUnLockRandomBtn()
    {
        BowUI bow = UIManager.instance.bowlockeds[Random.Range(0, UIManager.instance.bowlockeds.Count)];
        // The bow leaves bowlockeds first, so the gold effect refreshes the button against both.
        UIManager.instance.GetBowUnlockBowStorePanel(bow);
        UIManager.instance.RunEffectGold(-priceUnLock, false);
    }
}
