// Stand-in for Unity IAP's codeless store listener (UnityEngine.Purchasing): a billing service that answers unpaid.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class CodelessIAPStoreListener
    {
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();

        /// <summary>Unpaid unless a test's own call sets it.</summary>
        public bool PaysForTest;

        public event Action<Product> onPurchaseComplete;

        public void InitiatePurchase(string productId)
        {
            if (!PaysForTest)
            {
                Console.WriteLine("[billing] " + productId + ": unpaid, the purchase failed");
                return;
            }
            Console.WriteLine("[billing] " + productId + ": paid");
            onPurchaseComplete?.Invoke(new Product { definition = new ProductDefinition { id = productId } });
        }
    }
}
