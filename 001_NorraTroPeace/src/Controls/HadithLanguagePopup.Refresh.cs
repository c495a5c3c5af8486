/*
 * Holds the close, refresh and helper routines of the hadith language popup. Closing works in four
 * steps: it drops the subscriptions, compares the opening snapshot taken in InitializePopup with
 * the current settings, raises the static isAwaiting flags for whatever differs, and completes
 * closeSource only when a flag is up before removing the page. RefreshOnMainThread(true) and
 * RefreshOnMainThread(false) bracket that whole sequence. isDismissing, declared with the other
 * fields, keeps ShowStoragePermissionHelper from running twice at once. The font reset writes each
 * size to four places together, so the preview labels, the pending values and the saved settings
 * stay in step.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Models;
using VelraVan.Code;
using static VelraVan.Code.Utilities;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Actions;
using static VelraVan.Code.Enums;
using static NorraTro.Peace.Code.Utilities;
using Device = Xamarin.Forms.Device;
using Xamarin.Essentials;

namespace NorraTro.Peace.Controls
{
    public partial class HadithLanguagePopup : PopupPage
    {
        /// <summary>
        /// Reloads the language list. When reached through OnRefreshRequested it runs inside
        /// Task.Run, on a thread-pool thread.
        /// </summary>
        private void RefreshView()
        {
            LoadLanguageChoices();
        }
        /// <summary>
        /// Does the same reload as RefreshView, reached from OnBackButtonPressed through Task.Run.
        /// </summary>
        private void RefreshViewOnBack()
        {
            LoadLanguageChoices();
        }
        /// <summary>
        /// hideCountdown starts at 10. Each of the first ten calls decrements it and returns true;
        /// the eleventh and every later call hides numberFrame and returns false. An exception is
        /// logged and also yields false.
        /// </summary>
        private bool TryConsumeSkip()
        {
            try
            {
                if (hideCountdown > 0)
                {
                    hideCountdown--;
                    return true;
                }
                numberFrame.IsVisible = false;
                return false;
            }
            catch (Exception ex) { WriteLog(ex, GetCurrentMethod()); return false; }
        }
        /// <summary>
        /// Drops the permission event and message subscriptions. Any exception during
        /// unsubscription is swallowed without logging.
        /// </summary>
        private void OnPageLoaded(object sender)
        {
            try
            {
                UnsubscribeFromPermissionEvent();
                UnsubscribeFromMessages();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Unsubscribes first so no handler fires while the popup is torn down. The finally block
        /// lowers the RefreshOnMainThread flag again whether removal succeeds or throws.
        /// </summary>
        private async void CloseHadithLanguagePopup()
        {
            try
            {
                UnsubscribeFromPermissionEvent();
                UnsubscribeFromMessages();
                RefreshOnMainThread(true);

                // A difference in either the bold or the background setting only requests a
                // settle.
                if (initialFirstSwitch != IsLetterBoldHadith || initialSecondSwitch != IsLightBackHadith)
                {
                    isAwaitingSettle = true;
                }
                // initialThirdSwitch was snapshotted from fourthSwitch, so this compares that
                // switch's opening value with IsLetterRightHadith.
                if (initialThirdSwitch != IsLetterRightHadith)
                {
                    isAwaitingRefresh = true;
                }
                if (initialFourthSwitch != IsLetterLeftHadith)
                {
                    isAwaitingLoad = true;
                    // When IsLetterLeftHadith is on and CurrentLanguage is Ot, the saved setting
                    // and the in-memory language both move to Fr.
                    if (IsLetterLeftHadith && CurrentLanguage == Languages.Ot)
                    {
                        VelraVan.Code.Utilities.SetSettings(Sk.LanguagesApp, Languages.Fr);
                        CurrentLanguage = Languages.Fr;
                    }
                }
                // Both keys must be non-empty. selectedLanguageKey is the language at opening, and
                // lastSelectedLanguage is set only by a tap, so an untouched list never triggers
                // this. Example: the popup opens on Fr and the user taps Tr, so the keys differ
                // and isAwaitingLoad is raised.
                if (IsLetterLeftHadith && selectedLanguageKey != string.Empty && lastSelectedLanguage != string.Empty && selectedLanguageKey != lastSelectedLanguage)
                {
                    isAwaitingLoad = true;
                }
                if (IsLetterLeftHadith && initialAutoSwitch != SelectedColorTheme)
                {
                    isAwaitingLoad = true;
                }
                // Each of the four cached numbers is matched against one font-size setting, and
                // any difference requests a settle.
                if (cachedWidth != LetterFontSizeHadith || lastWidth != LetterFontSizeHadithXS || cachedHeight != LetterFontSizeHadithS || lastHeight != LetterFontSizeHadithN)
                {
                    isAwaitingSettle = true;
                }

                // closeSource is completed with an empty KeyValueDisplay only when at least one
                // flag is raised; the static flags themselves carry what changed.
                if (isAwaitingSettle || isAwaitingRefresh || isAwaitingLoad)
                {
                    KeyValueDisplay kvdRes = new KeyValueDisplay();
                    closeSource.SetResult(kvdRes);
                }

                await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception e) { WriteLog(e, GetCurrentMethod()); }
            finally
            {
                RefreshOnMainThread(false);
            }
        }
        /// <summary>
        /// Logs the navigation, awaits OpenBrowser on Pr, and only after that call returns clears
        /// isDismissing and hides the busy indicator.
        /// </summary>
        private async void HideBusyIndicatorAsync()
        {
            try
            {
                SAction(Screen.HadithLanguagePopup, ActionType.NavigationOut, Pr, ActionSubType.Contact);

                await OpenBrowser(Pr, true);

                isDismissing = false;

                busyIndicator.IsVisible = busyIndicator.IsRunning = false;                
            }
            catch (Exception e) { WriteLog(e, GetCurrentMethod("GBAHIgPda0pC6ipcL0V2NgB1zXA=")); }
        }
        /// <summary>
        /// A second call made while the helper is open returns at once. The flag is cleared on both
        /// the normal path and the exception path, so a failed call does not block later ones.
        /// </summary>
        private async void ShowStoragePermissionHelper()
        {
            try
            {
                if (isDismissing) { return; }
                isDismissing = true;
                SAction(Screen.HadithLanguagePopup, ActionType.NavigationOut, null, ActionSubType.EnableAllowPermission);

                await DependencyService.Get<IFacesCommon>().ShowPermissionHelper(EnmActionIntent.StorageLocation);

                isDismissing = false;
            }
            catch (Exception e)
            {
                isDismissing = false;
                WriteLog(e, GetCurrentMethod());
            }
        }

        #region Label Click
        /// <summary>
        /// Asks for confirmation and logs the answer. On yes, it resets the four hadith font sizes
        /// to 15, 20, 16 and 15. Each size goes to its property, its Pending value in Code.Actions,
        /// its preview label and its saved setting, and RestoreFontSizes(false) then reapplies
        /// them.
        /// </summary>
        private async void lblLetterHadithNoProb_Clicked(object sender, EventArgs e)
        {
            try
            {
                bool result = await DisplayAlert(GetResourceLng(Sk.Attention), $"{GetResourceLng(Sk.RestartAppForActiveParam)}", GetResourceLng(Sk.YesContinue), GetResourceLng(Sk.Cancel));

                SAction(Screen.HadithLanguagePopup, ActionType.Alert, result.ToString(), ActionSubType.Restart);
                if (result)
                {
                    LetterFontSizeHadith = 15d;
                    Code.Actions.PendingHadithEnglishFontSize = LetterFontSizeHadith;
                    primaryTextLabel.FontSize = LetterFontSizeHadith;
                    VelraVan.Code.Utilities.SetSettings(Sk.LetterFontSizeHadith, LetterFontSizeHadith.ToString());

                    LetterFontSizeHadithXS = 20d;
                    Code.Actions.PendingHadithArabicFontSize = LetterFontSizeHadithXS;
                    bodyFontLabel.FontSize = LetterFontSizeHadithXS;
                    VelraVan.Code.Utilities.SetSettings(Sk.LetterFontSizeHadithXS, LetterFontSizeHadithXS.ToString());

                    LetterFontSizeHadithS = 16d;
                    Code.Actions.PendingHadithUrduFontSize = LetterFontSizeHadithS;
                    captionFontLabel.FontSize = LetterFontSizeHadithS;
                    VelraVan.Code.Utilities.SetSettings(Sk.LetterFontSizeHadithS, LetterFontSizeHadithS.ToString());

                    LetterFontSizeHadithN = 15d;
                    Code.Actions.PendingHadithOtherFontSize = LetterFontSizeHadithN;
                    captionLabel.FontSize = LetterFontSizeHadithN;
                    VelraVan.Code.Utilities.SetSettings(Sk.LetterFontSizeHadithN, LetterFontSizeHadithN.ToString());

                    RestoreFontSizes(false);
                }
            }
            catch (Exception ex) { WriteLog(ex, GetCurrentMethod()); }
        }
        #endregion
    }
}
