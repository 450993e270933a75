// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP): the purchase call of an initialised store.
namespace UnityEngine.Purchasing {
    public interface IStoreController {
        void InitiatePurchase(string productId);
    }
}
