// The tab-order popup's keys and rows. Each tab's order is saved under the settings key that Utilities.LoadTabIds
// reads back for it (the Defaults.TabIds member the main page orders that tab by).
using Xamarin.Forms;

namespace NorraTro.Peace.Models
{
    /// <summary>A row of the tab-order popup: the tab's icon, title, key and place.</summary>
    public class TabsOrder
    {
        public ImageSource Img { get; set; }
        public string Txt { get; set; }
        public string Key { get; set; }
        public int Order { get; set; }
    }
}

namespace NorraTro.Peace.Controls
{
    internal static class SetConst
    {
        internal const string SetSettingsTabOrderChapters = nameof(Code.Defaults.TabIds.HomeTabBtnId);
        internal const string SetSettingsTabOrderHadeeth = nameof(Code.Defaults.TabIds.ChatBtnId);
        internal const string SetSettingsTabOrderPages = nameof(Code.Defaults.TabIds.BtnAiId);
        internal const string SetSettingsTabOrderReaders = nameof(Code.Defaults.TabIds.BtnSggId);
        internal const string SetSettingsTabOrderSearch = nameof(Code.Defaults.TabIds.BtnKidzId);
        internal const string SetSettingsTabOrderNavigate = nameof(Code.Defaults.TabIds.BtnAskHubId);
        internal const string SetSettingsTabOrderLibrary = nameof(Code.Defaults.TabIds.CampxBtnId);
        internal const string SetSettingsTabOrderTopics = nameof(Code.Defaults.TabIds.FindTabBtnId);
        internal const string SetSettingsTabOrderMore = nameof(Code.Defaults.TabIds.KnowTabBtnId);
    }

    /// <summary>Keys that tell the rows of the tab-order popup apart.</summary>
    internal static class NoteConstants
    {
        internal const string KeyChapterScreenChapters = "Chapters";
        internal const string KeyChapterScreenHadeeth = "Hadeeth";
        internal const string KeyChapterScreenSearch = "Search";
        internal const string KeyReadScreenPages = "Pages";
        internal const string KeyChapterScreenMore = "More";

        internal static string KeyReadersScreenReaders() => "Readers";
        internal static string KeyChapterScreenNavigate() => "Navigate";
    }

    internal static class NotesConstants
    {
        internal static string KeyTafseerLibrary() => "Library";
    }

    internal static class NotesTopics
    {
        internal const string KeyTopicsScreenTabs = "Topics";
    }
}
