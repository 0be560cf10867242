// Stand-in for Unity IAP's store (UnityEngine.Purchasing.UnityPurchasing): knows the configured
// products with made-up prices; every purchase and restore answers unpaid (payment declined)
// unless a test set StandardPurchasingModule.AnswerPaidForTests. Answers come at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            LocalStore store = new LocalStore(listener, builder.definitions);
            Debug.Log("Purchasing: store ready with " + builder.definitions.Count + " products");
            listener.OnInitialized(store, store);
        }

        private class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private static readonly string[] ConsumablePrices = { "$0.99", "$2.99", "$7.99", "$19.99" };

            private readonly IStoreListener listener;
            private int transactionCount;

            public LocalStore(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                int consumables = 0;
                List<Product> list = new List<Product>();
                foreach (ProductDefinition definition in definitions)
                {
                    string price = definition.type == ProductType.NonConsumable ? "$2.99"
                        : definition.type == ProductType.Subscription ? "$4.99"
                        : ConsumablePrices[Math.Min(consumables++, ConsumablePrices.Length - 1)];
                    list.Add(new Product(definition, new ProductMetadata(price)));
                }
                products = new ProductCollection(list);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("Purchasing: unknown product " + productId);
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(product);
            }

            public void InitiatePurchase(Product product)
            {
                if (!StandardPurchasingModule.AnswerPaidForTests)
                {
                    Debug.Log("Purchasing: " + product.definition.id + " (" + product.metadata.localizedPriceString + ") not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                transactionCount++;
                product.transactionID = "tx" + transactionCount;
                Debug.Log("Purchasing: " + product.definition.id + " paid (" + product.transactionID + ")");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            /// <summary>Paid answer: each non-consumable product counts as owned and is processed again.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                if (!StandardPurchasingModule.AnswerPaidForTests)
                {
                    Debug.Log("Purchasing: restore found nothing paid");
                    callback?.Invoke(false);
                    return;
                }
                foreach (Product product in products.All.Where(p => p.definition.type == ProductType.NonConsumable))
                {
                    Debug.Log("Purchasing: restored " + product.definition.id);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                callback?.Invoke(true);
            }
        }
    }
}
