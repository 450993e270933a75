// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): initialises a plain store on a later frame; no billing service is reached, so purchases are unpaid unless a test says otherwise.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public static class UnityPurchasing {
        // Host switch (tests only; the game never sets it): purchases complete instead of being cancelled.
        public static bool hostCompletePurchases = false;

        // Host record: every product id a purchase was started for.
        public static readonly List<string> purchasesAttempted = new List<string>();

        static UnityPurchasing() {
            Host.Resetting += () => {
                hostCompletePurchases = false;
                purchasesAttempted.Clear();
            };
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            StoreController store = new StoreController(listener, builder.products);
            SdkLater.Post(() => {
                if (store.products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }
}
