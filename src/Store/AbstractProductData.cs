using System;

namespace Store
{
    /// <summary>
    /// One product of the store. The default price is the store's own to show, so it is not kept.
    /// </summary>
    public abstract class AbstractProductData
    {
        public InAppProduct InApp { get; private set; }
        public string InAppId { get; private set; }
        public bool IsActive { get; private set; }
        public InAppProductType ProductType { get; protected set; }
        public Action OnPurchaseAction { get; private set; }

        protected AbstractProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency,
            Action onPurchaseAction)
        {
            InApp = inApp;
            InAppId = inAppId;
            IsActive = isActive;
            OnPurchaseAction = onPurchaseAction;
        }
    }
}
