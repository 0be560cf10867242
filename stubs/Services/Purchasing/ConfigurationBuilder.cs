// Stand-in for Unity IAP's store set-up (UnityEngine.Purchasing): the standard module (holding
// the tests' paid-answer switch) and the builder collecting the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        /// <summary>
        /// False (the default): every purchase answers unpaid. Only test code sets it true, to
        /// make purchases answer paid.
        /// </summary>
        public static bool AnswerPaidForTests { get; set; }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }
}
