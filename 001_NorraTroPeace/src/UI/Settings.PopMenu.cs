// Settings.OnItemTappedOnMainThread of the first commit's PeaceForAndroid/.../Settings.xaml.cs, kept under a name of its
// own: an item tapped hides the popup menu (the language list has the other OnItemTappedOnMainThread, in CyvaNia).
using System;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using Localization;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        private void OnMenuItemTappedOnMainThread(object s, ItemTappedEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.PopMenuShow(false);

                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5358()));
            }
        }
    }
}
