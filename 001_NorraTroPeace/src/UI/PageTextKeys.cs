// Keys the pages read: settings keys, AppResources keys, names of views in item templates, names for the log.
namespace NorraTro.Peace.UI
{
    /// <summary>Names of the Search page's methods in its log lines.</summary>
    internal static class ApplicationPara
    {
        internal const string Search_xaml_cs_MTD_GetCustomizedAction = "Search_xaml_cs_MTD_GetCustomizedAction";
        internal const string Search_xaml_cs_MTD_GetCustomizedAction_Full = "Search_xaml_cs_MTD_GetCustomizedAction_Full";
        internal const string Search_xaml_cs_MTD_GetCustomizedAction_MatchCase = "Search_xaml_cs_MTD_GetCustomizedAction_MatchCase";
        internal const string Search_xaml_cs_MTD_GetCustomizedAction_NumberofCharacters = "Search_xaml_cs_MTD_GetCustomizedAction_NumberofCharacters";
        internal const string Search_xaml_cs_MTD_GetCustomizedAction_NumberofRecords = "Search_xaml_cs_MTD_GetCustomizedAction_NumberofRecords";
        internal const string Search_xaml_cs_MTD_GetCustomizedAction_SearchText = "Search_xaml_cs_MTD_GetCustomizedAction_SearchText";
        internal const string Search_xaml_cs_MTD_Go2Hadith_Tapped = "Search_xaml_cs_MTD_Go2Hadith_Tapped";
        internal const string Search_xaml_cs_MTD_ToggleCustSearch_Tapped = "Search_xaml_cs_MTD_ToggleCustSearch_Tapped";
        internal const string Search_xaml_cs_MTD_btnRuku_Clicked = "Search_xaml_cs_MTD_btnRuku_Clicked";
        internal const string Search_xaml_cs_MTD_btnSearch_Clicked = "Search_xaml_cs_MTD_btnSearch_Clicked";
        internal const string Search_xaml_cs_MTD_btnSearch_Clicked_Details = "Search_xaml_cs_MTD_btnSearch_Clicked_Details";
        internal const string Search_xaml_cs_MTD_btnSearch_Clicked_Nested = "Search_xaml_cs_MTD_btnSearch_Clicked_Nested";
        internal const string Search_xaml_cs_MTD_choicesGroupSearchBy_ItemTapped = "Search_xaml_cs_MTD_choicesGroupSearchBy_ItemTapped";
        internal const string Search_xaml_cs_MTD_grid_Appearing = "Search_xaml_cs_MTD_grid_Appearing";
        internal const string Search_xaml_cs_MTD_lblJuz_Clicked = "Search_xaml_cs_MTD_lblJuz_Clicked";
        internal const string Search_xaml_cs_MTD_lvTranslations_ItemTapped = "Search_xaml_cs_MTD_lvTranslations_ItemTapped";
    }

    /// <summary>AppResources keys of the Search page's texts.</summary>
    internal static class ApplicationText
    {
        internal const string AllText_NotSelected = "AllText_NotSelected";
        internal const string AllText_ShareAction_NotAddedToFavorites = "AllText_ShareAction_NotAddedToFavorites";
        internal const string AllText_ShareAction_Share = "AllText_ShareAction_Share";
        internal const string Search_label_search_text_Arabic = "Search_label_search_text_Arabic";
        internal const string Search_lbl_result_found = "Search_lbl_result_found";
        internal const string Search_lbl_result_found_ayat_found = "Search_lbl_result_found_ayat_found";
        internal const string Search_lbl_result_found_num = "Search_lbl_result_found_num";
        internal const string Search_lbl_result_found_tap_here = "Search_lbl_result_found_tap_here";
        internal const string Search_lbl_result_not_found = "Search_lbl_result_not_found";
        internal const string Search_lbl_result_not_found_help = "Search_lbl_result_not_found_help";
        internal const string Search_lbl_result_not_found_help_Custom = "Search_lbl_result_not_found_help_Custom";
        internal const string Search_lbl_result_not_found_try_again = "Search_lbl_result_not_found_try_again";
        internal const string Search_lbl_search_text = "Search_lbl_search_text";
    }

    /// <summary>AppResources keys of the Search page's tabs and hints.</summary>
    internal static class LangKeys
    {
        internal const string Header_SelectSurah = "Header_SelectSurah";
        internal const string Tab_Page = "Tab_Page";
        internal const string Tab_Ruku = "Tab_Ruku";
        internal const string Tab_Sajda = "Tab_Sajda";
        internal const string Tab_Surah = "Tab_Surah";
        internal const string Tooltip_Play = "Tooltip_Play";
    }

    /// <summary>Names of the views in a bookmark cell.</summary>
    internal static class UIBookmark
    {
        internal const string AyatLabel = "AyatLabel";
        internal const string AyatNo = "AyatNo";
        internal const string AyatNumber = "AyatNumber";
        internal const string BookLabel = "BookLabel";
        internal const string ChapterLabel = "ChapterLabel";
        internal const string DateTime = "BookmarkCreatedOn";
        internal const string JuzLabel = "JuzLabel";
        internal const string JuzTitle = "JuzTitle";
        internal const string Note = "Note";
        internal const string SurahLabel = "SurahLabel";
        internal const string SurahTitle = "SurahTitle";
    }

    /// <summary>Names of the views in a bookmark folder's header cell.</summary>
    internal static class UIFolder
    {
        internal const string FolderGrouping = "FolderGrouping";
    }

    /// <summary>Action values the web page logs.</summary>
    internal static class TAGAction
    {
        internal const string UrlOpen = "UrlOpen";
    }

    /// <summary>Messages the web page sends.</summary>
    internal static class TAGMessagingCenter
    {
        internal const string DevicePlaybackTypeKill = "DevicePlaybackTypeKill";
        internal const string ScreenActivityIndicatorAppearing = "ScreenActivityIndicatorAppearing";
    }

    /// <summary>AppResources keys of the audio queue page.</summary>
    internal static class EnmString
    {
        internal const string audioqueueTitle = "audioqueueTitle";
        internal const string hmAudioQueueTitle = "hmAudioQueueTitle";
        internal const string toastOperationProgressing = "toastOperationProgressing";
    }

    /// <summary>Resource keys of the audio queue page's images.</summary>
    internal static class EnmResources
    {
        internal const string QueueIcon = "QueueIcon";
    }

    /// <summary>The language argument of GetResourceLng.</summary>
    internal static class EnmAppLanguage
    {
        internal const string ENG = "";
    }

    /// <summary>AppResources keys of the prayer times page.</summary>
    internal static class ResStr
    {
        internal const string Res_Prayer = "Res_Prayer";
    }

    /// <summary>Suffix of the file name of an azan voice's pre-azan sound.</summary>
    internal static class Res_ExtraStr
    {
        internal const string Suffix_PreAthan = "_pre.mp3";
    }

}
