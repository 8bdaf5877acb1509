// Stands in for Unity IAP (UnityEngine.Purchasing): a store-specific extension.
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
