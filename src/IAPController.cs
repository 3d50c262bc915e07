using UnityEngine;

public class IAPController : MonoBehaviour
{
    public void BuyProduct(string productSku, UnityStringEvent onDonePurchaseEvent)
    {
    }

    public void RestorePurchases()
    {
    }
}
