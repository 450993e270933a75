// Stand-in for UnityEngine.Purchasing.ConfigurationBuilder (Unity IAP): the product list a store is initialised with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public class ConfigurationBuilder {
        readonly List<ProductDefinition> productList = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        public IEnumerable<ProductDefinition> products { get { return productList; } }

        // Adding an id twice keeps the first definition.
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            foreach (ProductDefinition d in productList) {
                if (d.id == id) return this;
            }
            productList.Add(new ProductDefinition(id));
            return this;
        }
    }
}
