// Stands in for Unity IAP (UnityEngine.Purchasing): the platform's own store module.
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }

        public void Configure(IPurchasingBinder binder)
        {
        }
    }
}
