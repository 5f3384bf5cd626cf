/*
 * Starts the OneSignal SDK once the push controller is initiated, push is available and the device
 * is online. After that it logs received and opened notifications and state changes, in debug
 * builds only. Initialize makes the first InitOneSignal attempt, and that method retries itself
 * through Unity Invoke: every second until the controller is initiated, and every five seconds
 * while offline. While push is unavailable it waits on the controller's OnPushRequestConfirm event
 * instead, and Dispose removes that handler. CheckServerPushAutorization reads the current
 * permission state straight from the SDK.
 */
using String = System.String;

using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;

using Zenject;

namespace PushNotifications
{
	using UnityEngine;
	using ServiceManager;

	public class OneSignalGlobalPushService : MonoBehaviour, IGlobalPushService, IInitializable, System.IDisposable
	{
		[Inject]
		private readonly IInternetConnection _internetConnection;

		[Inject]
		private readonly PushController _pushController;

		/// <summary>
		/// Part of Zenject's IInitializable contract; all it does is start the first InitOneSignal
		/// attempt.
		/// </summary>
		public void Initialize()
		{
			InitOneSignal();
		}

		public void Dispose()
		{
			if (_pushController != null)
			{
				_pushController.OnPushRequestConfirm -= InitOneSignal;
			}
		}

		private void InitOneSignal()
		{
			if (!_pushController.IsInitiated)
			{
				// Invoke finds the method by its name string, so renaming InitOneSignal would stop
				// this one-second retry.
				Invoke("InitOneSignal", 1f);
				return;
			}

			if (!_pushController.IsAvailable)
			{
				// When the request is confirmed, the event runs the whole check sequence again
				// from the top.
				_pushController.OnPushRequestConfirm += InitOneSignal;
				return;
			}

			if (!_internetConnection.IsInternetExists)
			{
				// Offline: try again every five seconds until IInternetConnection reports a
				// connection.
				Invoke("InitOneSignal", 5f);
				return;
			}

			// Debug builds log verbosely to the device log, and neither build shows visual log
			// alerts.
			if (Debug.isDebugBuild)
			{
				OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
			}
			else
			{
				OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.NONE, OneSignal.LOG_LEVEL.NONE);
			}

			// With consent not required, the SDK starts without waiting for a consent call.
			OneSignal.SetRequiresUserPrivacyConsent(false);

			// The builder registers both notification handlers before EndInit finishes startup.
			OneSignal.StartInit(ServicesIds.OneSignalKey)
				.HandleNotificationReceived(HandleNotificationReceived)
				.HandleNotificationOpened(HandleNotificationOpened)
				.EndInit();

			// Notifications that arrive while the app is in focus are shown as system
			// notifications.
			OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

			// Detect permission, subscription and email subscription state changes
			OneSignal.permissionObserver += OneSignal_permissionObserver;
			OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;
			OneSignal.emailSubscriptionObserver += OneSignal_emailSubscriptionObserver;

			if (Debug.isDebugBuild)
			{
				// Only debug builds send this tag, which marks the device as a test device.
				OneSignal.SendTag("IsTestDevice", "True");
			}
		}

		/// <summary>
		/// Returns true only when the SDK reports Authorized; any other permission status gives
		/// false.
		/// </summary>
		public bool CheckServerPushAutorization()
		{
			OSPermissionSubscriptionState status = OneSignal.GetPermissionSubscriptionState();
			return status.permissionStatus.status == OSNotificationPermission.Authorized;
		}

	#region HandleMethods
		// Gets called when a notification is received.
		private void HandleNotificationReceived(OSNotification notification)
		{
			// Everything after this point only logs, so release builds do nothing with received
			// notifications.
			if (!Debug.isDebugBuild)
				return;

			OSNotificationPayload payload = notification.payload;

			// get its body
			string message = payload.body;
			Debug.LogFormat("[SERVER_PUSHES] Push message: {0}", message);
			// get its custom data payload, which is an associative array
			var data = payload.additionalData;

			if (data != null)
			{
				foreach (var pair in data)
				{
					Debug.LogFormat("[SERVER_PUSHES] AdditionalData:\nKey: {0}\nValue: {1}", pair.Key, pair.Value);
				}
			}
		}

		// Gets called when the player opens the notification.
		private void HandleNotificationOpened(OSNotificationOpenedResult result)
		{
			if (!Debug.isDebugBuild)
				return;

			OSNotificationPayload payload = result.notification.payload;

			// get its body
			string message = payload.body;
			Debug.LogFormat("[SERVER_PUSHES] Push message: {0}", message);

			// check if the user clicked an action button
			string actionId = result.action.actionID;
			if (!string.IsNullOrEmpty(actionId))
			{
				Debug.LogFormat("[SERVER_PUSHES] Push action: {0}", actionId);
			}

			// get its custom data payload, which is an associative array
			var data = payload.additionalData;

			if (data != null)
			{
				foreach (var pair in data)
				{
					Debug.LogFormat("[SERVER_PUSHES] AdditionalData:\nKey: {0}\nValue: {1}", pair.Key, pair.Value);
				}
			}
		}
		#endregion

		private void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
		{
			// Each of the three observers only logs, and only in debug builds.
			if (!Debug.isDebugBuild)
				return;

			Debug.Log("SUBSCRIPTION stateChanges: " + stateChanges);
			Debug.Log("SUBSCRIPTION stateChanges.to.userId: " + stateChanges.to.userId);
			Debug.Log("SUBSCRIPTION stateChanges.to.subscribed: " + stateChanges.to.subscribed);
		}

		private void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges)
		{
			if (!Debug.isDebugBuild)
				return;

			Debug.Log("PERMISSION stateChanges.from.status: " + stateChanges.from.status);
			Debug.Log("PERMISSION stateChanges.to.status: " + stateChanges.to.status);
		}

		private void OneSignal_emailSubscriptionObserver(OSEmailSubscriptionStateChanges stateChanges)
		{
			if (!Debug.isDebugBuild)
				return;

			Debug.Log("EMAIL stateChanges.from.status: " + stateChanges.from.emailUserId + ", " + stateChanges.from.emailAddress);
			Debug.Log("EMAIL stateChanges.to.status: " + stateChanges.to.emailUserId + ", " + stateChanges.to.emailAddress);
		}
	}
}
