/*
 * Event handlers for the Settings page that respond to taps, toggles and button clicks. Language
 * and notification changes are queued onto the main thread. Each is saved as a setting and
 * reported through Actions.SAction, then followed by a reload of culture, tabs and page settings,
 * or by re-handling push notifications. The fields isReloading and uiReady are cleared around
 * these reloads, and most navigation handlers reset isBusy and hide busyIndicator after their
 * awaited call returns. Each handler except the two main-thread forwarders catches exceptions and
 * writes them through Utilities.WriteLog, so none escapes the event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        #region Events

        /// <summary>
        /// Forwards the tap to the main thread, because the work that follows changes controls and
        /// page state.
        /// </summary>
        private void ldr_NotificationsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() => OnItemTappedOnMainThread(sender, e));
        }

        private void OnItemTappedOnMainThread(object sender, ItemTappedEventArgs e)
        {
            // The body is queued again as an async lambda, so this method returns at once and the
            // reload runs later on the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Waits Defaults.DelayTaskMillisecond before reading the tapped item, so the
                    // reload starts only after that pause.
                    await Task.Delay(Defaults.DelayTaskMillisecond);

                    // The tapped item's TitleKey is the language key used three ways: saved as the
                    // language setting, sent to analytics, and passed to SetCulture.
                    Models.Choices item = e.Item as Models.Choices;
                    VelraVan.Code.Utilities.SetSettings(Constants.Setting_Language, item.TitleKey);

                    // Analytics
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.Language, item.TitleKey);

                    // The culture is set before RefreshTabPages, ApplyFlowDirection and
                    // LoadAllSettings run, so they all work under the newly chosen culture.
                    TranslateResourceManager.Instance.SetCulture(item.TitleKey);
                    RefreshTabPages();
                    ApplyFlowDirection();
                    // isReloading is true only while LoadAllSettings runs. The finally block sets
                    // it to false again, so an exception cannot leave it set.
                    isReloading = true;
                    LoadAllSettings();
                    isReloading = false;
                    // After the page reload, resources are reloaded and JuzList and HadithsList
                    // are flagged through their static fields to rebuild.
                    Defaults.ReloadResources(true);
                    JuzList.needsReload = true;
                    HadithsList.ForceReload = true;
                }
                catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
                finally
                {
                    // Runs on success and on failure alike: the language list is re-enabled and
                    // the loading indicator is hidden.
                    isReloading = false;
                    ldrLanguages.IsEnabled = true;
                    SetLoadingIndicator(false);
                }
            });
        }

        /// <summary>
        /// Handles the switch by saving it to the SettingsNotificationsIsAllow setting. The work is
        /// queued to the main thread like the language handler.
        /// </summary>
        private void switchTheme_Toggled(object sender, ToggledEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() => OnToggledOnMainThread(sender, e));
        }

        private void OnToggledOnMainThread(object sender, ToggledEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var sw = (Switch)sender;
                // swText holds the analytics text: the localized switched-to prefix, a joiner, the
                // on or off word and a delimiter. When the switch is on, the notification status
                // is added to it.
                string swText = Utilities.GetResourceLng(BaseResourceKeys.notifications_switchedto) + Utilities.GetResourceLng(Defaults._concat_) +
                    (sw.IsToggled ? Defaults.SettingsSwitchOn : Defaults.SettingsSwitchOff) +
                    Defaults.delimiter;

                // Check if active
                if (sw.IsToggled)
                {
                    // When the switch is turned on but the status is not Granted, a popup asks for
                    // permission and its result replaces IsToggled. A refusal therefore stores
                    // false below instead of true.
                    Utilities.GetNotificationsStatus(out string status);

                    if (status != Defaults.EnmPermissionStatus.Granted.ToString())
                        sw.IsToggled = await Utilities.NotificationsPopup();

                    swText += Utilities.GetNotificationsStatus(out _);
                }

                // From here the loading indicator is shown and uiReady is false, until the delay
                // at the end of this lambda.
                SetLoadingIndicator(true);

                // set to limit frequent calls
                uiReady = false;

                // & save it
                VelraVan.Code.Utilities.SetSettings((Defaults.SettingsNotificationsIsAllow), sw.IsToggled.ToString());
                (BasePage page, Image image) = Utilities.GetRootPage();
                // After the setting is saved, push notifications are handled again for the root
                // page and image returned by GetRootPage.
                Utilities.handlePushNotifications(page, image);

                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.Notifications, Defaults.QA, swText);

                Utilities.SetHourMinute();

                // uiReady stays false for one more Defaults.DelayTaskMillisecond after the work
                // above. It then returns to true and the indicator is hidden.
                await Task.Delay(Defaults.DelayTaskMillisecond);
                uiReady = true;
                SetLoadingIndicator(false);
            });
        }

        /// <summary>
        /// Asks for confirmation and logs the answer either way. The tab colour choice is reset
        /// only when the user confirms.
        /// </summary>
        private async void ResetTabIconTitleColor_Clicked(object sender, EventArgs e)
        {
            try
            {
                // dialog
                bool res = await DisplayAlert(Utilities.GetResourceLng(BaseResourceKeys.AreYouSure),
                    Utilities.GetResourceLng(BaseResourceKeys.ResetColorMessage),
                    Utilities.GetResourceLng(BaseResourceKeys.Yes),
                    Utilities.GetResourceLng(BaseResourceKeys.No));

                // The text sent with the alert action is read from settings under
                // BaseResourceKeys.This, with Defaults.QA as the second argument.
                string swText = VelraVan.Code.Utilities.GetSettings(BaseResourceKeys.This, Defaults.QA);
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Alert, res.ToString(), Defaults.ActionSubType.ResetTabColor, Defaults.QA, swText, null, null, null, null, Defaults.ActionSubType.DisplayAlert.ToString());
                if (res)
                {
                    // The stored choice and the list's visible selection are both set to
                    // IconTitle, so they agree after the reset.
                    VelraVan.Code.Utilities.SetSettings(BaseResourceKeys.tabIconTitleColorChoice, Defaults.EnmTabIconTitle.IconTitle.ToString());
                    ldrTabIconTitleColor.SetSelected(new Choices(Defaults.ChoiceCategory.TabIconTitle, Defaults.EnmTabIconTitle.IconTitle.ToString()));

                    // & refresh & apply color changes
                    (int mESelectedColor, int r, int b) = ApplySliderValues(false);
                    // The three values from ApplySliderValues(false) are passed to ApplyThemeColor
                    // before the tabs are refreshed to show the new colour.
                    ApplyThemeColor(mESelectedColor, r, b);
                    RefreshTabPages();
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        /// <summary>
        /// Shows the reset message, then stores the current UTC time as the last reset date in the
        /// __ddMMyyyyhhmmtt__ format. The label is then refreshed and animated.
        /// </summary>
        private async void btnReset_Clicked(object sender, EventArgs e)
        {
            try
            {
                // message
                await DisplayAlert(BaseResourceKeys.ResetMessageTitle, Defaults.GetResetMessage(), Utilities.GetResourceLng(BaseResourceKeys.ok));

                // & save it
                VelraVan.Code.Utilities.SetSettings(BaseResourceKeys.ResetSettingsLastDate, DateTime.UtcNow.ToString(BaseResourceKeys.__ddMMyyyyhhmmtt__));
                ShowResetSettingsLastDate();

                // & animate it
                Utilities.AnimateViewAsync(lblResetSettingsLastDate, 50, 6);
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        private async void UpdateAvailable_Tapped(object sender, EventArgs e)
        {
            try
            {
                // After the market popup's push is awaited, the busy flag and indicator are
                // cleared.
                await Utilities.PushPopupAsync(new MarketPopup(Defaults.Screen.Settings));
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        private async void Language_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Navigates through Utilities.NavigateToScreenAsync from the Settings screen, then
                // clears the busy state.
                await Utilities.NavigateToScreenAsync(Defaults.Screen.Settings, Navigation);
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        /// <summary>
        /// Open the contact link
        /// </summary>
        private async void lblPlayStore_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Defaults.Pr is both the value logged with the NavigationOut action and the
                // address opened in the browser.
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.NavigationOut, Defaults.Pr, Defaults.ActionSubType.Contact);
                await Utilities.OpenBrowser(Defaults.Pr, true);
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        private async void Market_Tapped(object sender, EventArgs e)
        {
            try
            {
                // LogActionAsync receives both the market app link and its web link, with the
                // Google rate type and the UpdateAvailable subtype.
                await Utilities.LogActionAsync(Defaults.Screen.Settings, Defaults.AppLinkMarket, Defaults.AppLinkMarketWeb, Defaults.PS, Defaults.EnmRateType.Google, Defaults.ActionSubType.UpdateAvailable);
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        /// <summary>
        /// Back pressed from master detail
        /// </summary>
        private async void tlb_OnToolBarItemTapped(object sender)
        {
            try
            {
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.NavigationOut, null, Defaults.ActionSubType.ToolbarButton);
                // Quran.isLoaded is cleared before every page is popped from the navigation stack.
                Quran.isLoaded = false;
                await Utilities.PopAllPagesAsync(Navigation);
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        private async void Contribute_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the Contribute screen with a localized title. Its address is Defaults.pc
                // followed by the string from BuildUserAgent(true).
                await Utilities.NavigateToScreenAsync(Navigation, Defaults.Screen.Settings, Utilities.GetResourceLng(BaseResourceKeys.Contribute), Defaults.pc + Utilities.BuildUserAgent(true), true, true);
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        private async void Tabs_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the tab order popup and clears the busy state once the push is awaited.
                await Utilities.PushPopupAsync(new TabOrderPopup());
                isBusy = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), App.Tag); }
        }

        #endregion Events
    }
}
