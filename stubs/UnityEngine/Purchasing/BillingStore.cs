// Stand-in for Unity IAP's store (UnityEngine.Purchasing), written for this project: a billing stand-in that answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// For tests only: while Pays is true, purchases succeed (ProcessPurchase is called instead of
    /// OnPurchaseFailed). Back to false on every engine reset.
    /// </summary>
    public static class FakeStore
    {
        public static bool Pays;

        static FakeStore()
        {
            PlayerLoop.Reset += () => Pays = false;
        }
    }

    /// <summary>
    /// The store every UnityPurchasing.Initialize gets. No payment can be made on this machine:
    /// each purchase fails as declined and a restore finds nothing; every answer comes on a later
    /// frame.
    /// </summary>
    internal sealed class BillingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        private readonly IStoreListener listener;

        static BillingStore()
        {
            PlayerLoop.Update += Update;
            PlayerLoop.Reset += pending.Clear;
        }

        internal BillingStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            Later(() =>
            {
                if (product == null)
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                else if (FakeStore.Pays)
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Later(() => callback(false));
        }

        internal static void Later(Action answer)
        {
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        private static void Update()
        {
            foreach (var answer in pending.ToArray())
            {
                if (answer.Key >= Time.frameCount)
                    continue;
                pending.Remove(answer);
                answer.Value();
            }
        }
    }
}
