using System.Collections.Concurrent;
using System.Threading.Tasks;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.Code
{
    public interface IFaces
    {
        (string DbPath, bool) GetDBFilePath(string dbName, ActionType actionType, bool preferInternal = true);

        string GetPersonalFolderPath();

        bool ResetDB(bool doBackup);

        bool ResetDB(string sourceLocalPath, string hash);

        bool ResetDBTranslation(bool doBackup);

        bool ResetDBUser(bool doBackup);

        bool ResetDBMore(bool doBackup);

        bool ResetDBHadith(bool doBackup);

        bool ResetDBHadith(string sourceLocalPath, string hash);

        bool ResetDBHadithLanguage(DbName dbName, bool doBackup, bool preferInternal, ActionType actionType);

        bool ResetDBTranslation(string sourceLocalPath, string hash);

        void RemoveDBUserBak();

        Task<bool> NavigateAppOrWeb(string linkShort, string linkFull, bool enableWaitAfterOpenAsync);

        Task<Results> CheckDBUpgradeUser(string setVerUser, string verUser);

        void ShowNotification(bool channelPrayer, string title, string msg = null, string playPauseText = null, string hideText = null, Screen screen = Screen.Audio, IntentActions intentActions = IntentActions.IntentActionQuranNotification);

        void CancelNotification();

        void RegisterAudioListener();

        string Export(string dbName, bool useDownloadFolder);

        string Import(string dbName, bool useDownloadFolder);

        void SetStatusBarColor(string hexColor);

        void SetNavigationBarColor(string hexColor);

        void SetNavigationBarColor();

        (double distance, double relativeBearing, double absoluteBearing) GetQiblaDirection(double lat, double lon, float head);

        string GetAssetFilePathLocal(string fileName, bool forceLoadFromAssets);

        void ClearWebView();

        ConcurrentDictionary<string, string> LoadLocalization(string lang, bool forceLoadFromAssets);

        void StartAlarmPrayer();

        void PlayAudioWrapper(bool bindService, bool preferExternal, string fileName, string filePath, ActionType actionType, string filePathWeb = null, double? volumeLevelIn = null);

        void PauseAudioWrapper(bool bindService);

        (int, int) GetStreamVolume();

        void SetScheduleExactAlarms();

        bool CanScheduleExactAlarms();

        string ExtractAssets(bool preferExternal, string fileName, string filePath, ActionType actionType);

        PrayerTimingsInfo ReadPrayerWidgetFromFile();

        void SetCrashlyticsCustomKey(string key, string value);

        void SetCrashlyticsUser(string id);

        void TriggerRebirth();

        int GetWidgetCounts();

        void FullScreen(bool set);

        bool IsSilentMode();
    }
}
