/*
 * iOS IPushService whose methods are empty, so no local push is scheduled or cancelled.
 */
namespace PushNotifications
{
	using System;

	public class iOSPushService : IPushService
	{
		public void CreateLocalPush(string title, string body, DateTime fireTime)
		{
		}

		public void CancelAllLocalNotifications()
		{
		}
	}
}
