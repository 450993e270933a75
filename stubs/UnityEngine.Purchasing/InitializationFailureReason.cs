// Stand-in for UnityEngine.Purchasing.InitializationFailureReason (Unity IAP): the reason the store stand-in gives.
namespace UnityEngine.Purchasing {
    public enum InitializationFailureReason {
        NoProductsAvailable
    }
}
