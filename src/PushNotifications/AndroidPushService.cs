/*
 * Schedules Android local notifications through NotificationManager, using the app icon, a gray
 * color and the small notify icon, and can cancel them all.
 */
namespace PushNotifications
{
	using System;
	using Assets.SimpleAndroidNotifications;
	using UnityEngine;

	public sealed class AndroidPushService : IPushService
	{
		public void CreateLocalPush(string title, string body, DateTime fireTime)
		{
			// Fire times not later than now are dropped instead of being scheduled with a zero or
			// negative delay.
			if (fireTime.CompareTo(DateTime.Now) <= 0) return;

			NotificationManager.SendWithAppIcon(fireTime - DateTime.Now, title, body, Color.gray, NotificationIcon.notifyiconsmall);
		}

		public void CancelAllLocalNotifications()
		{
			NotificationManager.CancelAll();
		}
	}
}
