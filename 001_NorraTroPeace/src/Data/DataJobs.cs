using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Data
{
    // Sends the app's error log (Utilities.WriteLog's log.txt) to the app's server, then starts it again.
    internal static class LogSubmitter
    {
        private static bool isRunning;

        internal static async void StartSync(int userId)
        {
            if (isRunning)
                return;
            isRunning = true;
            try
            {
                string path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "log.txt");
                if (File.Exists(path) && new FileInfo(path).Length > 0)
                {
                    string text = File.ReadAllText(path);
                    string response = await NorraTro.Peace.Code.Utilities.Post("api/log?user=" + userId, text, nameof(LogSubmitter), false);
                    if (!string.IsNullOrEmpty(response))
                        File.WriteAllText(path, string.Empty);
                }
            }
            catch
            {
                // the log is sent on a later start
            }
            finally
            {
                isRunning = false;
            }
        }
    }

    // The prayer reminders: the device is asked to schedule the prayer alarms.
    internal static class Notifier
    {
        internal static void NotifyScheduled()
        {
            try
            {
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(NorraTro.Peace.Code.Defaults.PrayerAppNotification, true.ToString())))
                    DependencyService.Get<NorraTro.Peace.Code.IFaces>()?.StartAlarmPrayer();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // A prayer due now is notified by the Android NotificationReceiver when its alarm fires (under the page's "Prayer
        // notification" switch, noted in LastNotificationOnUtc); nothing else is kept to notify, so no second one is posted.
        internal static void NotifyPending()
        {
        }
    }

    // The periodic check of the databases: the audio queue against the files, and the database files against their hashes.
    internal class MaintenanceTask
    {
        // Held by the hash check and by each change of a checked database together with its hash setting (the syncers, the
        // translators' sync), so that the check never sees a change whose hash setting is not yet written.
        internal static readonly object DbChangeLock = new object();

        internal void Run()
        {
            DbMaintenance.CheckAudioQueueIntegrity();
            lock (DbChangeLock)
                DbMaintenance.VerifyDbFileHashes();
        }
    }
}

namespace NorraTro.Peace.Code.Data
{
    // Settings keys of the more page.
    public static class Keys
    {
        // the "Offline audio" switch's setting, under the name More.RefreshDebugInfo and App's settings migration read (StringTable.GetString250)
        public const string DownloadOfflineAudioKey = "OfflineMode";
    }
}
