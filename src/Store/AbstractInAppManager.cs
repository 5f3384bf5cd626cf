using System;
using Zenject;

namespace Store
{
    /// <summary>
    /// The purchase flow shared by every store: the connection state is on from the purchase
    /// request until the store answers; a purchase counts only when the store completes it.
    /// </summary>
    public abstract class AbstractInAppManager : IInAppManager
    {
        [Inject] protected readonly InAppDictionary _inAppDictionary;
        [Inject] protected readonly IDebugService _debugService;

        public event Action OnProductListReceived;
        public event Action<InAppProduct> OnPurchaseSuccesses;
        public event Action OnPurchaseCancel;
        public event Action<bool> OnConnectionStateChange;

        public virtual void Connection()
        {
        }

        public void PurchaseProduct(InAppProduct product)
        {
            _debugService.Log(DebugServiceTagConsts.INAPP, "Purchase " + product);
            ConnectionStateChange(true);
            StartPurchase(product);
        }

        /// <summary>
        /// Called with the store's product id once the store reports the purchase done.
        /// </summary>
        public void ComplitePurchase(string productId)
        {
            var product = _inAppDictionary.GetObject(productId);
            if (product == null)
                return;

            _debugService.Log(DebugServiceTagConsts.INAPP, "Purchased " + product.InApp);
            product.OnPurchaseAction?.Invoke();
            OnPurchaseSuccesses?.Invoke(product.InApp);
        }

        public void RestorePurchases()
        {
            StartRestorePurchases();
        }

        protected abstract void StartPurchase(InAppProduct product);

        protected abstract void StartRestorePurchases();

        protected void ConnectionStateChange(bool isConnecting)
        {
            OnConnectionStateChange?.Invoke(isConnecting);
        }

        protected void CancelPurchase()
        {
            ConnectionStateChange(false);
            OnPurchaseCancel?.Invoke();
        }

        protected void ProductListReceived()
        {
            OnProductListReceived?.Invoke();
        }
    }
}
