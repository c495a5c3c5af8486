namespace NorraTro.Peace.Code
{
    // Resource keys (AppResources) read through Utilities.GetResourceLng.
    public static class LanguageKeys
    {
        public const string Alafasy = "alafasy";
        public const string FlowDirection = "FlowDirection";
        public const string LangFocusAudioErr = "LangFocusAudioErr";
        public const string LangInfo = "LangInfo";
        public const string Langautoplayoneredo = "Langautoplayoneredo";
        public const string Langautoplayredoalloff = "Langautoplayredoalloff";
        public const string Langautoplayredoallon = "Langautoplayredoallon";
        public const string MarginBulletsChoices = "MarginBulletsChoices";
        public const string PermissionsLocationDeniedRequest = "PermissionsLocationDeniedRequest";
        public const string PermissionsStorageDeniedRequest = "PermissionsStorageDeniedRequest";
        public const string Settings = "Settings";
    }

    // Settings keys of the position and the reciter.
    public static class ConfigKeys
    {
        public const string AdsSdkVersion = "AdsSdkVersion";
        public const string AudioVoice = "AudioVoice";
        public const string EditCity = VelraVan.Code.Constants.appCurrentCity;
        public const string EditCountry = VelraVan.Code.Constants.appCurrentCountry;
        public const string Latitude = VelraVan.Code.Constants.appCurrentLatitude;
        public const string Longitude = VelraVan.Code.Constants.appCurrentLongitude;
        public const string ThirdPartyAdsVersion = "ThirdPartyAdsVersion";
    }

    public static class DefaultValue
    {
        public const string LTR = "LTR";
        public const string RTL = "RTL";
        public const string Number0 = "0";
    }

    // Defaults of the audio and azan settings.
    public static class DefaultValues
    {
        public const string True = "True";
        public const string False = "False";
        public const bool ExpandCollAudioSettings = false;
        public const bool FullAzanOn = false;
        public const bool PayerAppOn = true;
        public const string LocationAzanFull = "0-0";
    }

    // MessagingCenter messages of the permission toasts' "Settings" button.
    public static class GlobalMessageCenterKey
    {
        public const string OpenSettingLocation = "OpenSettingLocation";
        public const string OpenSettingStorage = "OpenSettingStorage";
    }

    // Names of the header icons and their light variants.
    public static class ImageFiles
    {
        public const string HijirFileFullName = "hijri_calendar.png";
        public const string HijirFileShortName = "hijri";
        public const string HijirFileLight = "hijri_calendar_light.png";
        public const string HasanatFileFullName = "hasanat.png";
        public const string HasanatFileShortName = "hasanat";
        public const string HasanatFileLight = "hasanat_light.png";
        public const string AzkarFileFullName = "azkar.png";
        public const string AzkarFileShortName = "azkar";
        public const string AzkarFileLight = "azkar_light.png";
        public const string TasbihFileFullName = "tasbih.png";
        public const string TasbihFileShortName = "tasbih";
        public const string TasbihFileLight = "tasbih_light.png";
        public const string SearchFileFullName = "search.png";
        public const string SearchFileShortName = "search";
        public const string SearchFileLight = "search_light.png";
        public const string MenuFileFullName = "menu.png";
        public const string MenuFileShortName = "menu";
        public const string MenuFileLight = "menu_light.png";
        public const string MenuHamburgerFileFullName = "menu_hamburger.png";
        public const string MenuHamburgerFileShortName = "hamburger";
        public const string MenuHamburgerFileLight = "menu_hamburger_light.png";
        public const string SettingsFileFullName = "settings.png";
        public const string SettingsFileShortName = "settings";
        public const string SettingsFileLight = "settings_light.png";
    }

    public static class LogEnums
    {
        public enum Actions
        {
            OSPermissionsLocationRequestPermanentlyResponse,
            OSPermissionsStorageRequestPermanentlyResponse
        }
    }

    // Latin letters (lower case) and the Arabic letters that Utilities.ToArabicDigitAlphabats writes for them.
    public static class ArabicKeys
    {
        public const string Alef = "a";
        public const string Baa = "b";
        public const string Taa = "t";
        public const string Thaa = "c";
        public const string Jeem = "j";
        public const string Hhaa = "h";
        public const string Khhaa = "x";
        public const string Daal = "d";
        public const string Thaal = "v";
        public const string Raa = "r";
        public const string Zai = "z";
        public const string Seen = "s";
        public const string Sheen = "u";
        public const string Saad = "p";
        public const string Daad = "o";
        public const string Taa3 = "i";
        public const string Daa = "e";
        public const string Ain = "g";
        public const string Ghain = "ğ";
        public const string Faa = "f";
        public const string Qaaf = "q";
        public const string Kaaf = "k";
        public const string Laam = "l";
        public const string Meem = "m";
        public const string Noon = "n";
        public const string Haa = "ḥ";
        public const string Haa2 = "ه";
        public const string Waaw = "w";
        public const string Yaa = "y";
        public const string TaaMarbota = "ة";
    }

    public static class ArabicValues
    {
        public const string Alef = "ا";
        public const string Baa = "ب";
        public const string Taa = "ت";
        public const string Thaa = "ث";
        public const string Jeem = "ج";
        public const string Hhaa = "ح";
        public const string Khhaa = "خ";
        public const string Daal = "د";
        public const string Thaal = "ذ";
        public const string Raa = "ر";
        public const string Zai = "ز";
        public const string Seen = "س";
        public const string Sheen = "ش";
        public const string Saad = "ص";
        public const string Daad = "ض";
        public const string Taa3 = "ط";
        public const string Daa = "ظ";
        public const string Ain = "ع";
        public const string Ghain = "غ";
        public const string Faa = "ف";
        public const string Qaaf = "ق";
        public const string Kaaf = "ك";
        public const string Laam = "ل";
        public const string Meem = "م";
        public const string Noon = "ن";
        public const string Haa = "ه";
        public const string Haa2 = "ه";
        public const string Waaw = "و";
        public const string Yaa = "ي";
        public const string TaaMarbota = "ة";
    }

    // Messages and resources of the reciter choice and the player.
    public static class Locale
    {
        public const string IDeMedikaPlay = "IconPlay";
        public const string KeyAudioManagerReciterName = "AudioManagerReciterName";
        public const string KeySelectedReciterVoiceChanged = "ReciterSelected";   // the player applies the chosen reciter (StringAt2472)
        public const string KeyOptionsReciterReload = "OptionsReciterReload";
        public const string KeyOptionTabbedDisplayChanged = "OptionTabbedDisplayChanged";

        public enum EnmAudioMode
        {
            Single,
            Combined
        }

        // the separator of the parts of a surah's info line
        public static string GetBlockSeparator() => " | ";

        // the app's language, its version and the screen size, logged with errors of the popup
        public static string GetLevelInfo() => Defaults.CurrentAppLangPrimary + "|" + Xamarin.Essentials.AppInfo.VersionString + "|" + Utilities.GetDeviceMetricsWidth() + "x" + Utilities.GetDeviceMetricsHeight();
    }
}

