/*
 * Stand-in for the Android notification plugin (Assets.SimpleAndroidNotifications), whose
 * NotificationParams is in src/. No device is reached: a notification is queued here and logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        static int lastId;

        /// <summary>Host: the notifications waiting to be shown.</summary>
        public static readonly List<NotificationParams> Pending = new List<NotificationParams>();

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            var notification = new NotificationParams
            {
                Id = ++lastId, Delay = delay, Title = title, Message = message, Ticker = message,
                SmallIcon = smallIcon, SmallIconColor = smallIconColor
            };
            Pending.Add(notification);
            Debug.Log("Notification " + notification.Id + " in " + delay + ": " + title + " - " + message);
        }

        public static void CancelAll() => Pending.Clear();
    }
}
