/*
 * Keeps the home-screen widget's refresh alarm in step with device events. The manifest attributes
 * subscribe the receiver to the user-present broadcast, and Register adds a runtime subscription
 * for one more action on a single shared instance. For either of the two actions OnReceive
 * compares against, it asks AlarmScheduler to reschedule the widget alarm with forceNext set.
 */
using System;
using Xamarin.Essentials;
using Android.App;
using Android.Content;
using Data;
using PrayerAlarms;
using NorraTro.Peace.Code;
using VelraVan.Code;

namespace NorraTro.Peace.Droid.Code.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { Intent.ActionUserPresent })]
    public class AppReceiver : BroadcastReceiver
    {
        // The one instance shared by Register and Unregister. It is created lazily and kept after
        // unregistering, so a later Register reuses the same object.
        private static AppReceiver? _appReceiver;

        // Any error, such as unregistering a receiver that is not currently registered, is
        // swallowed without logging.
        internal static void Unregister()
        {
            try
            {
                if (_appReceiver != null)
                {
                    Platform.AppContext.UnregisterReceiver(_appReceiver);
                }
            }
            catch
            {
            }
        }

        internal static void Register()
        {
            try
            {
                // The ??= creates the instance only on the first call; later calls register that
                // same object again.
                _appReceiver ??= new AppReceiver();

                if (_appReceiver != null)
                {
                    var intentFilter = new IntentFilter();
                    intentFilter.AddAction(StringResources.GetString345());
                    Platform.AppContext.RegisterReceiver(_appReceiver, intentFilter);
                }
            }
            catch
            {
            }
        }

        public override void OnReceive(Context? context, Intent? intent)
        {
            try
            {
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    // Both actions lead to the same work. UpdateWidgetAlarm schedules nothing
                    // unless a widget id greater than zero is found.
                    if (intent.Action == StringResources.GetString346() || intent.Action == StringResources.GetString345())
                    {
                        AlarmScheduler.UpdateWidgetAlarm(true);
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
