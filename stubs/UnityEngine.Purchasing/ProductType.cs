// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP): the type of the game's products.
namespace UnityEngine.Purchasing {
    public enum ProductType {
        Consumable
    }
}
