// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): store-specific extensions; none are provided here.
namespace UnityEngine.Purchasing {
    public interface IExtensionProvider {
    }
}
