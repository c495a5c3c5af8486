using System;
using Plugin.DeviceInfo;
using Syncfusion.SfGauge.XForms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using static VelraVan.Code.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.DataModels.MultiLanguages;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.DataModels.ScreenFormFlow;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QiblaDirection : BasePage
    {
        #region Variables

        #region Form

        /// <summary>
        /// Guards the one-time setup in InitializePositionMode; once it is true, later appearances
        /// only restart the compass.
        /// </summary>
        bool isInitialized = false;
        /// <summary>
        /// A value of -1 in either coordinate means no position; OnCompassChanged computes a
        /// direction only when neither equals -1, and ResetPosition puts both back to it.
        /// </summary>
        double latitude = -1;
        double longitude = -1;
        /// <summary>
        /// Holds the latest heading from magnetic north so GetQiblaAngles can pass it, narrowed to
        /// float, to the platform service.
        /// </summary>
        double magneticHeading = 0;
        /// <summary>
        /// -1 marks "not yet captured": InitializePositionMode seeds it once from pageScroll.Y, and
        /// OnScrolled overwrites it on every scroll.
        /// </summary>
        double scrollOffset = -1;
        /// <summary>
        /// Starts Defaults.qN milliseconds in the past, so lastUpdate + qN is the construction time
        /// and the throttle test in OnCompassChanged already passes on the first reading.
        /// </summary>
        DateTime lastUpdate = DateTime.Now.AddMilliseconds(-Defaults.qN);
        bool isCompassRunning = false;
        /// <summary>
        /// Static, so one flag is shared by every instance of this page: HandleStartAcquiringTimer
        /// sets it and ClearRefreshPending clears it.
        /// </summary>
        static bool isRefreshPending = false;
        /// <summary>
        /// HandleStartAcquiringTimer queues a refresh only while this is false.
        /// </summary>
        bool isActive = false;

        #endregion

        #region Debug

        int retryCount = 0;

        #endregion

        #region Controls

        StackLayoutCustom contentStack;
        ScrollView pageScroll;
        SfCircularGauge compassGauge;
        Scale gaugeScale;
        /// <summary>
        /// The needle's Value is set to the rounded direction angle, and its colour marks whether
        /// the device is aligned.
        /// </summary>
        NeedlePointer needlePointer;
        TickSettings majorTicks;
        TickSettings innerTicks;
        /// <summary>
        /// StartCompass resets this scale's StartAngle and StartValue to 270 and 0, and only the
        /// debug branch of OnCompassChanged changes them afterwards.
        /// </summary>
        Scale innerScale;
        TickSettings centerTicks;
        TickSettings needleTicks;
        ImageButtonCustom actionButton;
        LabelDescription headingLabel;
        LabelDescription distanceLabel;
        Image alignedImage;
        StackLayout headerStack;
        LabelDescription degreeLabel;
        LabelDescription statusLabel;
        StackLayout compassUnavailablePanel;
        StackLayout manualPanel;
        LabelDescription hintLabel;
        StackLayout headingPanel;
        /// <summary>
        /// Supplies the coordinates and raises the events that drive location updates on this page;
        /// InitializePositionMode wires up those events.
        /// </summary>
        PositionMode positionMode;
        StackLayout debugPanel;
        /// <summary>
        /// These three switches are read only in the debug branch of OnCompassChanged: soundSwitch
        /// drives innerScale.StartValue, startAngleSwitch drives innerScale.StartAngle, and
        /// notifySwitch's visibility sets whether scale labels show.
        /// </summary>
        Switch soundSwitch;
        Switch startAngleSwitch;
        Switch notifySwitch;

        #endregion

        #endregion

        #region Methods

        #region General

        #region Constructor

        /// <summary>
        /// Builds the layout once for each page instance, while event wiring and compass start-up
        /// happen on every appearance in OnAppearing.
        /// </summary>
        public QiblaDirection()
        {
            BuildLayout();

            // The title is looked up from the localized resources for the current App.language.
            Title = GetResourceLng("qA", App.language);
        }

        #endregion

        #endregion

        #region Form Flow

        #region Overrides

        protected override void OnAppearing()
        {
            // The AppearingIn and AppearingOut logs bracket the work; if an exception is thrown,
            // the out-log is skipped and the exception is logged instead.
            try
            {
                LogLevelScreen(EnmLevels.AppearingIn, Screen.Qibla);

                // Set before base.OnAppearing runs.
                setBackButton = true;

                base.OnAppearing();

                InitializePositionMode();

                LogLevelScreen(EnmLevels.AppearingOut, Screen.Qibla);
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.OnAppearing))); }
        }

        protected override void OnDisappearing()
        {
            // Undoes what StartCompass attaches: it clears the shared pending flag, detaches the
            // reading handler and stops the sensor only if it is running.
            try
            {
                base.OnDisappearing();

                ClearRefreshPending();

                Compass.ReadingChanged -= OnCompassChanged;
                if (Compass.IsMonitoring)
                    Compass.Stop();
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.OnDisappearing))); }
        }

        #endregion

        #region Specific

        void InitializePositionMode()
        {
            // Runs on every appearance, so each event is unsubscribed before it is subscribed;
            // removing a handler that is not attached does nothing in C#, and this keeps exactly
            // one subscription per event.
            try
            {
                Quran.SAction(Screen.Qibla, true, ActionSubType.Enter);

                ApplyStackLayoutBackground(contentStack);

                positionMode.screen = Screen.Qibla;

                positionMode.OnPositionToggled -= HandlePositionToggled;
                positionMode.OnPositionToggled += HandlePositionToggled;

                positionMode.OnPositionMode -= HandlePositionMode;
                positionMode.OnPositionMode += HandlePositionMode;

                positionMode.OnPositionScrollUp -= HandleScrollUp;
                positionMode.OnPositionScrollUp += HandleScrollUp;

                positionMode.OnPositionScrollDown -= HandleScrollDown;
                positionMode.OnPositionScrollDown += HandleScrollDown;

                positionMode.OnPositionNoData -= ResetPosition;
                positionMode.OnPositionNoData += ResetPosition;

                // Explicit delegate construction creates equal delegates, so the removal still
                // matches the one added below.
                positionMode.OnPositionStartAcquiringTimer -= new Controls.PositionMode.PositionStartAcquiringTimerHandler(HandleStartAcquiringTimer);
                positionMode.OnPositionStartAcquiringTimer += new Controls.PositionMode.PositionStartAcquiringTimerHandler(HandleStartAcquiringTimer);

                positionMode.OnPositionStopAcquiringTimer -= HandleStopAcquiringTimer;

                positionMode.OnPositionStopAcquiringTimer += HandleStopAcquiringTimer;

                // Captured only while still -1, so later appearances keep the offset that
                // OnScrolled recorded.
                if (scrollOffset == -1)
                    scrollOffset = pageScroll.Y;

                // The first setup copies coordinates only after positionMode.Initialize and sets
                // isInitialized last, so if any step throws, the next appearance retries the whole
                // setup.
                if (!isInitialized)
                {
                    positionMode.Initialize();
                    
                    latitude = positionMode.Lat;
                    longitude = positionMode.Lon;
                    positionMode.RefreshPositionMode();

                    UpdateLocationText();
                    manualPanel.IsVisible = IsLocationModeActive(true) == false;
                    
                    StartCompass();
                    isInitialized = true;
                }
                else
                {
                    // Later appearances clear a pending permission-refresh request and restart the
                    // compass, keeping the coordinates already held.
                    if (positionMode.requestingPermissionRefresh)
                        positionMode.requestingPermissionRefresh = false;

                    StartCompass();
                }

                debugPanel.IsVisible = VelraVan.Code.Utilities.isDebug;
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.InitializePositionMode))); }
        }

        /// <summary>
        /// Raised by OnPositionNoData. It returns the coordinates to -1 so the next throttled
        /// reading clears the needle and labels, and it keeps the compass running. The header is
        /// hidden after UpdateLocationText, overriding what that method set.
        /// </summary>
        void ResetPosition()
        {
            try
            {
                latitude = -1;
                longitude = -1;
                
                UpdateLocationText();
                manualPanel.IsVisible = IsLocationModeActive(true) == false;

                StartCompass();
                headerStack.IsVisible = false;
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.ResetPosition))); }
        }

        /// <summary>
        /// A mode toggle only shows or hides the manual entry panel; the coordinates stay
        /// unchanged.
        /// </summary>
        void HandlePositionToggled()
        {
            try
            {
                manualPanel.IsVisible = IsLocationModeActive(true) == false;
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.HandlePositionToggled))); }
        }

        /// <summary>
        /// Copies the new coordinates from positionMode, then refreshes the text and the compass;
        /// StartCompass can be called repeatedly without doubling handlers or restarting a running
        /// sensor.
        /// </summary>
        void HandlePositionMode()
        {
            try
            {
                latitude = positionMode.Lat;
                longitude = positionMode.Lon;
                UpdateLocationText();
                manualPanel.IsVisible = IsLocationModeActive(true) == false;
                StartCompass();
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.HandlePositionMode))); }
        }
        
        void UpdateLocationText()
        {
            try
            {
                // The second element of the tuple from GetCurrentLocationInfo is the text shown.
                degreeLabel.Text = positionMode.GetCurrentLocationInfo().Item2;
                headerStack.IsVisible = degreeLabel.Text.Trim().Length > 0;
                headerStack.IsVisible = Defaults.QN;
                // The hint is visible only when the position does not come from the device's
                // current location.
                hintLabel.IsVisible = !positionMode.isUsingCurrentPosition;
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.UpdateLocationText))); }
        }
        
        void StartCompass()
        {
            // Resets innerScale to angle 270 and value 0, the same values the debug branch uses
            // when its switches are off.
            try 
            { 
                innerScale.StartAngle = 270;
                innerScale.StartValue = 0;
                
                Compass.ReadingChanged -= OnCompassChanged;
                Compass.ReadingChanged += OnCompassChanged;
                // Starts the sensor only when it is idle, at UI speed and with the library's
                // low-pass smoothing turned on.
                if (!Compass.IsMonitoring)
                    Compass.Start(SensorSpeed.UI, true);
                // The unavailable panel is hidden only after start-up succeeds.
                compassUnavailablePanel.IsVisible = false;
            }
            catch (FeatureNotSupportedException e)
            {
                WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.StartCompass)));
                compassUnavailablePanel.IsVisible = true;
                VelraVan.Code.Utilities.ShowToast(GetResourceLng("qB", App.language), EnmToastLength.Long);
            }
            catch (Exception e) 
            {
                WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.StartCompass)));
                compassUnavailablePanel.IsVisible = true;
            }
        }

        #endregion

        #endregion

        #region Feature

        #region Specific

        void OnLabelCreated(object sender, LabelCreatedEventArgs e)
        {
            // The gauge raises this for each scale label. Exact-string matches at multiples of 45
            // become compass points, 0 and 360 both become N, and any other label is left as it
            // is.
            try 
            {
                switch (e.LabelContent)
                {
                    case "0":
                    case "360":
                        e.LabelContent = "N";
                        break;

                    case "45":
                        e.LabelContent = "NE";
                        break;

                    case "90":
                        e.LabelContent = "E";
                        break;

                    case "135":
                        e.LabelContent = "SE";
                        break;

                    case "180":
                        e.LabelContent = "S";
                        break;

                    case "225":
                        e.LabelContent = "SW";
                        break;

                    case "270":
                        e.LabelContent = "W";
                        break;

                    case "315":
                        e.LabelContent = "NW";
                        break;
                }
            } 
            catch (Exception ex) { WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.OnLabelCreated))); }
        }

        void HandleNoData(object sender, LabelCreatedEventArgs e)
        {
        }

        (double, double, double) GetQiblaAngles()
        {
            // Sends the current coordinates and heading to the platform IFaces service, and
            // OnCompassChanged uses the first and third parts of the returned triple as needle
            // angle and distance. Any failure yields (0, 0, 0), and an angle of 0 falls inside the
            // aligned band tested there.
            try
            {
                return DependencyService.Get<IFaces>().GetQiblaDirection(latitude, longitude, (float)magneticHeading);
            }
            catch (Exception e) 
            {
                WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.GetQiblaAngles)));
                return (0, 0, 0);
            }
        }

        #endregion

        #region Abstract

        void OnCompassChanged(object sender, CompassChangedEventArgs e)
        {
            try
            {
                // Throttle: a reading is handled only if more than Defaults.qN milliseconds have
                // passed since the last handled one, and readings in between are dropped.
                if (lastUpdate.AddMilliseconds(Defaults.qN) < DateTime.Now)
                {
                    lastUpdate = DateTime.Now;
                    
                    if (latitude != -1 && longitude != -1)
                    {
                        CompassData data = e.Reading;

                        magneticHeading = data.HeadingMagneticNorth;

                        // The direction is recomputed from the heading just stored, so the needle
                        // follows device rotation.
                        var (alpha, _, distance) = GetQiblaAngles();
                        
                        double angle = alpha;
                        
                        needlePointer.Value = Math.Round(angle, 0);
                        headingLabel.Text = Math.Round(magneticHeading, 0).ToString();
                        distanceLabel.Text = Math.Round(distance, 0).ToString();
                        // The aligned band is within 6 degrees either side of 0/360, with strict
                        // bounds: 357 or 3 turn everything green, while 6 or 354 do not.
                        if (angle > 354 || angle < 6)
                        {
                            alignedImage.IsVisible = true;
                            needlePointer.Color = Color.Green;
                            innerScale.RimColor = Color.Green;
                            gaugeScale.RimColor = Color.Green;
                        }
                        else
                        {
                            alignedImage.IsVisible = false;
                            // When not aligned, all three colours come from the container
                            // foreground resource, looked up again for each element.
                            needlePointer.Color = Color.FromHex(VelraVan.Code.Utilities.GetResource(Defaults.nQContainerForeground, null));
                            innerScale.RimColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Defaults.nQContainerForeground, null));
                            gaugeScale.RimColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Defaults.nQContainerForeground, null));
                        }

                        // Debug-only visual tuning, which runs after the normal update.
                        if (VelraVan.Code.Utilities.isDebug)
                        {
                            innerScale.ShowLabels = notifySwitch.IsVisible;
                            gaugeScale.ShowLabels = notifySwitch.IsVisible;
                            if (startAngleSwitch.IsToggled)
                                innerScale.StartAngle = Math.Round(magneticHeading, 0);
                            else
                                innerScale.StartAngle = 270;

                            if (soundSwitch.IsToggled)
                                innerScale.StartValue = Math.Round(magneticHeading, 0);
                            else
                                innerScale.StartValue = 0;
                        }
                    }
                    else if (latitude == -1 || longitude == -1)
                    {
                        // Without a position, the needle returns to 0 and the heading and distance
                        // labels are cleared.
                        needlePointer.Value = 0;
                        headingLabel.Text = string.Empty;
                        distanceLabel.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex) 
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.OnCompassChanged)));
            }
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            // Records the vertical scroll position; any exception here is silently ignored.
            try
            {
                scrollOffset = e.ScrollY;
            }
            catch 
            { }
        }

        #endregion

        #endregion

        /// <summary>
        /// Stopping the acquiring timer only clears the shared pending flag.
        /// </summary>
        private void HandleStopAcquiringTimer()
        {
            ClearRefreshPending();
        }

        void ClearRefreshPending()
        {
            isRefreshPending = false;
        }

        private void HandleStartAcquiringTimer()
        {
            try
            {
                // While the page is not active, it marks a refresh as pending and queues
                // StartUpdateTimer to run on the main thread.
                if (!isActive)
                {
                    isRefreshPending = true;

                    QueueMainThreadRefresh();
                }
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.HandleStartAcquiringTimer))); }
        }

        private void QueueMainThreadRefresh()
        {
            // BeginInvokeOnMainThread returns at once and StartUpdateTimer runs later on the UI
            // thread, so this catch covers only the posting, not the timer start.
            try
            {
                Device.BeginInvokeOnMainThread(StartUpdateTimer);
            }
            catch (Exception e) { WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(nameof(this.QueueMainThreadRefresh))); }
        }

        #endregion
    }
}
