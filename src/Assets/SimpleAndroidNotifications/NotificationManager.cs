// Stand-in for Simple Android Notifications: scheduled notifications are printed and kept in Scheduled, none is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>
        /// The pending notifications as printed ("in DELAY: TITLE / BODY"); tests read it.
        /// </summary>
        public static readonly List<string> Scheduled = new List<string>();

        static NotificationManager()
        {
            Engine.OnReset += Scheduled.Clear;
        }

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            var line = $"in {delay:d\\.hh\\:mm\\:ss}: {title} / {message}";
            Scheduled.Add(line);
            Debug.Log("[Notifications] scheduled " + line);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("[Notifications] all cancelled");
        }
    }
}
