// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a product known to the store.
namespace UnityEngine.Purchasing {
    public class Product {
        public ProductDefinition definition { get; private set; }

        internal Product(ProductDefinition definition) {
            this.definition = definition;
        }
    }
}
