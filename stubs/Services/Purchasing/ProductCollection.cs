// Stand-in for Unity IAP's product list (UnityEngine.Purchasing.ProductCollection): the products
// the store was configured with, found by id.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }

        internal IEnumerable<Product> All => products;
    }
}
