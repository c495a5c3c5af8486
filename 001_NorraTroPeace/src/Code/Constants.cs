using System.Threading;

namespace NorraTro.Peace.Code
{
    // The app's constants. Members that VelraVan.Code.Constants already holds are forwarded to it (one value, two names).
    public static partial class Constants
    {
        // ---- held by VelraVan.Code.Constants ----
        public static VelraVan.Code.Enums.Themer AppThemer { get { return VelraVan.Code.Constants.AppThemer; } set { VelraVan.Code.Constants.AppThemer = value; } }
        public static string AppType { get { return VelraVan.Code.Constants.AppType; } }
        public static bool DefaultIsSleep { get { return VelraVan.Code.Constants.DefaultIsSleep; } }
        public static bool isAndroidTV { get { return VelraVan.Code.Constants.isAndroidTV; } }
        public static SemaphoreSlim SemaphorePopup { get { return VelraVan.Code.Constants.SemaphorePopup; } }
        public const string showPleaseWaitMessage = VelraVan.Code.Constants.showPleaseWaitMessage;
        public const string hidePleaseWaitMessage = VelraVan.Code.Constants.hidePleaseWaitMessage;
        public const string TrueAsString = VelraVan.Code.Constants.TrueAsString;
        public const string Next = VelraVan.Code.Constants.Next;
        public const string IdonsiaCompilationLink = VelraVan.Code.Constants.IdonsiaCompilationLink;
        public const string Setting_Language = VelraVan.Code.Constants.Setting_Language;
        public const string Setting_ReadingMode = VelraVan.Code.Constants.Setting_ReadingMode;
        public const string Setting_Has_Alert_Reading_Mode_Been_Confirmed = VelraVan.Code.Constants.Setting_Has_Alert_Reading_Mode_Been_Confirmed;
        public const string SETTINGS_KEY_CACHED_SEARCH_SURAH_AYAT_SURAH_ID = VelraVan.Code.Constants.SETTINGS_KEY_CACHED_SEARCH_SURAH_AYAT_SURAH_ID;
        public const string SETTINGS_KEY_IS_RUKU_PICKER_RESUMED = VelraVan.Code.Constants.SETTINGS_KEY_IS_RUKU_PICKER_RESUMED;
        public const string SETTINGS_KEY_CACHED_SEARCH_JUZ_SURAH_RUKU_JUZ_ID = VelraVan.Code.Constants.SETTINGS_KEY_CACHED_SEARCH_JUZ_SURAH_RUKU_JUZ_ID;
        public const string SETTINGS_KEY_IS_JUZ_SURAH_RUKU_RUKU_PICKER_RESUMED = VelraVan.Code.Constants.SETTINGS_KEY_IS_JUZ_SURAH_RUKU_RUKU_PICKER_RESUMED;
        public const string SETTINGS_KEY_IS_SURAH_PICKER_RESUMED = VelraVan.Code.Constants.SETTINGS_KEY_IS_SURAH_PICKER_RESUMED;
        public const string appCurrentCity = VelraVan.Code.Constants.appCurrentCity;
        public const string appCurrentCountry = VelraVan.Code.Constants.appCurrentCountry;
        public const string appCurrentLatitude = VelraVan.Code.Constants.appCurrentLatitude;
        public const string appCurrentLongitude = VelraVan.Code.Constants.appCurrentLongitude;
        public const string appDefault = VelraVan.Code.Constants.appDefault;
        public const string appLanguageUsing = VelraVan.Code.Constants.appLanguageUsing;
        public const string sLanguageDefault = VelraVan.Code.Constants.sLanguageDefault;
        public const string appCityHeaderText = VelraVan.Code.Constants.appCityHeaderText;
        public const string appCountryHeaderText = VelraVan.Code.Constants.appCountryHeaderText;
        public const string appGPSNotAvailable = VelraVan.Code.Constants.appGPSNotAvailable;
        public const string appLocationDisabled = VelraVan.Code.Constants.appLocationDisabled;
        public const string appPermissionRejectGPS = VelraVan.Code.Constants.appPermissionRejectGPS;
        public const string sKeyNoticeWindow = VelraVan.Code.Constants.sKeyNoticeWindow;
        public const string appLiveLatitude = VelraVan.Code.Constants.appLiveLatitude;
        public const string appLiveLongitude = VelraVan.Code.Constants.appLiveLongitude;

