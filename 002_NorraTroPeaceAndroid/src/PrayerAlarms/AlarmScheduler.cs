/*
 * Owns the AlarmManager alarms and PendingIntents the app uses for widget refreshes and prayer
 * notifications. Each PendingIntent is identified by its target, action and request code: 11 for
 * the message alarm, 12 for the widget alarm, 13 and 14 for the widget's refresh and card clicks,
 * and caller-chosen ids in ScheduleAlarmAt. The cancel methods rebuild the same intent and code so
 * that they match. Scheduling picks the most precise AlarmManager call the API level allows. From
 * API level S, it falls back to an inexact call when exact alarms are not permitted.
 */
using System;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Widget;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Droid;
using NorraTro.Peace.Droid.Code.Receivers;
using VelraVan.Code;
using Xamarin.Essentials;
using AlarmType = Android.App.AlarmType;

namespace PrayerAlarms
{
    internal class AlarmScheduler
    {
        /// <summary>
        /// Set whenever ScheduleWidgetAlarm schedules. RefreshAlarms cancels the widget alarm only
        /// while this is set, then clears it. Being static, it starts false in each new process.
        /// </summary>
        private static bool _didStartPrayerWidget;
        internal static void RefreshAlarms()
        {
            try
            {
                // Either of two boolean settings, each with its own default, enables the refresh.
                // Convert.ToBoolean throws on any text other than true or false
                // (case-insensitive), which lands in the catch.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString331(), Localization.StringTable.GetString237())) || Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString332(), StringResources.GetString324())))
                {
                    PrayerWidgetUpdater.RefreshSchedule();
                    // forceNext true skips the setting check in ScheduleWidgetAlarm, but
                    // UpdateWidgetAlarm still requires a widget id.
                    UpdateWidgetAlarm(true);
                }
                else if (NorraTro.Peace.Droid.Code.Utilities.GetAppWidgetId() == 0)
                {
                    if (_didStartPrayerWidget)
                    {
                        CancelWidgetAlarm();
                        _didStartPrayerWidget = false;
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString279()));
            }
        }

        internal static void UpdateWidgetAlarm(bool forceNext)
        {
            try
            {
                // A widget id of zero or less means no alarm is scheduled.
                if (NorraTro.Peace.Droid.Code.Utilities.GetAppWidgetId() > 0)
                {
                    ScheduleWidgetAlarm(Defaults.PrayerIntervalMillisWidget, forceNext);
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString333()));
            }
        }

