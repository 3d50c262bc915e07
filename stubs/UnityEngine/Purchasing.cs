// Stand-in for UnityEngine.Purchasing (billing): it answers unpaid; only a test's own call can make it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// The store: a catalog of products and the account's purchases. Consumables are used up at
    /// once; the other products stay owned, and a restore gives them back.
    /// </summary>
    public static class Billing
    {
        static readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
        static readonly List<string> owned = new List<string>();
        static bool paying;

        /// <summary>For tests only: while paying, every purchase of a known product goes through; an unpaid account owns nothing.</summary>
        public static void SetPaying(bool pay)
        {
            paying = pay;
            if (!pay)
            {
                owned.Clear();
            }
        }

        public static void Initialize(IDictionary<string, ProductType> catalog)
        {
            foreach (KeyValuePair<string, ProductType> product in catalog)
            {
                products[product.Key] = product.Value;
            }
        }

        /// <summary>Calls onResult with true when the product was paid for, false when the purchase failed.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = paying && products.ContainsKey(productId);
            if (paid && products[productId] != ProductType.Consumable && !owned.Contains(productId))
            {
                owned.Add(productId);
            }
            onResult(paid);
        }

        /// <summary>Calls onRestored once for each product the account owns.</summary>
        public static void Restore(Action<string> onRestored)
        {
            foreach (string productId in owned.ToArray())
            {
                onRestored(productId);
            }
        }

        public static bool IsSubscribed(string productId)
        {
            return owned.Contains(productId) && products[productId] == ProductType.Subscription;
        }
    }
}
