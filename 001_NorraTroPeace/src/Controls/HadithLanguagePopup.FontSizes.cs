/*
 * Handles the popup's settings controls: a language switch, four pairs of font-size step buttons,
 * a details toggle, a loading trigger and message subscriptions. Each font step changes a shared
 * Code.Defaults value within its bounds, copies it into a Code.Actions pending field and a preview
 * label, flashes the new number through ShowNumberFrame, and persists it with SetSettings.
 * RestoreFontSizes reads the saved values back onto the same labels. StartLoading and
 * LoadLanguageContent share the isDismissing flag and the busy indicator, and both reset them when
 * they catch an exception. Every handler logs its own exceptions instead of letting them escape.
 */
using Data;
using Localization;
using System;
using System.Runtime.CompilerServices;
using VelraVan.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.Controls
{
    public partial class HadithLanguagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Hidizer metodlari

        private void OnLanguageToggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            // Toggled also fires when the switch is set in code, so nothing is saved or logged
            // until isInitialized is true.
            if (isInitialized)
            {
                try
                {
                    // The setting is written first, then Defaults.QX, so a failure in the action
                    // call below still leaves both updated; e.Value.ToString() stores "True" or
                    // "False".
                    Utilities.SetSettings(StringTable.GetString262(), e.Value.ToString());
                    Code.Defaults.QX = e.Value;
                    // suppressLanguageEvents lets the switch be changed without recording a
                    // settings action, while the value is still saved above.
                    if (!suppressLanguageEvents)
                    {
                        Code.Actions.SAction(Code.Defaults.Screen.HadithLanguagePopup, Code.Defaults.ActionType.Settings, StringTable.aAw(), Code.Defaults.ActionSubType.LanguageHadith, StringTable.aaA(), e.Value.ToString());
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaa()));
                }
            }
        }

        private void DecreasePrimaryFont(object sender, EventArgs e)
        {
            try
            {
                // The step happens only while Pa is above PB, so PB acts as the floor; for example
                // Pa 12 and PB 10 gives 11, and at Pa equal to PB the click does nothing and no
                // number is shown.
                if (Code.Defaults.Pa > Code.Defaults.PB)
                {
                    Code.Defaults.Pa--;
                    // The same value goes to four places in a fixed order: the pending field, the
                    // preview label, the number frame and the saved setting, which uses the key
                    // RestoreFontSizes reads.
                    Code.Actions.PendingHadithEnglishFontSize = Code.Defaults.Pa;
                    primaryTextLabel.FontSize = Code.Defaults.Pa;
                    ShowNumberFrame(Code.Defaults.Pa.ToString());
                    Utilities.SetSettings(StringTable.GetString263(), Code.Defaults.Pa.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaB()));
            }
        }

        private void DecreaseSecondaryFont(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as DecreasePrimaryFont, with Pc as the floor for PC and the setting
                // key shared with IncreaseSecondaryFont.
                if (Code.Defaults.PC > Code.Defaults.Pc)
                {
                    Code.Defaults.PC--;
                    Code.Actions.PendingHadithArabicFontSize = Code.Defaults.PC;
                    bodyFontLabel.FontSize = Code.Defaults.PC;
                    ShowNumberFrame(Code.Defaults.PC.ToString());
                    Utilities.SetSettings(StringTable.GetString264(), Code.Defaults.PC.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aab()));
            }
        }

        private void DecreaseTertiaryFont(object sender, EventArgs e)
        {
            try
            {
                // Pd steps down only while it is above PE; the saved key matches the one
                // RestoreFontSizes uses for captionFontLabel.
                if (Code.Defaults.Pd > Code.Defaults.PE)
                {
                    Code.Defaults.Pd--;
                    Code.Actions.PendingHadithUrduFontSize = Code.Defaults.Pd;
                    captionFontLabel.FontSize = Code.Defaults.Pd;
                    ShowNumberFrame(Code.Defaults.Pd.ToString());
                    Utilities.SetSettings(StringTable.aaC(), Code.Defaults.Pd.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aac()));
            }
        }

        private void DecreaseQuaternaryFont(object sender, EventArgs e)
        {
            try
            {
                // oZ steps down only while above oz, and the result is shown on captionLabel and
                // saved under the key RestoreFontSizes reads for it.
                if (Code.Defaults.oZ > Code.Defaults.oz)
                {
                    Code.Defaults.oZ--;
                    Code.Actions.PendingHadithOtherFontSize = Code.Defaults.oZ;
                    captionLabel.FontSize = Code.Defaults.oZ;
                    ShowNumberFrame(Code.Defaults.oZ.ToString());
                    Utilities.SetSettings(StringTable.aaD(), Code.Defaults.oZ.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aad()));
            }
        }

        private void IncreasePrimaryFont(object sender, EventArgs e)
        {
            try
            {
                // The upper bound here is Pb, checked before the increment, so Pa can reach Pb but
                // never pass it; for example Pa 19 and Pb 20 gives 20, and a further click is
                // ignored.
                if (Code.Defaults.Pa < Code.Defaults.Pb)
                {
                    Code.Defaults.Pa++;
                    Code.Actions.PendingHadithEnglishFontSize = Code.Defaults.Pa;
                    primaryTextLabel.FontSize = Code.Defaults.Pa;
                    ShowNumberFrame(Code.Defaults.Pa.ToString());
                    Utilities.SetSettings(StringTable.GetString263(), Code.Defaults.Pa.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaE()));
            }
        }

        private void IncreaseSecondaryFont(object sender, EventArgs e)
        {
            try
            {
                // PC rises only while below PD, then follows the same four-step update as the
                // decrease handler.
                if (Code.Defaults.PC < Code.Defaults.PD)
                {
                    Code.Defaults.PC++;
                    Code.Actions.PendingHadithArabicFontSize = Code.Defaults.PC;
                    bodyFontLabel.FontSize = Code.Defaults.PC;
                    ShowNumberFrame(Code.Defaults.PC.ToString());
                    Utilities.SetSettings(StringTable.GetString264(), Code.Defaults.PC.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aae()));
            }
        }

        private void IncreaseTertiaryFont(object sender, EventArgs e)
        {
            try
            {
                // Pd rises only while below Pe, using the same setting key as
                // DecreaseTertiaryFont.
                if (Code.Defaults.Pd < Code.Defaults.Pe)
                {
                    Code.Defaults.Pd++;
                    Code.Actions.PendingHadithUrduFontSize = Code.Defaults.Pd;
                    captionFontLabel.FontSize = Code.Defaults.Pd;
                    ShowNumberFrame(Code.Defaults.Pd.ToString());
                    Utilities.SetSettings(StringTable.aaC(), Code.Defaults.Pd.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaF()));
            }
        }

        private void IncreaseQuaternaryFont(object sender, EventArgs e)
        {
            try
            {
                // oZ rises only while below PA; the label, pending field and setting are updated
                // as in DecreaseQuaternaryFont.
                if (Code.Defaults.oZ < Code.Defaults.PA)
                {
                    Code.Defaults.oZ++;
                    Code.Actions.PendingHadithOtherFontSize = Code.Defaults.oZ;
                    captionLabel.FontSize = Code.Defaults.oZ;
                    ShowNumberFrame(Code.Defaults.oZ.ToString());
                    Utilities.SetSettings(StringTable.aaD(), Code.Defaults.oZ.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaf()));
            }
        }

        private void ShowNumberFrame(string text)
        {
            try
            {
                numberLabel.Text = text;
                numberFrame.IsVisible = true;

                // Every call resets the countdown to 10, so repeated clicks keep the frame up.
                hideCountdown = 10;
                // Device.StartTimer calls TryConsumeSkip once a second and keeps calling it for as
                // long as it returns true.
                Device.StartTimer(TimeSpan.FromSeconds(1), TryConsumeSkip);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaG()));
            }
        }


        private void RestoreFontSizes(bool storeCurrent)
        {
            try
            {
                // Convert.ToInt16 turns a stored "14" into 14; text that is not a number or is
                // outside the Int16 range throws, the catch below logs it, and any labels already
                // set keep their new sizes.
                int size = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.GetString263(), Code.Defaults.Pa.ToString()));
                primaryTextLabel.FontSize = size;

                size = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.GetString264(), Code.Defaults.PC.ToString()));
                bodyFontLabel.FontSize = size;

                size = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.aaC(), Code.Defaults.Pd.ToString()));
                captionFontLabel.FontSize = size;

                size = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.aaD(), Code.Defaults.oZ.ToString()));
                captionLabel.FontSize = size;

                // When storeCurrent is true, the four sizes just applied are copied into fields,
                // in label order, so other code can compare against them later.
                if (storeCurrent)
                {
                    cachedWidth = primaryTextLabel.FontSize;
                    lastWidth = bodyFontLabel.FontSize;
                    cachedHeight = captionFontLabel.FontSize;
                    lastHeight = captionLabel.FontSize;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aag()));
            }
        }

        private void ToggleDetailsAndScroll(object sender, EventArgs e)
        {
            try
            {
                detailsLayout.IsVisible = !detailsLayout.IsVisible;
                // The scroll is started without awaiting it, and it runs whether the panel was
                // just shown or hidden.
                contentScroll.ScrollToAsync(detailsLayout, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aaH()));
            }
        }

        private void StartLoading(object sender, EventArgs e)
        {
            try
            {
                // isDismissing makes repeated taps do nothing until it is cleared; the catch here
                // and the one in LoadLanguageContent clear it so a later tap can try again.
                if (!isDismissing)
                {
                    isDismissing = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    // The busy indicator is turned on first, then HideBusyIndicatorAsync is queued
                    // on the main thread.
                    Device.BeginInvokeOnMainThread(HideBusyIndicatorAsync);
                }
            }
            catch (Exception ex)
            {
                isDismissing = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;

                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aah()));
            }
        }

        private void LoadLanguageContent(object sender, EventArgs e)
        {
            try
            {
                bool hasPermission = DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);
                // Without storage permission the collapsed panel is shown and a request is made,
                // and the request's result replaces hasPermission for the check below.
                if (!hasPermission)
                {
                    isLayoutDone = true;

                    collapsedPanel.IsVisible = true;
                    hasPermission = Code.Utilities.A().RequestStoragePermission(Code.Defaults.ActionSubType.DBHadith, Code.Defaults.Screen.HadithLanguagePopup);
                }
                if (hasPermission)
                {
                    languageLabel.Text = Code.Utilities.GetResourceLng(StringTable.VQ(), StringTable.GetString18());
                    Code.Utilities.A(languageIcon, VelraVan.Code.Utilities.GetResource(StringTable.StringAt829(), null));

                    // The hadith sync is skipped while a hadith restore or Quran check is running.
                    if (!DbMaintenance.IsHadithRestoreRunning && !DbMaintenance.IsQuranCheckRunning)
                    {
                        // The sync runs on the first load, or again once the language has changed.
                        if (!hadithsListShown || (hadithsListShown && hasLanguageChanged))
                        {
                            hadithsListShown = true;

                            UI.HadithsList.SyncHadithDatabase(StringTable.aaI());
                        }
                    }
                }

                // The flag is cleared on every pass that does not throw, whether or not a sync ran
                // or permission was granted.
                hasLanguageChanged = false;
            }
            catch (Exception ex)
            {
                // Clears the same loading state that StartLoading sets, so the popup does not stay
                // busy after a failure.
                isDismissing = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;

                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aai()));
            }
        }

        private void UnsubscribeFromMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.aaJ());
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString282()), StringTable.aaj());
            }
        }

        private void SubscribeToMessages()
        {
            try
            {
                // Unsubscribing first keeps OnPageLoaded from being registered twice when this
                // method runs more than once.
                MessagingCenter.Unsubscribe<object>(this, StringTable.aaJ());
                MessagingCenter.Subscribe<object>(this, StringTable.aaJ(), new Action<object>(OnPageLoaded));
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.xp()));
            }
        }

        private void UnsubscribeFromPermissionEvent()
        {
            try
            {
                // Removing a handler that was never attached does nothing in C#, so this can be
                // called more than once.
                Code.Utilities.A().OnPermissionStorage -= HideDetailsPanel;
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ZH()));
            }
        }

        private void UpdateLastOffset(object sender, EventArgs e)
        {
            try
            {
                (bool changed, double offset, string message) = Code.Utilities.A(sender, lastOffset);
                // lastOffset changes only when the returned flag is true, and the returned message
                // is not used.
                if (changed)
                {
                    lastOffset = offset;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.xx()));
            }
        }
        #endregion Hidizer metodlari
    }
}
