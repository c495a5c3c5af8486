/*
 * Runs the application's startup work. It reads persisted settings into app-wide fields, records
 * first-run and version-change actions, resets the databases, wires MessagingCenter handlers and
 * schedules delayed timers and background tasks. InitializeApp drives the sequence and calls most
 * of the other methods in a fixed order. Settings are read and written through
 * VelraVan.Code.Utilities.GetSettings and SetSettings, using keys taken from the string table.
 * Shared flags are kept in static fields on VelraVan.Code.Constants. Most methods catch their own
 * exceptions and log them through WriteLog instead of rethrowing, so a failure inside one method
 * ends only that method's remaining statements.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Plugin.FirebasePushNotification;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Action = NorraTro.Peace.Models.Action;
using static NorraTro.Peace.Code.Defaults;
using Xamarin.Forms;

namespace NorraTro.Peace;

public partial class App : Xamarin.Forms.Application
{
  /// <summary>
  /// Loads display and playback preferences into App fields. Every setting is read with a default,
  /// so an absent key still gives a value. A value that Convert cannot parse throws, which jumps to
  /// the catch and skips every setting after it.
  /// </summary>
  private void LoadDisplaySettings()
  {
    try
    {
      // Each of the three language upgrades runs as its own statement before the || test, so no
      // language is skipped by short-circuiting. Localization is reloaded once only if at least
      // one of them reports a change.
      bool bt = global::Data.DbMaintenance.UpgradeResourceLanguage(false, Localization.StringTable.GetString251(), SetVerResourceEn, Languages.En);
      bool bu = global::Data.DbMaintenance.UpgradeResourceLanguage(false, Localization.StringTable.GetString252(), SetVerResourceAr, Languages.Ar);
      bool w = global::Data.DbMaintenance.UpgradeResourceLanguage(false, Localization.StringTable.GetString253(), SetVerResourceFr, Languages.Fr);
      if (bt || bu || w)
        TranslateResourceManager.LoadLocalization(false, true, null);

      // The setting is written before it is read back, so MaoIndexWordClicked takes the value just
      // written here rather than any earlier stored value.
      VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString254(), Localization.StringTable.GetString233());
      MaoIndexWordClicked = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString254(), Localization.StringTable.GetString233()));

      ShowBookmarkedIconInAyatNumber = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString255(), Localization.StringTable.GetString233()));

      ThemeRgb = NorraTro.Peace.Code.Utilities.GetThemeRgbTuple(true);

      UseJustifiedAyatText = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString256(), Localization.StringTable.GetString237()));

      RomanisationLanguage = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString257(), Languages.Ot);

      ShowBookmarkedByInAyatBottomSheet = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString258(), Localization.StringTable.GetString237()));

      ShowFamilyMembersInTagList = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString259(), Localization.StringTable.GetString237()));

      SkipPlayingHayaatIndication = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString260(), Localization.StringTable.GetString233()));

      SkipPlayingBasmallah = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString261(), Localization.StringTable.GetString233()));

      AyatNumberNoOrder = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString262(), Localization.StringTable.GetString237()));

      // The default is the field's current value as text, so an unsaved setting leaves the
      // in-memory mode unchanged; PopupYesSelection and LoadForwardMessages below follow the same
      // pattern.
      PlayVerseAutoNextVerseMode = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString263(), PlayVerseAutoNextVerseMode.ToString()));

      PopupYesSelection = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString264(), PopupYesSelection.ToString()));

      LoadForwardMessages = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString265(), LoadForwardMessages.ToString()));
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString266()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// When the stored flag is true, the theme state is marked NotInitialized before ApplyTheme runs
  /// on the tabbed page, so the theme is applied from scratch.
  /// </summary>
  private void ResetThemeIfNeeded()
  {
    try
    {
      if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString267(), Localization.StringTable.GetString233())))
      {
        VelraVan.Code.Constants.AppThemer = Enums.Themer.NotInitialized;
        NorraTro.Peace.Code.Utilities.ApplyTheme(UI.Quran.tabbedPage);
      }
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString268()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// The startup driver. Its order matters: messages are subscribed and settings loaded before
  /// databases are reset and timers started. Version and first-run bookkeeping happens before the
  /// sync timers start. Any exception outside the inner try abandons every later step and is only
  /// logged.
  /// </summary>
  private void InitializeApp()
  {
    try
    {
      // OsType comes from the statically imported Defaults class.
      VelraVan.Code.Constants.OsType = LimitedOs;

      VelraVan.Code.Utilities.StartTimeUtc = DateTime.UtcNow;
      VelraVan.Code.Utilities.GetStartId();

      // The null-forgiving operator only silences the compiler; if no IFaces implementation is
      // registered, the call throws and the outer catch skips the rest of startup.
      DependencyService.Get<IFaces>()!.SetCrashlyticsUser(AppInfo.IdFier ?? string.Empty);
      NorraTro.Peace.Code.Utilities.SetCrashlyticsKeys(AppInfo.IdFier ?? string.Empty, Localization.StringTable.GetString269());
      NorraTro.Peace.Code.Utilities.SetCrashlyticsKeys(VelraVan.Code.Constants.AppSetupId ?? string.Empty, Localization.StringTable.GetString270());

      NorraTro.Peace.Code.Utilities.LogLevelScreen(EnmLevels.StartUpPre, Screen.App);

      ResetThemeIfNeeded();

      // Failures in this block are swallowed silently, so a bad launch-time or import flag does
      // not stop initialization.
      try
      {
        // The previous launch time is read before it is overwritten with the current UTC time, so
        // lastLaunchTime keeps the earlier value.
        lastLaunchTime = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString171(), string.Empty);
        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString171(), DateTime.UtcNow.ToString());
        LoadAsImport = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString271(), Localization.StringTable.GetString233()));
        LoadAsImportBrowsing = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString272(), Localization.StringTable.GetString233()));
      }
      catch { }

      SubscribeMessages();

      ConfigureNetwork();

      ConfigurePlatform();

      MigrateSettings();

      LoadDisplaySettings();

      ResetDatabases();

      StartLoaderTimers();

      ProhibitedFilesPreReset = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString273(), Localization.StringTable.GetString237()));

      // An empty stamp means this is the first run. The current UTC time is formatted and recorded
      // as an Initialized action, then saved and FirstEverRun is set. On later runs vw holds the
      // saved stamp, which the upgrade action below reuses.
      string vw = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString274(), string.Empty);
      if (string.IsNullOrEmpty(vw))
      {
        vw = DateTime.UtcNow.ToString(Format_DateTimeFormat);

        Actions.SAction(Screen.App, ActionType.Initialized, vw, null, AppInfo.AppVersionName, AppInfo.AppVersionCode, null, null, null, null, null, null, null);

        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString274(), vw);

        VelraVan.Code.Constants.FirstEverRun = true;
      }

      // A launch counter. It is parsed, incremented and written back on each startup; a
      // non-numeric stored value throws and aborts the rest of InitializeApp.
      int vx = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString275(), Localization.StringTable.GetString230()));
      vx += 1;
      VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString275(), vx.ToString());

      // An identifier is generated once and persisted, so later runs reuse the same GUID.
      string vy = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString175(), string.Empty);
      if (string.IsNullOrEmpty(vy))
      {
        vy = Guid.NewGuid().ToString();
        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString175(), vy);
      }

      string vz = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString276(), Localization.StringTable.GetString18());
      // The comparison ignores case. When the stored version name differs from the running one, an
      // Upgrade action records the old version, the new version and the first-run stamp, and then
      // the stored version is updated.
      if (vz.ToLower() != AppInfo.AppVersionName.ToLower())
      {
        Actions.SAction(Screen.App, ActionType.Upgrade, vz, ActionSubType.AppUpdate, AppInfo.AppVersionName, vw, null, null, null, null, null, null, null);

        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString276(), AppInfo.AppVersionName);
      }

      TrackVersion();

      StartSyncTimers();

      if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString277(), Localization.StringTable.GetString233())))
        DependencyService.Get<IFacesCommon>()!.KeepScreenOn(true);

      NorraTro.Peace.Code.Utilities.LoadPermissionTexts();
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString278()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// Each subscription is removed before it is added again, so calling this method again leaves one
  /// handler per message instead of stacking duplicates.
  /// </summary>
  private void SubscribeMessages()
  {
    try
    {
      MessagingCenter.Unsubscribe<object, Action>(this, Localization.StringTable.GetString126());
      MessagingCenter.Subscribe<object, Action>(this, Localization.StringTable.GetString126(), ActivityTasks.HandleAction);

      MessagingCenter.Unsubscribe<object, Loog>(this, Localization.StringTable.GetString87());
      MessagingCenter.Subscribe<object, Loog>(this, Localization.StringTable.GetString87(), ActivityTasks.HandleLoog);

      MessagingCenter.Unsubscribe<object>(this, Localization.StringTable.GetString279());
      MessagingCenter.Subscribe<object>(this, Localization.StringTable.GetString279(), OnTimerElapsed);

      MessagingCenter.Unsubscribe<object>(this, Localization.StringTable.GetString280());
      MessagingCenter.Subscribe<object>(this, Localization.StringTable.GetString280(), ActivityTasks.HandleEvent);

    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString281()), Localization.StringTable.GetString219(), (string)null, (string)null);
    }
  }

  /// <summary>
  /// Only the Action and Loog subscriptions are removed here. The timer and event subscriptions
  /// made in SubscribeMessages remain.
  /// </summary>
  private void UnsubscribeMessages()
  {
    try
    {
      MessagingCenter.Unsubscribe<object, Action>(this, Localization.StringTable.GetString126());
      MessagingCenter.Unsubscribe<object, Loog>(this, Localization.StringTable.GetString87());
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString282()), Localization.StringTable.GetString219(), (string)null, (string)null);
    }
  }

  /// <summary>
  /// Removing a handler that was never attached is a no-op for C# events, so this can run whether
  /// or not the handlers were registered.
  /// </summary>
  private static void UnregisterPushHandlers()
  {
    try
    {
      CrossFirebasePushNotification.Current.OnTokenRefresh -= HandleTokenRefreshed;
      CrossFirebasePushNotification.Current.OnNotificationReceived -= HandleNotificationReceived;
      CrossFirebasePushNotification.Current.OnNotificationOpened -= HandleNotificationOpened;
      CrossFirebasePushNotification.Current.OnNotificationAction -= HandleNotificationAction;
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString283()), Localization.StringTable.GetString219(), (string)null, (string)null);
    }
  }

  private void TrackVersion()
  {
    try
    {
      Xamarin.Essentials.VersionTracking.Track();
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString284()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// DnsRefreshTimeout is set in milliseconds. The connection limit is scaled by Pi from Defaults,
  /// so calling this method again multiplies the limit again. Any exception is ignored.
  /// </summary>
  private static void ConfigureNetwork()
  {
    try
    {
      ServicePointManager.DnsRefreshTimeout = 1000;
      ServicePointManager.DefaultConnectionLimit *= Pi;
    }
    catch
    {
    }
  }

  private void ConfigurePlatform()
  {

  }

  /// <summary>
  /// All six databases share one try, so an exception while resetting one skips those listed after
  /// it.
  /// </summary>
  private void ResetDatabases()
  {
    try
    {
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_User_db);
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_More_db);
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_db);
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_Translation_db);
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_Hadith_db);
      global::Data.DbMaintenance.ResetDatabase(DbName.NorraTro_Peace_Hadith_ext_db);
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString285()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// RunLoaderStep starts at once on the thread pool. The two Device timers first fire after 25 and
  /// 35 seconds; each timer repeats only while its callback returns true.
  /// </summary>
  private void StartLoaderTimers()
  {
    try
    {
      _ = Task.Run(RunLoaderStep);
      Device.StartTimer(new TimeSpan(0, 0, 25), TryStartPrimaryTask);
      Device.StartTimer(new TimeSpan(0, 0, 35), TryStartSecondaryTask);
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString286()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// Settings are first read with defaults from Defaults. settingKey and settingName are then
  /// replaced by values from SyncAndGetDbSettings, while settingValue keeps the value read from
  /// settings.
  /// </summary>
  private void StartSyncTimers()
  {
    try
    {
      SyncClosure vd = new()
      {
        owner = this,

        settingKey = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString287(), SendInformationKey),

        settingValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString288(), SendInformationTimeSpanHHMM),

        settingName = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString289(), SendInformationTimeSpanHHMMSS)
      };

      (string vc, _, _, string ve) = global::Data.DbMaintenance.SyncAndGetDbSettings(false);
      vd.settingKey = vc;
      vd.settingName = ve;

      // Staggered delays of 5, 10 and 20 seconds keep the sync, primary task and background step
      // from starting together.
      Device.StartTimer(new TimeSpan(0, 0, 5), vd.RunSyncAndStart);
      Device.StartTimer(new TimeSpan(0, 0, 10), ActivityTasks.StartPrimaryTask);
      Device.StartTimer(new TimeSpan(0, 0, 20), QueueBackgroundStep);
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString290()), (string)null, (string)null, (string)null);
    }
  }

  internal static void StartLogTasks()
  {
    try
    {
      CheckTasksLogs(true);

      _ = Task.Run(ActivityTasks.ResetAndRunN);
    }
    catch
    {
    }
  }

  /// <summary>
  /// With useTasks true, the four jobs are started on the thread pool without being awaited, and
  /// their exceptions do not reach this catch. With false, the matching synchronous calls run in
  /// turn on the caller's thread.
  /// </summary>
  public static void CheckTasksLogs(bool useTasks)
  {
    try
    {
      if (useTasks)
      {
        _ = Task.Run(ActivityTasks.RunActionsOne);
        _ = Task.Run(ActivityTasks.RunLoggerOne);
        _ = Task.Run(ActivityTasks.RunNotifierOne);
        _ = Task.Run(ActivityTasks.RunNotifierTwo);
      }
      else
      {
        Actions.StartActionSync(1);
        global::Data.LogSubmitter.StartSync(1);
        global::Data.Notifier.NotifyPending();
        global::Data.Notifier.NotifyScheduled();
      }
    }
    catch
    {
    }
  }

  /// <summary>
  /// Builds a text report by appending a label and the Id of the first row from each table. An
  /// empty result list makes the [0] index throw. The catch then appends a fixed marker after
  /// whatever text was already built, so the report shows how far it got.
  /// </summary>
  private string BuildTableIdsReport()
  {
    StringBuilder vw = new();

    try
    {
      #region "Other"
      _ = vw.Append(Localization.StringTable.GetString291() + NorraTro.Peace.Data.DalUser.GetDbUser.GetActions()[0].Id.ToString());

      _ = vw.Append(Localization.StringTable.GetString292() + NorraTro.Peace.Data.DalUser.GetDbUser.GetAudioQueueAll()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString293() + NorraTro.Peace.Data.DalUser.GetDbUser.GetAudioQueueRecords()[0].Id);

      _ = vw.Append(Localization.StringTable.GetString294() + NorraTro.Peace.Data.DalUser.GetDbUser.GetBookmarkRecords()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString295() + NorraTro.Peace.Data.DalUser.GetDbUser.GetCheckVersionRows()[0].Id);

      _ = vw.Append(Localization.StringTable.GetString296() + NorraTro.Peace.Data.DalUser.GetDbUser.GetLoogRows()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString297() + NorraTro.Peace.Data.DalUser.GetDbUser.GetRecentRows()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString298() + global::Data.MoreDatabase.GetInstance().GetReciters()[0].Id);

      _ = vw.Append(Localization.StringTable.GetString299() + NorraTro.Peace.Data.DalUser.GetDbUser.GetSyncerRows()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString300() + global::Data.MoreDatabase.GetInstance().GetReciterSizes()[0].Id);

      _ = vw.Append(Localization.StringTable.GetString301() + NorraTro.Peace.Data.DalUser.GetDbUser.GetTasbeehRows()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString302() + NorraTro.Peace.Data.DalUser.GetDbUser.GetTasbeehItems()[0].Id);

      _ = vw.Append(Localization.StringTable.GetString303() + NorraTro.Peace.Data.DalUser.GetDbUser.GetTasbeehSequence()[0].Id);
      _ = vw.Append(Localization.StringTable.GetString304() + global::Data.MainHadithDatabase.GetInstance().GetAllHadiths()[0].HadithId);

      _ = vw.Append(Localization.StringTable.GetString305() + global::Data.ExtraHadithDatabase.GetInstance().GetAllHadiths()[0].HadithId);
      _ = vw.Append(Localization.StringTable.GetString306() + global::Data.ExtraHadithDatabase.GetInstance().GetAllHadithsUnordered()[0].HadithId);

      _ = vw.Append(Localization.StringTable.GetString307() + global::Data.MoreDatabase.GetInstance().GetAzkaarsByMode(false)[0].AzkaarId);
      _ = vw.Append(Localization.StringTable.GetString308() + global::Data.MoreDatabase.GetInstance().GetAzkaarsByMode(true)[0].AzkaarId);

      _ = vw.Append(Localization.StringTable.GetString309() + global::Data.TranslationDatabase.GetInstance().GetAllTranslators()[0].TranslatorId);
      #endregion "Other"
    }
    catch
    {
      _ = vw.Append(Localization.StringTable.GetString310());
    }

    return vw.ToString();
  }

  /// <summary>
  /// Without recheck, a previously granted result is kept and nothing is queried. SDK numbers below
  /// 33 are counted as granted without asking the platform; from 33 on, the platform service is
  /// asked for the notification permission list.
  /// </summary>
  internal static void CheckNotificationPermission(bool recheck)
  {
    try
    {
      if (recheck || !VelraVan.Code.Constants.NotificationPermissionGranted)
      {
        VelraVan.Code.Constants.NotificationPermissionGranted = AppInfo.SdkNumber < 33
          || DependencyService.Get<IFacesCommon>()!.HasPermissions(Enums.GetEnmListNotification(), false, false);
      }
    }
    catch { }
  }

  /// <summary>
  /// token, os and guid are stored in the worker's recordKey, recordName and recordValue. The catch
  /// only covers scheduling the task; exceptions thrown inside SendRecord are not caught here.
  /// </summary>
  private void SendRecordInBackground(string token, string os, string guid)
  {
    NotificationOpenedWorker worker = new()
    {
      recordKey = token,
      recordName = os,
      recordValue = guid
    };

    try
    {
      _ = Task.Run(worker.SendRecord);
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString311()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// Eight timers are staggered from 5 to 60 seconds after this call so that the post-startup jobs
  /// do not start at the same moment.
  /// </summary>
  private void StartPostStartupTimers()
  {
    try
    {
      NorraTro.Peace.Code.Utilities.LogLevelScreen(EnmLevels.StartUpPost, Screen.App);

      Device.StartTimer(new TimeSpan(0, 0, 5), ActivityTasks.StartAlarmTask);
      Device.StartTimer(new TimeSpan(0, 0, 10), StartSyncBatch);
      Device.StartTimer(new TimeSpan(0, 0, 15), ActivityTasks.StartInitTasks);
      Device.StartTimer(new TimeSpan(0, 0, 20), StartBackgroundPair);
      Device.StartTimer(new TimeSpan(0, 0, 30), ActivityTasks.StartResumeTask);
      Device.StartTimer(new TimeSpan(0, 0, 40), ActivityTasks.StartCloseTask);
      Device.StartTimer(new TimeSpan(0, 0, 50), ActivityTasks.StartSyncTasks);
      Device.StartTimer(new TimeSpan(0, 0, 60), QueueUpdateStep);
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString312()), (string)null, (string)null, (string)null);
    }
  }

  /// <summary>
  /// Runs the maintenance task synchronously on the calling thread and logs any exception it
  /// throws.
  /// </summary>
  private void RunMaintenance()
  {
    try
    {
      global::Data.MaintenanceTask j = new();
      j.Run();
    }
    catch (Exception exc)
    {
      NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString313()), (string)null, (string)null, (string)null);
    }
  }
}
