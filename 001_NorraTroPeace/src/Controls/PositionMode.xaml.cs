/*
 * A settings panel for choosing between automatic (device location) and manual positioning, which
 * shows stored location text and reports changes to its host through parameterless events.
 * Initialize must run after construction: it fills the labels, applies the stored mode, loads the
 * saved coordinates and wires permission and message subscriptions, and only then sets the
 * initialized flag that the toggle and refresh handlers check. Toggling either switch saves the
 * mode setting, mirrors the other switch and calls RefreshPositionMode, which either applies the
 * mode or starts a location permission request whose result returns through
 * HandlePermissionResult. BuildLocationInfo turns the coordinates into a diagnostic string and a
 * display string, using a nearby-city lookup and time zone offsets.
 */
using System;
using System.Collections.Generic;

using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PositionMode : ContentView
    {
        /// <summary>
        /// False while Initialize runs, so toggle events raised by ApplyPositionMode setting the
        /// switches are ignored, and RefreshPositionMode does nothing before the first Initialize.
        /// </summary>
        Boolean initialized;
        /// <summary>
        /// Set while one toggle handler changes the other switch, so that the other handler, if it
        /// fires for that change, skips its work.
        /// </summary>
        Boolean isSwitchingMode = false;
        public Boolean requestingPermissionRefresh = false;
        public Boolean isUsingCurrentPosition = false;

        Boolean locationSubscribed;
        Boolean isAcquiring = false;

        /// <summary>
        /// -1 marks a coordinate as not loaded; BuildLocationInfo returns two empty strings when
        /// either value is -1.
        /// </summary>
        double latitude = -1;
        double longitude = -1;

        private ScrollView contentScroll;
        private Switch automaticSwitch;
        private StackLayout autoLocationPanel;
        private Switch manualSwitch;
        private Grid manualEntryGrid;
        private Label countryLabel;
        private Label cityLabel;
        private StackLayout debugLayout;
        private Label hintLabel;
        private Label longitudeLabel;

        /// <summary>
        /// Lat and Lon wrap the same fields that BuildLocationInfo also reads directly as
        /// longitude, so both forms give the same value.
        /// </summary>
        public Double Lat { get { return latitude; } set { latitude = value; } }
        public Double Lon { get { return longitude; } set { longitude = value; } }

        /// <summary>
        /// Passed to Actions.SAction and RequestLocationPermission to identify where the action
        /// came from.
        /// </summary>
        public Screen screen = Screen.PositionMode;

        #region [Events]
        public delegate void PositionToggledHandler();
        public event PositionToggledHandler OnPositionToggled;

        public delegate void PositionModeHandler();
        public event PositionModeHandler OnPositionMode;

        public delegate void PositionStartAcquiringTimerHandler();
        public event PositionStartAcquiringTimerHandler OnPositionStartAcquiringTimer;
        public delegate void PositionStopAcquiringTimerHandler();
        public event PositionStopAcquiringTimerHandler OnPositionStopAcquiringTimer;

        public delegate void PositionManualScrollUpHandler();
        public event PositionManualScrollUpHandler OnPositionScrollUp;

        public delegate void PositionManualScrollDownHandler();
        public event PositionManualScrollDownHandler OnPositionScrollDown;

        public delegate void PositionNoDataHandler();
        /// <summary>
        /// Raised at the start of every toggle, on a refused permission and when the city label
        /// still shows the updating text.
        /// </summary>
        public event PositionNoDataHandler OnPositionNoData;
        #endregion

        #region [Constructor]
        /// <summary>
        /// Only builds the controls; the flags stay false, so toggles and refreshes have no effect
        /// until Initialize is called.
        /// </summary>
        public PositionMode()
        {
            BuildView();
        }
        #endregion

        #region [Methods]
        internal void Initialize()
        {
            // Cleared first so that switch changes made by ApplyPositionMode below do not run the
            // toggle handlers.
            initialized = false;
            locationSubscribed = false;

            try
            {
                countryLabel.Text = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringAt2927(), Utilities.GetResourceLng(Localization.StringTable.StringAt2028(), Localization.StringTable.GetString18()));

                String _txtPosition = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringAt2928(), Utilities.GetResourceLng(Localization.StringTable.StringAt2026(), Localization.StringTable.GetString18()));
                // An empty stored value falls back to the same localized resource that
                // RefreshIfTextChanged compares against, so the label reads as still updating.
                cityLabel.Text = (_txtPosition == String.Empty ? Utilities.GetResourceLng(Localization.StringTable.StringAt2026(), Localization.StringTable.GetString18()) : _txtPosition);

                // With no stored value the mode defaults to Automatic.
                String _mode = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringAt2929(), EnmPositionMode.Automatic.ToString());
                ApplyPositionMode(_mode);
                LoadCoordinates();

                debugLayout.IsVisible = VelraVan.Code.Utilities.isDebug;
                // A HeightRequest of 0 collapses the panel, and -1 lets it size to its content.
                debugLayout.HeightRequest = (VelraVan.Code.Utilities.isDebug ? -1 : 0);

                // Removing before adding keeps exactly one handler attached however many times
                // Initialize runs, because delegates on the same instance and method compare
                // equal.
                Utilities.GetInstance().OnPermissionLocation -= new NorraTro.Peace.Code.Utilities.PermissionHandlerLocation(this.HandlePermissionResult);
                Utilities.GetInstance().OnPermissionLocation += new NorraTro.Peace.Code.Utilities.PermissionHandlerLocation(this.HandlePermissionResult);

                // initialized was cleared above, so this subscribes on every Initialize;
                // SubscribeToMessages unsubscribes first to avoid duplicates.
                if (!initialized) { SubscribeToMessages(); }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString566()));
            }

            // Set even when a step above threw, so the toggles still respond after a partial
            // failure.
            initialized = true;
        }
        /// <summary>
        /// Messages sent under this key call OnPageAppearing; the Unsubscribe before the Subscribe
        /// keeps a single registration for this instance.
        /// </summary>
        private void SubscribeToMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<Object>(this, Localization.StringTable.StringAt2930());
                MessagingCenter.Subscribe<Object>(this, Localization.StringTable.StringAt2930(), OnPageAppearing);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2475()));
            }
        }
        private void UnsubscribeFromMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<Object>(this, Localization.StringTable.StringAt2930());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString282()), Localization.StringTable.StringAt2931());
            }
        }
        /// <summary>
        /// Detaches the same handler Initialize attached; removing one that is not attached has no
        /// effect.
        /// </summary>
        private void UnsubscribePermission()
        {
            try
            {
                NorraTro.Peace.Code.Utilities.GetInstance().OnPermissionLocation -= new NorraTro.Peace.Code.Utilities.PermissionHandlerLocation(this.HandlePermissionResult);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2614()), Localization.StringTable.StringAt1225());
            }
        }
        /// <summary>
        /// Replaces Lat and Lon with the stored pair; if the read throws, the previous values,
        /// initially -1, stay in place.
        /// </summary>
        private void LoadCoordinates()
        {
            try
            {
                (Double, Double) _coordinates = Utilities.GetCoordinates();
                Lat = _coordinates.Item1;
                Lon = _coordinates.Item2;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2932()));
            }
        }
        /// <summary>
        /// Any string other than the Automatic name, including an unknown value, selects manual
        /// mode.
        /// </summary>
        private void ApplyPositionMode(String mode)
        {
            try
            {
                if (mode == EnmPositionMode.Automatic.ToString())
                {
                    //if auto
                    automaticSwitch.IsToggled = true;
                    manualSwitch.IsToggled = false;
                    manualEntryGrid.IsVisible = false;
                    manualEntryGrid.HeightRequest = 0;
                    // The automatic panel is shown only while IsLocationModeActive(false) returns
                    // false.
                    autoLocationPanel.IsVisible = !Utilities.IsLocationModeActive(false);
                }
                else
                {
                    //if manual
                    automaticSwitch.IsToggled = false;
                    manualSwitch.IsToggled = true;
                    manualEntryGrid.IsVisible = true;
                    manualEntryGrid.HeightRequest = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2933()));
            }
        }

        /// <summary>
        /// Granted applies automatic mode; refused only raises OnPositionNoData and leaves the
        /// switches as they are.
        /// </summary>
        private void HandlePermissionResult(Boolean isPositionGranted)
        {
            try
            {
                if (isPositionGranted) { SetPositionModeAsync(EnmPositionMode.Automatic); }
                else
                {
                    OnPositionNoData?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2934()));
            }
        }

        /// <summary>
        /// Chooses a mode from the switch state; it returns early in both automatic paths, so
        /// SetPositionModeAsync(Manual) runs only when the automatic switch is off.
        /// </summary>
        internal void RefreshPositionMode()
        {
            if (initialized)
            {
                try
                {
                    String _txtPosition = Utilities.GetResourceLng(Localization.StringTable.StringAt2028(), Localization.StringTable.GetString18());
                    String _txtUpdating = Utilities.GetResourceLng(Localization.StringTable.StringAt2026(), Localization.StringTable.GetString18());

                    isUsingCurrentPosition = false;
                    if (automaticSwitch.IsToggled)
                    {
                        // With location permissions already held, automatic mode is applied at
                        // once and no request is made.
                        if (DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListLocation(), false, false))
                        {
                            SetPositionModeAsync(EnmPositionMode.Automatic);
                            return;
                        }

                        // Without permissions it flags the refresh and asks for them, passing the
                        // current diagnostic string; a granted result later comes back through
                        // HandlePermissionResult as automatic mode.
                        requestingPermissionRefresh = true;
                        Utilities.GetInstance().RequestLocationPermission(GetCurrentLocationInfo().Item1, screen);
                        return;
                    }

                    SetPositionModeAsync(EnmPositionMode.Manual);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2935()));
                }
            }
        }

        /// <summary>
        /// Runs only after Initialize and not while the manual handler is already switching.
        /// </summary>
        private void OnAutomaticToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (initialized && !isSwitchingMode)
                {
                    // Logged before the switches change, so IsManualMode inside
                    // GetCurrentLocationInfo still reports the previous manual state.
                    Actions.SAction(screen, ActionType.Settings, GetCurrentLocationInfo().Item1, ActionSubType.Automatic, e.Value.ToString());

                    // Set before changing manualSwitch so OnManualToggled ignores the Toggled
                    // event that change may raise.
                    isSwitchingMode = true;
                    OnPositionNoData?.Invoke();
                    if (e.Value)
                    {
                        //automatic
                        manualSwitch.IsToggled = false;

                        manualEntryGrid.IsVisible = false;
                        manualEntryGrid.HeightRequest = 0;
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringAt2929(), EnmPositionMode.Automatic.ToString());
                        autoLocationPanel.IsVisible = !Utilities.IsLocationModeActive(false);
                        OnPositionScrollUp?.Invoke();
                    }
                    else
                    {
                        //manual
                        manualSwitch.IsToggled = true;
                        manualEntryGrid.IsVisible = true;
                        manualEntryGrid.HeightRequest = -1;
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringAt2929(), EnmPositionMode.Manual.ToString());

                        autoLocationPanel.IsVisible = false;

                        Utilities.AnimateViewAsync(manualEntryGrid, 50, 6);
                    }

                    // Called while isSwitchingMode is still true, after both switches and the
                    // saved setting agree, so the refresh sees the final mode.
                    RefreshPositionMode();

                    // Cleared before OnPositionToggled so listeners reacting to that event can
                    // toggle again.
                    isSwitchingMode = false;

                    OnPositionToggled?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2936()));
            }
        }

        /// <summary>
        /// Mirror of OnAutomaticToggled for the manual switch, with the same guard and the same
        /// order: log, flag, change the other switch, save, refresh, clear the flag, notify.
        /// </summary>
        private void OnManualToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (initialized && !isSwitchingMode)
                {
                    Actions.SAction(screen, ActionType.Settings, GetCurrentLocationInfo().Item1, ActionSubType.Manual, e.Value.ToString());

                    isSwitchingMode = true;
                    OnPositionNoData?.Invoke();
                    if (e.Value)
                    {
                        //manual
                        automaticSwitch.IsToggled = false;

                        manualEntryGrid.IsVisible = true;
                        manualEntryGrid.HeightRequest = -1;
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringAt2929(), EnmPositionMode.Manual.ToString());
                        Utilities.AnimateViewAsync(manualEntryGrid, 50, 6);
                    }
                    else
                    {
                        //automatic
                        automaticSwitch.IsToggled = true;
                        manualEntryGrid.IsVisible = false;
                        manualEntryGrid.HeightRequest = 0;
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringAt2929(), EnmPositionMode.Automatic.ToString());
                        OnPositionScrollUp?.Invoke();
                    }

                    // Hidden after either branch; unlike OnAutomaticToggled and ApplyPositionMode,
                    // this handler does not base the panel on IsLocationModeActive.
                    autoLocationPanel.IsVisible = false;

                    RefreshPositionMode();

                    isSwitchingMode = false;

                    OnPositionToggled?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2937()));
            }
        }

        /// <summary>
        /// Queues RefreshCoordinates onto the UI thread and returns without waiting for it to run.
        /// </summary>
        private void InvokeOnMainThread()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { RefreshCoordinates(); });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2938()));
            }
        }

        /// <summary>
        /// Manual mode is read from the switch rather than the stored setting; false is returned if
        /// the read throws.
        /// </summary>
        internal bool IsManualMode()
        {
            try
            {
                return (manualSwitch.IsToggled);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2939()));
                return false;
            }
        }
        /// <summary>
        /// Uses the current local date and time for the time zone offsets.
        /// </summary>
        internal (String, String) GetCurrentLocationInfo()
        {
            return (BuildLocationInfo(DateTime.Now));
        }
        /// <summary>
        /// Returns (diagnostic text, display text); both stay empty when either coordinate is -1 or
        /// when any step throws, and the caught exception is logged with the time zone code tried.
        /// </summary>
        internal (String, String) BuildLocationInfo(DateTime currentDate)
        {
            String timeZoneCode = String.Empty;
            String sRet = String.Empty;
            String uptxtA = string.Empty;

            try
            {
                if (Lat != -1 && Lon != -1)
                {
                    // Offsets are taken at midnight of the given day, so a call at 14:30 uses
                    // 00:00 of the same date to decide whether daylight saving applies.
                    var now = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
                    // The device's local zone is the default; only manual mode replaces it with
                    // the nearby city's zone.
                    var tzInfo = TimeZoneInfo.Local;
                    double TimeZoneCityOffset = tzInfo.GetUtcOffset(now).TotalHours;
                    string TimeZoneCityStandardName = tzInfo.StandardName;
                    string TimeZoneCityOffset2 = VelraVan.Code.Utilities.ConvertTimeZoneSpanToNumber(tzInfo.GetUtcOffset(now));

                    List<NorraTro.Peace.Models.Cities> city = null;

                    if (this.IsManualMode())
                    {
                        // Manual mode looks up nearby cities from the raw coordinates, and the
                        // first result supplies the time zone.
                        city = global::Data.MoreDatabase.GetInstance().GetNearbyCities(Lat, longitude);
                        if (city != null && city.Count > 0)
                        {
                            timeZoneCode = city[0].TimeZone;
                            // TZConvert resolves the city's zone identifier to a TimeZoneInfo, so
                            // the offset follows that city rather than the device.
                            var tzSpan = TimeZoneConverter.TZConvert.GetTimeZoneInfo(city[0].TimeZone);
                            TimeZoneCityOffset = tzSpan.GetUtcOffset(now).TotalHours;
                            TimeZoneCityStandardName = tzSpan.StandardName;
                            TimeZoneCityOffset2 = VelraVan.Code.Utilities.ConvertTimeZoneSpanToNumber(tzSpan.GetUtcOffset(now));
                        }
                    }
                    else
                    {
                        // Automatic mode searches with both coordinates passed through
                        // GetDoubleTwoDecimal and keeps the device's local offset.
                        city = global::Data.MoreDatabase.GetInstance().GetCitiesInBounds(VelraVan.Code.Utilities.GetDoubleTwoDecimal(Lat), VelraVan.Code.Utilities.GetDoubleTwoDecimal(longitude));
                    }

                    if (city != null && city.Count > 0)
                    {
                        // The diagnostic string carries both the chosen zone offset (Offset1) and
                        // the device's own offset (Offset2), so the two can be compared when they
                        // differ.
                        sRet = "Mode: " + this.IsManualMode().ToString() +
                        " CCode: " + city[0].CountryName +
                        " City: " + city[0].CityName +
                        " TZCode: " + city[0].TimeZone +
                        " TZName: " + TimeZoneCityStandardName +
                        " TZHrs: " + TimeZoneCityOffset2 +
                        " TZSeconds: " + city[0].TimeZoneOffset +
                        " Offset1: " + TimeZoneCityOffset +
                        " #Cities: " + city.Count +
                        " Lat: " + VelraVan.Code.Utilities.GetDoubleTwoDecimal(Lat) +
                        ", " + VelraVan.Code.Utilities.GetDoubleTwoDecimal(longitude) +
                        " Offset2: " + TimeZoneInfo.Local.GetUtcOffset(now).TotalHours +
                        "";

                        if (this.IsManualMode())
                        {
                            // Manual display is "City, Country (offset)"; the automatic form below
                            // adds a localized label before it.
                            uptxtA = city[0].CityName + ", " + city[0].CountryName + " (" + TimeZoneCityOffset2 + ")";
                        }
                        else
                        {
                            uptxtA = Utilities.GetResourceLng(Localization.StringTable.StringAt1765(), Localization.StringTable.GetString18()) + ": " + city[0].CityName + ", " + city[0].CountryName + " (" + TimeZoneCityOffset2 + ")";
                        }
                    }
                    else
                    {
                        // With no city found, the same layout is kept and the city fields are left
                        // empty.
                        sRet = "Mode: " + this.IsManualMode().ToString() +
                        " CCode: " + String.Empty +
                        " City: " + String.Empty +
                        " TZCode: " + String.Empty +
                        " TZName: " + TimeZoneCityStandardName +
                        " TZHrs: " + TimeZoneCityOffset2 +
                        " TZSeconds: " + String.Empty +
                        " Offset1: " + TimeZoneCityOffset +
                        " #Cities: " + String.Empty +
                        " Lat: " + VelraVan.Code.Utilities.GetDoubleTwoDecimal(Lat) +
                        ", " + VelraVan.Code.Utilities.GetDoubleTwoDecimal(longitude) +
                        " Offset2: " + TimeZoneInfo.Local.GetUtcOffset(now).TotalHours +
                        "";

                        // Without a city, the display falls back to the two coordinates and the
                        // offset.
                        uptxtA = VelraVan.Code.Utilities.GetDoubleTwoDecimal(Lat) + ", " + VelraVan.Code.Utilities.GetDoubleTwoDecimal(longitude) + " (" + TimeZoneCityOffset2 + ")";
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2951()), timeZoneCode);
            }

            return (sRet, uptxtA);
        }

        /// <summary>
        /// While the city label still shows the localized updating text, the refresh is skipped and
        /// OnPositionNoData is raised instead.
        /// </summary>
        private void RefreshIfTextChanged()
        {
            try
            {
                var txtUpdating = Utilities.GetResourceLng(Localization.StringTable.StringAt2026(), Localization.StringTable.GetString18());
                if (cityLabel.Text != txtUpdating)
                {
                    RefreshPositionMode();
                }
                else
                {
                    OnPositionNoData?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2952()));
            }
        }
        private void OnLocaleChanged(object sender, EventArgs e)
        {
            try
            {
                // Forwards to the async handler with null sender and arguments, so that handler
                // must not depend on either.
                OnLocaleChangedAsync(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringAt2953()));
            }
        }
        #endregion
    }
}
