// Stand-in for UnityEngine.Purchasing.PurchaseProcessingResult (Unity IAP): the listener's answer to a paid purchase.
namespace UnityEngine.Purchasing {
    public enum PurchaseProcessingResult {
        Complete
    }
}
