/*
 * Content service that always reports the paid version and unlock-all as true. It raises
 * OnUnlockAll when the in-app controller reports a successful FullVersion purchase.
 */
using System;
using Store;
using Zenject;

public class FreeContentService : IContentService, IInitializable, IDisposable
{
	public bool IsPaidVersion => true;

	[Inject]
	private InAppController _inAppController;

	[Inject]
	private InAppDictionary _inAppDictionary;

	public bool IsUnlockAll => true;

	public event Action OnUnlockAll;

	public void Initialize()
	{
		_inAppController.OnPurchaseSuccesses += OnPurchaseSuccess;
	}

	/// <summary>
	/// Undoes the subscription made in Initialize.
	/// </summary>
	public void Dispose()
	{
		_inAppController.OnPurchaseSuccesses -= OnPurchaseSuccess;
	}

	private void OnPurchaseSuccess(InAppProduct product)
	{
		if (product == InAppProduct.FullVersion)
			OnUnlockAll?.Invoke();
	}
}
