// Stand-in for UnityEngine.Purchasing.ProductDefinition (Unity IAP): a product's id and type.
namespace UnityEngine.Purchasing {
    public class ProductDefinition {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type) {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
        }
    }
}
