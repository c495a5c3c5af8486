/*
 * Holds the navigation handlers for the More page. Each private async void method does one awaited
 * navigation step: it moves to a screen, pops the stack, pushes a page or popup, or opens an
 * external target. It then clears the shared isLoading flag and hides busyIndicator. Each method
 * wraps its work in try/catch and passes any exception to Utilities.WriteLog, since a caller
 * cannot await an async void method to observe its exceptions.
 */
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.IFaces;

namespace NorraTro.Peace.UI
{
	public partial class More : BasePage
	{
        private 
async
        void
        NavigateBack()
        {
            // The reset lines come after the await, so isLoading and the indicator change only
            // once navigation completes. If the await throws, the catch only logs and leaves both
            // unchanged.
            try
            {
                await Utilities.NavigateToScreenAsync(Defaults.Screen.More , Navigation);
                isLoading = false;
                // The chained assignment sets IsRunning to false and then assigns that same value
                // to IsVisible, so one statement stops and hides the indicator.
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                // The log call names the method through GetCurrentMethod with a string-table
                // entry, and every handler passes the same aAf entry as its last argument.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.Yk()), Localization.StringTable.aAf());
            }
        }

        private 
async
        void
        ResetQuranAndNavigate()
        {
            try
            {
                // The static flag on Quran is cleared before the stack is popped, so it is already
                // false when navigation returns to the root page.
                Quran.isLoaded = false;
                await Utilities.PopAllPagesAsync(Navigation);
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avE()), Localization.StringTable.aAf());
            }
        }

        private 
async
        void
        OpenQibla()
        {
            try
            {
                await Utilities.PushPageAsync(Navigation, new QiblaDirection());
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avD()), Localization.StringTable.aAf());
            }
        }

        private 
async
        void
        OpenHijriCalendar()
        {
            try
            {
                await Utilities.PushPageAsync(Navigation, new HijriCalendar());
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avH()), Localization.StringTable.aAf());
            }
        }

        private 
async
        void
        OpenMarketPopup()
        {
            try
            {
                await Utilities.PushPopupAsync(new MarketPopup(Defaults.Screen.More));
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avF()), Localization.StringTable.aAf());
            }
        }

        private
async
        void
        OpenExternalLink()
        {
            try
            {
                // The action is recorded before the browser opens, so it is logged even if
                // OpenBrowser then fails. Defaults.py is both the logged value and the browser
                // target.
                Actions.SAction(Defaults.Screen.More, Defaults.ActionType.NavigationOut, Localization.StringTable.Bfj(), Defaults.ActionSubType.Facebook, Defaults.py);
                await Utilities.OpenBrowser(Defaults.py, true);
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avG()), Localization.StringTable.aAf());
            }
        }

        private
async
        void
        OpenFacebook()
        {
            try
            {
                // Unlike OpenExternalLink, this logs both Defaults.pZ and Defaults.py. It then
                // passes both to the platform's IFaces implementation, resolved through
                // DependencyService, via NavigateAppOrWeb.
                Actions.SAction(Defaults.Screen.More, Defaults.ActionType.NavigationOut, Localization.StringTable.GetText6281(), Defaults.ActionSubType.Facebook, Defaults.pZ, Defaults.py);
                await Xamarin.Forms.DependencyService.Get<IFaces>().NavigateAppOrWeb(Defaults.pZ, Defaults.py, true);
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.avG()), Localization.StringTable.aAf());
            }
        }
        
    }
}
