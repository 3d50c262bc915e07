/*
 * Registers every sellable product id and its Unity IAP type with Billing at Start. It then waits
 * for the game's screens and, if the saved VIP flag is 1 but Billing no longer reports the
 * subscription, cancels VIP and resets the texts. BuyProduct passes a purchase to Billing and
 * invokes the caller's event with the id only when the callback reports it paid. RestorePurchases
 * sets the saved owned flag for each product Billing restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour
{
    /// <summary>
    /// This id is both a product and an ownedFlags key, so the two tables must keep the same
    /// spelling.
    /// </summary>
    const string vipSku = "expert_package_499";

    /// <summary>
    /// Handed whole to Billing.Initialize in Start; an id missing here is never registered for
    /// sale.
    /// </summary>
    static readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>
    {
        { vipSku, ProductType.Subscription },
        { "coin700_099", ProductType.Consumable },
        { "coin2250_299", ProductType.Consumable },
        { "coin4500_499", ProductType.Consumable },
        { "coin8000_999", ProductType.Consumable },
        { "coin20000_1999", ProductType.Consumable },
        { "health_15_199", ProductType.Consumable },
        { "shield_15_199", ProductType.Consumable },
        { "health_shield_15_299", ProductType.Consumable },
        { "begineer_pack_299", ProductType.NonConsumable },
        { "christmast_pack_999", ProductType.NonConsumable }
    };

    // The saved flag each restorable product sets.
    static readonly Dictionary<string, string> ownedFlags = new Dictionary<string, string>
    {
        { vipSku, "IsVipAccess" },
        { "begineer_pack_299", "IsStarterPack" },
        { "christmast_pack_999", "IsNoelPack" }
    };

    void Start()
    {
        Billing.Initialize(products);
        StartCoroutine(CheckVipSubscription());
    }

    // The bridge lives from the loading scene on, so the check waits for the game's screens.
    IEnumerator CheckVipSubscription()
    {
        while (UIManager.instance == null || LanguageManager.instance == null)
        {
            yield return null;
        }
        // A flag of 1 with no live subscription means a lapsed VIP, so it is turned off once per
        // launch.
        if (PlayerPrefs.GetInt("IsVipAccess") == 1 && !Billing.IsSubscribed(vipSku))
        {
            UIManager.instance.CancelVip();
            LanguageManager.instance.SetVipText(true);
            // The texts were set in UIManager.Start; the offer's button text follows vipPanel.
            LanguageManager.instance.SetLanguageTxt();
        }
    }

    public void BuyProduct(string productSku, UnityStringEvent onDonePurchaseEvent)
    {
        Billing.Purchase(productSku, (paid) =>
        {
            if (paid)
            {
                // The event gets the id back, so one listener can handle every product.
                onDonePurchaseEvent.Invoke(productSku);
            }
            else
            {
                Debug.Log("Purchase failed: " + productSku);
            }
        });
    }

    public void RestorePurchases()
    {
        Billing.Restore((productSku) =>
        {
            // Only the three ids in ownedFlags have a flag; any other restored id makes this
            // indexer throw KeyNotFoundException.
            PlayerPrefs.SetInt(ownedFlags[productSku], 1);
            if (productSku == vipSku)
            {
                // GameController read the flag only in Awake, so without this the running game
                // keeps 0 until the next launch.
                GameController.instance.isVipAccess = 1;
            }
        });
    }
}
