// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): initialises a plain store on a later frame; no billing service is reached, so purchases are unpaid unless a test says otherwise.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public static class UnityPurchasing {
        // Host switches (tests only; the game never sets them).
        public static bool hostCompletePurchases = false;
        public static PurchaseFailureReason hostFailureReason = PurchaseFailureReason.UserCancelled;
        public static bool hostInitializeFails = false;

        // Host records.
        public static readonly List<string> purchasesAttempted = new List<string>();
        public static readonly List<string> purchasesCompleted = new List<string>();
        public static IStoreController controller;
        internal static int transactionCount;

        static UnityPurchasing() {
            Host.Resetting += () => {
                hostCompletePurchases = false;
                hostFailureReason = PurchaseFailureReason.UserCancelled;
                hostInitializeFails = false;
                purchasesAttempted.Clear();
                purchasesCompleted.Clear();
                controller = null;
                transactionCount = 0;
            };
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            StoreController store = new StoreController(listener, builder.products);
            SdkLater.Post(() => {
                if (hostInitializeFails) {
                    listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                } else if (store.products.all.Length == 0) {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                } else {
                    controller = store;
                    listener.OnInitialized(store, store);
                }
            });
        }
    }
}
