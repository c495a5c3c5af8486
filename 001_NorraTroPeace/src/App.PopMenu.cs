// App.PopMenuShow, which Settings.OnMenuItemTappedOnMainThread names: the popup menus the app shows are its popup pages
// (Rg.Plugins.Popup, pushed by Utilities.PushPopupAsync); hiding the menu removes the popups shown, the top one first.
using System;
using System.Linq;
using NorraTro.Peace.Code;
using Rg.Plugins.Popup.Services;

namespace NorraTro.Peace
{
    public partial class App
    {
        internal static async void PopMenuShow(bool show)
        {
            try
            {
                if (!show)
                {
                    foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse().ToList())
                        await PopupNavigation.Instance.RemovePageAsync(popup, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
