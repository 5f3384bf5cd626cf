/*
 * Fixes the product type to non-consumable and passes everything else to the base constructor,
 * which takes defaultPrice and defaultCurrency but does not store them.
 */
using System;

namespace Store
{
    public sealed class NonConsumableProductData : AbstractProductData
    {
        public NonConsumableProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency,
            Action onPurchaseAction) : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            // Bought once and kept, like the full version.
            ProductType = InAppProductType.NonConsumable;
        }
    }
}
