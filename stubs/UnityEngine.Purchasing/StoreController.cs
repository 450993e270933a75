// Host part of the Unity IAP stand-in: the store behind IStoreController; purchases are answered on a later frame, unpaid unless a test set UnityPurchasing.hostCompletePurchases.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    internal class StoreController : IStoreController, IExtensionProvider {
        readonly IStoreListener listener;
        bool purchaseInProgress;

        internal readonly List<Product> products = new List<Product>();

        internal StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions) {
            this.listener = listener;
            foreach (ProductDefinition d in definitions) products.Add(new Product(d));
        }

        public void InitiatePurchase(string productId) {
            UnityPurchasing.purchasesAttempted.Add(productId);
            Product product = products.Find(p => p.definition.id == productId);
            if (product == null) {
                Product unknown = new Product(new ProductDefinition(productId));
                SdkLater.Post(() => listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (purchaseInProgress) {
                SdkLater.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            purchaseInProgress = true;
            SdkLater.Post(() => {
                purchaseInProgress = false;
                // The result of ProcessPurchase is ignored here, unlike Unity IAP, which delivers
                // a Pending purchase again.
                if (UnityPurchasing.hostCompletePurchases) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            });
        }
    }
}
