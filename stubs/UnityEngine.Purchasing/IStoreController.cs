// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP): the products and the purchase calls of an initialised store.
namespace UnityEngine.Purchasing {
    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }
}
