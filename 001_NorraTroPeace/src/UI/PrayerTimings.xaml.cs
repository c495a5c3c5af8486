/*
 * Code-behind for a prayer-times screen. It shows the day's timings, in standard and Hanafi
 * variants, for a date picked on a calendar, and lets the user edit the calculation settings,
 * per-prayer minute offsets, adhan voice and volume, and notification switches. On first
 * appearance LoadAppearingData wires the position control's events, fills the choice lists and
 * pickers from stored settings, and only at its very end sets isSwitchingPosition. Every change
 * handler checks that flag, so values pushed into controls during loading are neither saved nor
 * logged. Most handlers then follow one path: save the setting, record an action through
 * Actions.SAction, recompute through getDateRelated and, where scheduled alarms depend on the
 * value, call StartAlarmPrayer on the platform service. A one-second timer, started and stopped by
 * the position control's acquiring events, animates a status label until HideCountdown clears the
 * shared static flag it polls.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using NorraTro.Peace;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Localization;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrayerTimings : BasePage
    {

        #region Defaults
        /// <summary>
        /// -1 means the value has not been captured yet. LoadAppearingData copies the bottom scroll
        /// view's Y position into it only while it is still -1, and scroll_data_Scrolled later
        /// overwrites it with the current scroll offset.
        /// </summary>
        double oldY = -1;
        /// <summary>
        /// Last selected calendar date. calendar_SelectionChanged logs it as the previous date
        /// before replacing it with the new selection, so it must be seeded from the calendar
        /// during loading.
        /// </summary>
        DateTime dt = DateTime.Now;
        /// <summary>
        /// Step used by sld_azan_ValueChanged to snap the slider. With a step of 1, every slider
        /// value is rounded to the nearest whole number.
        /// </summary>
        readonly int minutesBackForward_IncrementMultiple = 1;
        /// <summary>
        /// Set only at the end of a successful first load. OnAppearing fires on every return to the
        /// screen, but this flag makes LoadAppearingData's setup run once per page instance.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Per-instance guard meaning the label timer is already running, so repeated start events
        /// cannot stack timers. Only the timer callback clears it, when it stops itself.
        /// </summary>
        bool isCountdown = false;
        /// <summary>
        /// Polled on every timer tick. HideCountdown sets it to false and the next tick ends the
        /// timer. Because it is static, its value is shared by every instance of this page.
        /// </summary>
        static bool isCountdownGoing = false;
        /// <summary>
        /// Position in the four-step label animation, cycling 0, 1, 2, 3 and back to 0.
        /// </summary>
        int dotCount = 0;
        /// <summary>
        /// False until LoadAppearingData has run. Handlers ignore events while it is false, so the
        /// IsToggled, Value and SelectedItem assignments made during the first load are not written
        /// back to settings or logged.
        /// </summary>
        bool isSwitchingPosition = false;
        /// <summary>
        /// True while LoadAppearingData refills the offset pickers, so the SelectedIndexChanged
        /// events raised by clearing and refilling them do not save anything.
        /// </summary>
        bool isFixingData = false;
        /// <summary>
        /// Re-entry guard for sw_fajr_Toggled while it copies the new state onto both azan
        /// switches.
        /// </summary>
        bool switchingSw = false;
        /// <summary>
        /// Prevents a second tap from starting the exact-alarm permission request while one is
        /// already in progress.
        /// </summary>
        bool isDoingPermission = false;
        /// <summary>
        /// Value kept from Utilities.CopyProperties, updated only when that call reports success.
        /// </summary>
        double position = 0;
        #endregion

        /// <summary>
        /// Builds the XAML tree, then sets the page title from the Res_Prayer resource in the
        /// language that StringTable.GetString18 selects.
        /// </summary>
        public PrayerTimings()
        {
            InitializeComponent();
            Title = Utilities.GetResourceLng(ResStr.Res_Prayer, StringTable.GetString18());
        }

        #region Events & Overrides

        protected override void OnAppearing()
        {
            try
            {
                // The entry and exit of appearing are logged around the work, so the two log lines
                // bracket the load.
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.Prayer);
                setBackButton = true;
                base.OnAppearing();
                // On iOS the load is queued to the main thread and runs after OnAppearing returns.
                // On other platforms it runs synchronously inside OnAppearing.
                if (isDeviceiOS)
                {
                    Device.BeginInvokeOnMainThread(LoadAppearingData);
                }
                else
                {
                    LoadAppearingData();
                }
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.Prayer);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString1()));
            }
        }

        /// <summary>
        /// Stops the countdown and leaves Quran playback mode before flushing this screen's
        /// settings. Exceptions are logged rather than thrown, so navigation away still completes.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // This only clears the shared flag. The running timer notices it and stops on its
                // next one-second tick.
                HideCountdown();
                Quran.isPlayingQurFromPrayerScreen = false;
                Actions.FlushScreenSettings(Screen.Prayer, Screen.Self);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagOnDisappearing()));
            }
        }

        /// <summary>
        /// One-time setup behind isLoaded: event wiring, volume slider, calendar colours, choice
        /// lists, offset pickers, switches and section visibility. On every call it ends by
        /// enabling the change handlers, even when the setup throws.
        /// </summary>
        private void LoadAppearingData()
        {
            try
            {
                if (!isLoaded)
                {
                    // Records entering the screen, then applies the background before the controls
                    // are filled.
                    Quran.SAction(Screen.Prayer, true, 
                            ActionSubType.Enter);
                    Utilities.ApplyStackLayoutBackground(sl_main);
                    pc_positionMode.screen = Screen.Prayer;
                    // Each handler is removed before it is added, so a repeated subscription can
                    // never attach it twice. GetPrayerTimings listens to OnPositionMode, so a
                    // change of position mode recomputes the timings.
                    pc_positionMode.OnPositionToggled -= PositionToggled;
                    pc_positionMode.OnPositionToggled += PositionToggled;
                    pc_positionMode.OnPositionMode -= GetPrayerTimings;
                    pc_positionMode.OnPositionMode += GetPrayerTimings;
                    pc_positionMode.OnPositionScrollUp -= PCChanging;
                    pc_positionMode.OnPositionScrollUp += PCChanging;
                    pc_positionMode.OnPositionScrollDown -= PCChanged;
                    pc_positionMode.OnPositionScrollDown += PCChanged;
                    pc_positionMode.OnPositionNoData -= PositionNoData;
                    pc_positionMode.OnPositionNoData += PositionNoData;
                    pc_positionMode.OnPositionStartAcquiringTimer -= pc_positionMode_OnPositionStartAcquiringTimer;
                    pc_positionMode.OnPositionStartAcquiringTimer += pc_positionMode_OnPositionStartAcquiringTimer;
                    pc_positionMode.OnPositionStopAcquiringTimer -= pc_positionMode_OnPositionStopAcquiringTimer;
                    pc_positionMode.OnPositionStopAcquiringTimer += pc_positionMode_OnPositionStopAcquiringTimer;

                    (int streamMin, int streamMax) = DependencyService.Get<IFaces>().GetStreamVolume();
                    // The stored volume defaults to SettingsVoiceLevel. Convert.ToInt32 throws on
                    // a non-numeric stored value, which skips the rest of the setup into the catch
                    // block.
                    int streamValue = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(PrayerAzanVolumeKey, SettingsVoiceLevel.ToString()));
                    sld_azan.Maximum = streamMax;
                    sld_azan.Minimum = 1;
                    // Assigning Value raises ValueChanged, but on the first load the handler
                    // ignores it because isSwitchingPosition is still false.
                    sld_azan.Value = streamValue;

                    // Seeds dt so that the first calendar change logs the correct previous date.
                    dt = Convert.ToDateTime(calendar.SelectedDate);
                    // Captures the scroll view's starting Y only once; afterwards the scroll
                    // handler owns this value.
                    if (oldY == -1)
                    {
                        oldY = sl_mainbottom.Y;
                    }
                    // Initialize runs before RefreshPositionMode, so the position control is set
                    // up before it reports its mode.
                    pc_positionMode.Initialize();
                    pc_positionMode.RefreshPositionMode();

                    // Each choice list is built first and then marked with the stored key. A list
                    // that has not been initialized has nothing to select, so this order is
                    // required.
                    initializeLvCalculationMethods();
                    string calcMethods = VelraVan.Code.Utilities.GetSettings(CalculationMethodsKey, DefaultCalculationMethod);
                    lv_choicesCalcMethods.SetSelected(new Choices(ChoiceCategory.CalculationMethods, calcMethods));

                    initializeLvCalculationMethodsHighLatitude();
                    calcMethods = VelraVan.Code.Utilities.GetSettings(CalculationMethodsHighLatitudeKey, DefaultHighLatitudeMethod);
                    lv_choicesCalcMethodsHighLatitude.SetSelected(new Choices(ChoiceCategory.CalculationMethodsHighLatitude, calcMethods));

                    initializeLvJuristic();
                    calcMethods = VelraVan.Code.Utilities.GetSettings(JuristicKey, DefaultJuristic);
                    lv_Juristic.SetSelected(new Choices(ChoiceCategory.Juristic, calcMethods));

                    initializeLvTheme();
                    calcMethods = VelraVan.Code.Utilities.GetSettings(PrayerWidgetTheme, Constants.Next);
                    lv_theme.SetSelected(new Choices(ChoiceCategory.PrayerWidgetTheme, calcMethods));

                    initializeLvVoice();
                    calcMethods = VelraVan.Code.Utilities.GetSettings(PrayerAzanVoice, DefaultAzanVoice);
                    lv_voice.SetSelected(new Choices(ChoiceCategory.PrayerAzanVoice, calcMethods));

                    // restartAlarm is false here, so opening the screen shows the timings without
                    // rescheduling any alarms.
                    getDateRelated(Convert.ToDateTime(calendar.SelectedDate), false);

                    // Today's highlight and the selected-date colours reuse the same two hex
                    // resources, so today and a picked date look alike.
                    MonthViewSettings monthViewSettings = new MonthViewSettings()
                    {
                        TodaySelectionBackgroundColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(StringTable.StringAt789(), null)),
                        TodayTextColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(StringTable.StringAt780(), null)),
                        TodaySelectionTextColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(StringTable.StringAt780(), null)),
                        DateSelectionColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(StringTable.StringAt789(), null)),
                        SelectedDayTextColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(StringTable.StringAt780(), null))
                    };

                    calendar.MonthViewSettings = monthViewSettings;

                    //Prayer Notifications Values

                    isFixingData = true;
                    // Fills each offset picker with its range of minute values and selects the
                    // stored offset, falling back to StringTable.GetString230 when nothing is
                    // stored. All six share the same title and default.
                    GetValuesFromPrayerSettings(pi_fajr, PrayerFajrKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    GetValuesFromPrayerSettings(pi_asr, PrayerAsrKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    GetValuesFromPrayerSettings(pi_dhuhr, PrayerDhuhrKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    GetValuesFromPrayerSettings(pi_isha, PrayerIshaKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    GetValuesFromPrayerSettings(pi_maghrib, PrayerMaghribKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    GetValuesFromPrayerSettings(pi_sunrise, PrayerSunriseKey, Utilities.GetResourceLng(Norlerio_Resources.Nav_Settings, StringTable.GetString18()), StringTable.GetString230());
                    // Cleared before UpdateCalcMethodDescription and before the switches are set,
                    // so only the picker refills are muted by this flag.
                    isFixingData = false;
                    UpdateCalcMethodDescription();

                    // Both azan switches read the same PrayerEnablePrayerAzan key, so they always
                    // start out showing the same state.
                    sw_fajr.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerEnablePrayerAzan, StringTable.GetString233()));
                    sw_fajr2.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerEnablePrayerAzan, StringTable.GetString233()));
                    sw_fixAzan.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerFixSound, StringTable.GetString233()));
                    sw_calendar.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerCalendar, StringTable.GetString233()));
                    // These two switches fall back to a different default string (GetString237)
                    // than the three above, which use GetString233.
                    sw_appnotification.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerAppNotification, StringTable.GetString237()));
                    sw_next.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(PrayerAppRemindNext, StringTable.GetString237()));

                    // The widget switch row is shown only when VelraVan.Code.Utilities.isDebug is
                    // true.
                    sl_enableWidget.IsVisible = VelraVan.Code.Utilities.isDebug;
                    string currentTheme = VelraVan.Code.Utilities.GetSettings(PrayerWidgetTheme, Constants.Next);
                    // Shows the widget preview image for the stored theme and the current
                    // notification switch state.
                    SetImageNotification(currentTheme, sw_appnotification.IsToggled);

                    // Consumes the position control's permission-refresh flag, so a later load
                    // does not see it still set.
                    if (pc_positionMode.requestingPermissionRefresh)
                    {
                        pc_positionMode.requestingPermissionRefresh = false;
                    }

                    //Set Visibility controls
                    sl_updating.IsVisible = !Utilities.IsLocationModeActive(true);

                    // Asks the platform whether exact alarms can be scheduled. This is used only
                    // to decide whether the exact-alarm prompt is shown.
                    bool streamEnabled = DependencyService.Get<IFaces>().CanScheduleExactAlarms();
                    // The prompt appears when isWrongVersion_10Or11 is set, or on SDK 31 and above
                    // when exact alarms are not allowed. For example, SDK 33 with permission
                    // granted and the flag false keeps it hidden.
                    sl_exact.IsVisible = isWrongVersion_10Or11 || (AppInfo.SdkNumber >= 31 && !streamEnabled);

                    // The animation is started without being awaited, so loading carries on while
                    // it plays.
                    if (sl_exact.IsVisible) Utilities.AnimateStackLayoutAsync(sl_exact, 40, 4);

                    // The system-settings row is hidden on Android TV.
                    sl_systemSettings.IsVisible = !Constants.isAndroidTV;

                    // The calendar section always starts hidden. Only sw_calendar_Toggled shows it
                    // again.
                    this.sl_calendar.IsVisible = false;

                    isLoaded = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString566()));
            }
            // Placed outside the try block and the isLoaded check, so the handlers are enabled on
            // every appearance, even if the first setup threw part-way.
            this.isSwitchingPosition = true;
        }

        /// <summary>
        /// Writes to the PrayerAppRemindNext key, the same key sw_next is loaded from, then logs
        /// the new state.
        /// </summary>
        private void sw_enableWidget_Toggled(object? sender, ToggledEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(PrayerAppRemindNext, e.Value.ToString());
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.EnableWidgetClick, e.Value.ToString(), Utilities.GetCheckInStatus());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagEnableWidgetToggled()));
                }
            }
        }

        /// <summary>
        /// Saves the notification switch and redraws the widget preview, because the chosen image
        /// depends on both the theme and this switch.
        /// </summary>
        private void sw_appnotification_Toggled(object? sender, ToggledEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(PrayerAppNotification, e.Value.ToString());
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.ShowCurrentNextPrayerWidget, e.Value.ToString(), Utilities.GetCheckInStatus());

                    string currentTheme = VelraVan.Code.Utilities.GetSettings(PrayerWidgetTheme, Constants.Next);
                    // Reads the theme from settings rather than from lv_theme, so the image
                    // follows the saved value.
                    SetImageNotification(currentTheme, sw_appnotification.IsToggled);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagAppNotificationToggled()));
                }
            }
        }

        /// <summary>
        /// Handles both azan switches. The new state is saved, alarms are rescheduled, and then the
        /// state is copied onto both switches so they stay in step.
        /// </summary>
        private void sw_fajr_Toggled(object? sender, ToggledEventArgs e)
        {
            if (this.isSwitchingPosition && !this.switchingSw)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(PrayerEnablePrayerAzan, e.Value.ToString());
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.EnableAzanSoundWidget, e.Value.ToString(), Utilities.GetCheckInStatus());
                    DependencyService.Get<IFaces>().StartAlarmPrayer();
                    // Setting IsToggled raises Toggled again. With switchingSw true those nested
                    // calls return at once instead of saving and rescheduling a second time.
                    this.switchingSw = true;
                    sw_fajr.IsToggled = e.Value;
                    sw_fajr2.IsToggled = e.Value;
                    this.switchingSw = false;
                }
                catch (Exception ex)
                {
                    // Reset here as well, so that an exception cannot leave both switches ignoring
                    // every later toggle.
                    this.switchingSw = false;
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagAzanToggled()));
                }
            }
        }

        /// <summary>
        /// Saves the fix-sound option, logs it and reschedules the alarms so the new sound setting
        /// takes effect.
        /// </summary>
        private void sw_fixAzan_Toggled(object? sender, ToggledEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(PrayerFixSound, e.Value.ToString());
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.FixPrayerNotificationSound, e.Value.ToString(), Utilities.GetCheckInStatus());
                    DependencyService.Get<IFaces>().StartAlarmPrayer();
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagFixAzanToggled()));
                }
            }
        }

        /// <summary>
        /// Rebuilds a picker with minute offsets from -5 to 15. Zero and negative values are added
        /// as plain numbers, and positive ones are prefixed with StringTable.GetString131, which
        /// gives 21 items. The picker's title and default are set first, then the stored value is
        /// applied when a key is given.
        /// </summary>
        void GetValuesFromPrayerSettings(PickerCustom picker, string key, string resNav, string defValue)
        {
            try
            {
                picker.IsVisible = true;
                picker.Items.Clear();
                for (int i = -5; i < 16; i++)
                {
                    // For the sunrise key the range narrows to -3 through 10, which gives 14
                    // items; -5, -4 and 11 through 15 are skipped.
                    if (key.Contains(PrayerSunriseName) && (i < -3 || i > 10)) continue;
                    if (i <= 0)
                    {
                        picker.Items.Add(i.ToString());
                    }
                    else if (i > 0)
                    {
                        picker.Items.Add(StringTable.GetString131() + i.ToString());
                    }
                }

                picker.Title = resNav;
                picker.SelectedItem = defValue;

                // With an empty key only the default selection is kept, and settings are not read.
                if (key != string.Empty)
                {
                    picker.SelectedItem = VelraVan.Code.Utilities.GetSettings(key, defValue);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPrayerSettingsValues()));
            }
        }

        /// <summary>
        /// Raised by the position control when it has no position. It clears the timing labels,
        /// updates whether the manual-position section shows, and refreshes the updating indicator.
        /// </summary>
        private void PositionNoData()
        {
            try
            {
                SetPositionNoData();
                PositionPrayer();
                sl_updating.IsVisible = !Utilities.IsLocationModeActive(true);

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPositionNoData()));
            }
        }

        /// <summary>
        /// Scrolls the bottom area so the position section is at the top. The method is async void,
        /// so failures of the awaited scroll are caught and logged here.
        /// </summary>
        async private void PCChanging()
        {
            try
            {
                await sl_mainbottom.ScrollToAsync(sl_position, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6292()));
            }
        }

        /// <summary>
        /// Scrolls so that the position control itself is at the top, the counterpart of
        /// PCChanging.
        /// </summary>
        async private void PCChanged()
        {
            try
            {
                await sl_mainbottom.ScrollToAsync(pc_positionMode, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6291()));
            }
        }

        /// <summary>
        /// Shows the manual-position section only when the position control is not using the
        /// current position. The visibility change is marshalled to the main thread, so it may run
        /// after this method returns.
        /// </summary>
        private void PositionPrayer()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (pc_positionMode.isUsingCurrentPosition)
                        {
                            sl_positionManual.IsVisible = false;
                        }
                        else
                        {
                            sl_positionManual.IsVisible = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPositionPrayer()), StringTable.TagMainThread());
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPositionPrayer()));
            }
        }

        /// <summary>
        /// Refreshes the updating indicator, which is visible exactly when location mode is not
        /// active.
        /// </summary>
        private void PositionToggled()
        {
            try
            {
                sl_updating.IsVisible = !Utilities.IsLocationModeActive(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPositionToggled()));
            }
        }

        /// <summary>
        /// Raised through OnPositionMode. A change of position moves every timing, so the timings
        /// for the selected date are recomputed with restartAlarm true, and alarms are rescheduled.
        /// </summary>
        private void GetPrayerTimings()
        {
            try
            {
                if (isSwitchingPosition)
                {
                    getDateRelated(Convert.ToDateTime(calendar.SelectedDate), true);
                    UpdateCalcMethodDescription();
                    sl_updating.IsVisible = !Utilities.IsLocationModeActive(true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagGetPrayerTimings()));
            }
        }

        /// <summary>
        /// Maps the stored calculation method to its localized title and description. Methods 2 to
        /// 6 are matched explicitly, and any other value, including an unknown one, falls through
        /// to method 1.
        /// </summary>
        void UpdateCalcMethodDescription()
        {
            try
            {
                string lang = StringTable.GetString18();
                (string title, string description) method;
                string calcMethod = VelraVan.Code.Utilities.GetSettings(CalculationMethodsKey, DefaultCalculationMethod);
                if (calcMethod == CalculationMethod3)
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod3_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod3_Description, lang));
                }
                else if (calcMethod == CalculationMethod4)
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod4_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod4_Description, lang));
                }
                else if (calcMethod == CalculationMethod2)
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod2_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod2_Description, lang));
                }
                else if (calcMethod == CalculationMethod5)
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod5_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod5_Description, lang));
                }
                else if (calcMethod == CalculationMethod6)
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod6_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod6_Description, lang));
                }
                else
                {
                    method = (Utilities.GetResourceLng(Hour_Resources.CalcMethod1_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod1_Description, lang));
                }
                lbl_calcMethodTitle.Text = method.title;
                lbl_calcMethodDescription.Text = method.description;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagCalcMethodDescription()));
            }
        }

        /// <summary>
        /// Raised when the user picks a date and also when ib_previous_Clicked or ib_next_Clicked
        /// change SelectedDate. Showing another day does not reschedule alarms.
        /// </summary>
        async private void calendar_SelectionChanged(object sender, Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                if (isSwitchingPosition)
                {
                    SfCalendar calendar = sender as SfCalendar;
                    DateTime dtNewSelection = Convert.ToDateTime(calendar.SelectedDate);
                    // Logs the old date from dt and the new selection, each in English and Arabic
                    // culture formats. This must happen before dt is overwritten, or the old date
                    // would be lost.
                    Actions.SAction(Screen.Prayer, ActionType.Calendar, StringTable.GetText6253() + dt.ToString(Res_CommonStr.Format_dd_MMM_yyyy, CultureInfoEn) + StringTable.GetText6254() + dt.ToString(Res_CommonStr.Format_dd_MMM_yyyy, CultureInfoAr),
                        ActionSubType.Changed, StringTable.GetText6251() + dtNewSelection.ToString(Res_CommonStr.Format_dd_MMM_yyyy, CultureInfoEn) + StringTable.GetText6252() + dtNewSelection.ToString(Res_CommonStr.Format_dd_MMM_yyyy, CultureInfoAr),
                        checkInLog: Utilities.GetCheckInStatus());
                    dt = Convert.ToDateTime(calendar.SelectedDate);
                    getDateRelated(dtNewSelection, false);
                    // After the refresh the view scrolls back to the position section.
                    await sl_mainbottom.ScrollToAsync(sl_position, ScrollToPosition.Start, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6288()));
            }
        }

        /// <summary>
        /// Keeps the latest vertical scroll offset in oldY. Any exception is swallowed without
        /// logging.
        /// </summary>
        private void scroll_data_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                oldY = e.ScrollY;
            }
            catch { }
        }

        /// <summary>
        /// <para>Check the data and verify that no data</para>
        /// </summary>
        void getDateRelated(DateTime date, bool restartAlarm)
        {
            try
            {
                // Fetches the full timing record for the date; the second argument is passed as
                // null.
                PrayerTimingsInfo info = PrayerTimingsManager.GetPrayerTimeInfo(date, null);

                // A latitude or longitude of -1 means no position is known. In that case every
                // timing label shows the no-data text instead.
                if (info.Lat != -1 && info.Lon != -1)
                {
                    lb_dataFajr.Text = info.Fajr.Item1;
                    lb_dataSunrise.Text = info.Sunrise.Item1;
                    lb_dataDhuhr.Text = info.Duhar.Item1;
                    lb_dataAsr.Text = info.Asar.Item1;
                    lb_dataMaghrib.Text = info.Maghrib.Item1;
                    lb_dataIsha.Text = info.Isha.Item1;

                    // The Hanafi column reuses the standard sunrise value, because the record has
                    // no separate Hanafi sunrise.
                    lb_dataFajr_Hanafi.Text = info.FajrHanafi.Item1;
                    lb_dataSunrise_Hanafi.Text = info.Sunrise.Item1;
                    lb_dataDhuhr_Hanafi.Text = info.DuharHanafi.Item1;
                    lb_dataAsr_Hanafi.Text = info.AsarHanafi.Item1;
                    lb_dataMaghrib_Hanafi.Text = info.MaghribHanafi.Item1;
                    lb_dataIsha_Hanafi.Text = info.IshaHanafi.Item1;
                }
                else
                {
                    SetPositionNoData();
                }

                // The Gregorian and Hijri date labels are filled even when there is no position,
                // so the date is always visible.
                lb_dateGrg.Text = info.DateGregorian;
                lb_dateIslamic.Text = info.DateHijri;
                lb_dateIslamicShort.Text = info.DateHijriShort;

                // Only the second item of the location info is used, as the reason text.
                lbl_reasonPosition.Text = pc_positionMode.BuildLocationInfo(date).Item2;
                sl_reasonPosition.IsVisible = lbl_reasonPosition.Text.Trim().Length > 0;
                // The final visibility comes from ShowPositionReason alone; the text-length result
                // on the line above is replaced.
                sl_reasonPosition.IsVisible = ShowPositionReason;

                PositionPrayer();

                // Only callers passing true, after a settings or position change, reschedule the
                // platform alarms.
                if (restartAlarm) DependencyService.Get<IFaces>().StartAlarmPrayer();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagDateRelated()));
            }
        }

        /// <summary>
        /// Puts the same no-data string into all twelve timing labels and hides the position
        /// reason.
        /// </summary>
        void SetPositionNoData()
        {
            try
            {
                string noData = StringTable.GetString65();
                lb_dataFajr.Text = noData;
                lb_dataSunrise.Text = noData;
                lb_dataDhuhr.Text = noData;
                lb_dataAsr.Text = noData;
                lb_dataMaghrib.Text = noData;
                lb_dataIsha.Text = noData;
                lb_dataFajr_Hanafi.Text = noData;
                lb_dataSunrise_Hanafi.Text = noData;
                lb_dataDhuhr_Hanafi.Text = noData;
                lb_dataAsr_Hanafi.Text = noData;
                lb_dataMaghrib_Hanafi.Text = noData;
                lb_dataIsha_Hanafi.Text = noData;
                sl_reasonPosition.IsVisible = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagSetPositionNoData()));
            }
        }

        /// <summary>
        /// Logs the tap and scrolls the bottom area to the GPS position section.
        /// </summary>
        async private void lb_locationClick_Click(object sender, EventArgs e)
        {
            try
            {
                Actions.SAction(Screen.Prayer, ActionType.Calendar, action: ActionSubType.Tapped, checkInLog: Utilities.GetCheckInStatus());
                await sl_mainbottom.ScrollToAsync(sl_positionGPS, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagLocationClick()));
            }
        }

        /// <summary>
        /// Scrolls so the app notification section is at the top.
        /// </summary>
        async private void Sw_appnotification_Click(object sender, EventArgs e)
        {
            try
            {
                await sl_mainbottom.ScrollToAsync(sl_position_appnotification, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6293()));
            }
        }

        /// <summary>
        /// Scrolls so the calendar notification section is at the top.
        /// </summary>
        async private void Sw_calendar_Click(object sender, EventArgs e)
        {
            try
            {
                await sl_mainbottom.ScrollToAsync(sl_position_calendar, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6294()));
            }
        }

        /// <summary>
        /// Switches the widget theme between Now and Next. For example, a stored Now becomes Next,
        /// and a stored Next, or any other value, becomes Now. The list selection, setting and
        /// preview image are then updated together.
        /// </summary>
        private void lb_next_Click(object sender, EventArgs e)
        {
            try
            {
                string nextPrayerRes = VelraVan.Code.Utilities.GetSettings(PrayerWidgetTheme, Constants.Next);
                string updateNextPrayerRes = Res_CommonStr.Now;
                if (nextPrayerRes == updateNextPrayerRes)
                {
                    updateNextPrayerRes = Constants.Next;
                }
                lv_theme.SetSelected(new Choices(ChoiceCategory.PrayerWidgetTheme, updateNextPrayerRes));
                VelraVan.Code.Utilities.SetSettings(PrayerWidgetTheme, updateNextPrayerRes);
                SetImageNotification(updateNextPrayerRes, sw_appnotification.IsToggled);
                // Logs the old and new theme with the tag "img_next_Click".
                Actions.SAction(Screen.Prayer, ActionType.Settings, nextPrayerRes, ActionSubType.PrayerWidgetTheme, updateNextPrayerRes, Utilities.GetCheckInStatus(), "img_next_Click");
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagNextClick()));
            }
        }

        /// <summary>
        /// Raised by the position control when acquisition stops. The timer ends on its next tick.
        /// </summary>
        void pc_positionMode_OnPositionStopAcquiringTimer()
        {
            HideCountdown();
        }

        /// <summary>
        /// Shows the countdown at the beggining and asks the timer to start
        /// </summary>
        void pc_positionMode_OnPositionStartAcquiringTimer()
        {
            // Starts at most one timer: while isCountdown is true, further start events are
            // ignored.
            try
            {
                if (!isCountdown)
                {
                    isCountdown = true;
                    isCountdownGoing = true;
                    StartCountDown();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagStartAcquiringTimer()));
            }
        }

        /// <summary>
        /// Starts the timer that refresh the countdown
        /// </summary>
        void StartCountDown()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // A one-second timer created on the main thread. It repeats for as long as
                        // UpdatingCountdown returns true.
                        Device.StartTimer(new TimeSpan(0, 0, 1), UpdatingCountdown);
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagStartCountdown()), StringTable.TagMainThread());
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagStartCountdown()));
            }
        }

        /// <summary>
        /// Timer callback. While isCountdownGoing holds, it shows the label and advances the dot
        /// animation, then returns true. Otherwise it hides the label, resets the state so a later
        /// start event can begin again, and returns false to end the timer.
        /// </summary>
        private bool UpdatingCountdown()
        {
            try
            {
                if (isCountdownGoing)
                {
                    // The label is first made visible, and then its visibility is taken from
                    // ShowCountdownLabel.
                    if (!lbl_countdown.IsVisible)
                    {
                        lbl_countdown.IsVisible = true;
                        lbl_countdown.IsVisible = ShowCountdownLabel;
                    }

                    // Four-tick cycle: tick one adds EnDot, tick two EnDot2, tick three EnDot3,
                    // tick four shows the bare text and sets dotCount back to 0.
                    if (dotCount == 0)
                    {
                        lbl_countdown.Text = Utilities.GetResourceLng(Hour_Resources.Current, StringTable.GetString18()) + Res_CommonStr.EnDot;
                        dotCount++;
                    }
                    else if (dotCount == 1)
                    {
                        lbl_countdown.Text = Utilities.GetResourceLng(Hour_Resources.Current, StringTable.GetString18()) + Res_CommonStr.EnDot2;
                        dotCount++;
                    }
                    else if (dotCount == 2)
                    {
                        lbl_countdown.Text = Utilities.GetResourceLng(Hour_Resources.Current, StringTable.GetString18()) + Res_CommonStr.EnDot3;
                        dotCount++;
                    }
                    else
                    {
                        lbl_countdown.Text = Utilities.GetResourceLng(Hour_Resources.Current, StringTable.GetString18());
                        dotCount = 0;
                    }
                    return true;
                }
                else
                {
                    lbl_countdown.IsVisible = false;
                    dotCount = 0;
                    isCountdown = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagStartCountdown()), StringTable.TagCountdownTimer());
                // Any exception ends the timer, because false is returned. The counters are reset
                // only if the countdown flag has already been cleared.
                if (!isCountdownGoing)
                {
                    lbl_countdown.IsVisible = false;
                    dotCount = 0;
                    isCountdown = false;
                }
                return false;
            }
        }

        /// <summary>
        /// Hides the countdown and sets the variables so it can be restarted
        /// </summary>
        void HideCountdown()
        {
            // Clearing this flag is enough, since UpdatingCountdown performs the rest of the reset
            // on its next tick.
            isCountdownGoing = false;
        }
        #endregion

        #region Choices

        /// <summary>
        /// Builds the six calculation-method choices, each with a localized title and description.
        /// The default method comes first and is the only entry passing true as the seventh
        /// argument.
        /// </summary>
        void initializeLvCalculationMethods()
        {
            try
            {
                string lang = StringTable.GetString18();
                string title = Utilities.GetResourceLng(Hour_Resources.CalculationMethods, lang);
                List<Choices> lstItems = new List<Choices>
                {
                    new Choices(ChoiceCategory.CalculationMethods, DefaultCalculationMethod, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod1_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod1_Description, lang), true, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethods, CalculationMethod2, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod2_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod2_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethods, CalculationMethod3, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod3_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod3_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethods, CalculationMethod4, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod4_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod4_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethods, CalculationMethod5, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod5_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod5_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethods, CalculationMethod6, title, string.Empty, Utilities.GetResourceLng(Hour_Resources.CalcMethod6_Title, lang), Utilities.GetResourceLng(Hour_Resources.CalcMethod6_Description, lang), false, true, true, null)
                };
                lv_choicesCalcMethods.InitializeLvChoice(lstItems);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagInitCalcMethods()));
            }
        }

        /// <summary>
        /// Builds four high-latitude choices. The seventh argument is true only on the
        /// HighLatitudeMethod1 entry, while DefaultHighLatitudeMethod is the second entry.
        /// </summary>
        void initializeLvCalculationMethodsHighLatitude()
        {
            try
            {
                string lang = StringTable.GetString18();
                string title = Utilities.GetResourceLng(Hour_Resources.CalculationMethodsHighLatitude, lang);
                List<Choices> lstItems = new List<Choices>
                {
                    new Choices(ChoiceCategory.CalculationMethodsHighLatitude, HighLatitudeMethod1, title, string.Empty, Utilities.GetResourceLng(HighLatitudeMethod1, lang), Utilities.GetResourceLng(Hour_Resources.HighLatitudeMethod1_Description, lang), true, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethodsHighLatitude, DefaultHighLatitudeMethod, title, string.Empty, Utilities.GetResourceLng(DefaultHighLatitudeMethod, lang), Utilities.GetResourceLng(Hour_Resources.DefaultHighLatitudeMethod_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethodsHighLatitude, HighLatitudeMethod3, title, string.Empty, Utilities.GetResourceLng(HighLatitudeMethod3, lang), Utilities.GetResourceLng(Hour_Resources.HighLatitudeMethod3_Description, lang), false, true, true, null),
                    new Choices(ChoiceCategory.CalculationMethodsHighLatitude, HighLatitudeMethod4, title, string.Empty, Utilities.GetResourceLng(HighLatitudeMethod4, lang), Utilities.GetResourceLng(Hour_Resources.HighLatitudeMethod4_Description, lang), false, true, true, null)
                };
                lv_choicesCalcMethodsHighLatitude.InitializeLvChoice(lstItems);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagInitHighLatitude()));
            }
        }

        /// <summary>
        /// Builds two juristic choices that share one title and one description. Their labels are
        /// localized from the method keys themselves.
        /// </summary>
        void initializeLvJuristic()
        {
            try
            {
                string lang = StringTable.GetString18();
                string title = Utilities.GetResourceLng(Hour_Resources.Juristic, lang);
                string description = Utilities.GetResourceLng(Hour_Resources.Juristic_Description, lang);
                List<Choices> lstItems = new List<Choices>
                {
                    new Choices(ChoiceCategory.Juristic, DefaultJuristic, title, description, Utilities.GetResourceLng(DefaultJuristic, lang), string.Empty, true, true, true, null),
                    new Choices(ChoiceCategory.Juristic, JuristicMethod2, title, description, Utilities.GetResourceLng(JuristicMethod2, lang), string.Empty, false, true, true, null)
                };
                lv_Juristic.InitializeLvChoice(lstItems);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagInitJuristic()));
            }
        }

        /// <summary>
        /// Two theme choices, Next and Now, whose localized labels also use their keys as resource
        /// names.
        /// </summary>
        void initializeLvTheme()
        {
            try
            {
                string lang = StringTable.GetString18();
                string title = Utilities.GetResourceLng(Hour_Resources.PrayerWidgetTheme, lang);
                List<Choices> lstItems = new List<Choices>
                {
                    new Choices(ChoiceCategory.PrayerWidgetTheme, Constants.Next, title, string.Empty, Utilities.GetResourceLng(Constants.Next, lang), string.Empty, true, true, true, null),
                    new Choices(ChoiceCategory.PrayerWidgetTheme, Res_CommonStr.Now, title, string.Empty, Utilities.GetResourceLng(Res_CommonStr.Now, lang), string.Empty, false, true, true, null)
                };
                lv_theme.InitializeLvChoice(lstItems);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagInitTheme()));
            }
        }

        /// <summary>
        /// Ten voice choices built in the order of the array. Only index 0, the default voice,
        /// passes true as the seventh argument.
        /// </summary>
        void initializeLvVoice()
        {
            try
            {
                string lang = StringTable.GetString18();
                string title = Utilities.GetResourceLng(Hour_Resources.PrayerAzanVoice, lang);
                string description = Utilities.GetResourceLng(Hour_Resources.PrayerAzanVoice_Description, lang);
                string[] voices = { DefaultAzanVoice, AzanVoice2, AzanVoice3, AzanVoice4, AzanVoice5, AzanVoice6, AzanVoice7, AzanVoice8, AzanVoice9, AzanVoice10 };
                List<Choices> lstItems = new List<Choices>();
                for (int i = 0; i < voices.Length; i++)
                {
                    lstItems.Add(new Choices(ChoiceCategory.PrayerAzanVoice, voices[i], title, description, Utilities.GetResourceLng(voices[i], lang), string.Empty, i == 0, true, true, null));
                }
                lv_voice.InitializeLvChoice(lstItems);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagInitVoice()));
            }
        }

        /// <summary>
        /// Saves the tapped calculation method and logs the previous one, read with an empty
        /// default. The timings are recomputed, alarms are rescheduled and the description is
        /// updated, even when the tapped item's category does not match.
        /// </summary>
        async private void Lv_choicesCalcMethods_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices choices = e.Item as Choices;
                if (choices.CategoryKey == ChoiceCategory.CalculationMethods)
                {
                    string currentCalcMethod = VelraVan.Code.Utilities.GetSettings(CalculationMethodsKey, string.Empty);
                    VelraVan.Code.Utilities.SetSettings(CalculationMethodsKey, choices.TitleKey);
                    Actions.SAction(Screen.Prayer, ActionType.Settings, currentCalcMethod, ActionSubType.PrayerCalcMethod, choices.TitleKey,
                        Utilities.GetCheckInStatus());
                }

                getDateRelated(Convert.ToDateTime(calendar.SelectedDate), true);
                UpdateCalcMethodDescription();
                await sl_mainbottom.ScrollToAsync(sl_position, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6289()));
            }
        }

        /// <summary>
        /// Saves the tapped high-latitude method, logs the previous one and recomputes with alarms
        /// restarted. The method description is not changed here.
        /// </summary>
        async private void Lv_choicesCalcMethodsHighLatitude_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices choices = e.Item as Choices;
                if (choices.CategoryKey == ChoiceCategory.CalculationMethodsHighLatitude)
                {
                    string currentCalcMethod = VelraVan.Code.Utilities.GetSettings(CalculationMethodsHighLatitudeKey, DefaultHighLatitudeMethod);
                    VelraVan.Code.Utilities.SetSettings(CalculationMethodsHighLatitudeKey, choices.TitleKey);
                    Actions.SAction(Screen.Prayer, ActionType.Settings, currentCalcMethod, ActionSubType.PrayerCalcMethodHighLat, choices.TitleKey,
                        Utilities.GetCheckInStatus());
                }

                getDateRelated(Convert.ToDateTime(calendar.SelectedDate), true);
                await sl_mainbottom.ScrollToAsync(sl_position, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6290()));
            }
        }

        /// <summary>
        /// Saves the juristic choice and reschedules alarms without redrawing the displayed
        /// timings. Both the standard and Hanafi columns are already shown.
        /// </summary>
        private void Lv_Juristic_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices choices = e.Item as Choices;
                if (choices.CategoryKey == ChoiceCategory.Juristic)
                {
                    string currentCalcMethod = VelraVan.Code.Utilities.GetSettings(JuristicKey, DefaultJuristic);
                    VelraVan.Code.Utilities.SetSettings(JuristicKey, choices.TitleKey);
                    Actions.SAction(Screen.Prayer, ActionType.Settings, currentCalcMethod, ActionSubType.PrayerJuristic, choices.TitleKey,
                        Utilities.GetCheckInStatus());
                    DependencyService.Get<IFaces>().StartAlarmPrayer();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagJuristicTapped()));
            }
        }

        /// <summary>
        /// Saves the theme, logs the change, updates the preview image and reschedules alarms.
        /// </summary>
        private void Lv_theme_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices choices = e.Item as Choices;
                if (choices.CategoryKey == ChoiceCategory.PrayerWidgetTheme)
                {
                    string currentTheme = VelraVan.Code.Utilities.GetSettings(PrayerWidgetTheme, Constants.Next);
                    VelraVan.Code.Utilities.SetSettings(PrayerWidgetTheme, choices.TitleKey);
                    Actions.SAction(Screen.Prayer, ActionType.Settings, currentTheme, ActionSubType.PrayerWidgetTheme, choices.TitleKey,
                        Utilities.GetCheckInStatus());
                    SetImageNotification(choices.TitleKey, sw_appnotification.IsToggled);
                    DependencyService.Get<IFaces>().StartAlarmPrayer();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagThemeTapped()));
            }
        }

        /// <summary>
        /// A voice tap always plays a preview at the stored volume. The choice is saved and logged
        /// only when it differs from the stored voice.
        /// </summary>
        private void Lv_voice_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Choices choices = e.Item as Choices;
                if (choices.CategoryKey == ChoiceCategory.PrayerAzanVoice)
                {
                    string currenatVoice = VelraVan.Code.Utilities.GetSettings(PrayerAzanVoice, DefaultAzanVoice);
                    int voiceValue = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(PrayerAzanVolumeKey, SettingsVoiceLevel.ToString()));

                    // Compared case-insensitively, so a stored "X" and a tapped "x" count as the
                    // same voice and nothing is saved.
                    if (currenatVoice.ToLower() != choices.TitleKey.ToLower())
                    {
                        VelraVan.Code.Utilities.SetSettings(PrayerAzanVoice, choices.TitleKey);
                        Actions.SAction(Screen.Prayer, ActionType.Settings, currenatVoice, ActionSubType.PrayerAzanVoice, choices.TitleKey,
                            Utilities.GetCheckInStatus());
                    }
                    Utilities.GetAnalytics().AnalyticsInAction(ActionSubType.Tapped, Screen.Prayer);
                    // The preview file name is the voice key followed by
                    // Res_ExtraStr.Suffix_PreAthan, looked up in PrayerAudioFolder.
                    DependencyService.Get<IFaces>().PlayAudioWrapper(false, false, choices.TitleKey + Res_ExtraStr.Suffix_PreAthan, PrayerAudioFolder, ActionType.AudioPrayerTiming, null, voiceValue);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagVoiceTapped()));
            }
        }

        /// <summary>
        /// Chooses one of four preview images from the theme and the notification switch. Next with
        /// the switch on gives wdgt_next, Next with it off gives wdgt_nextdefault, any other theme
        /// with it on gives wdgt_now, and otherwise wdgt_nowdefault.
        /// </summary>
        void SetImageNotification(string pwName, bool appNotificationIsToggled)
        {
            try
            {
                if (pwName == Constants.Next && appNotificationIsToggled)
                {
                    img_next.Source = Utilities.GetResourceLng(Norlerio_Resources.wdgt_next, StringTable.GetString18());
                }
                else if (pwName == Constants.Next)
                {
                    img_next.Source = Utilities.GetResourceLng(Norlerio_Resources.wdgt_nextdefault, StringTable.GetString18());
                }
                else if (appNotificationIsToggled)
                {
                    img_next.Source = Utilities.GetResourceLng(Norlerio_Resources.wdgt_now, StringTable.GetString18());
                }
                else
                {
                    img_next.Source = Utilities.GetResourceLng(Norlerio_Resources.wdgt_nowdefault, StringTable.GetString18());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagSetImageNotification()));
            }
        }

        #endregion

        #region OnClicks

        /// <summary>
        /// Keeps the double returned by Utilities.CopyProperties only when its first item reports
        /// success; otherwise position is unchanged.
        /// </summary>
        private void Position_Tapped(object sender, EventArgs e)
        {
            try
            {
                (bool, double, string) result = Utilities.CopyProperties(sender, position);
                if (result.Item1)
                {
                    position = result.Item2;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagViewTapped()));
            }
        }

        /// <summary>
        /// Each offset picker forwards to PrayerSettingChanged with its own key and a prayer name
        /// used only in the log entry.
        /// </summary>
        private void pi_fajr_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_fajr, PrayerFajrKey, StringTable.GetString230(), PrayerFajrName);
        }

        private void pi_asr_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_asr, PrayerAsrKey, StringTable.GetString230(), PrayerAsrName);
        }

        private void pi_dhuhr_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_dhuhr, PrayerDhuhrKey, StringTable.GetString230(), PrayerDhuhrName);
        }

        private void pi_isha_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_isha, PrayerIshaKey, StringTable.GetString230(), PrayerIshaName);
        }

        private void pi_maghrib_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_maghrib, PrayerMaghribKey, StringTable.GetString230(), PrayerSunriseName);
        }

        private void pi_sunrise_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrayerSettingChanged(pi_sunrise, PrayerSunriseKey, StringTable.GetString230(), PrayerIshaName);
        }

        /// <summary>
        /// Saves a changed offset only after loading has finished and outside a picker refill. It
        /// logs the old value before saving, then recomputes the timings with alarms restarted.
        /// </summary>
        void PrayerSettingChanged(PickerCustom picker, string key, string defValue, string prayerName)
        {
            if (isSwitchingPosition && !isFixingData)
            {
                try
                {
                    // A null selection, as when the items are cleared, saves nothing but still
                    // hides and re-shows the picker.
                    if (picker.SelectedItem != null)
                    {
                        string oldValue = VelraVan.Code.Utilities.GetSettings(key, defValue);
                        string newValue = picker.SelectedItem.ToString();
                        Actions.SAction(Screen.Prayer, ActionType.Settings, oldValue, ActionSubType.Changed, newValue, Utilities.GetCheckInStatus(), prayerName);
                        VelraVan.Code.Utilities.SetSettings(key, newValue);
                        getDateRelated(Convert.ToDateTime(calendar.SelectedDate), true);
                        UpdateCalcMethodDescription();
                    }
                    picker.IsVisible = false;
                    picker.IsVisible = true;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPrayerSettingChanged()));
                }
            }
        }

        /// <summary>
        /// Snaps the slider to whole steps before saving. For example, 3.6 becomes 4. Setting Value
        /// raises this handler again with 4, which rounds to 4, so the repeated pass stores the
        /// same value.
        /// </summary>
        private void sld_azan_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    double steps = Math.Round(e.NewValue / minutesBackForward_IncrementMultiple);
                    sld_azan.Value = steps * minutesBackForward_IncrementMultiple;
                    // The rounded level is also handed to Actions.PendingAzanVolumeLevel, and it
                    // is stored as text under PrayerAzanVolumeKey.
                    Actions.PendingAzanVolumeLevel = sld_azan.Value;
                    VelraVan.Code.Utilities.SetSettings(PrayerAzanVolumeKey, sld_azan.Value.ToString());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagAzanVolumeChanged()));
                }
            }
        }

        /// <summary>
        /// Moves the selection back one day. The new SelectedDate raises calendar_SelectionChanged,
        /// which logs the change and refreshes the timings. SelectedDate.Value throws when no date
        /// is selected, and that exception is logged.
        /// </summary>
        private void ib_previous_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (isSwitchingPosition)
                {
                    DateTime dtSelect = this.calendar.SelectedDate.Value;
                    calendar.SelectedDate = calendar.SelectedDate.Value.AddDays(-1);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagPreviousClicked()));
            }
        }

        /// <summary>
        /// Moves the selection forward one day; the refresh happens in calendar_SelectionChanged.
        /// </summary>
        private void ib_next_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (isSwitchingPosition)
                {
                    DateTime dtSelect = this.calendar.SelectedDate.Value;
                    calendar.SelectedDate = calendar.SelectedDate.Value.AddDays(1);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagNextClicked()));
            }
        }

        /// <summary>
        /// Requests exact-alarm scheduling on SDK 31 and above; on lower versions the tap has no
        /// effect. The flag is cleared afterwards, and also in the catch block, so a failed request
        /// does not block later taps.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isDoingPermission)
                {
                    isDoingPermission = true;
                    if (AppInfo.SdkNumber >= 31)
                    {
                        DependencyService.Get<IFaces>().SetScheduleExactAlarms();
                    }
                    isDoingPermission = false;
                }
            }
            catch (Exception ex)
            {
                isDoingPermission = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagExactAlarms()));
            }
        }

        /// <summary>
        /// Saves the PrayerCalendar option, logs it and reschedules the alarms.
        /// </summary>
        private void Sw_calendar_Toggled(object? sender, ToggledEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(PrayerCalendar, e.Value.ToString());
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.ShowPrayerNotification, e.Value.ToString(), Utilities.GetCheckInStatus());
                    DependencyService.Get<IFaces>().StartAlarmPrayer();
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagCalendarNotificationToggled()));
                }
            }
        }

        /// <summary>
        /// Only shows or hides the calendar section and logs the change. Nothing is saved, so the
        /// section is hidden again on the next load.
        /// </summary>
        private void sw_calendar_Toggled(object? sender, ToggledEventArgs e)
        {
            if (isSwitchingPosition)
            {
                try
                {
                    sl_calendar.IsVisible = e.Value;
                    Actions.SAction(Screen.Prayer, ActionType.Settings, null, ActionSubType.ShowCalendar, e.Value.ToString(), Utilities.GetCheckInStatus());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagShowCalendarToggled()));
                }
            }
        }

        /// <summary>
        /// Open app notification
        /// </summary>
        private void lbl_reasonPosition_Clicked(object? sender, EventArgs e)
        {
            try
            {
                // Opens the system notification settings for the app, re-checks the notification
                // permission, and keeps the system-settings row hidden on Android TV.
                DependencyService.Get<IFacesCommon>().OpenAppSettings(EnmActionIntent.AppNotification);
                App.CheckNotificationPermission(false);
                sl_systemSettings.IsVisible = !Constants.isAndroidTV;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.TagOpenAppSettings()));
            }
        }
        #endregion
    }
}
