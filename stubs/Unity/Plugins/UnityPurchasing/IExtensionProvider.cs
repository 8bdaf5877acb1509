// Stands in for Unity IAP (UnityEngine.Purchasing): the store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
