/*
 * Dispatches alarm and notification broadcasts by action name. Play and stop requests are
 * forwarded as MessagingCenter messages, the stop-notification action cancels the notification,
 * the message action refreshes the schedule, and the notification and prayer-alarm actions update
 * the widget. AlarmScheduler aims its PendingIntents at this receiver, so the action strings must
 * equal the Defaults.IntentActions names exactly.
 */
using System;
using Android.Content;
using Data;
using PrayerAlarms;
using NorraTro.Peace.Code;
using VelraVan.Code;
using VelraVan.Droid.Code;
using Xamarin.Forms;

namespace NorraTro.Peace.Droid.Code.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = true, DirectBootAware = true, Label = "Prayer Time Audio Notification")]
    public class NotificationReceiver : BroadcastReceiver
    {
        internal static Java.Lang.StringBuilder messageBuffer = new Java.Lang.StringBuilder();
        public override void OnReceive(Context? context, Intent? intent)
        {
            try
            {
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    // Equals is an ordinal, case-sensitive match against the enum name that
                    // ToString produces.
                    if (intent.Action.Equals(Defaults.IntentActions.PlayAzan.ToString()))
                    {
                        // The message is sent with this receiver as the sender, and any subscriber
                        // to that message name does the work. The return skips the remaining
                        // checks.
                        MessagingCenter.Send<object>(this, StringResources.GetString350());
                        return;
                    }
                }
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(Defaults.IntentActions.StopAzan.ToString()))
                    {
                        MessagingCenter.Send<object>(this, StringResources.GetString351());
                        return;
                    }
                }
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(Defaults.IntentActions.StopAzanNotification.ToString()))
                    {
                        UtilitiesCommon.CancelNotification();
                        return;
                    }
                }
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(Defaults.IntentActions.AppWidgetMessage.ToString()))
                    {
                        // AppWidgetMessage is the action that ScheduleNotificationAlarm sets under
                        // request code 11.
                        PrayerWidgetUpdater.RefreshSchedule();
                        return;
                    }
                }
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    // Both actions lead to the same widget update. AlarmPrayers is the action
                    // whose request codes CancelNotificationAlarms clears.
                    if (intent.Action.Equals(Defaults.IntentActions.Notification.ToString()) || intent.Action.Equals(Defaults.IntentActions.AlarmPrayers.ToString()))
                    {
                        PrayerWidgetUpdater.UpdateWidget();
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString347()));
            }
        }
    }
}
