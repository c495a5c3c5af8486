/*
 * Restores the app's alarms after the device starts. The receiver is registered for the
 * boot-completed and locked-boot-completed broadcasts and is marked direct-boot aware, so it can
 * also run before the user unlocks. When the action matches one of two strings, it calls
 * AlarmScheduler.RefreshAlarms.
 */
using System;
using Android.App;
using Android.Content;
using Data;
using PrayerAlarms;
using NorraTro.Peace.Code;
using VelraVan.Code;

namespace NorraTro.Peace.Droid.Code.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = true, DirectBootAware = true)]
    [IntentFilter(new[] { Intent.ActionBootCompleted,
        Intent.ActionLockedBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context? context, Intent? intent)
        {
            try
            {
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    // AlarmManager alarms do not survive a reboot, so RefreshAlarms is where they
                    // are set again.
                    if (intent.Action == StringResources.GetString348() || intent.Action == StringResources.GetString349())
                    {
                        AlarmScheduler.RefreshAlarms();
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
