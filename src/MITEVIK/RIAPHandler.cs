/*
 * Runs Unity IAP for four consumable gem packs whose product IDs are set in the inspector. Start
 * registers the four IDs and begins initialization, and the store's callback then hands over the
 * controller that every buy needs. Each public Buy method starts a purchase through that
 * controller. The store reports the outcome in ProcessPurchase, which matches the product ID to
 * one of RStore2's award methods, or in OnPurchaseFailed, which only logs it.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace MITEVIK
{
    /// <summary>
    /// Sells the four gem packs through Unity IAP. The store pays out only from ProcessPurchase, so
    /// gems are awarded for a completed purchase and never for a failed or cancelled one.
    /// </summary>
    public class RIAPHandler : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// The receiver of the gem awards; it must be set before any purchase completes.
        /// </summary>
        public RStore2 store;
        /// <summary>
        /// These strings must equal the IDs configured in the app store, because ProcessPurchase
        /// compares the purchased product's ID against them.
        /// </summary>
        public string smallGemsID = "gems_small";
        public string mediumGemsID = "gems_medium";
        public string largeGemsID = "gems_large";
        public string xLargeGemsID = "gems_xlarge";

        /// <summary>
        /// Null until OnInitialized runs; while it is null, buy refuses.
        /// </summary>
        IStoreController controller;

        void Start()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(smallGemsID, ProductType.Consumable);
            builder.AddProduct(mediumGemsID, ProductType.Consumable);
            builder.AddProduct(largeGemsID, ProductType.Consumable);
            builder.AddProduct(xLargeGemsID, ProductType.Consumable);
            // Initialization is asynchronous; the answer comes later through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuySmallGems()
        {
            buy(smallGemsID);
        }

        public void BuyMediumGems()
        {
            buy(mediumGemsID);
        }

        public void BuyLargeGems()
        {
            buy(largeGemsID);
        }

        public void BuyXLargeGems()
        {
            buy(xLargeGemsID);
        }

        void buy(string tProductID)
        {
            // A buy pressed before initialization finishes, or after it fails, only logs a
            // message.
            if (controller == null)
            {
                Debug.Log("The store is not ready to sell " + tProductID);
                return;
            }
            // The outcome arrives later, in ProcessPurchase or OnPurchaseFailed, not from this
            // call.
            controller.InitiatePurchase(tProductID);
        }

        public void OnInitialized(IStoreController tController, IExtensionProvider tExtensions)
        {
            controller = tController;
        }

        public void OnInitializeFailed(InitializationFailureReason tError)
        {
            Debug.Log("The store failed to start: " + tError);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs tArgs)
        {
            string tempID = tArgs.purchasedProduct.definition.id;
            // Exact string comparison; an ID that matches none of the four awards nothing.
            if (tempID == smallGemsID)
            {
                store.awardSmallGems();
            }
            else if (tempID == mediumGemsID)
            {
                store.awardMediumGems();
            }
            else if (tempID == largeGemsID)
            {
                store.awardLargeGems();
            }
            else if (tempID == xLargeGemsID)
            {
                store.awardXLargeGems();
            }
            // Returns Complete in every case, unmatched IDs included, so the purchase is finished
            // at once rather than held as pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product tProduct, PurchaseFailureReason tReason)
        {
            Debug.Log("Purchase of " + tProduct.definition.id + " failed: " + tReason);
        }
    }
}
