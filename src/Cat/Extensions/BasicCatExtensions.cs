/*
 * Extension methods that turn Unity objects into readable log strings: hierarchy paths for
 * transforms, colliders and GameObjects, and a one-line summary of an in-app purchase product.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Cat.Extensions
{
    public static class BasicCatExtensions
    {
        public static string FullName(this Collider2D thisObj)
        {
            return FullName(thisObj.transform);
        }

        public static string FullName(this Collider thisObj)
        {
            return FullName(thisObj.transform);
        }

        public static string FullName(this GameObject thisObj)
        {
            return FullName(thisObj.transform);
        }

        public static string FullName(this Transform thisObj)
        {
            // Recurses up to the root. A child Cat under root Level gives /Level/Cat, and a root
            // object alone gives /Level.
            string parent = thisObj.parent != null ? FullName(thisObj.parent) : string.Empty;
            return string.Format("{0}/{1}", parent, thisObj.name);
        }

        public static string Details(this Product product)
        {
            // A missing receipt prints as No Receipt instead of an empty field.
            return string.Format("[{0}] {1} - {2} - {3} - {4} - {5} - {6} - Purchased: {7} - {8}",
                product.definition.id,
                product.metadata.localizedTitle,
                product.metadata.localizedDescription,
                product.metadata.isoCurrencyCode,
                product.metadata.localizedPrice,
                product.metadata.localizedPriceString,
                product.availableToPurchase,
                product.hasReceipt,
                product.receipt ?? "No Receipt");
        }
    }
}
