// Stands in for Unity IAP (UnityEngine.Purchasing): the products the store knows.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal ProductCollection(IEnumerable<string> ids)
        {
            foreach (string id in ids)
                _products.Add(new Product(id));
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }
}
