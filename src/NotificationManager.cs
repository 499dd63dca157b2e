using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using VoxelBusters.NativePlugins;
using RenneVio;
using RenneVio.Patterns;
using RenneVio.Sdb;

/// <summary>
/// Schedules one-shot reminders from the CommonSetting day intervals at start and when the app is
/// backgrounded, and clears them once it returns.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    private CommonSetting commonSetting;
    
    private bool _isInit = false;

    public void InitNotificationManager()
    {
        // This may be null, and then no reminders are scheduled.
        commonSetting = SdbManager.GetSdbOrNull<CommonSetting>();

        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert |
                                                                NotificationType.Badge |
                                                                NotificationType.Sound);

        _isInit = true;
        CancelAll();
        SetLocalNotifications();
    }

    /// <summary>
    /// Creates the notification.
    /// 
    /// </summary>
    /// <param name="_fireAfterSec">Fire After Sec</param>
    CrossPlatformNotification CreateNotification(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        CrossPlatformNotification.iOSSpecificProperties iOSProperties     = new CrossPlatformNotification.iOSSpecificProperties();

        iOSProperties.HasAction = true;
        iOSProperties.AlertAction = "Play!";
        iOSProperties.BadgeCount = 1;

        CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        androidProperties.ContentTitle = ScriptLocalization.appName;
        androidProperties.TickerText = ScriptLocalization.appName;
        androidProperties.LargeIcon = "AppIcon.png";
        androidProperties.BadgeCount = 1;

        // FireDate counts from local DateTime.Now at scheduling time, so every reschedule restarts
        // the countdown.
        CrossPlatformNotification _notification = new CrossPlatformNotification()
        {
            AlertBody           = ScriptLocalization.push1,
            FireDate            = DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval      = _repeatInterval,
            iOSProperties       = iOSProperties,
            AndroidProperties   = androidProperties
        };

        return _notification;
    }

    /// <summary>
    /// Load the settings from serialized dataclass.
    /// </summary>
    public void SetLocalNotifications()
    {
        if (!_isInit) return;
        // Reference settings object.
        if (commonSetting != null)
        {
            // Loop through all notification settings.
            foreach (int _dayInterval in commonSetting.localPushDayIntervals)
            {
                // Days are converted to seconds in long arithmetic, so large intervals cannot
                // overflow int. For example, 3 days gives 3 * 86400 = 259200 seconds.
                long _fireAfterSec = _dayInterval * 60L * 60L * 24L;

                CrossPlatformNotification _crossplatformNotification    = CreateNotification(_fireAfterSec, eNotificationRepeatInterval.NONE);
                NPBinding.NotificationService.ScheduleLocalNotification(_crossplatformNotification);
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (!_isInit)
        {
            return;
        }

        // Going to the background cancels before rescheduling, so the reminders of the start are
        // not doubled. Returning cancels them and resets the badge to 0.
        if(pause)
        {
            CancelAll();
            SetLocalNotifications();
        }
        else
        {
            CancelAll();
        }
    }

    private void OnApplicationQuit()
    {
        if (!_isInit)
        {
            return;
        }
        // Cancelling before rescheduling keeps a quit that follows a pause from leaving two copies
        // of each reminder.
        CancelAll();
        SetLocalNotifications();
    }

    /// <summary>
    /// Cancel all the scheduled notifications.
    /// </summary>
    public void CancelAll()
    {
        if (!_isInit) return;
        // Set badge number to 0.
        NPBinding.Utility.SetApplicationIconBadgeNumber(0);

        // Clear all notifications.
        NPBinding.NotificationService.ClearNotifications();

        // Cancel all scheduled local notifications.
        NPBinding.NotificationService.CancelAllLocalNotification();
    }

    public void TestRateApp()
    {
        if (!_isInit) return;
        new PaperPlaneTools.Alert(  ScriptLocalization.reviewTitle,
                                    ScriptLocalization.reviewDesc)
                            .SetPositiveButton( ScriptLocalization.reviewRate,
                            () =>
                            {
                                // The same StoreIdentifier fills both store URLs, so it must match
                                // the id format of the store being built for.
                                string _url = $"https://play.google.com/store/apps/details?id={NPSettings.Application.StoreIdentifier}";
                                if (Application.platform == RuntimePlatform.IPhonePlayer)
                                {
                                    _url = string.Format ("itms-apps://itunes.apple.com/app/id{0}?action=write-review", NPSettings.Application.StoreIdentifier);
                                }
                                Application.OpenURL(_url);
                            })
                            .SetNeutralButton(ScriptLocalization.reviewClose).Show();
    }

}
