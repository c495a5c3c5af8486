using System.Threading;
using static VelraVan.Code.Enums;

namespace VelraVan.Code
{
    // App-wide values: settings keys, message names, remote-settings values (overwritten by App.LoadSettings) and session state.
    public static class Constants
    {
        // The app's own server: its base address is a setting (never a literal address in code).
        public const string ApiBaseUrlSettingKey = "ApiBaseUrl";

        public static string GetApiBaseUrl()
        {
            string url = Utilities.GetSettings(ApiBaseUrlSettingKey, string.Empty);
            return string.IsNullOrEmpty(url) || url.EndsWith("/") ? url : url + "/";
        }

        public static string PrimaryStatusUrl()
        {
            return GetApiBaseUrl() + "status";
        }

        public static string SecondaryStatusUrl()
        {
            return GetApiBaseUrl() + "api/status";
        }

        public static string LiveUrlPeace;
        public static string AzkaarAudioSync;
        public static string HelpPermissionLink;
        public static bool HelpPermissionLinkUseOnline;
        public static int WaitAfterOpenAsyncMilliseconds = 1000;

        // remote-settings values read by App.LoadSettings
        public static string H, L, l, M, m, n, N, O, o, P;
        public static bool f;
        private static string valueA, valuea, valueB, valueb, valueC, valuec;
        public static string A() { return valueA; }
        public static void A(string value) { valueA = value; }
        public static string a() { return valuea; }
        public static void a(string value) { valuea = value; }
        public static string B() { return valueB; }
        public static void B(string value) { valueB = value; }
        public static string b() { return valueb; }
        public static void b(string value) { valueb = value; }
        public static string C() { return valueC; }
        public static void C(string value) { valueC = value; }
        public static string c() { return valuec; }
        public static void c(string value) { valuec = value; }

        // session state
        public static Themer AppThemer = Themer.NotInitialized;
        public static string AppType = "Android";
        public static string OsType;
        public static string AppSetupId;
        public static string SessionName = "Session";
        public static int ResumeCount;
        public static int SleepCount;
        public static bool FirstEverRun;
        public static bool IsInBackground;
        public static bool IsInPermissionsFlow;
        public static bool NotificationPermissionGranted;
        public static bool NotificationsEnabled = true;
        public static bool SuppressAutoResume;
        public static bool DefaultIsSleep;
        public static bool isAndroidTV;
        public static readonly SemaphoreSlim SemaphorePopup = new SemaphoreSlim(1, 1);

        // notifications (set by the Android head)
        public static int NotificationId = 1001;
        public static string ChannelName;
        public static string ChannelDescription;
        public static string ChannelName2;
        public static string ChannelDescription2;
        public static int resourceId_icon;
        public static int resourceId_cancel;
        public static int resourceId_pause;
        public static int resourceId_play;
        public static int resourceId_snackbar_text;
        public static int resourceId_help_set_permission;

        // MessagingCenter message names
        public const string AudioServiceBindOnServiceConnected = "AudioServiceBindOnServiceConnected";
        public const string AudioServiceBindConnectionOnServiceConnectedTimerBody = "AudioServiceBindConnectionOnServiceConnectedTimerBody";
        public const string showPleaseWaitMessage = "showPleaseWaitMessage";
        public const string hidePleaseWaitMessage = "hidePleaseWaitMessage";

        // analytics labels
        public const string ActionSource = "Bookmarker";
        public const string DefaultLabel = "Default";
        public const string ScrollCategory = "Scroll";
        public const string SPACE = " ";
        public const string TrueAsString = "True";
        public const string Next = "Next";
        public const string IdonsiaCompilationLink = "IndonesianCompilation";

        // settings keys
        public const string Setting_Language = "Language";
        public const string Setting_ReadingMode = "ReadingMode";
        public const string Setting_Has_Alert_Reading_Mode_Been_Confirmed = "HasAlertReadingModeBeenConfirmed";
        // the surah picked on the Search page's surah-ayah row (SearchPopup saves it under ResStg.strSurahFilterId)
        public const string SETTINGS_KEY_CACHED_SEARCH_SURAH_AYAT_SURAH_ID = "SearchSurahNumber";
        // the juz picked on the juz-surah-ayah row (ResStg.strJuzFilterId), and the flag its surah pick clears
        public const string SETTINGS_KEY_CACHED_SEARCH_JUZ_SURAH_RUKU_JUZ_ID = "SearchJuz";
        public const string SETTINGS_KEY_IS_JUZ_SURAH_RUKU_RUKU_PICKER_RESUMED = "IsJuzSurahRukuRukuPickerResumed";
        public const string SETTINGS_KEY_IS_RUKU_PICKER_RESUMED = "IsRukuPickerResumed";
        public const string SETTINGS_KEY_IS_SURAH_PICKER_RESUMED = "IsSurahPickerResumed";
        public const string appCurrentCity = "CurrentCity";
        public const string appCurrentCountry = "CurrentCountry";
        public const string appCurrentLatitude = "CurrentLatitude";
        public const string appCurrentLongitude = "CurrentLongitude";
        public const string appDefault = "0";

        // resource keys (AppResources) and their fallbacks
        public const string appLanguageUsing = "";
        public const string sLanguageDefault = "";
        public const string appCityHeaderText = "CityHeader";
        public const string appCountryHeaderText = "CountryHeader";
        public const string appGPSNotAvailable = "GpsNotAvailable";
        public const string appLocationDisabled = "LocationDisabled";
        public const string appPermissionRejectGPS = "PermissionRejectGps";
        public const string sKeyNoticeWindow = "NoticeWindow";
        public const string appLiveLatitude = "Lat: ";
        public const string appLiveLongitude = "Lon: ";

        public static string appNetworkStatus()
        {
            return Utilities.GetLiveState();
        }

        public static class LanguageConstants
        {
            public const string sKeyChannelVideoDeleteMessage = "ChannelDeleteMessage";
            public const string sKeyInfoWindow = "InfoWindow";
            public const string sLanguageEnglishUnitedStates = "en-US";
        }
    }
}
