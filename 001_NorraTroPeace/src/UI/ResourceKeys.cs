// The key/format classes that the UI code reads: each member is the AppResources key, settings key, dictionary key or
// format that its callers pass on (GetResourceLng / GetResource / GetSettings / ToString).
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace
{
    /// <summary>The AppResources texts as read in the NorraTro.Peace namespaces: those of Localization.Resources.AppResources, and these.</summary>
    public class AppResources : Localization.Resources.AppResources
    {
        internal AppResources() { }

        public static string Home => Text(nameof(Home));
        public static string SurahName => Text(nameof(SurahName));

        // Parts of the "ruku. first words ..." lines of the Search page and the setting holding the surah picked there (SearchPopup).
        public static string SettingPrefix_Surah => Controls.ResStg.strSurahRukuFilterId;
        public static string OrderPrefix => ". ";
        public static string SpaceChar => " ";
        public static string SpaceEllips => " ...";

        private static string Text(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }
    }
}

namespace NorraTro.Peace.UI
{
    internal static class Norlerio_Resources
    {
        internal const string Nav_Settings = "Nav_Settings";
        internal const string wdgt_next = "wdgt_next";
        internal const string wdgt_nextdefault = "wdgt_nextdefault";
        internal const string wdgt_now = "wdgt_now";
        internal const string wdgt_nowdefault = "wdgt_nowdefault";
    }

    internal static class Res_CommonStr
    {
        internal const string Now = "Now";
        internal const string EnDot = ".";
        internal const string EnDot2 = "..";
        internal const string EnDot3 = "...";
        internal const string Format_dd_MMM_yyyy = "dd MMM yyyy";
    }

    internal static class Hour_Resources
    {
        internal const string Current = "Current";
        internal const string CalculationMethods = "CalculationMethods";
        internal const string CalculationMethodsHighLatitude = "CalculationMethodsHighLatitude";
        internal const string CalcMethod1_Title = "CalcMethod1_Title";
        internal const string CalcMethod1_Description = "CalcMethod1_Description";
        internal const string CalcMethod2_Title = "CalcMethod2_Title";
        internal const string CalcMethod2_Description = "CalcMethod2_Description";
        internal const string CalcMethod3_Title = "CalcMethod3_Title";
        internal const string CalcMethod3_Description = "CalcMethod3_Description";
        internal const string CalcMethod4_Title = "CalcMethod4_Title";
        internal const string CalcMethod4_Description = "CalcMethod4_Description";
        internal const string CalcMethod5_Title = "CalcMethod5_Title";
        internal const string CalcMethod5_Description = "CalcMethod5_Description";
        internal const string CalcMethod6_Title = "CalcMethod6_Title";
        internal const string CalcMethod6_Description = "CalcMethod6_Description";
        internal const string DefaultHighLatitudeMethod_Description = "DefaultHighLatitudeMethod_Description";
        internal const string HighLatitudeMethod1_Description = "HighLatitudeMethod1_Description";
        internal const string HighLatitudeMethod3_Description = "HighLatitudeMethod3_Description";
        internal const string HighLatitudeMethod4_Description = "HighLatitudeMethod4_Description";
        internal const string Juristic = "Juristic";
        internal const string Juristic_Description = "Juristic_Description";
        internal const string PrayerAzanVoice = "PrayerAzanVoice";
        internal const string PrayerAzanVoice_Description = "PrayerAzanVoice_Description";
        internal const string PrayerWidgetTheme = "PrayerWidgetTheme";
    }

    /// <summary>The Surah tab's key (as Utilities.ApplyTabIconAndTitle matches it) and the method names its log lines carry.</summary>
    internal static class PeaceResource
    {
        internal static string Culture => StringTable.MJ();
        internal static string Language => StringTable.GetString18();
        internal static string HashCode => StringTable.aHw();
        internal const string OnAppearing = "OnAppearing";
        internal const string OnDisappearing = "OnDisappearing";
        internal const string StackLayoutSizeChanged = "StackLayout_SizeChanged";
        internal const string DesignSkin = "ApplyTheme";
    }

    internal static class BaseResourceKeys
    {
        internal const string AreYouSure = "AreYouSure";
        internal const string Contribute = "Contribute";
        internal const string Yes = "Yes";
        internal const string No = "No";
        internal const string ok = "Ok";
        internal const string ResetColorMessage = "ResetColorMessage";
        internal const string ResetMessageTitle = "Reset settings";   // the Reset alert's title, shown as it is
        internal const string notifications_switchedto = "notifications_switchedto";
        // the tab icon/title setting that Utilities.ApplyTabIconAndTitle reads
        internal static string This => StringTable.aHW();
        internal static string tabIconTitleColorChoice => StringTable.aHW();
        internal const string ResetSettingsLastDate = "ResetSettingsLastDate";
        internal const string __ddMMyyyyhhmmtt__ = "dd/MM/yyyy hh:mm tt";
    }
}

