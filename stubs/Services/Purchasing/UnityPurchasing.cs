// Stand-in for Unity IAP's store (UnityEngine.Purchasing.UnityPurchasing): knows the configured
// products with made-up prices; every restore answers nothing paid and every purchase answers
// unpaid (payment declined) unless a test set StandardPurchasingModule.AnswerPaidForTests.
// Answers come at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            LocalStore store = new LocalStore(listener, builder.definitions);
            Debug.Log("Purchasing: store ready with " + builder.definitions.Count + " products");
            // OnInitialized runs at once, before Initialize returns; Unity IAP answers later, once
            // the store has replied.
            listener.OnInitialized(store, store);
        }

        private class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private static readonly string[] ConsumablePrices = { "$0.99", "$2.99", "$7.99" };

            private readonly IStoreListener listener;

            public LocalStore(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                int consumables = 0;
                foreach (ProductDefinition definition in definitions)
                {
                    string price = definition.type == ProductType.NonConsumable ? "$2.99" : ConsumablePrices[consumables++];
                    products.all.Add(new Product { definition = definition, metadata = new ProductMetadata { localizedPriceString = price } });
                }
            }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (!StandardPurchasingModule.AnswerPaidForTests)
                {
                    Debug.Log("Purchasing: " + productId + " (" + product.metadata.localizedPriceString + ") not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Debug.Log("Purchasing: " + productId + " paid");
                // The value ProcessPurchase returns is ignored here.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>()
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Purchasing: restore found nothing paid");
                callback(false);
            }
        }
    }
}
