/*
 * Loads stored preferences into the Settings page controls and handles a few of its choice taps.
 * RefreshSettingsView is the entry point. It resets the page flags and decides which permission,
 * alarm and optional panels show. It then calls LoadAllSettings, which reads each preference with
 * a default through VelraVan.Code.Utilities.GetSettings and pushes it into toggles, pickers,
 * sliders and choice lists, and only afterwards marks the page loaded. The flags isLoaded,
 * isLoadingPickers, isPopulatingPickers and isUpdatingSliders are raised while controls are being
 * filled from code, and isLoaded decides whether PopulatePicker animates and how a language tap is
 * dispatched. Tap handlers write the chosen TitleKey back with SetSettings and record a Settings
 * action.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Models;
using NorraTro.Peace.Controls;
using Syncfusion.SfRadialMenu.XForms;
using VelraVan.Code;
using Localization;
using static NorraTro.Peace.Code.Defaults;
using PanCardView.Controls;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;

using Syncfusion.SfCalendar.XForms;
using Xamarin.CommunityToolkit.Helpers;
using static VelraVan.Code.Constants;
using static NorraTro.Peace.Code.Utilities;
using Utilities = NorraTro.Peace.Code.Utilities;
using System.Net.Http;
using VelraVan.Code.API;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {

        /// <summary>
        /// The base handler runs first, then Actions.FlushScreenSettings is given the Settings and
        /// Self screens. An exception is logged so it cannot escape the lifecycle callback.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                Actions.FlushScreenSettings(Defaults.Screen.Settings, Defaults.Screen.Self);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aAo()));
            }
        }		

		/// <summary>
		/// Rebuilds the whole page from stored settings. It clears isLoaded and hasPendingChange,
		/// re-enables controls, picks which panels show and fills every control through
		/// LoadAllSettings. It then caches the four font sizes in Actions and finally sets
		/// isLoaded. The finally block sets isLoaded again, so an exception part way through never
		/// leaves the page marked as still loading.
		/// </summary>
		private void RefreshSettingsView()
        {
            try
            {
				// isLoaded stays false during the fill, so pickers filled by PopulatePicker appear
				// without their attention animation.
				isLoaded = false;
				hasPendingChange = false;

				// Undoes the busy state that OnLanguageTapped leaves behind (ddlUI disabled,
				// loading indicator on), so the page is usable again after a language change.
				busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                SetLoadingIndicator(false);
                ddlUI.IsEnabled = true;

                SetControlsEnabled(true);
                btnSubscribe.IsVisible = grdTrail.IsVisible = qv;

                Utilities.ApplyStackLayoutBackground(frSettings);

                // A HeightRequest of -1 lets the layout size the frame to its content, while 0
                // collapses it so the hidden frame takes no space. stackAutoPlayEvents uses the
                // same pair.
                if (Pj)
                {
                    frAddressSearch.IsVisible = true;
                    frAddressSearch.HeightRequest = -1;
                }
                else
                {
                    frAddressSearch.IsVisible = false;
                    frAddressSearch.HeightRequest = 0;
                }

                // -1 marks contentTop as not yet measured, so the content's Y position is captured
                // on the first refresh only and kept on later ones.
                if (contentTop == -1)
                {
                    contentTop = stContent.Y;
                }

                // PlayIntroAnimation does something only when isSaving is set. LoadAllSettings
                // then fills every control from stored values before the labels and sections below
                // are updated.
                PlayIntroAnimation();
                LoadAllSettings();

                lblVersion.Text = Utilities.GetVersionText(true, false, StringTable.GetString115());

                // Each font size is read as a string, using oV, oX, Pa or PC as text for the
                // default, and converted with Convert.ToInt16. A stored value that is not numeric
                // or is outside the Int16 range throws, and the refresh ends in the catch with the
                // later panels not updated.
                Actions.LastFontSize = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.agV(), oV.ToString()));
                Actions.LastFontSizeTranslation = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.agW(), oX.ToString()));
                Actions.LastHadithEnglishFontSize = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.GetString263(), Pa.ToString()));
                Actions.LastHadithArabicFontSize = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.GetString264(), PC.ToString()));

                UpdateSectionsVisibility(true, isLocked);

				// isLocked is cleared only after UpdateSectionsVisibility has seen it as true, so
				// the picker renderers and the pgSubscribe call run once for each lock.
				if (isLocked)
				{
					isLocked = false;
                    ActivatePickerRenderers();

					Utilities.A(pgSubscribe);
				}

                // grdAllow shows when either permission set is missing. For example, location
                // granted with storage denied still shows it; only both granted hides it.
                bool hasStorage = DependencyService.Get<IFacesCommon>().HasPermissions(Enums.GetEnmListStorage(), false, true);
                if (!DependencyService.Get<IFacesCommon>().HasPermissions(Enums.GetEnmListLocation(), false, false) || !hasStorage)
                {
                    grdAllow.IsVisible = true;
				}
                else
                {
                    grdAllow.IsVisible = false;
                }

                // The exact-alarm row shows only on SDK 33 or later when the platform reports that
                // exact alarms cannot be scheduled. Below 33 it stays hidden whatever the call
                // returns.
                bool canScheduleExactAlarms = DependencyService.Get<IFaces>().CanScheduleExactAlarms();
                if (AppInfo.SdkNumber >= 33 && !canScheduleExactAlarms)
                {
                    grdExactAlarms.IsVisible = true;
                }
                else
                {
                    grdExactAlarms.IsVisible = false;
                }

				// The message goes out only while messageSent is false and activeCount is below
				// qX. Each send sets messageSent and increments activeCount, so within this page
				// the message is sent at most once while messageSent stays set.
				if (!messageSent && activeCount < qX)
				{
					messageSent = true;
					activeCount++;
					MessagingCenter.Send<object>(this, StringTable.aLg());
				}
                if (!VelraVan.Code.Constants.f)
                {
                    App.CheckAppRatingStatus(false);
                }
                // grdTestVersion becomes visible only once activeCount has reached qX and
                // Constants.f is false. App.CheckAppRatingStatus above depends on the same f
                // check.
                grdTestVersion.IsVisible = !VelraVan.Code.Constants.f && !(activeCount < qX);
				// Both sections use the same threshold test: the stored integer, with
				// StringTable.GetString230 as default and parsed by Convert.ToInt32, must be
				// greater than Ra, besides each section's own IsAvailable check. A non-numeric
				// stored value throws here.
				primarySection.IsVisible = primarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.GetString275(), StringTable.GetString230())) > Ra;

                secondarySection.IsVisible = secondarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.GetString275(), StringTable.GetString230())) > Ra;

                UpdateLabelsOnMainThread();
                // gdrNoorAll shows only when the stored text choice equals TextOther. When nothing
                // is stored, TextUthmani is the default, so it stays hidden.
                gdrNoorAll.IsVisible = VelraVan.Code.Utilities.GetSettings(StringTable.GetString245(), Defaults.ChoiceTitleKey.TextUthmani) == Defaults.ChoiceTitleKey.TextOther;

                // isLoaded is set before the version-gate and enter-action steps, and again in
                // finally, so a failure in those later steps still leaves the page marked as
                // loaded.
                isLoaded = true;
				// The first item of the gate status is passed to Utilities.A together with rdsm,
				// and when it is true QM is passed with rdsm in a second call.
				var cixMem = Utilities.GetVersionGateStatusAlt();

				Utilities.A(rdsm, cixMem.Item1);
				if (cixMem.Item1)
				{
                    Utilities.A(rdsm, QM);
				}

				// skipEnterAction suppresses the Enter action for exactly one refresh. When it is
				// set it is cleared instead of logging, so the following refresh logs again.
				if (!skipEnterAction)
                {
					Quran.SAction(Defaults.Screen.Settings, true, Defaults.ActionSubType.Enter, null, null, null, null, null);
				}
				else
					skipEnterAction = false;
			}
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString566()));
            }
			finally
			{
				isLoaded = true;
			}
		}

        /// <summary>
        /// Runs only while isSaving is set. It queues StartResendTimer on the main thread, shows
        /// grdLogout, starts the sign-out animation and shakes resendButton. isSaving is cleared at
        /// once, so a later refresh does not replay any of this.
        /// </summary>
        private void PlayIntroAnimation()
        {
            try
            {
              
                if (isSaving)
                {
                    Device.BeginInvokeOnMainThread(StartResendTimer);
                    grdLogout.IsVisible = true;
                    isSaving = false;

                    animationViewSignOut.IsAnimationPlaying = true;
                    Utilities.AnimateButtonAsync(resendButton, 50, 6);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZM()));
            }
        }

        /// <summary>
        /// stackAutoPlayEvents is shown when any of the five auto-play event toggles is on, and
        /// collapsed only when all five are off. The collapse is skipped when the stack is already
        /// hidden, so repeated calls change nothing.
        /// </summary>
        void UpdateSubOptionsVisibility()
        {
            try
            {
                if (tgdPlayStartClicked.IsToggled || tgdPlayScrollMoving.IsToggled || tgdPlayEelementClicked.IsToggled || tgdPlayselectionChanged.IsToggled || tgdPlayQueueEnded.IsToggled)
                {
                    stackAutoPlayEvents.IsVisible = true;
                    stackAutoPlayEvents.HeightRequest = -1;
                }
                else
                {
                    if (stackAutoPlayEvents.IsVisible)
                    {
                        stackAutoPlayEvents.IsVisible = false;
                        stackAutoPlayEvents.HeightRequest = 0;
                    }
                }
            }
            catch (Exception ex)
            {
               Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZm()));
            }
        }

        /// <summary>
        /// isLoadingPickers is raised for the whole method. It is lowered after the try/catch, so
        /// it is false again even when an exception has been logged.
        /// </summary>
        private void LoadPickerSettings()
        {
			isLoadingPickers = true;
			try
            {
                // Each of the five stored values defaults to an empty string. Empty means that
                // event is off, and its toggle and picker are left untouched.
                string x = VelraVan.Code.Utilities.GetSettings(StringTable.aHp(), string.Empty);
                string x1 = VelraVan.Code.Utilities.GetSettings(StringTable.aHQ(), string.Empty);
                string x2 = VelraVan.Code.Utilities.GetSettings(StringTable.aHq(), string.Empty);
                string x3 = VelraVan.Code.Utilities.GetSettings(StringTable.aHR(), string.Empty);
                string x4 = VelraVan.Code.Utilities.GetSettings(StringTable.aHr(), string.Empty);

                // A non-empty value turns the matching toggle on and fills its length picker and
                // target button with the value preselected. For example, a stored x1 drives
                // tgdPlayScrollMoving, pckLength1 and pckTargetRecitationPlayScrollMoving. Passing
                // false for verifyPat keeps PopulatePicker's save-panel branch from running during
                // load.
                if (x != string.Empty)
                {
                    tgdPlayStartClicked.IsToggled = true;
                    PopulatePicker(pckLength, pckTargetRecitationPlayStartClicked, x, false);
                }
                if (x1 != string.Empty)
                {
                    tgdPlayScrollMoving.IsToggled = true;
                    PopulatePicker(pckLength1, pckTargetRecitationPlayScrollMoving, x1, false);
                }
                if (x2 != string.Empty)
                {
                    tgdPlayEelementClicked.IsToggled = true;
                    PopulatePicker(pckLength2, pckTargetRecitationPlayEelementClicked, x2, false);
                }
                if (x3 != string.Empty)
                {
                    tgdPlayselectionChanged.IsToggled = true;
                    PopulatePicker(pckLength3, pckTargetRecitationPlayselectionChanged, x3, false);
                }
                if (x4 != string.Empty)
                {
                    tgdPlayQueueEnded.IsToggled = true;
                    PopulatePicker(pckLength4, pckTargetRecitationPlayQueueEnded, x4, false);
                }

                // Sub-option visibility is worked out once, after all five toggles have been set.
                UpdateSubOptionsVisibility();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZN()));
            }
			isLoadingPickers = false;
		}

		/// <summary>
		/// Runs API.DataWahy on a thread-pool thread and awaits it. As an async void method it
		/// returns to its caller at the first await. An exception inside the task is logged and
		/// turned into a false result instead of reaching the caller.
		/// </summary>
		internal async void InitializeAsync()
		{
			await Task.Run(() =>
			{
				try
				{
                    var ApiSettings = API.DataWahy();

                    return true;
                }
				catch (Exception ex)
				{
					Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZn()));
                    return false;
                }
			});
		}


        /// <summary>
        /// Shows the picker and its button, refills the picker with the third item of each tuple
        /// from Defaults.A(true) and selects the first entry. When x is non-empty, it then selects
        /// the item that Defaults.E maps x to.
        /// </summary>
        private void PopulatePicker(Picker pck, ImageButtonCustom img, string x, bool verifyPat)
        {
            try
            {
                pck.IsVisible = true;
                img.IsVisible = true;

                // The items are cleared first, so repeated calls for the same picker do not append
                // duplicate entries.
                pck.Items.Clear();

                foreach (Tuple<string, string, string> t in Defaults.A(true))
                {
                    pck.Items.Add(t.Item3);
                }
                // Index 0 is set first, so the picker has a selection when x is empty.
                pck.SelectedIndex = 0;

                if (x != string.Empty)
                {
                    pck.SelectedItem = Defaults.E(x);
                }

                // The verifyPat branches are checked in order. An empty stored value for
                // StringTable.aZn() queues ResendCodeAsync. Otherwise, on the first load with
                // grdSave hidden, the panel is shown, its texts are set, retrySecondsLeft is reset
                // to Defaults.Pf before StartRetryTimer is queued, and the panel is shaken. A
                // panel that is already visible is only shaken again.
                if (verifyPat)
                {
                    if (VelraVan.Code.Utilities.GetSettings(StringTable.aZn(), string.Empty) == string.Empty)
                    {
                        Device.BeginInvokeOnMainThread(ResendCodeAsync);
                    }
                    else if (isFirstLoad && !grdSave.IsVisible)
                    {
                        this.grdSave.IsVisible = true;
                        retrySecondsLeft = Defaults.Pf;
                        this.lblBlurrySave.Text = Defaults.a();
                        this.lblSaveMessage.Text = Defaults.b();

						Utilities.AnimateViewAsync(grdSave, 50, 6);
                            Device.BeginInvokeOnMainThread(StartRetryTimer);
                    }
                    else if (grdSave.IsVisible)
                    {
                        Utilities.AnimateViewAsync(grdSave, 50, 6);
                    }
                }
                // Only calls made after the page has loaded animate the picker. Calls made during
                // RefreshSettingsView leave it still.
                if (isLoaded)
                {
                    Utilities.AnimateViewAsync(pck, 50, 6);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZO()));
            }
        }

        /// <summary>
        /// Reads every stored preference with its default and applies it to the controls in a fixed
        /// order: text and font, font sizes, auto-play pickers, language, auto-play, reading mode,
        /// toggles, sliders, tab icons, font preview, number pickers, time format and language
        /// toggles. A failure is logged, and every control after the failing step keeps its
        /// previous state.
        /// </summary>
        private void LoadAllSettings()
        {
            try
            {
                string sText = VelraVan.Code.Utilities.GetSettings(StringTable.GetString245(), Defaults.ChoiceTitleKey.TextUthmani);
                string sFont = VelraVan.Code.Utilities.GetSettings(StringTable.GetString246(), Defaults.ChoiceTitleKey.FontHafs);

                // isRestoring triggers a one-time adjustment based on the device time zone's
                // display name. It is cleared first, so a later refresh cannot repeat it. A null
                // display name becomes "/", which matches none of the substrings below.
                if (isRestoring)
                {
                    isRestoring = false;

                    string tzDisplayName = TimeInfo.TimeZoneDisplayName ?? $"/";

                    // The name is lower-cased and tested for substrings in order, and the first
                    // matching branch wins. A name containing "maghreb" switches the text to
                    // TextOther and the font to FontNoor and stores both, so sText and sFont below
                    // already hold the new values.
                    if (tzDisplayName.ToLower().Contains("maghreb"))
                    {
                        sText = Defaults.ChoiceTitleKey.TextOther;
                        sFont = Defaults.ChoiceTitleKey.FontNoor;

                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString245(), sText);
                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString246(), sFont);

                    }
                    else if (tzDisplayName.ToLower().Contains("arab") || tzDisplayName.ToLower().Contains("গ্রীনউইচ") || tzDisplayName.ToLower().Contains("الغربي عربية") || tzDisplayName.ToLower().Contains("mecz"))
                    {
                        VelraVan.Code.Utilities.SetSettings(StringTable.afn(), StringTable.qF());
                        VelraVan.Code.Utilities.GetSettings(StringTable.afd(), StringTable.to());
                    }
                    else if (tzDisplayName.ToLower().Contains("falkland") || tzDisplayName.ToLower().Contains("atl"))
                    {

                        VelraVan.Code.Utilities.GetSettings(StringTable.afd(), StringTable.to());
                    }
                }

                // The text choices are built from sText before both the text and font selections
                // are applied to choices.
                InitializeTextChoices(sText);
                choices.SetSelected(new Choices(Defaults.ChoiceCategory.Text, sText));
                choices.SetSelected(new Choices(Defaults.ChoiceCategory.Fonts, sFont));

                UpdateFontSizeDisplay();
                LoadFontSizes();
                // LoadPickerSettings fills the five auto-play event pickers while isLoaded is
                // still false, so they are not animated.
                LoadPickerSettings();
				InitializeLanguageChoices();
                InitializeAutoPlayChoices();
                string sLang = VelraVan.Code.Utilities.GetSettings(StringTable.afy(), Defaults.Languages.En);
                ddlUI.SetSelected(new Choices(Defaults.ChoiceCategory.Language, sLang));

                string sAutoPlay = VelraVan.Code.Utilities.GetSettings(StringTable.Zq(), Defaults.EnmAudio.AutoPlayNext.ToString());
                ddlEpisodeAutoPlay.SetSelected(new Choices(Defaults.ChoiceCategory.AutoPlay, sAutoPlay));

                string sReadingMode = VelraVan.Code.Utilities.GetSettings(StringTable.ZU(), Defaults.ChoiceTitleKey.ReadingContinuous);

                // When Qo is false, the reading-mode list is hidden and a stored ReadingContinuous
                // is replaced by ReadingLine and saved. Any other stored mode is kept as it is.
                if (!Qo)
                {
                    stackReadingMode.IsVisible = false;
                    if (sReadingMode == Defaults.ChoiceTitleKey.ReadingContinuous)
                    {
                        sReadingMode = Defaults.ChoiceTitleKey.ReadingLine;
                        VelraVan.Code.Utilities.SetSettings(StringTable.ZU(), sReadingMode);
                    }
                }
                else
                {
                    InitializeReadingModeChoices();
                    stackReadingMode.SetSelected(new Choices(Defaults.ChoiceCategory.ReadingMode, sReadingMode));
                }

                // Each toggle parses its stored string with Convert.ToBoolean, using one of two
                // StringTable values as the default. A stored value other than true or false
                // (case-insensitive, surrounding spaces allowed) throws FormatException and stops
                // the rest of the loading.
                cbKeepScreenActive.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString277(), StringTable.GetString233()));
                tgdHideButtomMenu.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aOK(), StringTable.GetString237()));
                cbMusicScroll.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.Zu(), StringTable.GetString233()));
                // switchPrayerAudio takes its state from CheckLiveDirectEnabled rather than from a
                // stored key, just as checkBoxLiveData below takes Defaults.qF.
                switchPrayerAudio.IsToggled = VelraVan.Code.Utilities.CheckLiveDirectEnabled;
                tgdMushafView.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aNJ(), StringTable.GetString237()));
                tgdLocationAllow.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.agZ(), StringTable.GetString237()));
                tgdOption1.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHA(), StringTable.GetString237()));
                tgdOption2.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHB(), StringTable.GetString237()));
                tgdOption3.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aMH(), StringTable.GetString233()));
                tgdOption4.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHC(), StringTable.GetString233()));
                tgdOption5.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.agY(), StringTable.GetString233()));
                cbSeatSelect.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.za(), StringTable.GetString237()));
                cbShutDownOnInactive.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.StringEntry5339(), StringTable.GetString233()));
                tgdJumpToBook.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.xy(), StringTable.GetString237()));
                tgbKeyboardToggle.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.StringEntry5340(), StringTable.GetString233()));
                checkBoxLiveData.IsToggled = Defaults.qF;
                tgdIndoPak.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString267(), StringTable.GetString233()));
                tgb2.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString267(), StringTable.GetString233()));
                // UpdateReadingText runs after tgdIndoPak has been set, because it reads that
                // toggle to choose its image path and label text.
                UpdateReadingText();
                // Moves the three sliders to the theme's colour values while isUpdatingSliders is
                // raised.
                ApplySliderValues(true);
                tgdShowFailed.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString255(), StringTable.GetString233()));
				// Defaults.QE is kept equal to the toggle's loaded state.
				Defaults.QE = tgdShowFailed.IsToggled;
                InitializeTabIconChoices();

                string tabIconTitle = VelraVan.Code.Utilities.GetSettings(StringTable.aHW(), Defaults.EnmTabIconTitle.IconTitle.ToString());
                choices2.SetSelected(new Choices(Defaults.ChoiceCategory.TabIconTitle, tabIconTitle));

                // UpdateFontPreview runs after the text, font and reading-mode settings above have
                // been stored, because it reads them back from settings rather than from the
                // locals.
                UpdateFontPreview();

				// isPopulatingPickers is raised only around the three PopulateNumberPicker calls.
				// Each call gets two StringTable keys and a localized label.
				isPopulatingPickers = true;

				PopulateNumberPicker(this.pckCountries, StringTable.aCI(), StringTable.aCi(), Utilities.GetResourceLng(StringTable.Rr(), StringTable.GetString18()));
				PopulateNumberPicker(this.pckCoordinates, StringTable.aCJ(), StringTable.aCj(), Utilities.GetResourceLng(StringTable.RR(), StringTable.GetString18()));
				PopulateNumberPicker(this.pckTimezone, StringTable.aCK(), StringTable.aCi(), Utilities.GetResourceLng(StringTable.Rq(), StringTable.GetString18()));

				isPopulatingPickers = false;

				// The prayer-time parameters grid is enabled only when the app theme is Light.
				grdPrayerTimeParams.IsEnabled = VelraVan.Code.Constants.AppThemer == Enums.Themer.Light;

				LoadTimeFormatChoices();

                string tc = VelraVan.Code.Utilities.GetSettings(StringTable.agO(), Defaults.EnmTimeFormats.HH12.ToString());
                ddlTimeFormat.SetSelected(new Choices(Defaults.ChoiceCategory.TimeFormat, tc));

                tgdShowPage.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString258(), StringTable.GetString237()));

                tgbClickToRead.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString259(), StringTable.GetString237()));
                tgdViewHeader.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString260(), StringTable.GetString233()));
                optionSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString261(), StringTable.GetString233()));

                UpdateLanguageToggles();
                LoadLanguageChoices();

                // The final language selection uses Defaults.oA rather than a value read from
                // settings.
                languageChoices.SetSelected(new Choices(Defaults.ChoiceCategory.Language, Defaults.oA));
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5341()));
            }
        }

		/// <summary>
		/// Chooses one resource path and one localized label from the tgdIndoPak toggle. The path
		/// goes to both pgImageCal and pgSpashscreen, and lblDim1 copies lblDim, so each pair
		/// always shows the same choice.
		/// </summary>
		private void UpdateReadingText()
		{
			try
			{
                string path = tgdIndoPak.IsToggled ? VelraVan.Code.Utilities.GetResource(StringTable.StringAt832(), null) : VelraVan.Code.Utilities.GetResource(StringTable.StringAt831(), null);

                Utilities.A(pgImageCal,path);
                Utilities.A(pgSpashscreen, path);

                lblDim.Text = tgdIndoPak.IsToggled ? Utilities.GetResourceLng(StringTable.nI(), StringTable.GetString18()) : Utilities.GetResourceLng(StringTable.Qt(), StringTable.GetString18());
                lblDim1.Text = lblDim.Text;
				
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5342()));
			}
		}

		/// <summary>
		/// Gets the theme's colour tuple for k and writes red, green and blue into trackWidth,
		/// trackHeight and trackRotation. isUpdatingSliders is raised only while the three values
		/// are assigned. The tuple is fetched before the try, so it is returned even if a later
		/// step throws and is logged.
		/// </summary>
		private (int rgbRED, int rgbGREEN, int rgbBLUE) ApplySliderValues(bool k)
		{
			(int rgbRED, int rgbGREEN, int rgbBLUE) rgb = Utilities.GetThemeRgbTuple(k);
           
            try
			{
                isUpdatingSliders = true;
	
				trackWidth.Value = rgb.rgbRED;
                trackHeight.Value = rgb.rgbGREEN;
                trackRotation.Value = rgb.rgbBLUE;
                
                isUpdatingSliders = false;
  
                // Each label shows its prefix plus the value read back from the slider, which
                // reflects the slider's own clamping. For example, a tuple value of 300 on a
                // slider with Maximum 255 shows 255.
                lblTrackWidth.Text = StringTable.StringEntry5343() + trackWidth.Value.ToString();
                lblTrackHeight.Text = StringTable.StringEntry5344() + trackHeight.Value.ToString();
                lblTrackRotation.Text = StringTable.StringEntry5345() + trackRotation.Value.ToString();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5346()));
            }

            return rgb;
		}
		
		/// <summary>
		/// Applies the stored translation font size to both English preview labels and the
		/// rsvEnglish slider, then shows the slider's value. It uses the same key and oX default
		/// that RefreshSettingsView caches as LastFontSizeTranslation.
		/// </summary>
		private void UpdateFontSizeDisplay()
        {
            try
            {
                int uiValue = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.agW(), oX.ToString()));
                lblEnglish.FontSize = uiValue;
                lblEnglish1.FontSize = uiValue;

                rsvEnglish.Value = uiValue;
                lblFontSize.Text = rsvEnglish.Value.ToString();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5347()));
            }
        }

        /// <summary>
        /// Sets the Arabic preview label's font family, size and sample text from the stored font
        /// kind, size and text choice. An empty family from Utilities.GetFont assigns null, which
        /// returns the label to the default font.
        /// </summary>
        private void UpdateFontPreview()
        {
            try
            {
                string sFontKind = VelraVan.Code.Utilities.GetSettings(StringTable.GetString246(), Defaults.ChoiceTitleKey.FontHafs);
                string sFontFamily = Utilities.GetFont(sFontKind);

                if (sFontFamily == string.Empty)
                {
                    lblArm.FontFamily = null;
                }
                else
                {
                    lblArm.FontFamily = sFontFamily;
                }

                int uiValue = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(StringTable.agV(), oV.ToString()));

                lblArm.FontSize = uiValue;

                rsvAra.Value = uiValue;
                lblFontSize1.Text = rsvAra.Value.ToString();

                string sText = VelraVan.Code.Utilities.GetSettings(StringTable.GetString245(), Defaults.ChoiceTitleKey.TextUthmani);
                string sReadingMode = VelraVan.Code.Utilities.GetSettings(StringTable.ZU(), Defaults.ChoiceTitleKey.ReadingContinuous);

                if (!Qo && sReadingMode == Defaults.ChoiceTitleKey.ReadingContinuous)
                {
                    sReadingMode = Defaults.ChoiceTitleKey.ReadingLine;
                }

                // The sample text depends first on the text choice, then on the font kind and on
                // whether AppInfo.VersionMajor is below 7. For example, TextSimple with FontHafs
                // on major version 6 gets StringEntry5349 and on 7 gets StringEntry5350. Outside
                // TextOther and TextSimple, FontDigitalKhatt gets StringEntry5353 on any version.
                if (sText == Defaults.ChoiceTitleKey.TextOther)
                {
                    lblArm.Text = StringTable.StringEntry5348();
                }
                else if (sText == Defaults.ChoiceTitleKey.TextSimple)
                {
                    if (sFontKind == Defaults.ChoiceTitleKey.FontHafs && AppInfo.VersionMajor < 7)
                    {
                        lblArm.Text = StringTable.StringEntry5349();
                    }
                    else if (sFontKind == Defaults.ChoiceTitleKey.FontHafs)
                    {
                        lblArm.Text = StringTable.StringEntry5350();
                    }
                    else if (sFontKind == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                    {
                        lblArm.Text = StringTable.StringEntry5351();
                    }
                    else
                    {
                        lblArm.Text = StringTable.StringEntry5352();
                    }
                }
                else
                {
                    if (AppInfo.VersionMajor < 7)
                    {
                        if (sFontKind == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                        {
                            lblArm.Text = StringTable.StringEntry5353();
                        }
                        else
                        {
                            lblArm.Text = StringTable.StringEntry5354();
                        }
                    }
                    else
                    {
                        if (sFontKind == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                        {
                            lblArm.Text = StringTable.StringEntry5353();
                        }
                        else
                        {
                            lblArm.Text = StringTable.StringEntry5355();
                        }
                    }
                }

				// Hiding and reshowing the label makes its layout measure it again with the new
				// font, size and text.
				lblArm.IsVisible = false;
				lblArm.IsVisible = true;
			}
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5356()));
            }
        }

        /// <summary>
        /// Waits up to 5000 ms for Constants.SemaphorePopup, and a timeout ignores the tap. The
        /// semaphore is released in OnLanguageTapped, not here. Before the page has loaded, the
        /// work goes through a background task back to the main thread, with ddlUI disabled first.
        /// </summary>
        private async void OnItemTappedAsync(object s, ItemTappedEventArgs e)
        {
            if (await Constants.SemaphorePopup.WaitAsync(5000))
            {
                rdsm.IsOpen = false;

                Utilities.WriteLog(Enums.Severity.Info, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aZk()), null, Actions.GetNumberLastAction());
                if (isLoaded)
                {
                    OnLanguageTapped(s, e);
                }
                else
                {
                    Task.Run(() =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ddlUI.IsEnabled = false;
                            OnLanguageTapped(s, e);
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Disables the language list and shows the loading indicator before ShowBusyThenRefresh
        /// runs; RefreshSettingsView sets both back. The semaphore taken in OnItemTappedAsync is
        /// released from a background task, so each successful wait is matched by one release.
        /// </summary>
        private void OnLanguageTapped(object s, ItemTappedEventArgs e)
        {
            try
            {
                ddlUI.IsEnabled = false;
                SetLoadingIndicator(true);
                ShowBusyThenRefresh(s, e);
                Task.Run(() =>
                {
                    Constants.SemaphorePopup.Release();
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5357()));
            }
		}

        /// <summary>
        /// Stores the tapped choice's TitleKey as the auto-play setting and records a Settings
        /// action with the AutoPlay subtype. An item that is not a Choices leaves c null, and the
        /// resulting exception is logged.
        /// </summary>
        private void OnAutoPlayTapped(object s, ItemTappedEventArgs e)
        {
            try
            {
                Choices c = (e.Item as Choices);
                VelraVan.Code.Utilities.SetSettings(StringTable.Zq(), c.TitleKey);
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.AutoPlay, c.TitleKey);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5359()));
            }
        }

        /// <summary>
        /// Uses the same store-and-record steps, then calls RefreshTabPages once the new value is
        /// in settings.
        /// </summary>
        private void OnTabIconTitleTapped(object s, ItemTappedEventArgs e)
        {
            try
            {
                Choices c = (e.Item as Choices);
                VelraVan.Code.Utilities.SetSettings(StringTable.aHW(), c.TitleKey);
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.TabIconTitle, c.TitleKey);

                RefreshTabPages();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5360()));
            }
        }

        /// <summary>
        /// Stores the reading mode, sets a second key to the StringTable.GetString233 value and
        /// records the action. It then redraws the preview, which reads the mode back from
        /// settings.
        /// </summary>
        private void OnReadingModeTapped(object s, ItemTappedEventArgs e)
        {
            try
            {
                Choices c = (e.Item as Choices);

                VelraVan.Code.Utilities.SetSettings(StringTable.ZU(), c.TitleKey);
                VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry5361(), StringTable.GetString233());
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.ReadingMode, c.TitleKey);

                UpdateFontPreview();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5362()));
            }
        }
	}
}
