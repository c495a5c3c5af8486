using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;

namespace NorraTro.Peace
{
    public partial class App
    {
        /// <summary>The version check's state (InitializeServices): the server requires a newer version, the market popup is shown.</summary>
        private sealed class SettingsHolder
        {
            internal App owner;
            internal string key;
            internal DateTime startTime;
            internal string[] values;

            internal async void RunTimedSync()
            {
                try
                {
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Application, key, Defaults.ActionSubType.UpdateAvailable,
                        values[0], VelraVan.Code.AppInfo.AppVersionCode, startTime.ToString(Defaults.DateTimeFormat));
                    if (owner.MainPage != null)
                    {
                        await Code.Utilities.PushPopupAsync(new MarketPopup(Defaults.Screen.App));
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RunTimedSync)));
                }
            }
        }

        /// <summary>
        /// The database versions after the start's check (StartSyncTimers): content, translation and hadith versions are recorded,
        /// then the server's updates of the content and translation databases are applied.
        /// </summary>
        private sealed class SyncClosure
        {
            internal App owner;
            internal string settingKey;
            internal string settingValue;
            internal string settingName;

            internal bool RunSyncAndStart()
            {
                try
                {
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Sync, settingKey, Defaults.ActionSubType.Startup, settingValue, settingName);
                    owner.SyncDatabaseQueries();
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RunSyncAndStart)));
                }
                return false;
            }
        }

        /// <summary>The install's record (push token, system, setup id), sent with the actions when the token is new.</summary>
        private sealed class NotificationOpenedWorker
        {
            internal string recordKey;
            internal string recordName;
            internal string recordValue;

            internal void SendRecord()
            {
                try
                {
                    if (VelraVan.Code.Utilities.GetSettings(PushTokenSentKey, string.Empty) == recordKey)
                    {
                        return;
                    }
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, Localization.StringTable.GetString206(), Defaults.ActionSubType.Update,
                        recordKey, recordName, recordValue);
                    VelraVan.Code.Utilities.SetSettings(PushTokenSentKey, recordKey);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SendRecord)));
                }
            }
        }

        /// <summary>The handlers of the app's messages and the bodies of its timers and background tasks.</summary>
        private static class ActivityTasks
        {
            // MessagingCenter "Action": an action sent from elsewhere (the Android services) is kept like the app's own
            internal static void HandleAction(object sender, Models.Action action)
            {
                if (action != null)
                {
                    Actions.StoreAction(action);
                }
            }

            // MessagingCenter "Loog": a log record is kept in the user database
            internal static void HandleLoog(object sender, Loog loog)
            {
                try
                {
                    if (loog != null)
                    {
                        Data.DalUser.GetDbUser.InsertLoog(loog);
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(HandleLoog)));
                }
            }

            // MessagingCenter "Event": what was kept is sent
            internal static void HandleEvent(object sender)
            {
                CheckTasksLogs(true);
            }

            internal static bool StartPrimaryTask()
            {
                StartLogTasks();
                return false;
            }

            // the push topics are registered again (language, theme and settings may have changed since the start)
            internal static void ResetAndRunN()
            {
                isInitialized = false;
                RegisterPushNotifications(false);
            }

            internal static void RunActionsOne()
            {
                Actions.StartActionSync(1);
            }

            internal static void RunLoggerOne()
            {
                global::Data.LogSubmitter.StartSync(1);
            }

            internal static void RunNotifierOne()
            {
                global::Data.Notifier.NotifyPending();
            }

            internal static void RunNotifierTwo()
            {
                global::Data.Notifier.NotifyScheduled();
            }

            internal static bool StartAlarmTask()
            {
                App.StartAlarmTask();
                return false;
            }

            internal static bool StartInitTasks()
            {
                CheckNotificationPermission(false);
                return false;
            }

            // the remote settings, whether or not the status server answered
            internal static bool StartResumeTask()
            {
                System.Threading.Tasks.Task.Run(() => CheckRemoteSettings());
                return false;
            }

            // push notifications switched off by the remote settings: their handlers are removed
            internal static bool StartCloseTask()
            {
                if (!Defaults.EnableFirebaseNotification)
                {
                    UnregisterPushHandlers();
                }
                return false;
            }

            internal static bool StartSyncTasks()
            {
                System.Threading.Tasks.Task.Run(() => global::Data.DbMaintenance.SyncTranslators(Defaults.Screen.App));
                return false;
            }
        }
    }
}
