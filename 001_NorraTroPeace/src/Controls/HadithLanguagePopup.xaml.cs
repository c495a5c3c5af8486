/*
 * Builds the hadith language popup. It reads the saved switch and language settings into the
 * controls, snapshots them, and writes every later change straight back to settings. OnAppearing
 * resets the static isAwaiting flags and then calls InitializePopup, which creates a new
 * closeSource. isInitialized stays false during that setup, so the Toggled handlers ignore the
 * code's own assignments. A language tap updates Defaults.strLng, the remarks and the help row.
 * The four content switches share UpdateSwitchStates, which stops the last switch that is on from
 * being turned off. CloseHadithLanguagePopup later compares the snapshots with the current values.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HadithLanguagePopup : PopupPage
    {
        /// <summary>
        /// Holds the language key captured when the popup opens; on close it is compared with
        /// lastSelectedLanguage.
        /// </summary>
        private string selectedLanguageKey = string.Empty;
        /// <summary>
        /// These start at -1 and are compared on close with the four font-size settings.
        /// </summary>
        private double cachedWidth = -1;
        private double cachedHeight = -1;

        private double lastWidth = -1;
        private double lastHeight = -1;

        /// <summary>
        /// Created anew by each InitializePopup and completed on close only when a reload, refresh
        /// or settle is needed.
        /// </summary>
        private TaskCompletionSource<KeyValueDisplay> closeSource;
        /// <summary>
        /// Before InitializePopup runs, closeSource is null, so callers get an already completed
        /// task holding an empty KeyValueDisplay.
        /// </summary>
        public Task<KeyValueDisplay> PopupClosedTask => closeSource?.Task ?? Task.FromResult(new KeyValueDisplay());

        private string lastSelectedLanguage = string.Empty;

        private double lastOffset;
        /// <summary>
        /// Raised while code flips autoSwitch and cleared in a finally block.
        /// </summary>
        private bool suppressLanguageEvents = false;
        private bool hadithsListShown;
        private bool hasLanguageChanged;
        /// <summary>
        /// Set by ShowStoragePermissionHelper to block overlapping calls, and cleared by that
        /// method and by HideBusyIndicatorAsync.
        /// </summary>
        private bool isDismissing = false;
        /// <summary>
        /// Stays false while InitializePopup sets the controls; every Toggled handler here acts
        /// only when it is true.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Opening switch values read by CloseHadithLanguagePopup. Note that initialThirdSwitch
        /// holds fourthSwitch and initialFourthSwitch holds detailsSwitch.
        /// </summary>
        private bool initialFirstSwitch = false;
        private bool initialSecondSwitch = false;
        private bool initialThirdSwitch;
        private bool initialFourthSwitch;
        private bool initialAutoSwitch;
        /// <summary>
        /// Static, so the values outlive the instance. They are reset in OnAppearing and set on
        /// close to signal what must be redone.
        /// </summary>
        internal static bool isAwaitingSettle;
        internal static bool isAwaitingLoad;
        internal static bool isAwaitingRefresh;
        internal static bool isLayoutDone;
        /// <summary>
        /// Counts how many TryConsumeSkip calls return true before numberFrame is hidden.
        /// </summary>
        private int hideCountdown = 10;

        public HadithLanguagePopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                // The flags are cleared first, so a request left over from an earlier close is not
                // carried into this session.
                isAwaitingSettle = false;
                isAwaitingRefresh = false;
                isAwaitingLoad = false;

                Utilities.LogLevelScreen(
                    Defaults.EnmLevels.AppearingIn,
                    Defaults.Screen.HadithLanguagePopup);
                base.OnAppearing();

                InitializePopup();

                Utilities.LogLevelScreen(
                    Defaults.EnmLevels.AppearingOut,
                    Defaults.Screen.HadithLanguagePopup);
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void InitializePopup()
        {
            try
            {
                // Stays false until the last step, so the IsToggled assignments below do not run
                // the handlers and rewrite settings. If setup throws, the flag stays false and the
                // handlers stay inert.
                isInitialized = false;
                SubscribeToMessages();

                closeSource = new TaskCompletionSource<KeyValueDisplay>();

                NorraTro.Peace.UI.Quran.SAction(Defaults.Screen.HadithLanguagePopup, false,
                    Defaults.ActionSubType.Enter);

                // Each switch parses its saved string with Convert.ToBoolean. A missing key falls
                // back to the default, which leaves firstSwitch and secondSwitch on and
                // fourthSwitch and detailsSwitch off.
                keepScreenOnSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplayHD, false.ToString()));
                firstSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.SettingsIs14H303H, true.ToString()));
                secondSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.Settings14H30, true.ToString()));
                fourthSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplay17H30, false.ToString()));
                detailsSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplay19H00, false.ToString()));

                // Runs after all four content switches are set, because each switch's enabled
                // state depends on the other three.
                UpdateSwitchStates();

                autoSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.
                    Utilities.GetSettings(VelraVan.Code.Defaults.Constant.SettingsShortPrayerCut, true.ToString()));

                detailsPanel.IsVisible = detailsSwitch.IsToggled;

                LoadLanguageChoices();

                // Marks the current saved language as selected in the freshly built list.
                choicesGroup.SetSelected(new Choices(Defaults.ChoiceCategory.Language, Defaults.strLng));

                ShowRemarks();
                
                // Joins a localized text, the app version code and the app info text with line
                // feeds.
                descriptionLabelSmall.Text = Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strOffAPIWork, Preference.GetLanguage()) + VelraVan.Code.Defaults.Constant.stLineFeed +
                    VelraVan.Code.AppInfo.AppVersionCode + VelraVan.Code.Defaults.Constant.stLineFeed + Utilities.GetAppInfosDesc();

                RestoreFontSizes(true);

                // Taken after every control is set, so the snapshot reflects the saved state at
                // opening.
                initialFirstSwitch = firstSwitch.IsToggled;
                initialSecondSwitch = secondSwitch.IsToggled;
                initialThirdSwitch = fourthSwitch.IsToggled;
                initialFourthSwitch = detailsSwitch.IsToggled;
                initialAutoSwitch = autoSwitch.IsToggled;
                selectedLanguageKey = Defaults.strLng;

                // Removing the handler before adding it keeps a single subscription when the popup
                // appears again.
                Utilities.GetPermissionStorage().OnPermissionStorage -= HideDetailsPanel;
                Utilities.GetPermissionStorage().OnPermissionStorage += HideDetailsPanel;

                isInitialized = true;
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ignores the permission result; any storage permission event hides collapsedPanel.
        /// </summary>
        private void HideDetailsPanel(bool Ba)
        {
            try
            {
                collapsedPanel.IsVisible = false;
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Writes the choice to settings and to Defaults.strLng before logging, so the logged
        /// action pairs the new key with the old value.
        /// </summary>
        private void OnLanguageTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the item is not a Choices, choice is null; the next access throws, and the
                // exception is only logged.
                Choices choice = e.Item as Choices;
                string strOldValue = Defaults.strLng;
                VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsLng, choice.TitleKey);
                Defaults.strLng = choice.TitleKey;

                Actions.SAction(Defaults.Screen.HadithLanguagePopup,
                    Defaults.ActionType.Settings,
                    choice.TitleKey, Defaults.ActionSubType.LanguageHadith,
                    strOldValue);

                lastSelectedLanguage = choice.TitleKey;

                hasLanguageChanged = true;
                // Runs after strLng changes, so the remarks come from the newly chosen language.
                ShowRemarks();

                // A language tap forces autoSwitch on and updates its snapshot too, so the close
                // comparison measures against the forced value.
                if (!autoSwitch.IsToggled)
                {
                    suppressLanguageEvents = true;
                    autoSwitch.IsToggled = true;
                    initialAutoSwitch = true;
                }

                if (!detailsSwitch.IsToggled)
                {
                    Utilities.AnimateStackLayoutAsync(firstOptionRow, 50, 6);
                }

                // isUsed becomes true when the general help setting is still at its default, or
                // when the chosen key is Fr, Tm, Ru, Bd, Id or Tr and that language's own setting
                // equals strAvailable. A missing per-language key defaults to strAvailable and
                // therefore counts. For any other key only the general setting matters.
                bool isUsed = false;

                if (VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp, Defaults.strHelpDefault)
                    == Defaults.strHelpDefault)
                {
                    isUsed = true;
                }
                if (choice.TitleKey == Defaults.Languages.Fr && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Fr,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }
                if (choice.TitleKey == Defaults.Languages.Tm && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Tm,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }
                if (choice.TitleKey == Defaults.Languages.Ru && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Ru,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }

                if (choice.TitleKey == Defaults.Languages.Bd && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Bd,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }
                if (choice.TitleKey == Defaults.Languages.Id && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Id,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }

                if (choice.TitleKey == Defaults.Languages.Tr && VelraVan.Code.Utilities.
                    GetSettings(VelraVan.Code.Defaults.Constant.SettingsLngPrayerHelp_Tr,
                    VelraVan.Code.Defaults.Constant.strAvailable) == VelraVan.Code.Defaults.Constant.strAvailable)
                {
                    isUsed = true;
                }

                // While the hadith restore or the Quran check is running, the row shows the
                // ResWorld text and icon without animation. Otherwise it shows the API text and
                // the ResWebsite icon, and the row animates.
                if (isUsed == true)
                {
                    choicesRow.IsVisible = true;
                    if (global::Data.DbMaintenance.IsHadithRestoreRunning == true ||
                        global::Data.DbMaintenance.IsQuranCheckRunning == true)
                    {
                        languageLabel.Text = Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strGenerateCalendarFrom,
                            Preference.GetLanguage());
                        Utilities.LoadImageFont(languageIcon,
                            VelraVan.Code.Utilities.GetResource(VelraVan.Code.Defaults.Resources.ResWorld));
                    }
                    else
                    {
                        languageLabel.Text = Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strGenerateCalendarFromAPI,
                            Preference.GetLanguage());
                        Utilities.LoadImageFont(languageIcon,
                            VelraVan.Code.Utilities.GetResource(VelraVan.Code.Defaults.Resources.ResWebsite));
                        Utilities.AnimateStackLayoutAsync(choicesRow, 50, 6);
                    }
                }
                else
                {
                    choicesRow.IsVisible = false;
                }

                return;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return;
            }
            finally
            {
                // Clears the flag on every path, including the early returns and exceptions.
                suppressLanguageEvents = false;
            }
        }

        /// <summary>
        /// Takes the first Info for strLng, using RemarksEx when IsAr is true and Remarks
        /// otherwise. {0} becomes a newline, and each newline followed by stdrEspace collapses to a
        /// plain newline. A null or empty list leaves introLabel unchanged.
        /// </summary>
        private void ShowRemarks()
        {
            try
            {
                List<Info> infos = global::Data.ExtraHadithDatabase.GetInstance().GetInfoByKey(Defaults.strLng);

                if (infos != null && infos.Count > 0)
                {
                    if (Utilities.IsAr() == true)
                    {
                        introLabel.Text = string.Format(infos[0].RemarksEx,
                            System.Environment.NewLine).Replace(System.Environment.NewLine +
                        VelraVan.Code.Defaults.Constant.stdrEspace, System.Environment.NewLine);
                    }
                    else
                    {
                        introLabel.Text = string.Format(infos[0].Remarks,
                            System.Environment.NewLine).Replace(System.Environment.NewLine +
                        VelraVan.Code.Defaults.Constant.stdrEspace, System.Environment.NewLine);
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds six language entries in a fixed order: Fr, Id, Bd, Tm, Tr, Ru. Each has its
        /// localized display name, an empty availability text and zero thickness, and the list is
        /// handed to choicesGroup.
        /// </summary>
        private void LoadLanguageChoices()
        {
            try
            {
                string strNotAval = Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.stNoAvailable,
                    Preference.GetLanguage());
                strNotAval = string.Empty;
                Thickness Tickness = new Thickness(0, 0, 0, 0);

                List<Choices> lstLanguages = new List<Choices>()
                {
                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Fr, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strFrench,Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness),

                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Id, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.stIndonesian,Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness),

                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Bd, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strBahasaMalaysia, Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness),

                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Tm, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strTurkmen, Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness),

                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Tr, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strTurkish,Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness),

                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Ru, strNotAval, string.Empty,
                        Utilities.GetResourceLng(VelraVan.Code.Defaults.Resources.strRussian, Preference.GetLanguage()),
                        string.Empty, false, true, false, Tickness)
                };
                choicesGroup.InitializeLvChoice(lstLanguages);
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The try covers only the scheduling. Errors inside the task are caught by
        /// LoadLanguageChoices itself.
        /// </summary>
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            try
            {
                Task.Run(() =>
                {
                    RefreshView();
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled in Xamarin.Forms. The popup therefore
        /// stays open, and only the language list is reloaded in the background.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                Task.Run(() =>
                {
                    RefreshViewOnBack();
                });
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return true;
        }

        /// <summary>
        /// Acts only after initialization. It applies keep-screen-on through the platform service
        /// and saves the choice.
        /// </summary>
        private void OnKeepScreenOnToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized == true)
            {
                try
                {
                    Actions.SAction(Defaults.Screen.HadithLanguagePopup,
                        Defaults.ActionType.Settings, null,
                        e.Value ? Defaults.ActionSubType.HadithOn : Defaults.ActionSubType.HadithOff);

                    DependencyService.Get<VelraVan.Code.IFacesCommon>().KeepScreenOn(e.Value);

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplayHD, e.Value.ToString());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    return;
                }
            }
        }

        /// <summary>
        /// Disables a switch when it is the only one of the four still on, so it cannot be turned
        /// off. Example: with only secondSwitch on, the third check disables secondSwitch and the
        /// other three stay enabled.
        /// </summary>
        private void UpdateSwitchStates()
        {
            try
            {
                firstSwitch.IsEnabled = true;
                secondSwitch.IsEnabled = true;
                fourthSwitch.IsEnabled = true;
                detailsSwitch.IsEnabled = true;
                if (secondSwitch.IsToggled == false && fourthSwitch.IsToggled == false
                    && detailsSwitch.IsToggled == false)
                {
                    firstSwitch.IsEnabled = false;
                }
                if (secondSwitch.IsToggled == false && firstSwitch.IsToggled == false
                    && detailsSwitch.IsToggled == false)
                {
                    fourthSwitch.IsEnabled = false;
                }
                if (fourthSwitch.IsToggled == false && firstSwitch.IsToggled == false
                    && detailsSwitch.IsToggled == false)
                {
                    secondSwitch.IsEnabled = false;
                }
                if (secondSwitch.IsToggled == false && fourthSwitch.IsToggled == false
                    && firstSwitch.IsToggled == false)
                {
                    detailsSwitch.IsEnabled = false;
                }
                // When all four are off, every earlier check fires and disables all of them. This
                // step re-enables firstSwitch so one switch can still be turned on.
                if (firstSwitch.IsToggled == false && secondSwitch.IsToggled == false
                    && fourthSwitch.IsToggled == false && detailsSwitch.IsToggled == false)
                {
                    firstSwitch.IsEnabled = true;
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Saves the key that secondSwitch is loaded from, sets SettingsEndDate to true, mirrors
        /// the value in Defaults.b14H30 and recomputes which switches are enabled.
        /// </summary>
        private void OnSecondaryToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized == true)
            {
                try
                {
                    Actions.SAction(Defaults.Screen.HadithLanguagePopup, Defaults.ActionType.Settings,
                            Defaults.MadhabName, Defaults.ActionSubType.LanguageHadith,
                            Defaults.valueOnString, e.Value.ToString());

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.Settings14H30, e.Value.ToString());

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsEndDate,
                        true.ToString());

                    Defaults.b14H30 = e.Value;

                    UpdateSwitchStates();
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    return;
                }
            }
        }

        /// <summary>
        /// Follows the same steps for SettingsDisplay17H30, the key fourthSwitch is loaded from,
        /// mirrored in Defaults.bDisplay17H30.
        /// </summary>
        private void OnTertiaryToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized == true)
            {
                try
                {
                    Actions.SAction(Defaults.Screen.HadithLanguagePopup,
                        Defaults.ActionType.Settings, Defaults.MadhabName,
                        Defaults.ActionSubType.LanguageHadith, Defaults.valueOnString, e.Value.ToString());

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplay17H30,
                        e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsEndDate,
                        true.ToString());

                    Defaults.bDisplay17H30 = e.Value;
                    UpdateSwitchStates();

                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    return;
                }
            }
        }

        /// <summary>
        /// Follows the same steps for SettingsIs14H303H, the key firstSwitch is loaded from,
        /// mirrored in Defaults.bIs14H303H.
        /// </summary>
        private void OnPrimaryToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized == true)
            {
                try
                {
                    Actions.SAction(Defaults.Screen.HadithLanguagePopup, Defaults.ActionType.Settings,
                        Defaults.MadhabName, Defaults.ActionSubType.LanguageHadith,
                        Defaults.valueOnString, e.Value.ToString());

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsIs14H303H,
                        e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsEndDate,
                        true.ToString());

                    Defaults.bIs14H303H = e.Value;
                    UpdateSwitchStates();
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    return;
                }
            }
        }

        /// <summary>
        /// Besides the shared steps, it shows or hides detailsPanel. Turning it on forces
        /// autoSwitch on along with its snapshot and then animates choicesGroup.
        /// </summary>
        private void OnDetailsToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized == true)
            {
                try
                {
                    Actions.SAction(Defaults.Screen.HadithLanguagePopup,
                        Defaults.ActionType.Settings, Defaults.MadhabName,
                        Defaults.ActionSubType.LanguageHadith, Defaults.valueOnString, e.Value.ToString());

                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsDisplay19H00,
                        e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Constant.SettingsEndDate,
                        true.ToString());

                    Defaults.bDisplay19H00 = e.Value;

                    detailsPanel.IsVisible = e.Value;

                    if (e.Value == true && autoSwitch.IsToggled == false)
                    {
                        suppressLanguageEvents = true;
                        autoSwitch.IsToggled = true;
                        initialAutoSwitch = true;
                    }

                    UpdateSwitchStates();

                    if (e.Value == true)
                    {
                        Utilities.AnimateViewAsync(choicesGroup, 50, 6);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    return;
                }
                finally
                {
                    suppressLanguageEvents = false;
                }
            }
        }
    }
}
