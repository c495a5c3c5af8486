// Keys and separators the hadith page reads: settings keys, AppResources keys, names of the levels it opens from.
namespace NorraTro.Peace.UI
{
    /// <summary>Settings keys, AppResources keys and the level names the hadith page opens lists from.</summary>
    internal static class CommonConstants
    {
        internal const string A_Ch_Collection = "A_Ch_Collection";
        internal const string A_Ch_Details = "A_Ch_Details";
        internal const string A_Collection = "A_Collection";
        internal const string A_Sections = "A_Sections";
        internal const string A_Space = " ";
        internal const string BackKey = "BackKey";
        internal const string BookKey = "BookKey";
        internal const string ChapterKey = "ChapterKey";
        internal const string CollectionKey = "CollectionKey";
        internal const string CollonKey = ":";
        internal const string FilterEnKey = "FilterEnKey";
        internal const string FilterStaticKey = "FilterStaticKey";
        internal const string HadithIdsKey = "HadithIdsKey";
        internal const string OrderKey = "OrderKey";
        internal const string StatusTypeKey = "StatusTypeKey";
    }

    /// <summary>AppResources keys of the hadith page's messages.</summary>
    internal static class Msgs
    {
        internal const string mgsxChapters = "mgsxChapters";
        internal const string mgsxCollections = "mgsxCollections";
        internal const string msgDisableKeepScreen = "msgDisableKeepScreen";
        internal const string msgEnableKeepScreen = "msgEnableKeepScreen";
        internal const string msgxBooksList = "msgxBooksList";
        internal const string msgxChapters = "msgxChapters";
        internal const string msgxChaptersList = "msgxChaptersList";
        internal const string msgxCollectionsList = "msgxCollectionsList";
        internal const string msgxHadithCollections = "msgxHadithCollections";
        internal const string msgxHadithsList = "msgxHadithsList";
        internal const string msgxWaitPage_Updating_Hadith_DB = "msgxWaitPage_Updating_Hadith_DB";
        internal const string mxgBook = "mxgBook";
    }

    /// <summary>Separators of the hadith page's lines.</summary>
    internal static class Strs
    {
        internal const string char44 = ",";
        internal const string dash41 = ")";
        internal const string dash58 = " - ";
        internal const string str38 = " - ";
        internal const string str40 = " (";
        internal const string str58 = ": ";
    }

    /// <summary>Separators of the hadith page's lists.</summary>
    internal static class QText
    {
        internal const string Colon = ": ";
        internal const string Comma = ",";
        internal const string Qura = "1";
    }

    /// <summary>Settings keys of the hadith page.</summary>
    internal static class StgKeysGeneral
    {
        internal const string App_ShowUpdateMessageHadiths = "App_ShowUpdateMessageHadiths";
    }

    /// <summary>Default values of the hadith page's settings.</summary>
    internal static class DefaultSettings
    {
        internal const string Switch_ChapterFilter = "True";
    }

    public partial class HadithsList
    {
        // where a list of hadith ids was opened from (ShowHadithIds)
        private const string _CollectionIntroduction = "CollectionIntroduction";
        private const string _HadithIntroduction = "HadithIntroduction";
        private const string _ChapterIntroduction = "ChapterIntroduction";

        // the header's Collections label shows the collections (OnCollectionsTapped), not a chapter search's results
        private bool keepBookChapters = false;
    }
}