namespace NorraTro.Peace.Controls
{
    /// <summary>Settings keys of the choices made in the SearchPopup (the keys the Search page's rows read back), and the keys and texts it reads.</summary>
    internal static class ResStg
    {
        internal const string strSurahFilter = "SearchSurahFilter";
        internal const string strSurahFilterId = "SearchSurahNumber";
        internal const string strSurahAyatFilter = "SearchAyahNumber";
        internal const string strSurahAyatFilterId = "SearchAyatId";
        internal const string strJuzFilter = "SearchJuzFilter";
        internal const string strJuzFilterId = "SearchJuz";
        internal const string strJuzSurahFilter = "SearchJuzSurahFilter";
        internal const string strJuzSurahId = "SearchSurah";
        internal const string strJuzAyatFilter = "SearchAyat";
        internal const string strJuzAyatFilterId = "SearchJuzAyatId";
        internal const string strJuzRukuFilter = "SearchJuzRukuFilter";
        internal const string strJuzRukuFilterId = "SearchJuzRuku";
        internal const string strJuzRukuRukuFilter = "SearchRukuNumber";
        internal const string strSurahRukuFilter = "SearchSurahRukuFilter";
        internal const string strSurahRukuFilterId = "SearchSajda";
        internal const string strSurahRukuRukuFilter = "SearchPageNumber";
        internal const string strSajdaFilterId = "SearchSajdaNumber";
        internal const string strSajdaFilter1 = "SearchSajdaId";
        internal const string strSajdaFilter2 = "SearchSajdaAyatId";
        internal const string strPageFilterId = "SearchPage";
        // the key of a picked juz start in the juz/hizb picker: its callers read the key as the hizb quarter, -1 the whole juz
        internal const string strJuz = "-1";
        internal const string strHtmlNextLine = "<br>";
        internal const string strHeadingDesc = "HeadingDescription";
        internal const string strTableItemJuz = "stkJuz";
        internal const string AccentColor = "AccentColor";
        internal const string strAudioMode = "AudioMode";
        internal const string strAudioModeSurah = "Surah";
        internal const string strAudioModeQueue = "Queue";
    }
}

namespace NorraTro.Peace.Resource
{
    /// <summary>Texts of the Bookmarks page (Bookmarks.xaml reads them through x:Static).</summary>
    public static class Bookmarks
    {
        public const string Ruku = " Ruku";
        public const string ContentDescExpand = "Expand";
        public const string ContentDescCollapse = "Collapse";
    }
}

namespace NorraTro.Peace.UI
{
    /// <summary>AppResources keys of the reading page's messages.</summary>
    internal static class LanguageKey
    {
        internal const string AyatIdCopiedToClipboard = "AyatIdCopiedToClipboard";
        internal const string Continuous = "Continuous";
        internal const string CopyAyatToClipboard = "CopyAyatToClipboard";
        internal const string From = "From";
        internal const string Help = "Help";
        internal const string In_Line_reading_mode_you_can_save_favourite = "In_Line_reading_mode_you_can_save_favourite";
        internal const string In_continuous_reading_mode_you_can_t_save_favourite = "In_continuous_reading_mode_you_can_t_save_favourite";
        internal const string Line = "Line";
        internal const string No = "No";
        internal const string Yes = "Yes";
        internal const string Please_only_select = "Please_only_select";
        internal const string Switching_reading_mode_from = "Switching_reading_mode_from";
        internal const string You_can_change_it_later_in_Settings_page = "You_can_change_it_later_in_Settings_page";
        internal const string _has_been_copied = "_has_been_copied";
        internal const string _has_been_shared = "_has_been_shared";
    }

    /// <summary>Settings keys of the reading page (background colours of the dark and light themes, the radial menu) and its toast text key.</summary>
    internal static class ThisApp
    {
        internal const string sdBg1f = "sdBg1f";
        internal const string sdBg2f = "sdBg2f";
        internal const string sdBg1l = "sdBg1l";
        internal const string sdBg2l = "sdBg2l";
        internal const string sdParse = "sdParse";

        internal static string peaceinworld() => "peaceinworld";
    }
}
