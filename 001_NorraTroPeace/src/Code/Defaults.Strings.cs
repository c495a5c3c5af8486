using System;

namespace NorraTro.Peace.Code
{
    public static partial class Defaults
    {
        // Fixed texts, settings keys, resource keys and method names (for the logs) of the reading and hadith pages.
        public static class Strings
        {
            // separators and pieces of the state strings the pages log
            public const string Space = " ";
            public const string D = ". ";
            public const string a = " ";
            public const string o = "-";
            public const string HR = "----------";
            public const string CloseBracket = ")";
            public const string Concatinator = "|";
            public const string Concatinator2S = "";
            public const string Concatinator2SD = " (";
            public const string Concatinator2SI = " ";
            public const string Concatinator5SA = "|Ayat:";
            public const string Concatinator5SI = "|Id:";
            public const string Concatinator5SK = "|Juz:";
            public const string Concatinator5SP = "|Page:";
            public const string Concatinator6P = "|";
            public const string AyatKey = "Index:";
            public const string AyatLabel = "Ayat ";
            public const string AyatNavKey = "Index:";
            public const string SuraNoKey = "Surah ";
            public const string SearchBarText = "Search:";
            public const string Yes = "True";
            public const string ButtonPlay = "Play";
            public const string RefreshKey = "Refresh";
            public const string MainThread = "MainThread";
            public const string Subscribe = "Subscribe";
            public const string Common = "Common";

            // settings keys
            public const string AutoScrollSpeedKey = "ScrollInterval"; // the interval LoadSettings reads (StringTable.GetString242)
            public const string DefaultQariIdKey = "DefaultQariId";
            public const string DefaultQariId = "ar.alafasy";
            public const string Element1Key = "Reciter1";
            public const string Element2Key = "Reciter2";
            public const string Element3Key = "Reciter3";
            public const string Element4Key = "Reciter4";
            public const string Element5Key = "Reciter5";
            public const string ElementEnableKey = "IncludeTranslationText";
            public const string IsScreenOnKey = "ShowRecitationMark"; // the keep-screen-on setting Settings and AyatList.LoadSettings read (StringTable.GetString277)
            public const string ScrollTypeKey = "ScrollMode"; // StringTable.GetString241
            public const string ShowDuaKey = "ShowDua";
            public const string ShowSajdahKey = "ShowSajdah";
            public const string UrFontSizeKey = "FontSize";

            // resource keys (Utilities.GetResourceLng / VelraVan.Code.Utilities.GetResource)
            public const string AppAwakeOffToastInfoKey = "AppAwakeOffToastInfo";
            public const string AppAwakeOnToastInfoKey = "AppAwakeOnToastInfo";
            public const string AutoScrollLimitExceededKey = "AutoScrollLimitExceeded";
            public const string AutoScrollNoContentKey = "AutoScrollNoContent";
            public const string MinFSToastInfoKey = "MinFSToastInfo";
            public const string ToastInfoKey = "ToastInfo";
            public const string ToastBookmarkExists = "ToastBookmarkExists";
            public const string ToastBookmarkSaved = "ToastBookmarkSaved";
            public const string BookmarkAdded = "BookmarkAdded";
            public const string BookmarkAlreadyAdded = "BookmarkAlreadyAdded";
            public const string SurahKey = "Surah";
            public const string Surahs = "AutomationIdSurah";
            public const string SurahRtl = "Surah";
            public const string Ayats = "Ayats";
            public const string Order = "Order";
            public const string Madani = "Madani";
            public const string Makki = "Makki";
            public const string Type = "Type";
            public const string ComeTogether = "ComeTogether";
            public const string ShareTitle = "ShareTitle";
            public const string ShareWhatsappTitle = "ShareWhatsappTitle";
            public const string TryAgain = "TryAgain";
            public const string BgPrimaryKey = "BgPrimary";
            public const string PlayIconPath = "IconPlay";
            public const string StopIconPath = "IconStop";

