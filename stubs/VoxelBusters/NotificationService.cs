// Stands in for VoxelBusters Native Plugins' local notifications and app utilities (badge,
// rate-my-app): scheduled notifications are recorded and printed, clearing and cancelling print,
// the badge number prints when set, and the rate-my-app delegate is held.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType
    {
        Alert = 1,
        Badge = 2,
        Sound = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
            public int BadgeCount { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
            public int BadgeCount { get; set; }
        }
    }

    public class NotificationService
    {
        readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

        /// <summary>
        /// Does nothing here, where the plugin registers these types with the device.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType _notificationTypes)
        {
        }

        public string ScheduleLocalNotification(CrossPlatformNotification _notification)
        {
            scheduled.Add(_notification);
            Console.WriteLine("[Notification] scheduled " + _notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + " " + _notification.AlertBody);
            return scheduled.Count.ToString();
        }

        public void ClearNotifications()
        {
            // Only prints and keeps the recorded list, where the plugin removes the device's
            // delivered notifications.
            Console.WriteLine("[Notification] cleared");
        }

        public void CancelAllLocalNotification()
        {
            Console.WriteLine("[Notification] cancelled " + scheduled.Count);
            scheduled.Clear();
        }
    }

    public interface IRateMyAppDelegate
    {
        bool CanShowRateMyAppDialog();
        void OnBeforeShowingRateMyAppDialog();
    }

    public class RateMyApp
    {
        public IRateMyAppDelegate Delegate { get; set; }
    }

    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();

        public void SetApplicationIconBadgeNumber(int _badgeNumber)
        {
            Console.WriteLine("[Badge] " + _badgeNumber);
        }
    }
}
