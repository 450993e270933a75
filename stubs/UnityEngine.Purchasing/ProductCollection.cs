// Stand-in for UnityEngine.Purchasing.ProductCollection (Unity IAP): the products of an initialised store.
namespace UnityEngine.Purchasing {
    public class ProductCollection {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products) {
            all = products;
        }

        public Product WithID(string id) {
            foreach (Product p in all) {
                if (p.definition.id == id) return p;
            }
            return null;
        }
    }
}