            // HTML of the word by word text
            public const string WordByWordOpenSpanStyle = "<span style=\"";
            public const string WordByWordOpenSpanClass = "<span class=\"";
            public const string SpanTag = "<span>";
            public const string SpanClose = "</span>";
            public const string TableTag = "<table>";
            public const string TableClose = "</table>";
            public const string Lsp = " ";
            public const string sajdahDivStart = "<div class=\"sajdah\">";
            public const string sajdahDivStart2 = "class=\"sajdah\"";

            // method names given to GetCurrentMethod
            public const string BtnNext_ClickedCN = "BtnNext_Clicked";
            public const string BtnPrevious_ClickedCN = "BtnPrevious_Clicked";
            public const string BtnScrollMinusSpeed_ClickedCN = "BtnScrollMinusSpeed_Clicked";
            public const string BtnScrollPlay_OnClickedCN = "BtnScrollPlay_OnClicked";
            public const string BtnScrollPlusSpeed_ClickedCN = "BtnScrollPlusSpeed_Clicked";
            public const string CleanElementCN = "CleanElement";
            public const string CleanElementDataCN = "CleanElementData";
            public const string CopyMenuCN = "CopyMenu";
            public const string GetKeyValueACN = "GetKeyValueA";
            public const string GetMenuDetailScDnCN = "GetMenuDetailScDn";
            public const string GetMenuDetailScDrCN = "GetMenuDetailScDr";
            public const string GetMenuDetailSckCN = "GetMenuDetailSck";
            public const string GetShareAyatTextCN = "GetShareAyatText";
            public const string GoToNextSectionCN = "GoToNextSection";
            public const string GoToPrevSectionCN = "GoToPrevSection";
            public const string HideAyatHeaderCN = "HideAyatHeader";
            public const string ImgDecreaseFS_TappedCN = "ImgDecreaseFS_Tapped";
            public const string ImgIncreaseFS_TappedCN = "ImgIncreaseFS_Tapped";
            public const string LoadSurahInfoCN = "LoadSurahInfo";
            public const string ManageAutoScrollCN = "ManageAutoScroll";
            public const string ManageFontSizeCN = "ManageFontSize";
            public const string ManageScrollSpeedCN = "ManageScrollSpeed";
            public const string MnLovedCN = "MnLoved";
            public const string OnRefreshRequestedCN = "OnRefreshRequested";
            public const string ReloadShowModeCN = "ReloadShowMode";
            public const string ShowMenuCN = "ShowMenu";
            public const string SwitchAppAwake_ToggledMKP = "SwitchAppAwake_Toggled";
            public const string TxtScroll_OnTimerElapsedCN = "TxtScroll_OnTimerElapsed";

            private static bool Ar => CurrentAppLangPrimary == Languages.Ar;

            // the line under shared texts
            public static string A() => Ar ? "تمت المشاركة من تطبيق القرآن والحديث" : "Shared from the Quran Hadith app";
            public static string B() => Ar ? "تطبيق القرآن والحديث" : "Quran Hadith app";
            public static string PostCredit() => Ar ? "من تطبيق القرآن والحديث" : "From the Quran Hadith app";
            public static string Invite() => Ar ? "حمّل التطبيق: " + QC : "Get the app: " + QC;
            public static string GetFrom() => Ar ? "من تطبيق القرآن والحديث" : "From the Quran Hadith app";
            public static string GetBullets() => Environment.NewLine + "• ";
            public static string MakeRtl() => "\u200F";
            public static string SuffixShareHadithText() => A();
            public static string ActionHideInfo() => "Hide";
            public static string YES() => "YES";
            public static string StringPipeSeparator() => "|";

            // the search state string (logged with the search action)
            public static string SearchOptionPage() => "Page:";
            public static string SearchOptionResultType() => "|Type:";
            public static string SearchOptionResultPages() => "|Pages:";
            public static string SearchOptionSearch() => "|Search:";
            public static string SearchOptionDisplayByArabic() => "|Arabic:";
            public static string SearchOptionDisplayByEnglish() => "|English:";
            public static string SearchOptionDisplayByUrdu() => "|Urdu:";
            public static string SearchOptionDisplayByOthers() => "|Others:";
            public static string SearchOptionChapterDisplayByEnglish() => "|ChapterEnglish:";
        }
    }
}
