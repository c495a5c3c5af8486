namespace NorraTro.Peace.Code
{
    // The app's named keys and values, grouped as the callers name them (Defaults.ChoiceCategory.Text, Defaults.Languages.En, ...).
    public static partial class Defaults
    {
        // Categories of the choice lists (Models.Choices.Category).
        public static class ChoiceCategory
        {
            public const string AutoPlay = "AutoPlay";
            public const string CalculationMethods = "CalculationMethods";
            public const string CalculationMethodsHighLatitude = "CalculationMethodsHighLatitude";
            public const string Fonts = "Fonts";
            public const string HijriDateAdjustment = "HijriDateAdjustment";
            public const string Juristic = "Juristic";
            public const string Language = "Language";
            public const string PrayerAzanVoice = "PrayerAzanVoice";
            public const string PrayerWidgetTheme = "PrayerWidgetTheme";
            public const string ReadingMode = "ReadingMode";
            public const string SearchTextType = "SearchTextType";
            public const string TabIconTitle = "TabIconTitle";
            public const string Text = "Text";
            public const string TimeFormat = "TimeFormat";
        }

        // Keys of the choices (the value kept in the settings for the chosen item).
        public static class ChoiceTitleKey
        {
            public const string ArIbnKathir = "ArIbnKathir";
            public const string ArJalalayn = "ArJalalayn";
            public const string ArMuyassar = "ArMuyassar";
            public const string Arabic = "Arabic";
            public const string AudioModeStatus = "AudioModeStatus";
            public const string AzkaarFromFavourite = "AzkaarFromFavourite";
            public const string AzkaarFromHadith = "AzkaarFromHadith";
            public const string AzkaarFromQuran = "AzkaarFromQuran";
            public const string FontAmiriQuran = "FontAmiriQuran";
            public const string FontAmiriQuranColor = "FontAmiriQuranColor";
            public const string FontDigitalKhatt = "FontDigitalKhatt";
            public const string FontHafs = "FontHafs";
            public const string FontHira = "FontHira";
            public const string FontKufi = "FontKufi";
            public const string FontNaskh = "FontNaskh";
            public const string FontNaskhB = "FontNaskhB";
            public const string FontNoor = "FontNoor";
            public const string FontSystem = "FontSystem";
            public const string IsReciterVoiceChangedKey = ConfigKeys.AudioVoice;   // the chosen reciter (read by GetAudioVoiceSetting)
            public const string ReadingContinuous = "ReadingContinuous";
            public const string ReadingLine = "ReadingLine";
            public const string ScrollContinuous = "ScrollContinuous";
            public const string ScrollJump = "ScrollJump";
            public const string TextOther = "TextOther";
            public const string TextSimple = "TextSimple";
            public const string TextUthmani = "TextUthmani";
            public const string UrUsmani = "UrUsmani";
            public const string VoiceAlafasy = "Alafasy";   // the default reciter key (callers strip a "voice" prefix)
        }

        // Language codes of the app and of the hadith databases.
        public static class Languages
        {
            public const string Ar = "ar";
            public const string Bd = "bd";
            public const string En = "en";
            public const string English = "en";
            public const string Fr = "fr";
            public const string Id = "id";
            public const string Ot = "ot";
            public const string Ru = "ru";
            public const string Tm = "tm";
            public const string Tr = "tr";
            public const string Ur = "ur";
        }

        // Resource keys and languages given to Utilities.GetResourceLng.
        public static class Language
        {
            public const string ActivatedRefreshes = "ActivatedRefreshes";
            public const string DectivatedRefreshes = "DectivatedRefreshes";
            public const string Bengali = "bd";
        }

        public static class Project
        {
            public const string Peace = "Peace";
        }

        public static class ResourceKey
        {
            public const string btnAzkaarLinks = "btnAzkaarLinks";
            public const string btnMore = "btnMore";
        }

        // Tab ids (their place in the main tabs, 1 to 9, kept in the settings by nameof) and the order keys of the tab order popup.
        public static class TabIds
        {
            public static int HomeTabBtnId = 1;
            public static int ChatBtnId = 2;
            public static int BtnAiId = 3;
            public static int BtnSggId = 4;
            public static int BtnKidzId = 5;
            public static int BtnAskHubId = 6;
            public static int CampxBtnId = 7;
            public static int FindTabBtnId = 8;
            public static int KnowTabBtnId = 9;
            public const int TAB_POS_QURAN = 0;
            public static int Surahs => HomeTabBtnId - 1;   // the Surah tab's place in the tab bar (0 based), after the tab order
            public const int HadithId = 1;
            public static int Audio => BtnSggId - 1;   // the Audio tab's place, after the tab order
            public const int aHI = 3;
            // each popup row's place: the saved place of its tab (the settings key SetConst saves it under)
            public static int SettingsTabChaptersOrder => HomeTabBtnId;
            public static int SettingsTabBaseOrder => ChatBtnId;
            public static int SettingsTabPagesOrder => BtnAiId;
            public static int SettingsTabReadersOrder => BtnSggId;
            public static int SettingsTabSearchOrder => BtnKidzId;
            public static int SettingsTabNavigateOrder => BtnAskHubId;
            public static int SettingsTabTafseerOrder => CampxBtnId;
            public static int SettingsTabFiqhOrder => FindTabBtnId;
            public static int SettingsTabMoreOrder => KnowTabBtnId;
        }

        // Bookmark folder names (English and Arabic) of the default folders.
        public static class EnmBookmarkFolders
        {
            public const string AyahBookmarks = "Ayah Bookmarks";
            public const string AyahBookmarksAr = "علامات الآيات";
            public const string Hadiths = "Hadiths";
            public const string HadithsAr = "الأحاديث";
            public const string Juz = "Juz";
            public const string JuzAr = "الأجزاء";
            public const string Surah = "Surah";
            public const string Surahs = "السور";
            // the folder of the hadith books and chapters bookmarked (FolderName aHf, FolderNameAr aHG): the hadiths' folder, 2
            public const string aHG = "الأحاديث";
            public const string aHf = "Hadiths";
        }

        // Prefix of FileImageSource.ToString().
        public static class EnmSource
        {
            public const string FileImage = "File: ";
        }

        // Settings keys.
        public static class Settings
        {
            public const string DayStatus = "DayStatus";
        }

        public static class SettingKey
        {
            // the night-mode switch saves under the key that ApplyTheme reads
            public const string AppNightMode = ConfigsKeys.DarkMode;
            // the script and font choices save under the keys AyatList and App read (StringTable.GetString245/246)
            public const string FontFamily = "QuranFont";
            public const string TextFamily = "TextScheme";
        }

        public static class SettingsKey
        {
            public const string ShowAmharicTutorial = "ShowAmharicTutorial";
        }

        public static class ConfigsKeys
        {
            public const string DarkMode = "DarkMode";
            public const string Language = "Language";
            public const string PositionMode = "PositionMode";
            public const string TimeFormat = "TimeFormat";
        }

        // Values of the service configuration line (compared lower-case).
        public static class ConfigKeyService
        {
            public const string ThirdPartyAdsEnable = "true";
            public const string ThirdPartyAdsOpenBookmarks = "true";
            public const string ThirdPartyAdsOpenPrayerTimes = "true";
            public const string ThirdPartyAdsShowAudio = "true";
        }

        public static class ControlId
        {
            public const string BlurView = "BlurView";
        }

        // Settings keys of the app's stored state.
        public static class SE
        {
            public const string AppId = "AppId";
            public const string AppUpdateCount = "AppUpdateCount";
            public const string AppUpdateTime = "AppUpdateTime";
        }

        // Azkaar category of the favourites.
        public static class Sql
        {
            public const string AzkaarsFav = "Favourite";
        }

        // What the audio service's connection logs (the action's value).
        public static class Logger
        {
            public const string AudioServiceBindConnection = "AudioServiceBindConnection";
            public const string AudioServiceBindConnectionTimerBody = "AudioServiceBindConnectionTimerBody";
            public const string AudioServiceBindConnectionTimerBodyException = "AudioServiceBindConnectionTimerBodyException";
            public const string AudioServiceBindOnDestroy = "AudioServiceBindOnDestroy";
        }

        // Members that the app names with `using static NorraTro.Peace.Code.Defaults.Main`.
        public static class Main
        {
        }
    }
}
