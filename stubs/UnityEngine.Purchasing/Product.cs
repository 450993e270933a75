// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a product known to the store and its last transaction.
namespace UnityEngine.Purchasing {
    public class Product {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return transactionID != null; } }

        internal Product(ProductDefinition definition, bool availableToPurchase) {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
    }
}
