/*
 * Builds a tab page: its constructor loads the XAML layout, then sets an automation id and applies
 * the tab icon and title through helpers.
 */
using Localization;
using Plugin.DeviceInfo;
using NorraTro.Peace.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchLoader : BasePage
    {
        public SearchLoader()
        {
            InitializeComponent();
            // The id is a localized resource string followed by a suffix from the string table.
            SetPageAutomationId(this, GetResourceLng(StringTable.MI(), StringTable.GetString18()) + StringTable.aHw());
            ApplyTabIconAndTitle(this);           
        }
    }
}
