// Stand-in for UnityEngine.Purchasing.PurchaseFailureReason (Unity IAP): the reasons the store stand-in gives.
namespace UnityEngine.Purchasing {
    public enum PurchaseFailureReason {
        ExistingPurchasePending,
        ProductUnavailable,
        UserCancelled
    }
}
