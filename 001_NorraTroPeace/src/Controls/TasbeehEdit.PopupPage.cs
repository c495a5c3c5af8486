using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    public partial class TasbeehEdit : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
