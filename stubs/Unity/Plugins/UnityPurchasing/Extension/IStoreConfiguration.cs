// Stands in for Unity IAP (UnityEngine.Purchasing.Extension): a store's configuration.
namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreConfiguration
    {
    }
}
