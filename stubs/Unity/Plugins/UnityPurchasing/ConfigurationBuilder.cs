// Stands in for Unity IAP (UnityEngine.Purchasing): the product list handed to initialisation.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<string> _products = new List<string>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// Modules are ignored here, unlike Unity IAP; AddProduct also drops the product type.
        /// </summary>
        public static ConfigurationBuilder Instance(Extension.IPurchasingModule first, params Extension.IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(id);
            return this;
        }
    }
}
