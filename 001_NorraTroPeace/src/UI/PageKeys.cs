// Keys the tab pages and their loaders read: the tab keys match the ones Utilities.ApplyTabIconAndTitle compares a page's
// AutomationId with (a loader's ends in StringTable.aHw()); the others are AppResources keys and names for the log.
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    public partial class BasePage
    {
        /// <summary>The language argument GetResourceLng takes for the app's own language.</summary>
        internal static string LangId => StringTable.GetString18();

        private Xamarin.Forms.ToolbarItem backToolbarItem;

        /// <summary>A page opened over the tabs (setBackButton) gets a Back item in its toolbar that closes it.</summary>
        private void SetBackButton()
        {
            if (setBackButton && backToolbarItem == null)
            {
                backToolbarItem = new Xamarin.Forms.ToolbarItem { Text = AppResources.Back };
                backToolbarItem.Clicked += BackButton_OnClicked;
                ToolbarItems.Add(backToolbarItem);
            }
        }
    }

    public partial class Settings
    {
        private sealed partial class SwitchHandlers
        {
            internal Settings Page;
        }
    }

    internal static class Dic
    {
        internal static string Lng_Settings => StringTable.MD();
    }

    internal static class StApp
    {
        internal static string CLIENT_VERSION => StringTable.aHw();
    }

    internal static class Define
    {
        internal static string Developer_Console => StringTable.MK();
        internal static string Line_BarBar_Border => StringTable.aHw();

        internal const string All_Change_Password = "All_Change_Password";
        internal const string All_Ok = "All_Ok";
        internal const string Screen_Back = "Screen_Back";
        internal const string Device_Info_Header = "Device_Info_Header";
        internal const string Export_Database = "Export_Database";
        internal const string Import_Database = "Import_Database";
        internal const string Message_Export_Database = "Message_Export_Database";
        internal const string Message_Import_Database = "Message_Import_Database";
        internal const string Screen_Download_Words = "Screen_Download_Words";
        internal const string Async_Lambda = "Async_Lambda";

        // the user database's file name is its DbName with spaces for the underscores (as DalUser opens it)
        internal const string Under = "_";
        internal const string One_Space = " ";
    }
}

namespace NorraTro.Peace
{
    public partial class MainPage
    {
        /// <summary>The language argument of GetResourceLng (the pages' LangId).</summary>
        internal static string CurrentLang => UI.BasePage.LangId;
    }
}
