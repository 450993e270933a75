// Stand-in for UnityEngine.Purchasing.PurchaseEventArgs (Unity IAP): the paid product handed to ProcessPurchase.
namespace UnityEngine.Purchasing {
    public class PurchaseEventArgs {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
