// Stand-in for Simple Android Notifications: each scheduled notification is printed on one line and
// kept in Scheduled; nothing is posted. (NotificationIcon is the game's own enum in src/.)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public Color SmallIconColor;
        public Enum SmallIcon;
    }

    public static class NotificationManager
    {
        /// <summary>Notifications scheduled and not cancelled, oldest first.</summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        private static int _lastId;

        static NotificationManager()
        {
            Engine.OnReset += Scheduled.Clear;
        }

        /// <summary>The icon is the game's NotificationIcon value, taken as an Enum since that enum lives in src/.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon)
        {
            var notification = new NotificationParams
            {
                Id = ++_lastId, Delay = delay, Title = title, Message = message,
                SmallIconColor = smallIconColor, SmallIcon = smallIcon
            };
            Scheduled.Add(notification);
            Console.WriteLine("[Notification] #{0} in {1}: {2} - {3}", notification.Id, TimeSpan.FromSeconds(Math.Round(delay.TotalSeconds)), title, message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Console.WriteLine("[Notification] all cancelled");
        }
    }
}
