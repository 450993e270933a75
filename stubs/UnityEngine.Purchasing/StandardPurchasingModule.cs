// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the default store module; it holds nothing.
namespace UnityEngine.Purchasing {
    public class StandardPurchasingModule : IPurchasingModule {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() {
            return instance;
        }
    }
}
