/*
 * Product data for a subscription in-app item, which passes every constructor argument to
 * AbstractProductData and then marks itself Subscription.
 */
using System;

namespace Store
{
    public class SubscriptionProductData : AbstractProductData
    {
        public SubscriptionProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency,
            Action onPurchaseAction) : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            // This runs after the base constructor, so it replaces any ProductType the base
            // assigned.
            ProductType = InAppProductType.Subscription;
        }
    }
}
