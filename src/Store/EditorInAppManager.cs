/*
 * Completes each purchase at once, using the InAppId looked up in _inAppDictionary, and then calls
 * ConnectionStateChange(false).
 */
namespace Store
{
	using UnityEngine;
	using UnityEngine.Purchasing;

	public class EditorInAppManager : AbstractInAppManager
	{
		protected override void StartPurchase (InAppProduct product)
		{
			ComplitePurchase(_inAppDictionary.GetObject(product).InAppId);
			ConnectionStateChange(false);
		}

		protected override void StartRestorePurchases ()
		{

		}
	}
}
