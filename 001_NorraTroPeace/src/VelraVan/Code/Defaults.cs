namespace VelraVan.Code
{
    // Shared settings keys, resource keys and values of the VelraVan framework.
    public static class Defaults
    {
        public const string TrueByte = "1";
        public const string FalseByte = "0";

        public enum DevicePlatform
        {
            Android,
            iOS
        }

        public static class Screen
        {
            public const string Tasbeeh = "TasbeehKeepScreenOn";
        }

        public static class DBField
        {
            public const string AzkaarFromHadith = "AzkaarFromHadith";
            public const string AzkaarTextFontSize = "AzkaarTextFontSize";
        }

        public static class Constant
        {
            public const string strAvailable = "Available";
            public const string stLineFeed = "\n";
            public const string stdrEspace = "\\n";
            public const string SettingsEndDate = "EndDate";
            public const string Settings14H30 = "Settings14H30";
            public const string SettingsIs14H303H = "SettingsIs14H303H";
            public const string SettingsDisplay17H30 = "SettingsDisplay17H30";
            public const string SettingsDisplay19H00 = "SettingsDisplay19H00";
            public const string SettingsDisplayHD = "SettingsDisplayHD";
            public const string SettingsShortPrayerCut = "AyatNumberNoOrder"; // the hadith popup's Auto switch, saved by OnLanguageToggled under StringTable.GetString262()
            public const string SettingsLng = "RomanisationLanguage"; // the popup's other hadith language: the Settings page's key (StringTable.GetString257)
            public const string SettingsLngPrayerHelp = "SettingsLngPrayerHelp";
            public const string SettingsLngPrayerHelp_Bd = "SettingsLngPrayerHelp_Bd";
            public const string SettingsLngPrayerHelp_Fr = "SettingsLngPrayerHelp_Fr";
            public const string SettingsLngPrayerHelp_Id = "SettingsLngPrayerHelp_Id";
            public const string SettingsLngPrayerHelp_Ru = "SettingsLngPrayerHelp_Ru";
            public const string SettingsLngPrayerHelp_Tm = "SettingsLngPrayerHelp_Tm";
            public const string SettingsLngPrayerHelp_Tr = "SettingsLngPrayerHelp_Tr";
        }

        public static class Resources
        {
            public const string ResWebsite = "Download"; // the theme's download.png: a language's texts come from the server
            public const string ResWorld = "ImgSync"; // the theme's sync.png: they wait for the hadith database update
            public const string stIndonesian = "Indonesian";
            public const string stNoAvailable = "NotAvailable";
            public const string strBahasaMalaysia = "BahasaMalaysia";
            public const string strFrench = "French";
            public const string strRussian = "Russian";
            public const string strTurkish = "Turkish";
            public const string strTurkmen = "Turkmen";
            public const string strGenerateCalendarFrom = "GenerateCalendarFrom";
            public const string strGenerateCalendarFromAPI = "GenerateCalendarFromAPI";
            public const string strOffAPIWork = "OffAPIWork";
        }
    }
}
