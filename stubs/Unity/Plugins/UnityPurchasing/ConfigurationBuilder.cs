// Stands in for Unity IAP (UnityEngine.Purchasing): the product list handed to initialisation.
namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(Extension.IPurchasingModule first, params Extension.IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return this;
        }
    }
}
