// Stand-in for UnityEngine.Purchasing.IStoreListener (Unity IAP): what a game's billing handler implements.
namespace UnityEngine.Purchasing {
    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }
}