namespace NorraTro.Peace.Code.Helper
{
    // Keys and values of the azkaar page.
    public static class CommonValues
    {
        public const string Empty = "";
        public const string Zero = "0";
    }

    public static class DataEntryKeys
    {
        public const string Dua = "Dua";
        public const string Noa3 = "Noa3";
    }

    public static class MessengerKeys
    {
        public const string AudioPlayedAzkaar = "AudioPlayedAzkaar";
    }

    // The azkaar player's images (theme keys): the auto play modes (next, stop after one, repeat one), the pause image of
    // the play button, and the rewind button's own image (UpdateUiOnMainThread sets it under IconPlay).
    public static class ResourceKeys
    {
        public const string IconAutoPlay = "ImgRepeat";
        public const string IconPanel = "ImgOptions";
        public const string IconPause = "ImgPause";
        public const string IconPlay = "ImgRewind";
        public const string IconRepeatAll = "ImgAutoPlayOn";
        public const string IconRepeatOne = "ImgAutoPlayOff";
    }

    // The azkaar lists the bottom bar's Play reads (MoreDatabase.GetAzkaarsByCategory): the categories LoadItems lists.
    public static class ServersPath
    {
        public const string GetAzkaarFavouriteSeverPath = "Favourite";
        public const string GetAzkaarHadithServerPath = "Hadith";
        public const string GetAzkaarQuranServerPath = "Quran";
    }

    public static class SettingsKeys
    {
        public const string AzkaarFromHadith = "AzkaarFromHadith";
        public const string AzkaarKey = "AzkaarKey";
        public const string FullAzanOn = "FullAzanOn";
        public const string LocationAzanFull = "LocationAzanFull";
        public const string PayerAppOn = "PayerAppOn";
    }
}

namespace NorraTro.Peace.Code.Helpers
{
    public static class DefaultUtility
    {
        public const string HREF = "href";
    }
}

namespace NorraTro.Peace.Code.GoMenus
{
    public static class EnmAppLanguage
    {
        public const string ENG = "en";
    }

    public enum EnmResources
    {
        QueueIcon
    }

    public enum EnmString
    {
        audioqueueTitle,
        hmAudioQueueTitle,
        toastOperationProgressing
    }
}

namespace NorraTro.Peace.Views.Settings
{
    // Settings (kept by nameof) of the crash reports.
    public static class SettingsPrivacy
    {
        public const bool EnableDefaultFbCrashlytics = true;
        public const bool InvertFbCrashlytics = true;
        public const bool SetFbCustomKeyReverse = false;
        public const bool SetTimeStamp_Crashlytics = false;
    }

    public static class LanguageIds
    {
        public const string Arabic = "ar";
        public const string English = "en";
        public const string French = "fr";
    }
}
