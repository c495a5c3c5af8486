/*
 * Builds the page from XAML, then sets its automation id from the localized developer-console text
 * plus a border suffix and applies its tab icon and title.
 */
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreLoader : BasePage
    {
        public MoreLoader()
        {
            InitializeComponent();

            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Define.Developer_Console, LangId) + Define.Line_BarBar_Border);
            Utilities.ApplyTabIconAndTitle(this);
        }
    }
}
