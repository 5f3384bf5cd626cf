/*
 * Declares in-app store calls to connect, buy, complete by product id and restore, with events for
 * product lists, purchase results and connection changes.
 */
using System;
using UnityEngine;

namespace Store
{
  public interface IInAppManager
  {
    event Action OnProductListReceived;
    event Action <InAppProduct>OnPurchaseSuccesses;
    event Action OnPurchaseCancel;
    event Action<bool> OnConnectionStateChange;

    void Connection();
    void PurchaseProduct(InAppProduct product);
    void ComplitePurchase(string productId);
    void RestorePurchases();
  }
}
