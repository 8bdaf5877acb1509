// Stands in for Unity IAP (UnityEngine.Purchasing.Extension): a module that registers stores and extensions.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
        void Configure(IPurchasingBinder binder);
    }
}
