using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        private int launchSequence;
        private int secondaryRetryCount;
        private DateTime startTime = DateTime.UtcNow;
        private string lastLaunchTime = string.Empty;

        public App()
        {
            try
            {
                InitializeLibraries();
                InitializeServices();
                LoadXamlResources();
                ExtractResources();
                SetMainPage();
                LoadProperties();
                RegisterPushNotifications(true);

                string deviceIdentifier = startTime.ToString() + StringTable.GetString170() + DateTime.UtcNow.ToString();
                VelraVan.Code.Utilities.SetSettings(StringTable.GetString171(), deviceIdentifier);
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Log, (DateTime.UtcNow - startTime).TotalSeconds.ToString(), Defaults.ActionSubType.Startup, (DateTime.UtcNow - startTime).TotalMilliseconds.ToString(), StringTable.GetString172(), lastLaunchTime, deviceIdentifier);
            }
            catch (Exception ex)
            {
                if (!hasLoggedStartupError)
                {
                    hasLoggedStartupError = true;
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString173()), null, null, null, true, false, null, null);
                }
            }
        }

        private static void RegisterPushNotifications(bool bEnforce)
        {
            bool bOneTimeEnter = false;
            try
            {
                Utilities.LogLevelScreen(Defaults.EnmLevels.Firebase, Defaults.Screen.App);
                if (!isDataLoaded)
                {
                    if (bEnforce || !isInitialized)
                    {
                        bOneTimeEnter = true;
                        isDataLoaded = true;

                        if (Defaults.EnableFirebaseNotification)
                        {
                            if (bEnforce)
                            {
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationReceived -= HandleNotificationReceived;
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationReceived += HandleNotificationReceived;

                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationOpened -= HandleNotificationOpened;
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationOpened += HandleNotificationOpened;

                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationAction -= HandleNotificationAction;
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationAction += HandleNotificationAction;
                            }

                            List<string> subscriptions = new List<string>();
                            subscriptions.Add(StringTable.GetString174() + (VelraVan.Code.AppInfo.IdFier ?? VelraVan.Code.Utilities.GetSettings(StringTable.GetString175(), string.Empty)).ToLower());
                            subscriptions.Add(StringTable.GetString176() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString175(), string.Empty).ToLower());
                            subscriptions.Add(StringTable.GetString177() + VelraVan.Code.AppInfo.AppVersionCode);
                            subscriptions.Add(StringTable.GetString178() + Utilities.GetLanguage().ToLower());
                            subscriptions.Add(StringTable.GetString179() + Utilities.IsAr().ToString().ToLower());
                            subscriptions.Add(StringTable.GetString180() + Utilities.IsFr().ToString().ToLower());
                            subscriptions.Add(StringTable.GetString181() + VelraVan.Code.TimeInfo.TimeZoneDisplayName.ToLower());
                            subscriptions.Add(StringTable.GetString182() + cachedDevInfo.CurrentCulture.ToLower());
                            subscriptions.Add(StringTable.GetString183() + cachedDevInfo.CurrentUiCulture.ToLower());
                            subscriptions.Add(StringTable.GetString184() + cachedDevInfo.Cnt.ToLower());
                            subscriptions.Add(StringTable.GetString185() + VelraVan.Code.AppInfo.Version.ToLower());
                            subscriptions.Add(StringTable.GetString186() + VelraVan.Code.AppInfo.Dnm.ToLower());
                            subscriptions.Add(StringTable.GetString187() + VelraVan.Code.AppInfo.Man.ToLower());
                            subscriptions.Add(StringTable.GetString188() + VelraVan.Code.Constants.AppThemer.ToString().ToLower());
                            subscriptions.Add(StringTable.GetString189() + VelraVan.Code.Utilities.GetSystemTheme().ToLower());
                            subscriptions.Add(StringTable.GetString190() + VelraVan.Code.AppInfo.Pkg.ToLower());
                            foreach (string topicName in Defaults.ADDITIONALTOPICNAMES.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                subscriptions.Add(topicName.ToLower());
                            }

                            StringBuilder sbUnsubscription = new StringBuilder();
                            sbUnsubscription.AppendLine(StringTable.GetString191());
                            if (Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.SubscribedTopics != null)
                            {
                                foreach (string dynamicTopicName in Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.SubscribedTopics)
                                {
                                    if (!string.IsNullOrEmpty(dynamicTopicName) && subscriptions.Find(p => p == dynamicTopicName) == null)
                                    {
                                        sbUnsubscription.Append(dynamicTopicName + StringTable.GetString94());
                                        Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Unsubscribe(dynamicTopicName);
                                    }
                                }
                            }
                            foreach (string subscription in subscriptions)
                            {
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Subscribe(subscription);
                            }
                            foreach (string unsubscription in Defaults.DELETEDTOPICNAMES.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Unsubscribe(unsubscription);
                            }

                            // registration tracking
                            if (Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.SubscribedTopics != null)
                            {
                                string currentSubscription = string.Join(StringTable.GetString94(), Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.SubscribedTopics);
                                string priorSubscription = VelraVan.Code.Utilities.GetSettings(StringTable.GetString192(), string.Empty);

                                if ((currentSubscription.ToLower().Trim() != priorSubscription.ToLower().Trim()))
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString192(), currentSubscription);
                                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, StringTable.GetString193(),
                                        null,
                                        null,
                                        Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.SubscribedTopics.Count().ToString(),
                                        currentSubscription,
                                        priorSubscription,
                                        sbUnsubscription.ToString());
                                }
                            }
                        }
                        else
                        {
                            LogEnabledNotificationEvents();
                        }

                        if (!bEnforce)
                        {
                            isInitialized = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString194()), null, null, null, true, false, null, null);
            }
            finally
            {
                if (bOneTimeEnter)
                {
                    isDataLoaded = false;
                }
            }
        }

        private static void HandleNotificationAction(object sender, Plugin.FirebasePushNotification.FirebasePushNotificationResponseEventArgs e)
        {
            try
            {
                string identifier = string.Empty;
                if (!string.IsNullOrEmpty(e.Identifier))
                {
                    identifier = e.Identifier;
                }
                string eventName = StringTable.GetString195();
                FirebaseResponse response = Utilities.GetFirebaseNotification(eventName, e);
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, StringTable.GetString196(), null, eventName + StringTable.GetString110() + response.Timestamp + StringTable.GetString110() + response.From, response.Title, response.Data, identifier);
                Utilities.LogEvent(eventName, response.Dic);
                if (identifier == StringTable.GetString197())
                {
                    DependencyService.Get<IFaces>().NavigateAppOrWeb(Defaults.AppLinkMarket, Defaults.AppLinkMarketWeb, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString198()), null, null, null, true, false, null, null);
            }
        }

        private static void HandleNotificationOpened(object sender, Plugin.FirebasePushNotification.FirebasePushNotificationResponseEventArgs e)
        {
            try
            {
                string eventName = StringTable.GetString199();
                FirebaseResponse response = Utilities.GetFirebaseNotification(eventName, e);
                string notificationKey = eventName + StringTable.GetString166() + response.Timestamp + StringTable.GetString110() + response.From;
                string[] ignoredKeys = Defaults.IgnoredNotificationKeys.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (!Defaults.IgnoredNotificationList.Contains(notificationKey + StringTable.GetString167()) && !ignoredKeys.Any(p => response.Data.Contains(p)))
                {
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, StringTable.GetString200(), null, notificationKey, response.Title, response.Data);
                    Utilities.LogEvent(eventName, response.Dic);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString201()), null, null, null, true, false, null, null);
            }
        }

        private static void HandleNotificationReceived(object sender, Plugin.FirebasePushNotification.FirebasePushNotificationDataEventArgs e)
        {
            try
            {
                string eventName = StringTable.GetString202();
                FirebaseResponse response = Utilities.GetFirebaseNotification(eventName, e);
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, StringTable.GetString203(), null, eventName + StringTable.GetString166() + response.Timestamp + StringTable.GetString110() + response.From, response.Title, response.Data);
                Utilities.LogEvent(eventName, response.Dic);
                if (Defaults.ShowNotificationToast)
                {
                    VelraVan.Code.Utilities.ShowToast(response.Body, EnmToastLength.Long, false, null, EnmActionIntent.None);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString204()), null, null, null, true, false, null, null);
            }
        }

        private static void HandleTokenRefreshed(object sender, Plugin.FirebasePushNotification.FirebasePushNotificationTokenEventArgs e)
        {
            try
            {
                string eventName = StringTable.GetString205();
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Firebase, StringTable.GetString206(), null, eventName, null, StringTable.GetString207() + e.Token);
                ConcurrentDictionary<string, string> properties = new ConcurrentDictionary<string, string>();
                properties.TryAdd(StringTable.GetString208(), VelraVan.Code.AppInfo.AppVersionCode);
                properties.TryAdd(StringTable.GetString209(), VelraVan.Code.AppInfo.IdFier);
                properties.TryAdd(StringTable.GetString210(), VelraVan.Code.TimeInfo.TimeZoneDisplayName);
                properties.TryAdd(StringTable.GetString211(), VelraVan.Code.Utilities.GetUserAgent());
                properties.TryAdd(StringTable.GetString212(), cachedDevInfo.Cnt);
                Utilities.LogEvent(eventName, properties);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString213()), null, null, null, true, false, null, null);
            }
        }

        private void InitializeLibraries()
        {
            try
            {
                lastActionsTime = DateTime.UtcNow.AddMinutes(-Defaults.ActivityIntervalMinutes);
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(Defaults.SyncfusionLicenseKey);
                Device.SetFlags(new string[] { StringTable.GetString214() });
            }
            catch { }
            PreloadCalendars();
        }

        private void PreloadCalendars()
        {
            try
            {
                if (Environment.CurrentDirectory == StringTable.GetString215())
                {
                    new System.Globalization.ChineseLunisolarCalendar();
                    new System.Globalization.HebrewCalendar();
                    new System.Globalization.HijriCalendar();
                    new System.Globalization.JapaneseCalendar();
                    new System.Globalization.JapaneseLunisolarCalendar();
                    new System.Globalization.JulianCalendar();
                    new System.Globalization.KoreanCalendar();
                    new System.Globalization.KoreanLunisolarCalendar();
                    new System.Globalization.PersianCalendar();
                    new System.Globalization.TaiwanCalendar();
                    new System.Globalization.TaiwanLunisolarCalendar();
                    new System.Globalization.ThaiBuddhistCalendar();
                    new System.Globalization.UmAlQuraCalendar();
                    new System.Globalization.JulianCalendar();
                    new System.Globalization.GregorianCalendar();
                    new System.Globalization.GregorianCalendar();
                    new System.Globalization.HebrewCalendar();
                    new System.Globalization.JapaneseCalendar();
                    new System.Globalization.TaiwanCalendar();
                }
            }
            catch { }
        }

        public static void OnStartActivityActions()
        {
            try
            {
                if (lastActionsTime.AddMinutes(Defaults.ActivityIntervalMinutes) < DateTime.UtcNow)
                {
                    lastActionsTime = DateTime.UtcNow;
                    Task.Run(() => ResetAppState());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString216()), null, null, null, true, false, null, null);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            try
            {
                VelraVan.Code.Constants.IsInBackground = false;
                TranslateResourceManager.LoadLocalization(false, true, null);
                string lastStart = VelraVan.Code.Utilities.GetSettings(StringTable.GetString217(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                VelraVan.Code.Utilities.SetSettings(StringTable.GetString217(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Start, VelraVan.Code.Constants.SessionName, Defaults.ActionSubType.LastTime, lastStart, VelraVan.Code.Utilities.GetStampDurationFromPast(lastStart), VelraVan.Code.Constants.ResumeCount.ToString(), VelraVan.Code.Constants.SleepCount.ToString());
                MessagingCenter.Send<object, string>(Application.Current, StringTable.GetString218(), StringTable.GetString219());
                if (lastActionsTime.AddMinutes(Defaults.ActivityIntervalMinutes) < DateTime.UtcNow)
                {
                    lastActionsTime = DateTime.UtcNow;
                    Task.Run(() => ResetAppStateCore());
                }
                ConcurrentDictionary<string, string> properties = new ConcurrentDictionary<string, string>();
                properties.TryAdd(StringTable.GetString208(), VelraVan.Code.AppInfo.AppVersionCode);
                properties.TryAdd(StringTable.GetString209(), VelraVan.Code.AppInfo.IdFier);
                properties.TryAdd(StringTable.GetString210(), VelraVan.Code.TimeInfo.TimeZoneDisplayName);
                properties.TryAdd(StringTable.GetString211(), VelraVan.Code.Utilities.GetUserAgent());
                properties.TryAdd(StringTable.GetString212(), cachedDevInfo.Cnt);
                Utilities.LogEvent(StringTable.GetString220(), properties);
                OnStartNotifyServer();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString221()), null, null, null, true, false, null, null);
            }
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            try
            {
                VelraVan.Code.Constants.IsInBackground = true;
                VelraVan.Code.Utilities.SetSettings(StringTable.GetString222(), VelraVan.Code.Utilities.GetStampDurationFromStart());
                lastCheckTime = DateTime.UtcNow;
                VelraVan.Code.Utilities.GetSettings(StringTable.GetString217(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Sleep, VelraVan.Code.Constants.SessionName, Defaults.ActionSubType.WakeTime, lastSyncTime.ToString(Defaults.DateTimeFormat), VelraVan.Code.Utilities.GetStampDurationFromPast(lastSyncTime), VelraVan.Code.Constants.ResumeCount.ToString(), VelraVan.Code.Constants.SleepCount.ToString());
                MessagingCenter.Send<object, string>(Application.Current, StringTable.GetString223(), StringTable.GetString219());
                RunBackgroundTasks();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString224()), null, null, null, true, false, null, null);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                VelraVan.Code.Constants.IsInBackground = false;
                lastSyncTime = DateTime.UtcNow;
                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Resume, VelraVan.Code.Constants.SessionName, Defaults.ActionSubType.SleepTime, lastCheckTime.ToString(Defaults.DateTimeFormat), VelraVan.Code.Utilities.GetStampDurationFromPast(lastCheckTime), VelraVan.Code.Constants.ResumeCount.ToString(), VelraVan.Code.Constants.SleepCount.ToString());
                MessagingCenter.Send<object, string>(Application.Current, StringTable.GetString218(), StringTable.GetString219());
                int intervalHours = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.GetString225(), StringTable.GetString226()));
                string lastTimeKey = StringTable.GetString227();
                DateTime lastTime = DateTime.UtcNow;
                lastTime = lastTime.AddHours(-intervalHours);
                lastTime = VelraVan.Code.Utilities.ParseToDateTime(VelraVan.Code.Utilities.GetSettings(lastTimeKey, lastTime.ToString(Defaults.DateTimeFormat)));
                if (lastTime.AddHours(intervalHours) < DateTime.UtcNow)
                {
                    isBusy = false;
                }
                RunBackgroundTasks();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString228()), null, null, null, true, false, null, null);
            }
        }

        private void SetMainPage()
        {
            try
            {
                Utilities.LogLevelScreen(Defaults.EnmLevels.MainPage, Defaults.Screen.App);
                string firstRun = VelraVan.Code.Utilities.GetSettings(StringTable.GetString229(), StringTable.GetString230());
                if (firstRun == StringTable.GetString230())
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString229(), StringTable.GetString226());
                    MainPage = new UI.Intro();
                }
                else
                {
                    MainPage = new UI.Quran();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString231()), null, null, null, true, false, null, null);
            }
        }

        internal static void MigrateSettings()
        {
            try
            {
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString232(), StringTable.GetString233())))
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString232(), StringTable.GetString233());
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString232(), Defaults.ActionSubType.Reset, StringTable.GetString234(), null, null, null);
                }

                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString235(), StringTable.GetString233())))
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString235(), StringTable.GetString233());
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString235(), Defaults.ActionSubType.Reset, StringTable.GetString234(), null, null, null);
                }
                if (!Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString236(), StringTable.GetString237())))
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString236(), StringTable.GetString237());
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString236(), Defaults.ActionSubType.Reset, StringTable.GetString238(), null, null, null);
                }
                if (VelraVan.Code.Utilities.GetSettings(StringTable.GetString239(), Defaults.EnmHadithMode.List.ToString()) != Defaults.EnmHadithMode.List.ToString())
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString239(), Defaults.EnmHadithMode.List.ToString());
                }

                int iFix = Data.DalUser.GetDbUser.DeleteRecentReadCategoryNull();
                if (iFix > 0)
                {
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString240(), Defaults.ActionSubType.Reset, iFix.ToString(), null, null, null);
                }
            }
            catch { }

            try
            {
                if (VelraVan.Code.Utilities.GetSettings(StringTable.GetString241(), Defaults.ChoiceTitleKey.ScrollContinuous) == Defaults.ChoiceTitleKey.ScrollJump)
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString241(), Defaults.ChoiceTitleKey.ScrollContinuous);
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString242(), StringTable.GetString243());
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString241(), Defaults.ActionSubType.Reset, StringTable.GetString244(), null, null, null);
                }
            }
            catch { }

            try
            {
                string scheme = VelraVan.Code.Utilities.GetSettings(StringTable.GetString245(), Defaults.ChoiceTitleKey.TextUthmani);
                if (scheme != Defaults.ChoiceTitleKey.TextUthmani && scheme != Defaults.ChoiceTitleKey.TextSimple && scheme != Defaults.ChoiceTitleKey.TextOther)
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString245(), Defaults.ChoiceTitleKey.TextUthmani);
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString246(), Defaults.ChoiceTitleKey.FontHafs);
                    Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Defaults, StringTable.GetString245(), Defaults.ActionSubType.Reset, StringTable.GetString247(), null, null, null);
                }
            }
            catch { }

            try
            {
                if (!string.IsNullOrEmpty(VelraVan.Code.AppInfo.Pkg) && (VelraVan.Code.AppInfo.Pkg == StringTable.GetString248() || VelraVan.Code.AppInfo.Pkg == StringTable.GetString249()))
                {
                    if (VelraVan.Code.Utilities.GetSettings(StringTable.GetString250(), string.Empty) == string.Empty)
                    {
                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString250(), StringTable.GetString233());
                    }
                }
            }
            catch { }
        }
    }
}