        public static string appNetworkStatus()
        {
            return VelraVan.Code.Constants.appNetworkStatus();
        }

        // ---- settings keys ----
        public const string SETTING_ISDISPLAYARABIC = "IsDisplayArabic";
        public const string SETTING_ISDISPLAYENGLISH = "IsDisplayEnglish";
        public const string SETTING_ISDISPLAYURDU = "IsDisplayUrdu";
        public const string SETTING_ISDISPLAYOTHERS = "IsDisplayOthers";
        public const string SETTING_ISDISPLAYARABIC_DEFAULT = "True";
        public const string SETTING_ISDISPLAYOTHERS_DEFAULT = "False";
        public const string SettingsKey_LastDBType = "LastDBType";
        public const string SettngsKeyKeepScreenOn = "KeepScreenOn";
        public const string SettngsKey_Switch_ChapterFilter = "SwitchChapterFilter";
        // the Hijri date adjustment the Hijri page's choices save (its OnItemTapped: StringTable.afr), the days
        public const string HIJRI_IN_GREGORIAN = "HijriDateAdjustment";
        public const string NO = "0";

        // ---- Hijri calendar: adjustment choices (the days, -2 to +2, in the page's order) and formatting ----
        public const string AUTO_CALC = "-2";
        public const string AUTO_CALC_RUL_E = "-1";
        public const string HIJRI_ADJUST = "2";
        public const string MANAUL = "1";
        public const string MONTH = "Month ";
        public const string CUSTOM = " ";
        public const string STR_TO = " - ";
        public const string CHAR_LEFT_RIGHT_TO_RIGHT = "\u200E";
        public const string CHAR_POP_DIRECTIONAL_FORMATTING = "\u202C";

        // ---- resource keys of theme colours ----
        public const string RK_THEME_COLOR_HEADER_TEXT = "ThemeColorHeaderText";
        public const string RK_THEME_COLOR_CURRENT_DAY_BG = "ThemeColorCurrentDayBg";

        // ---- hadith search: the text columns of table Hadiths and of table Chapters, and the query built from
        //      TABLE_..._SELECT_RECORD[_AR|_UR] + text + (_OR1 Arabic | _OR2 Urdu | _OR3 Urdu | _ORB other | _ORC Urdu | _ORD English) + text + ... + ORDERBY_ASC ----
        public const string DB_COLUMN_HADITH_TRANSLATION_EN = "HadithTextEn";
        public const string DB_COLUMN_HADITH_TRANSLATION_AR = "HadithTextAr";
        public const string DB_COLUMN_HADITH_TRANSLATION_UR = "HadithTextUr";
        public const string DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI = "HadithTextArClean";
        public const string DB_COLUMN_HADITH_TRANSLATION_TR = "HadithTextOt";
        public const string DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN = "ChapterTitleEn";
        public const string DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR = "ChapterTitleAr";
        public const string DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR = "ChapterTitleUr";
        public const string DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT = "ChapterTitleOt";
        public const string TABLE_HADITHS_SELECT_RECORD = "SELECT * FROM Hadiths WHERE HadithTextEn LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_AR = "SELECT * FROM Hadiths WHERE HadithTextArClean LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_UR = "SELECT * FROM Hadiths WHERE HadithTextUr LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_OR1 = "%' OR HadithTextArClean LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_OR2 = "%' OR HadithTextUr LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_OR3 = "%' OR HadithTextArClean LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_ORB = "%' OR HadithTextOt LIKE '%";
        public const string TABLE_HADITHS_SELECT_RECORD_ORD = "%' OR HadithTextEn LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD = "SELECT * FROM Hadiths WHERE ChapterTitleEn LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_AR = "SELECT * FROM Hadiths WHERE ChapterTitleAr LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_UR = "SELECT * FROM Hadiths WHERE ChapterTitleUr LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_OR1 = "%' OR ChapterTitleAr LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_OR2 = "%' OR ChapterTitleUr LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB = "%' OR ChapterTitleOt LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_ORC = "%' OR ChapterTitleUr LIKE '%";
        public const string TABLE_CHAPTERHADITHS_SELECT_RECORD_ORD = "%' OR ChapterTitleEn LIKE '%";
        public const string ORDERBY_ASC = "%' ORDER BY HadithId ASC";
    }
}
