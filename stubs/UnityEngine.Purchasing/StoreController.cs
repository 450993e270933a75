// Host part of the Unity IAP stand-in: the store behind IStoreController; purchases are answered on a later frame, unpaid unless a test set UnityPurchasing.hostCompletePurchases.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    internal class StoreController : IStoreController, IExtensionProvider {
        readonly IStoreListener listener;
        readonly List<Product> pending = new List<Product>();
        bool purchaseInProgress;

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions) {
            this.listener = listener;
            List<Product> list = new List<Product>();
            foreach (ProductDefinition d in definitions) list.Add(new Product(d, true));
            products = new ProductCollection(list.ToArray());
        }

        public void InitiatePurchase(string productId) {
            Product p = products.WithID(productId);
            InitiatePurchase(p ?? new Product(new ProductDefinition(productId, ProductType.Consumable), false));
        }

        public void InitiatePurchase(Product product) {
            UnityPurchasing.purchasesAttempted.Add(product.definition.id);
            if (!product.availableToPurchase || products.WithID(product.definition.id) != product) {
                SdkLater.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (purchaseInProgress) {
                SdkLater.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            purchaseInProgress = true;
            SdkLater.Post(() => {
                purchaseInProgress = false;
                if (!UnityPurchasing.hostCompletePurchases) {
                    listener.OnPurchaseFailed(product, UnityPurchasing.hostFailureReason);
                    return;
                }
                UnityPurchasing.transactionCount++;
                product.transactionID = "transaction-" + UnityPurchasing.transactionCount;
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) {
                    UnityPurchasing.purchasesCompleted.Add(product.definition.id);
                } else {
                    pending.Add(product);
                }
            });
        }

        // Finishes a purchase the listener answered with Pending.
        public void ConfirmPendingPurchase(Product product) {
            if (pending.Remove(product)) UnityPurchasing.purchasesCompleted.Add(product.definition.id);
        }
    }
}
