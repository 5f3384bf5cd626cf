/*
 * Connects the shared purchase flow to Unity IAP. Connection registers the active products and
 * starts initialization, and OnInitialized keeps the controller. The store's purchase callbacks
 * then end the connecting state and either complete or cancel the purchase. Inactive products are
 * left out of the store configuration.
 */
using UnityEngine.Purchasing;

namespace Store
{
    /// <summary>
    /// Purchases through Unity IAP. Connection initializes the store with the active products;
    /// until it answers, a purchase fails.
    /// </summary>
    public abstract class UnityIAPManager : AbstractInAppManager, IStoreListener
    {
        /// <summary>
        /// Null until OnInitialized; both Connection and StartPurchase check it.
        /// </summary>
        private IStoreController _storeController;

        public override void Connection()
        {
            if (_storeController == null)
                UnityPurchasing.Initialize(this, GetConfigurationBuilder());
        }

        protected virtual ConfigurationBuilder GetConfigurationBuilder()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in _inAppDictionary.Products)
            {
                // InAppProductType lists the same kinds in the same order as ProductType.
                if (product.IsActive)
                    builder.AddProduct(product.InAppId, (ProductType)product.ProductType);
            }
            return builder;
        }

        protected override void StartPurchase(InAppProduct product)
        {
            // Until initialization succeeds, the purchase is cancelled at once, which also hides
            // the connection screen that PurchaseProduct showed.
            if (_storeController == null)
            {
                _debugService.Log(DebugServiceTagConsts.INAPP, "Store not connected");
                CancelPurchase();
                return;
            }

            _storeController.InitiatePurchase(_inAppDictionary.GetObject(product).InAppId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            ProductListReceived();
        }

        /// <summary>
        /// The controller stays null, so later purchases cancel; nothing here retries, though
        /// Connection can be called again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _debugService.Log(DebugServiceTagConsts.INAPP, "Store init failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Returns Complete at once, so the store treats the purchase as finished; an id
            // missing from the dictionary is still completed but grants nothing.
            ConnectionStateChange(false);
            ComplitePurchase(e.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            _debugService.Log(DebugServiceTagConsts.INAPP, $"Purchase {product.definition.id} failed: {failureReason}");
            CancelPurchase();
        }
    }
}
