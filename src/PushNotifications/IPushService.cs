/*
 * Declares scheduling a local push with a title, body and fire time, and cancelling all local
 * notifications.
 */
using System;

namespace PushNotifications
{
	public interface IPushService
	{

		void CreateLocalPush(string title, string body, DateTime fireTime);

		void CancelAllLocalNotifications();
	}
}
