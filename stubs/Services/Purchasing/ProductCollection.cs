// Stand-in for Unity IAP's product list (UnityEngine.Purchasing.ProductCollection): the products
// the store was configured with, found by id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }
}
