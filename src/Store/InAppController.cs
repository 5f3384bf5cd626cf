/*
 * Relays the injected store manager's purchase results to the game through its own events, and
 * turns the connection screen on and off as the manager reports connection changes. Purchase only
 * forwards to the manager.
 */
using System;
using UnityEngine;
using Zenject;

namespace Store
{
    /// <summary>
    /// The game's view of the store: passes on purchase results and shows the
    /// connection-to-store screen while the store is being asked.
    /// </summary>
    public class InAppController : MonoBehaviour
    {
        [Inject] private readonly IInAppManager _inAppManager;

        [SerializeField] private GameObject _connectionScreen;

        public event Action<InAppProduct> OnPurchaseSuccesses;
        public event Action OnPurchaseCancel;

        private void Awake()
        {
            _inAppManager.OnPurchaseSuccesses += PurchaseSuccesses;
            _inAppManager.OnPurchaseCancel += PurchaseCancel;
            _inAppManager.OnConnectionStateChange += ConnectionStateChange;
            // Hides the connection screen at start; it shows again only when the manager reports a
            // purchase request.
            ConnectionStateChange(false);
        }

        private void OnDestroy()
        {
            // Removes the same three handlers, so a manager that is kept after this object is
            // destroyed holds no handlers to it.
            _inAppManager.OnPurchaseSuccesses -= PurchaseSuccesses;
            _inAppManager.OnPurchaseCancel -= PurchaseCancel;
            _inAppManager.OnConnectionStateChange -= ConnectionStateChange;
        }

        public void Purchase(InAppProduct product) => _inAppManager.PurchaseProduct(product);

        private void PurchaseSuccesses(InAppProduct product) => OnPurchaseSuccesses?.Invoke(product);

        private void PurchaseCancel() => OnPurchaseCancel?.Invoke();

        private void ConnectionStateChange(bool isConnecting)
        {
            // The screen is optional; with none assigned, connection changes are ignored.
            if (_connectionScreen != null)
                _connectionScreen.SetActive(isConnecting);
        }
    }
}
