/*
 * Handles the Settings page's switch and tap events. StartToggleSave runs after a switch changes
 * night mode: it saves the switch value as a setting, reapplies the theme, and refreshes the
 * page's dependent controls in a fixed order. Other handlers confirm an app restart, reset the
 * pricing-plan scroll state, copy text to the clipboard, dismiss a sample popup with a scroll
 * nudge, save text and font choices, and show a storage-permission helper. Every handler is async
 * void and catches its own exceptions, writing them to the log instead of letting them escape to
 * the UI thread.
 */
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using NorraTro.Peace.Models;
using Syncfusion.XForms.Core;
using Utilities = NorraTro.Peace.Code.Utilities;
using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        private sealed partial class SwitchHandlers
        {
            /// <summary>
            /// Uses the instance's Sender, Args and Page, so those must be set before the call;
            /// Args.Value is the new switch state.
            /// </summary>
            internal async void StartToggleSave()
            {
                // Declared outside the try so the finally block can re-enable the same switch.
                Switch switchControl = null;
                try
                {
                    // Awaiting the delay returns control to the caller before any of the work
                    // below runs.
                    await System.Threading.Tasks.Task.Delay(Defaults.DelayTaskMillisecond);
                    // Keeps the BlurView id when the sender is not a Switch, and this id later
                    // decides which chip toggle is copied into the other.
                    var AutomationId = Defaults.ControlId.BlurView;
                    switchControl = Sender as Switch;
                    if (switchControl != null)
                    {
                        // Disabled until the finally block so the switch cannot be toggled again
                        // while the save and refresh are still running.
                        switchControl.IsEnabled = false;
                        AutomationId = switchControl.AutomationId;
                    }
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Args.Value.ToString(), Args.Value ? Defaults.ActionSubType.Toggle_On : Defaults.ActionSubType.Toggle_Off, AutomationId);
                    // Stores the value as the text of the bool, for example "True" when switched
                    // on.
                    CommonUtilities.SetSettings(Defaults.SettingKey.AppNightMode, Args.Value.ToString());
                    if (Args.Value)
                        Utilities.ApplyTheme(Quran.tabbedPage);
                    else
                        Utilities.ApplyTheme(Quran.tabbedPage);
                    Utilities.MarkPagesForReload();
                    // Read after the theme is applied, so the colour theme section is enabled only
                    // when the active themer is Light.
                    Page.colorThemeSection.IsEnabled = VelraVan.Code.Constants.AppThemer == VelraVan.Code.Enums.Themer.Light;
                    Page.RefreshBullets();
                    // The flag is raised only while the two chip toggles are copied into each
                    // other, and lowered right after. For example, with a BlurView id the
                    // alternate toggle's state is copied into the main one; otherwise the main
                    // one's state is copied into the alternate.
                    Page.FromInitializeComponent = true;
                    if (AutomationId == Defaults.ControlId.BlurView)
                        Page.toggleChipButton.IsToggled = Page.toggleChipButtonAlt.IsToggled;
                    else
                        Page.toggleChipButtonAlt.IsToggled = Page.toggleChipButton.IsToggled;
                    Page.FromInitializeComponent = false;
                    Page.UpdateReadingText();
                    Page.ApplySliderValues(true);
                    Utilities.RefreshLists();
                    Page.ActivatePickerRenderers();
                    Utilities.SetGridBackgroundFromTheme(Page.gridMain);
                    Page.UpdateSectionsVisibility(true, true);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
                }
                finally
                {
                    // Runs even after an exception, so the switch, the page controls and the
                    // loading indicator never stay locked.
                    if (switchControl != null)
                        switchControl.IsEnabled = true;
                    Page.SetControlsEnabled(true);
                    Page.SetLoadingIndicator(false);
                }
            }
        }

        private async void OnRebirthTapped(object sender, EventArgs e)
        {
            try
            {
                // Chooses the resource language for each of the four alert strings.
                bool blnFarsi = IsRightHandDirection;
                // True means the user pressed Restart, and false means Cancel.
                bool bln = await DisplayAlert(Utilities.GetResourceLng(NorraTro.Peace.Resources.Settings.RestartAppTitle, blnFarsi), Utilities.GetResourceLng(NorraTro.Peace.Resources.Settings.RestartAppMessage, blnFarsi), Utilities.GetResourceLng(NorraTro.Peace.Resources.Settings.RestartButtonTitle, blnFarsi), Utilities.GetResourceLng(NorraTro.Peace.Resources.Settings.CancelButtonTitle, blnFarsi));
                // The answer is logged whether or not the restart happens.
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Alert, bln.ToString(), Defaults.ActionSubType.Restart);
                if (bln)
                {
                    DependencyService.Get<IFaces>().TriggerRebirth();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        
        /// <summary>
        /// An expectedIndex of -1 applies the state for any display type. Any other value applies
        /// it only when DisplayType matches; for example, 2 against a DisplayType of 1 returns
        /// without changes.
        /// </summary>
        private async void SetStateAsync(int expectedIndex, bool animate)
        {
            try
            {
                if (expectedIndex != -1 && DisplayType != expectedIndex)
                    return;
                FrameCircle.IsVisible = false;
                retrySecondsLeft = -1;
                if (animate)
                {
                    // Only the animated path clears isFirstLoad and scrolls grdstgcopy to the top
                    // of the list.
                    isFirstLoad = false;
                    await listViewPricingPlans.ScrollToAsync(grdstgcopy, ScrollToPosition.Start, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        
        private async void OnCopyIndonesiaImageTapped(object sender, EventArgs e)
        {
            try
            {
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Constants.IdonsiaCompilationLink, Defaults.ActionSubType.Clipboard);
                // Copies the label's text, which is not the link value logged on the previous
                // line.
                await Xamarin.Essentials.Clipboard.SetTextAsync(CopyIndonesia.Text);
                CommonUtilities.ShowToast(Utilities.GetResourceLng(NorraTro.Peace.Resources.MainPage.Copied, IsRightHandDirection), EnmToastLength.Long);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        
        private async void OnToggleBackdropTapped(object sender, EventArgs e)
        {
            try
            {
                // Returns when the popup is already hidden, so repeated taps do nothing.
                bool IsPopupVisible = BackdropButtonSampleContentView.IsVisible;
                if (!IsPopupVisible)
                    return;
                resendSecondsLeft = -1;
                BackdropButtonSampleContentView.IsVisible = false;
                switcherbtnPricingPanel.IsAnimationPlaying = false;
                // Scrolls to CurrentScrollY plus Ph and then to CurrentScrollY minus Ph, the
                // second only after the first finishes. For example, 300 and 20 give 320 and then
                // 280.
                await listViewPricingPlans.ScrollToAsync(listViewPricingPlans.X, CurrentScrollY + Defaults.Ph, true);
                await listViewPricingPlans.ScrollToAsync(listViewPricingPlans.X, CurrentScrollY - Defaults.Ph, true);
                // Not awaited, so the handler ends while the animation is still running.
                Utilities.AnimateViewAsync(backdropButtonSampleView, 50, 6);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        
        private async void OnChoiceTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var Choice = e.Item as Choices;
                // The old text and font are read before any write, so the logged actions carry the
                // previous values.
                string OldTitleText = CommonUtilities.GetSettings(Defaults.SettingKey.TextFamily, Defaults.ChoiceTitleKey.TextUthmani);
                string OldTitleFont = CommonUtilities.GetSettings(Defaults.SettingKey.FontFamily, Defaults.ChoiceTitleKey.FontHafs);
                if (Choice.CategoryKey == Defaults.ChoiceCategory.Text)
                {
                    InitializeTextChoices(Choice.TitleKey);
                    CommonUtilities.SetSettings(Defaults.SettingKey.TextFamily, Choice.TitleKey);
                    // Each text choice fixes the font: TextOther sets Noor, TextSimple sets Naskh,
                    // and any other text sets Hafs.
                    if (Choice.TitleKey == Defaults.ChoiceTitleKey.TextOther)
                    {
                        CommonUtilities.SetSettings(Defaults.SettingKey.FontFamily, Defaults.ChoiceTitleKey.FontNoor);
                        Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Quran, Defaults.ActionSubType.Noor.ToString(), Defaults.ActionSubType.Script, Defaults.ActionSubType.ArabicOther.ToString(), OldTitleText);
                    }
                    else if (Choice.TitleKey == Defaults.ChoiceTitleKey.TextSimple)
                    {
                        CommonUtilities.SetSettings(Defaults.SettingKey.FontFamily, Defaults.ChoiceTitleKey.FontNaskh);
                        Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Quran, Defaults.ActionSubType.Naskh.ToString(), Defaults.ActionSubType.Script, Defaults.ActionSubType.ArabicSimple.ToString(), OldTitleText);
                    }
                    else
                    {
                        CommonUtilities.SetSettings(Defaults.SettingKey.FontFamily, Defaults.ChoiceTitleKey.FontHafs);
                        Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Quran, Defaults.ActionSubType.Hafs.ToString(), Defaults.ActionSubType.Script, Defaults.ActionSubType.ArabicUthmani.ToString(), OldTitleText);
                    }
                    // Reread from settings, so the backdrop shows only when the saved text family
                    // is TextOther.
                    backdrop.IsVisible = CommonUtilities.GetSettings(Defaults.SettingKey.TextFamily, Defaults.ChoiceTitleKey.TextUthmani) == Defaults.ChoiceTitleKey.TextOther;
                }
                else if (Choice.CategoryKey == Defaults.ChoiceCategory.Fonts)
                {
                    // A Fonts choice saves its own key as the font family. Choices in other
                    // categories save nothing but still refresh the preview and scroll.
                    CommonUtilities.SetSettings(Defaults.SettingKey.FontFamily, Choice.TitleKey);
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, OldTitleText, Defaults.ActionSubType.Font, Choice.TitleKey, OldTitleFont);
                }
                UpdateFontPreview();

                await listViewPricingPlans.ScrollToAsync(backdropButtonSampleView, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        
        private async void OnCirclebtnHelpBackupTapped(object sender, EventArgs e)
        {
            try
            {
                // While the helper is awaited the flag blocks a second one; it is cleared after
                // the await and also in the catch, so a failure cannot leave it set.
                if (IsPopupHelperVisible)
                    return;
                IsPopupHelperVisible = true;
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.NavigationOut, null, Defaults.ActionSubType.EnableAllowPermission);
                await DependencyService.Get<VelraVan.Code.IFacesCommon>().ShowPermissionHelper(EnmActionIntent.StorageLocation);
                IsPopupHelperVisible = false;
            }
            catch (Exception ex)
            {
                IsPopupHelperVisible = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
    }
}
