using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Plugin.FirebasePushNotification;
using NorraTro.Peace.Code;
using Xamarin.Forms;

namespace NorraTro.Peace
{
    // The start-up steps and background jobs of the app that the other partial files of App call by name
    // (the constructor's ExtractResources / LoadProperties, the timers' steps, OnStart/OnSleep/OnResume).
    public partial class App
    {
        // the element of the settings XML whose value is the prayer alarm interval (Defaults.Pi)
        private const string PrayerIntervalElement = "Pi";

        // the settings key of the last push token sent with the install's record
        private const string PushTokenSentKey = "PushTokenSent";

        /// <summary>
        /// The resources the pages read: the texts of the chosen language (loaded from the device's assets)
        /// and the theme dictionary of the chosen theme (ThemeDark or ThemeLight), which also holds the converters.
        /// </summary>
        private void ExtractResources()
        {
            try
            {
                TranslateResourceManager.LoadLocalization(false, true, null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ExtractResources)));
            }

            try
            {
                // LoadXamlResources gave the dark dictionary (Constants.AppThemer says which one is in place): the theme of the settings replaces it when it differs
                Code.Utilities.ApplyTheme(null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ExtractResources)));
            }
        }

        /// <summary>The app's settings and state (InitializeApp), then the timers of the jobs that follow the start.</summary>
        private void LoadProperties()
        {
            InitializeApp();
            StartPostStartupTimers();
        }

        private static void ResetAppState()
        {
            ResetAppStateCore();
        }

        /// <summary>Sends what was kept since the last run of the jobs: actions, the log, due prayer notifications.</summary>
        private static void ResetAppStateCore()
        {
            StartLogTasks();
        }

        /// <summary>
        /// On sleep and resume (OnSleep/OnResume set IsInBackground first): counts them for the session's log, and loads
        /// the remote settings when they are due (OnResume clears isBusy once the interval has passed).
        /// </summary>
        private void RunBackgroundTasks()
        {
            try
            {
                if (VelraVan.Code.Constants.IsInBackground)
                {
                    VelraVan.Code.Constants.SleepCount++;
                }
                else
                {
                    VelraVan.Code.Constants.ResumeCount++;
                }
                Task.Run(() => CheckRemoteSettings());
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RunBackgroundTasks)));
            }
        }

        /// <summary>Push notifications are switched off (Defaults.EnableFirebaseNotification): records the topics still subscribed.</summary>
        private static void LogEnabledNotificationEvents()
        {
            try
            {
                string[] topics = CrossFirebasePushNotification.Current.SubscribedTopics ?? new string[0];
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, nameof(Defaults.EnableFirebaseNotification), Defaults.ActionSubType.Disabled,
                    topics.Length.ToString(), string.Join(Localization.StringTable.GetString94(), topics));
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(LogEnabledNotificationEvents)));
            }
        }

        /// <summary>Has the device schedule the prayer alarms again (after a start, or a new interval Defaults.Pi).</summary>
        private static void StartAlarmTask()
        {
            global::Data.Notifier.NotifyScheduled();
        }

        private static bool MatchesLocalName(XElement element)
        {
            return element.Name.LocalName == PrayerIntervalElement;
        }

        // MessagingCenter "TimerElapsed"
        private void ProcessTimerTick()
        {
            RunQueueStep();
        }

        /// <summary>The queued work: kept actions and log to the server, due and scheduled prayer notifications.</summary>
        private void ProcessQueue()
        {
            CheckTasksLogs(true);
        }

        // the status server, at once (TryStartPrimaryTask tries again every 25 s until it answers)
        private void RunLoader()
        {
            CheckPrimaryStatus();
        }

        private void StartAsyncRefresh()
        {
            CheckPrimaryStatus();
        }

        // the remote settings (TryStartSecondaryTask, once the status server answered)
        private void StartAsyncInit()
        {
            CheckRemoteSettings();
        }

        /// <summary>A newer translation database on the server is downloaded and put in place.</summary>
        private void RunInit()
        {
            _ = ApplyFlagAsync(true);
        }

        /// <summary>The push registration token: its refreshes are handled, and the current one is sent with the install's record.</summary>
        private void ProcessKeys()
        {
            try
            {
                CrossFirebasePushNotification.Current.OnTokenRefresh -= HandleTokenRefreshed;
                CrossFirebasePushNotification.Current.OnTokenRefresh += HandleTokenRefreshed;

                string token = CrossFirebasePushNotification.Current.Token;
                if (!string.IsNullOrEmpty(token))
                {
                    string setupId = VelraVan.Code.Constants.AppSetupId ?? VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString175(), string.Empty);
                    SendRecordInBackground(token, VelraVan.Code.Constants.OsType, setupId);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ProcessKeys)));
            }
        }

        /// <summary>
        /// The check of the databases (the audio queue against its files, the database files against their hashes),
        /// then the first ids of their tables are recorded.
        /// </summary>
        private void RunMonitor()
        {
            RunMaintenance();
            try
            {
                string report = BuildTableIdsReport();
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Check, nameof(BuildTableIdsReport), Defaults.ActionSubType.Load, report.Length.ToString(), report);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RunMonitor)));
            }
        }

        /// <summary>The hadith databases' updates that the server has for this version.</summary>
        private void RunSecondaryMonitor()
        {
            SyncHadithQueries();
        }

        /// <summary>New database files (languages, hadith collections) that the server offers are downloaded.</summary>
        private async void RunUpdate()
        {
            try
            {
                if (await global::Data.DbMaintenance.CheckQuranUpdatesAsync(false, false))
                {
                    await global::Data.DbMaintenance.CheckQuranUpdatesAsync(true, false);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RunUpdate)));
            }
        }
    }
}
