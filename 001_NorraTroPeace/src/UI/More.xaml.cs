/*
 * Runs a tabbed page of extra actions and diagnostics. Each time it appears it resets its busy
 * state, logs entry, shows or hides rows from a version gate and the debug flag, and fills status
 * labels. Every tap handler goes to a Load method, and all Load methods share one guard, the
 * isLoading flag, so a second tap is ignored while an action is pending. Each Load method turns on
 * the busy indicator and queues its work with Device.BeginInvokeOnMainThread. It also sets
 * suppressEnterLog, so the next RefreshPage skips one Enter log when the user returns from the
 * launched screen or dialog.
 */
using System;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
    /// <summary>
    /// Interaction logic for More.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class More : BasePage
    {
        /// <summary>
        /// Set by every Load method and read once by RefreshPage, which then clears it. The next
        /// appearance after a launched action therefore records no Enter action, and later
        /// appearances log it again.
        /// </summary>
        private bool suppressEnterLog = false;
        /// <summary>
        /// Shared guard for all Load methods. It is set before work is queued, and it goes back to
        /// false at the start of RefreshPage or in a Load method's catch block. It is not cleared
        /// when queued work completes.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Cleared at the start of RefreshPage and set again after RefreshDebugInfo has run. It is
        /// true only if the refresh got that far without throwing.
        /// </summary>
        private bool isInitialized = false;
        private StackLayoutCustom mainLayout;
        private ActivityIndicator busyIndicator;
        private ScrollView contentScroll;
        private ImageButtonCustom shareButton;
        private ImageButtonCustom feedbackButton;
        private ImageButtonCustom rateButton;
        private ImageButtonCustom aboutButton;
        private ImageButtonCustom helpButton;
        private ImageButtonCustom privacyButton;
        private StackLayout audioRow;
        private ImageButtonCustom inviteButton;
        private StackLayout soundRow;
        private ImageButtonCustom donateButton;
        private StackLayout prayerRow;
        private ImageButtonCustom supportButton;
        private StackLayout dateRow;
        private ImageButtonCustom languageButton;
        private ImageButtonCustom notifyButton;
        private ImageButtonCustom backupButton;
        private ImageButtonCustom restoreButton;
        private ImageButtonCustom updateButton;
        private ImageButtonCustom reportButton;
        private StackLayout debugRow;
        private Switch debugSwitch;
        private StackLayout debugSection;
        private StackLayout liveSection;
        private ImageButtonCustom themeButton;
        private Switch notifySwitch;
        private ButtonCustom saveButton;
        private ButtonCustom cancelButton;
        private ButtonCustom resetButton;
        private Switch autoSwitch;
        private Switch offlineSwitch;
        private Label dateLabel;
        private Label connectionLabel;
        private Label alarmLabel;
        private Label settingsLabel;
        private Label dateLabel2;
        private Label hintLabel;
        private Label footerLabel;
        private Label headerLabel;
        private LabelDescription descriptionLabel;
        /// <summary>
        /// -1 marks the value as not yet captured. RefreshPage records the scroll view's Y once, on
        /// the first appearance, and keeps that value afterward.
        /// </summary>
        private double initialScrollY = -1;

        /// <summary>
        /// InitializeComponent must run first, because it builds the XAML element tree that the
        /// automation id and tab icon helpers then work on.
        /// </summary>
        public More()
        {
            InitializeComponent();
            // The automation id comes from a localized resource lookup: the first string is the
            // key and the second is passed alongside it.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(StringTable.GetString1262(), StringTable.GetString18()));
            Utilities.ApplyTabIconAndTitle(this);
        }

        /// <summary>
        /// Logs markers before and after the refresh. If base.OnAppearing or RefreshPage throws,
        /// the exception is logged here and not rethrown, and the AppearingOut marker is skipped.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.More);
                base.OnAppearing();
                this.RefreshPage();
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.More);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rebuilds the page state on each appearance. The order matters: it resets the flags and
        /// indicator, captures the scroll position, does the Enter log, then sets background and
        /// row visibility, the debug info and the version text. A throw at any step is logged and
        /// the remaining steps are skipped.
        /// </summary>
        private void RefreshPage()
        {
            try
            {
                // Resetting isLoading here lets the user start a new action. A Load method that
                // succeeded never clears this flag itself.
                isInitialized = isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                // MAWAQIT decides header and footer visibility together. The two labels are never
                // shown independently.
                this.headerLabel.IsVisible = this.footerLabel.IsVisible = MAWAQIT;
                if (initialScrollY == -1)
                {
                    initialScrollY = this.contentScroll.Y;
                }
                // After a Load method ran, this skips the Enter action once and rearms it, so the
                // following appearance logs normally again.
                if (!suppressEnterLog)
                {
                    Quran.SAction(Defaults.Screen.More, true, Defaults.ActionSubType.Enter);
                }
                else
                {
                    suppressEnterLog = false;
                }
                Utilities.ApplyStackLayoutBackground(this.mainLayout);
                // Only the first element of the gate status tuple is used. It decides whether the
                // audio row is visible.
                var isGateOpen = Utilities.GetVersionGateStatusAlt().Item1;
                Utilities.SetStackLayoutVisible(this.audioRow, isGateOpen);
                // Runs before isInitialized is set. A failure inside RefreshDebugInfo is caught
                // there, so it does not stop isInitialized from becoming true.
                this.RefreshDebugInfo();
                isInitialized = true;
                // This runs after isInitialized is set. If building the version text throws, the
                // flag stays true even though the description is not updated.
                this.descriptionLabel.Text = Utilities.GetAppVersionText(false, false, StringTable.GetString115());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Syncs the debug widgets with the isDebug flag and fills the diagnostic labels. The
        /// connection and offline values are refreshed in every mode; settings and alarm text is
        /// refreshed only in debug mode.
        /// </summary>
        private void RefreshDebugInfo()
        {
            try
            {
                this.debugSwitch.IsToggled = VelraVan.Code.Utilities.isDebug;
                this.debugSection.IsVisible = VelraVan.Code.Utilities.isDebug;
                // In Xamarin.Forms, a HeightRequest of -1 means no explicit request, so the
                // section sizes to its content. 0 collapses it so it takes no space when hidden.
                this.debugSection.HeightRequest = VelraVan.Code.Utilities.isDebug ? -1 : 0;
                if (VelraVan.Code.Utilities.isDebug)
                {
                    // Whenever the page refreshes in debug mode, both flags are raised so that
                    // tips and the welcome screen show on their next appearance.
                    Defaults.HandleShowTipsOnNextAppear = Defaults.HandleShowWelcomeOnNextAppear = true;
                    // Joins the package name with seven stored settings. Each setting is read with
                    // the same second argument, and the pieces are separated by the GetString28 or
                    // GetString115 text.
                    var partialSettings = VelraVan.Code.AppInfo.Pkg
                        + StringTable.GetString28() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString3340(), StringTable.GetString64())
                        + StringTable.GetString28() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString287(), StringTable.GetString64())
                        + StringTable.GetString28() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString3341(), StringTable.GetString64())
                        + StringTable.GetString28() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), StringTable.GetString64())
                        + StringTable.GetString28() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString251(), StringTable.GetString64())
                        + StringTable.GetString115() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString252(), StringTable.GetString64())
                        + StringTable.GetString115() + VelraVan.Code.Utilities.GetSettings(StringTable.GetString253(), StringTable.GetString64());
                    this.settingsLabel.Text = partialSettings;
                    #region Reference: https://developer.android.com/reference/android/app/AlarmManager#canScheduleExactAlarms()
                    // DependencyService resolves the platform implementation of IFaces. If none is
                    // registered, Get returns null, the call throws, and the catch below logs it
                    // and skips the remaining labels.
                    var canScheduleExactAlarms = DependencyService.Get<IFaces>().CanScheduleExactAlarms();
                    this.alarmLabel.Text = "Can Schedule Exact Alarms: " + canScheduleExactAlarms.ToString();
                    #endregion
                }

                // Shows two values joined by the GetString94 text: the CheckLive result and the
                // name of the Xamarin.Essentials NetworkAccess value.
                this.connectionLabel.Text = VelraVan.Code.Utilities.CheckLive().ToString() + StringTable.GetString94() + Xamarin.Essentials.Connectivity.NetworkAccess.ToString();
                // Convert.ToBoolean accepts "True" or "False" in any case and maps null to false.
                // Any other stored text throws FormatException, which is logged, and the switch
                // keeps its previous state.
                this.offlineSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString250(), StringTable.GetString237()));

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Each On*Tapped handler passes nulls to its Load method. The Load methods catch their own
        /// exceptions, so this outer catch mainly sees what happens before their try block, such as
        /// a failing constructor.
        /// </summary>
        private void OnPrayerTimesTapped(object sender, EventArgs e)
        {
            try
            {
                LoadPrayerTimes(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The loader is created outside the try block. If its constructor throws, the exception
        /// reaches OnPrayerTimesTapped's catch, and isLoading is left untouched.
        /// </summary>
        private void LoadPrayerTimes(object sender, EventArgs e)
        {
            var loader = new PrayerLoader { Owner = this };
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    // The subject is the fixed prayer-times text with the BuildUserAgent(true)
                    // result appended.
                    loader.Subject = Defaults.PrayerTimesSubject + Utilities.BuildUserAgent(true);
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    // BeginInvokeOnMainThread only queues loader.Start, and the method returns
                    // before Start runs. Exceptions from Start never reach the catch below, so
                    // isLoading stays true until the next RefreshPage.
                    Device.BeginInvokeOnMainThread(loader.Start);
                }
            }
            catch (Exception ex)
            {
                // Undoes the guard and the indicator only when queuing itself failed. This keeps a
                // failed attempt from blocking every later tap.
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnQuranTapped(object sender, EventArgs e)
        {
            try
            {
                LoadQuran(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern with no setup object. It queues StartPendingAction.
        /// </summary>
        private void LoadQuran(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(StartPendingAction);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnHadithTapped(object sender, EventArgs e)
        {
            try
            {
                LoadHadith(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern and queues OpenQibla on the main thread.
        /// </summary>
        private void LoadHadith(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(OpenQibla);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnAzkarTapped(object sender, EventArgs e)
        {
            try
            {
                LoadAzkar(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern and queues ResetQuranAndNavigate on the main thread.
        /// </summary>
        private void LoadAzkar(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(ResetQuranAndNavigate);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnQiblaTapped(object sender, EventArgs e)
        {
            try
            {
                LoadQibla(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern and queues RunDeferredAction on the main thread.
        /// </summary>
        private void LoadQibla(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(RunDeferredAction);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnCalendarTapped(object sender, EventArgs e)
        {
            try
            {
                LoadCalendar(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern and queues OpenMarketPopup on the main thread.
        /// </summary>
        private void LoadCalendar(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(OpenMarketPopup);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnNamesTapped(object sender, EventArgs e)
        {
            try
            {
                LoadNames(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Queues OpenFacebook. Unlike the other Load methods, its catch block tries to queue
        /// OpenExternalLink as a second route.
        /// </summary>
        private void LoadNames(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(OpenFacebook);
                }
            }
            catch (Exception ex)
            {
                // When the fallback queues successfully, isLoading and the indicator stay on. They
                // are reset only if queuing the fallback also throws.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                try
                {
                    Device.BeginInvokeOnMainThread(OpenExternalLink);
                }
                catch
                {
                    isLoading = false;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                }
            }
        }

        private void OnDonateTapped(object sender, EventArgs e)
        {
            try
            {
                LoadDonate(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Follows the shared Load pattern and queues OpenHijriCalendar on the main thread.
        /// </summary>
        private void LoadDonate(object sender, EventArgs e)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(OpenHijriCalendar);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnSharingTapped(object sender, EventArgs e)
        {
            try
            {
                LoadSharing(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds a message dialog with a language-specific title and a theme-specific body, then
        /// queues its ShowAsync. Every text gets the BuildUserAgent(true) result appended.
        /// </summary>
        private void LoadSharing(object sender, EventArgs e)
        {
            var dialog = new PrimaryMessageDialog { Owner = this };
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    // The default title is assigned first and then overwritten. The Arabic check
                    // wins, and the French check is only reached when IsAr is false. For example,
                    // IsAr true gives SharingMessageAr plus the agent text, whatever IsFr would
                    // return.
                    dialog.Title = Defaults.SharingMessage + Utilities.BuildUserAgent(true);
                    if (Utilities.IsAr())
                    {
                        dialog.Title = Defaults.SharingMessageAr + Utilities.BuildUserAgent(true);
                    }
                    else if (Utilities.IsFr())
                    {
                        dialog.Title = Defaults.SharingMessageFr + Utilities.BuildUserAgent(true);
                    }
                    dialog.Body = StringTable.GetString4956() + Utilities.BuildUserAgent(true);
                    // The body does not depend on language. Only dark theme swaps GetString4956
                    // for GetString4957.
                    if (Utilities.IsDarkThemeActive(false))
                    {
                        dialog.Body = StringTable.GetString4957() + Utilities.BuildUserAgent(true);
                    }
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    // ShowAsync is passed as the queued action. It starts after this method
                    // returns, so its errors are not caught here.
                    Device.BeginInvokeOnMainThread(dialog.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnRatingTapped(object sender, EventArgs e)
        {
            try
            {
                LoadRating(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same shape as LoadSharing. The title follows the Arabic-then-French choice, and the body
        /// is always GetString4960 plus the agent text, whatever the language or theme.
        /// </summary>
        private void LoadRating(object sender, EventArgs e)
        {
            var loader = new RatingLoader { Owner = this };
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    loader.Title = Defaults.RatingMessage + Utilities.BuildUserAgent(true);
                    loader.Body = StringTable.GetString4960() + Utilities.BuildUserAgent(true);
                    if (Utilities.IsAr())
                    {
                        loader.Title = Defaults.RatingMessageAr + Utilities.BuildUserAgent(true);
                    }
                    else if (Utilities.IsFr())
                    {
                        loader.Title = Defaults.RatingMessageFr + Utilities.BuildUserAgent(true);
                    }
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(loader.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnFeedbackTapped(object sender, EventArgs e)
        {
            try
            {
                LoadFeedback(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets only a title, chosen Arabic first, then French, else the default, and queues the
        /// loader's ShowAsync.
        /// </summary>
        private void LoadFeedback(object sender, EventArgs e)
        {
            var loader = new FeedbackLoader { Owner = this };
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    loader.Title = Defaults.FeedbackMessage + Utilities.BuildUserAgent(true);
                    if (Utilities.IsAr())
                    {
                        loader.Title = Defaults.FeedbackMessageAr + Utilities.BuildUserAgent(true);
                    }
                    else if (Utilities.IsFr())
                    {
                        loader.Title = Defaults.FeedbackMessageFr + Utilities.BuildUserAgent(true);
                    }
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(loader.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnPrivacyTapped(object sender, EventArgs e)
        {
            try
            {
                LoadPrivacy(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Mirrors LoadFeedback with the privacy texts: a title chosen by language, then ShowAsync
        /// queued under the shared guard.
        /// </summary>
        private void LoadPrivacy(object sender, EventArgs e)
        {
            var loader = new PrivacyLoader { Owner = this };
            try
            {
                if (isLoading == false)
                {
                    isLoading = suppressEnterLog = true;
                    loader.Title = Defaults.PrivacyMessage + Utilities.BuildUserAgent(true);
                    if (Utilities.IsAr())
                    {
                        loader.Title = Defaults.PrivacyMessageAr + Utilities.BuildUserAgent(true);
                    }
                    else if (Utilities.IsFr())
                    {
                        loader.Title = Defaults.PrivacyMessageFr + Utilities.BuildUserAgent(true);
                    }
                    this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(loader.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                this.busyIndicator.IsVisible = this.busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Its event-handler signature lets it be wired to a control. It builds a fuller status
        /// than RefreshDebugInfo by adding CheckLiveDirect as a third part, for example "True",
        /// then the separator, then "Internet", then the separator, then "False".
        /// </summary>
        private void RefreshLiveStatus(object sender, EventArgs e)
        {
            try
            {
                this.connectionLabel.Text = VelraVan.Code.Utilities.CheckLive().ToString() + StringTable.GetString94() + Xamarin.Essentials.Connectivity.NetworkAccess.ToString() + StringTable.GetString94() + VelraVan.Code.Utilities.CheckLiveDirect().ToString();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