        /// <summary>
        /// Schedules a one-shot wake-up alarm millis from now on the elapsed-realtime clock, which
        /// is not affected by wall-clock changes.
        /// </summary>
        internal static void ScheduleNotificationAlarm(int millis, string mesg)
        {
            try
            {
                var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());
                var alarmIntent = new Intent(Platform.AppContext, typeof(NotificationReceiver));
                alarmIntent.SetAction(Defaults.IntentActions.AppWidgetMessage.ToString());
                // Request code 11 with the same intent means a new call replaces any pending
                // message alarm instead of adding another. For example, calling with 60000 and
                // then 30000 leaves a single alarm 30 s away.
                var broadcast = PendingIntent.GetBroadcast(Platform.AppContext, 11, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                if (alarmManager != null)
                {
                    // From API level S without exact-alarm permission, SetAndAllowWhileIdle is
                    // used and may be deferred. Otherwise the exact call for the API level is
                    // used, and plain Set below KitKat.
                    if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.S && !CanScheduleExact())
                    {
                        alarmManager.SetAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + millis, broadcast);
                    }
                    else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                    {
                        alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + millis, broadcast);
                    }
                    else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
                    {
                #pragma warning disable CA1416, CA1422
                        alarmManager.SetExact(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + millis, broadcast);
                    }
                    else
                    {
                        alarmManager.Set(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + millis, broadcast);
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString334()));
            }
        }

        /// <summary>
        /// The widget alarm uses ElapsedRealtime without wakeup, so it is delivered when the device
        /// is next awake rather than waking it.
        /// </summary>
        internal static void ScheduleWidgetAlarm(int millis, bool forceNext)
        {
            try
            {
                // forceNext bypasses the stored setting. With forceNext false and the setting
                // false, nothing is scheduled and _didStartPrayerWidget is left unchanged.
                if (forceNext || Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString335(), StringResources.GetString324())))
                {
                    _didStartPrayerWidget = true;
                    var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());
                    var alarmIntent = new Intent(Platform.AppContext, typeof(AppWidget));
                    alarmIntent.SetAction(Defaults.IntentActions.AppWidget.ToString());
                    // Request code 12 and this intent must match CancelWidgetAlarm, which rebuilds
                    // them to cancel the alarm.
                    var broadcast = PendingIntent.GetBroadcast(Platform.AppContext, 12, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                    // When exact scheduling is off in Defaults, the inexact Set is used on every
                    // API level.
                    if (Defaults.EnablePrayerWidgetExact)
                    {
                        if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.S && !CanScheduleExact())
                        {
                            alarmManager.SetAndAllowWhileIdle(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + millis, broadcast);
                        }
                        else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                        {
                            alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + millis, broadcast);
                        }
                        else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
                        {
                            alarmManager.SetExact(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + millis, broadcast);
                        }
                        else
                        {
                            alarmManager.Set(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + millis, broadcast);
                        }
                    }
                    else if (alarmManager != null)
                    {
                        alarmManager.Set(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + millis, broadcast);
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString336()));
            }
        }

        /// <summary>
        /// dateTime is converted to epoch milliseconds through DateTimeOffset, which applies the
        /// local offset for Local or Unspecified kinds and zero for Utc. For example, 05:00 local
        /// at UTC+2 becomes the milliseconds for 03:00 UTC.
        /// </summary>
        internal static void ScheduleAlarmAt(DateTime dateTime, int id, Defaults.IntentActions intentActions)
        {
            try
            {
                var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());

                var alarmIntent = new Intent(Platform.AppContext, typeof(NotificationReceiver));
                alarmIntent.SetAction(intentActions.ToString());
                // The id is the request code, so distinct ids keep separate alarms and reusing an
                // id replaces the earlier one. CancelNotificationAlarms reaches only the ids in
                // its ranges.
                var broadcast = PendingIntent.GetBroadcast(Platform.AppContext, id, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                if (alarmManager != null)
                {
                    if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.S && !CanScheduleExact())
                    {
                        alarmManager.SetAndAllowWhileIdle(AlarmType.RtcWakeup, timeInMillis: new DateTimeOffset(dateTime).ToUnixTimeMilliseconds(), broadcast);
                    }
                    else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                    {
                        // When exact alarms are allowed from API level M, this setting chooses
                        // SetAlarmClock over SetExactAndAllowWhileIdle. SetAlarmClock registers a
                        // user-visible alarm clock whose show intent is the same broadcast.
                        if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString335(), StringResources.GetString324())))
                        {
                            alarmManager.SetAlarmClock(new AlarmManager.AlarmClockInfo(new DateTimeOffset(dateTime).ToUnixTimeMilliseconds(), broadcast), broadcast);
                        }
                        else
                        {
                            alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, timeInMillis: new DateTimeOffset(dateTime).ToUnixTimeMilliseconds(), broadcast);
                        }
                    }
                    else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
                    {
                        alarmManager.SetExact(AlarmType.RtcWakeup, timeInMillis: new DateTimeOffset(dateTime).ToUnixTimeMilliseconds(), broadcast);
                    }
                    else
                    {
                        alarmManager.Set(AlarmType.RtcWakeup, timeInMillis: new DateTimeOffset(dateTime).ToUnixTimeMilliseconds(), broadcast);
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString337()));
            }
        }

        internal static void CancelWidgetAlarm()
        {
            try
            {
                var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());
                var alarmIntent = new Intent(Platform.AppContext, typeof(AppWidget));
                alarmIntent.SetAction(Defaults.IntentActions.AppWidget.ToString());
                CancelPendingAlarmManagerIntent(alarmManager, alarmIntent, 12);
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString338()));
            }
        }

        /// <summary>
        /// Cancels the message alarm (code 11) and the AlarmPrayers alarms at codes 10001–10005,
        /// 20001–20005 and so on up to 60001–60005, 30 codes in total. Matching includes the
        /// action, so only alarms scheduled with AlarmPrayers at those ids are cancelled.
        /// </summary>
        internal static void CancelNotificationAlarms()
        {
            try
            {
                var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());
                var alarmIntent = new Intent(Platform.AppContext, typeof(NotificationReceiver));
                alarmIntent.SetAction(Defaults.IntentActions.AlarmPrayers.ToString());
                var messageIntent = new Intent(Platform.AppContext, typeof(NotificationReceiver));
                messageIntent.SetAction(Defaults.IntentActions.AppWidgetMessage.ToString());
                CancelPendingAlarmManagerIntent(alarmManager, messageIntent, 11);

                CancelAlarmRange(alarmManager, alarmIntent, 0);
                CancelAlarmRange(alarmManager, alarmIntent, 10000);
                CancelAlarmRange(alarmManager, alarmIntent, 20000);
                CancelAlarmRange(alarmManager, alarmIntent, 30000);
                CancelAlarmRange(alarmManager, alarmIntent, 40000);
                CancelAlarmRange(alarmManager, alarmIntent, 50000);
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString339()));
            }
        }

        /// <summary>
        /// Cancels five consecutive request codes starting at 10001 + id. For example, id 20000
        /// covers 30001 through 30005.
        /// </summary>
        internal static void CancelAlarmRange(AlarmManager alarmManager, Intent intent, int id)
        {
            try
            {
                CancelPendingAlarmManagerIntent(alarmManager, intent, 10001 + id);
                CancelPendingAlarmManagerIntent(alarmManager, intent, 10002 + id);
                CancelPendingAlarmManagerIntent(alarmManager, intent, 10003 + id);
                CancelPendingAlarmManagerIntent(alarmManager, intent, 10004 + id);
                CancelPendingAlarmManagerIntent(alarmManager, intent, 10005 + id);
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString340()));
            }
        }

        private static void CancelPendingAlarmManagerIntent(AlarmManager alarmManager, Intent intent, int requestCode)
        {
            try
            {
                // Rebuilding the PendingIntent with the same code and an equal intent (same action
                // and component) yields the one held by the scheduled alarm, which Cancel then
                // removes. If no such alarm exists, the call creates a new PendingIntent, and
                // Cancel accepts it without effect.
                var pendingIntent = PendingIntent.GetBroadcast(Platform.AppContext, requestCode, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                if (alarmManager != null && intent != null && pendingIntent != null)
                {
                    alarmManager.Cancel(pendingIntent);
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString341()));
            }
        }

        /// <summary>
        /// Returns true below API level S, where there is no exact-alarm permission. It also
        /// returns true, after logging, if the check throws.
        /// </summary>
        internal static bool CanScheduleExact()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
                {
                    var alarmManager = (AlarmManager)Platform.AppContext.GetSystemService(StringResources.GetString280());
#pragma warning disable CA1416, CA1422
                    return alarmManager.CanScheduleExactAlarms();
#pragma warning restore CA1416, CA1422
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString283()));
            }

            return true;
        }

        /// <summary>
        /// Called from AppWidget.OnUpdate. It attaches both click handlers and ignores a null views
        /// object.
        /// </summary>
        internal static void UpdateWidgetViews(Context context, RemoteViews updateViews)
        {
            try
            {
                if (updateViews != null)
                {
                    UpdatePrayerWidgetOnClickCard(context, updateViews);
                    UpdatePrayerWidgetOnClickRefresh(context, updateViews);
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString342()));
            }
        }

        private static void UpdatePrayerWidgetOnClickCard(Context context, RemoteViews updateViews)
        {
            try
            {
                var alarmIntent = new Intent(context, typeof(MainActivity));
                alarmIntent.SetAction(Defaults.IntentActions.AppWidgetDefault.ToString());
                // Tapping the card opens MainActivity with the AppWidgetDefault action through an
                // activity PendingIntent at code 14.
                var broadcast = PendingIntent.GetActivity(context, 14, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                updateViews.SetOnClickPendingIntent(Resource.Id.widgetCard, broadcast);
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString343()));
            }
        }

        private static void UpdatePrayerWidgetOnClickRefresh(Context context, RemoteViews updateViews)
        {
            try
            {
                var alarmIntent = new Intent(context, typeof(AppWidget));
                alarmIntent.SetAction(Defaults.IntentActions.AppWidget.ToString());
                // Tapping refresh sends the same action as the scheduled widget alarm but under
                // code 13. AppWidget.OnReceive therefore treats both alike, and cancelling code 12
                // leaves the button working.
                var broadcast = PendingIntent.GetBroadcast(context, 13, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                updateViews.SetOnClickPendingIntent(Resource.Id.widgetRefresh, broadcast);
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString344()));
            }
        }
    }
}
