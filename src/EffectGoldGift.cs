using System.Collections;
using UnityEngine;

/// <summary>
/// On the gold-gift panel. Every reward shows its "+N" here and credits nothing itself: once the
/// panel has shown it, this credits N and closes the panel.
/// </summary>
public class EffectGoldGift : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(CreditGold());
    }

    IEnumerator CreditGold()
    {
        yield return new WaitForSeconds(1.5f);
        UIManager.instance.RunEffectGold(int.Parse(UIManager.instance.goldAddEffectGoldGift.text.Substring(1)), true);
        gameObject.SetActive(false);
    }
}
