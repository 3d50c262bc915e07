// Stand-in for UnityEngine.Purchasing (billing): it answers unpaid; only a test's own call can make it pay.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
