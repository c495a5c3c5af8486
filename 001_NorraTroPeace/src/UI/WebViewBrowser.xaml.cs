/*
 * Hosts a Xamarin.Forms WebView page that picks its start address from the constructor settings
 * and a connectivity check, and routes later link navigations. The constructor only stores
 * settings. Each OnAppearing runs AppearingCode, which starts LoadUrl on a background task, and
 * LoadUrl then sets the WebView source through LoadUrlAsync on the main thread. Navigating sends
 * links that match the external prefixes or suffixes to the outside browser, and swaps in a
 * bundled error page when a site-root link is requested while offline. The isRefreshing flag is
 * shared by the external-open, contact and rate paths so only one of them runs at a time. The
 * isNavigatingBack flag carries a back press to the next Navigating call.
 */
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewBrowser : BasePage
    {
        #region # var

        /// <summary>
        /// Primary address: loaded as a remote URL when live and online or when alWaysUseUrl is
        /// set, otherwise joined to the Android assets root as a relative path.
        /// </summary>
        private string url = string.Empty;
        /// <summary>
        /// Screen tag passed to Actions.SAction for each forward navigation; it stays WebView
        /// unless the constructor sets it.
        /// </summary>
        private Screen screenSource = Screen.WebView;
        /// <summary>
        /// When true, LoadUrlAsync uses url only if the connectivity check succeeds, and falls back
        /// to urlAlternate otherwise.
        /// </summary>
        private bool isLive = false;
        /// <summary>
        /// Set by OnBackButtonPressed and cleared by the next Navigating call, so a back step is
        /// not logged as a new page open.
        /// </summary>
        private bool isNavigatingBack = false;
        /// <summary>
        /// Guard that blocks overlapping external opens, contact and rate actions; set before the
        /// async work starts and cleared after the awaited open returns.
        /// </summary>
        private bool isRefreshing = false;
        private bool showVersion = false;
        /// <summary>
        /// Selects the device-path branch in LoadUrlAsync, which builds the address from
        /// RootPathAndroid instead of the assets root.
        /// </summary>
        private bool isUrlAternateLocalPath = false;
        /// <summary>
        /// Overrides the connectivity check: url is loaded even when offline or not live.
        /// </summary>
        private bool alWaysUseUrl = false;
        private bool useDarkBackground = false;

        /// <summary>
        /// Defaults to empty, and the constructor replaces it only with a non-null value, so the
        /// path building in LoadUrlAsync never receives null.
        /// </summary>
        private string urlAlternate = string.Empty;

        #endregion



        #region # method public

        /// <summary>
        /// Only stores settings; nothing loads until OnAppearing. Any exception is logged rather
        /// than thrown, so the page is still constructed.
        /// </summary>
        public WebViewBrowser(Screen source, string title, string url, bool isLive, bool showVersion, string urlAlternate = null, bool isUrlAternateLocalPath = false, bool alwaysUseUrl = false, bool useDarkBackground = false)
        {
            // Runs outside the try so the XAML controls exist before any later code touches them.
            InitializeComponent();

            try
            {
                Title = title;
                Utilities.SetPageAutomationId(this, title);
                this.url = url;
                this.isLive = isLive;
                screenSource = source;
                this.showVersion = showVersion;
                this.isUrlAternateLocalPath = isUrlAternateLocalPath;
                alWaysUseUrl = alwaysUseUrl;
                this.useDarkBackground = useDarkBackground;

                // A null argument keeps the empty default.
                if (urlAlternate != null)
                {
                    this.urlAlternate = urlAlternate;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #endregion



        #region # page cycle event

        /// <summary>
        /// On appearing
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // Paired with the AppearingOut entry below to bracket the appearing work in the
                // screen log.
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.WebView);

                setBackButton = true;

                base.OnAppearing();

                // Runs on every appearance, so the address is reloaded each time the page returns
                // to view.
                AppearingCode();

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.WebView);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                // Sends the DevicePlaybackTypeKill message to MessagingCenter subscribers each
                // time the page leaves view, before base handling.
                MessagingCenter.Send<object>(this, TAGMessagingCenter.DevicePlaybackTypeKill);

                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #endregion



        #region # method private

        /// <summary>
        /// Appearing code
        /// </summary>
        private void AppearingCode()
        {
            try
            {
                // Hides the indicator first; LoadUrl shows it again once loading starts.
                ActivityIndicatorInterationLoad(false);

                MessagingCenter.Send<object>(this, TAGMessagingCenter.ScreenActivityIndicatorAppearing);

                Utilities.ApplyStackLayoutBackground(stackTop);

                if (showVersion)
                {
                    version.Text = Utilities.GetVersionText(true, false, TAGGeneral.VersionFormat);
                }
                else
                {
                    // Zero height as well as hidden, so the version row takes no layout space.
                    stackVersion.IsVisible = false;
                    stackVersion.HeightRequest = 0;
                }

                // The log controls appear only when logging is enabled in the default
                // configuration.
                webViewLogNav.IsVisible = webViewLogNavText.IsVisible = ConfigurationsDefault.EnableLog;

                if (useDarkBackground)
                {
                    // Dark colours are applied only when the dark theme is not already active;
                    // with a dark theme the default colours stay.
                    if (!Utilities.IsDarkThemeActive(false))
                    {
                        stack.BackgroundColor = Color.FromHex(ConfigurationsDefault.WebViewDarkBackground);
                        activityIndicator.Color = Color.FromHex(ConfigurationsDefault.WebViewDarkBackgroundLoadingIndicator);
                        webView.BackgroundColor = Color.FromHex(ConfigurationsDefault.WebViewDarkBackground);
                    }
                }

                // Offloaded so AppearingCode returns at once; LoadUrl hands the real work back to
                // the main thread.
                Task.Run(() => LoadUrl());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Load url on main thread
        /// </summary>
        private void LoadUrl()
        {
            try
            {
                // Hidden again by Navigated once the WebView finishes loading.
                ActivityIndicatorInterationLoad(true);

                // The WebView source must be set on the main thread, so the connectivity check
                // inside LoadUrlAsync also runs there.
                Device.BeginInvokeOnMainThread(async () => await LoadUrlAsync());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #endregion



        #region # events

        /// <summary>
        /// On back button pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Steps back through the WebView history first; the page itself is popped only
                // when no history is left.
                if (webView.CanGoBack)
                {
                    // Set before GoBack so the Navigating call it triggers skips the action log.
                    isNavigatingBack = true;
                    webView.GoBack();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            // Reached when there is no web history or when the check threw.
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Navigating
        /// </summary>
        private void Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // Shown for every navigation, including ones cancelled below; each cancelled
                // branch hides it itself or through the external-open completion.
                ActivityIndicatorInterationLoad(true);

                if (!isNavigatingBack)
                {
                    Actions.SAction(screenSource, ActionType.Navigation, TAGAction.UrlOpen, ActionSubType.Browse, e.Url, System.IO.Path.GetFileName(e.Url), Title);
                }
                else
                {
                    isNavigatingBack = false;
                }

                // A link matching an external prefix or suffix is cancelled in the WebView and
                // opened in the outside browser.
                if (Utilities.StartsWithAnyPrefix(e.Url, ConfigurationsDefault.UrlExternalPrefixes) || Utilities.EndsWithAnySuffix(e.Url, ConfigurationsDefault.UrlExternalSuffixes))
                {
                    e.Cancel = true;

                    try
                    {
                        // While an earlier external open is pending, further matching links are
                        // cancelled without being opened.
                        if (!isRefreshing)
                        {
                            isRefreshing = true;

                            ActivityIndicatorInterationLoad(true);

                            // The flag and indicator are reset inside
                            // RefreshActivityIndicatorAfterWaitAsync after the browser call
                            // returns.
                            Device.BeginInvokeOnMainThread(async () => await RefreshActivityIndicatorAfterWaitAsync(e.Url));
                        }
                    }
                    catch
                    {
                        // Resets the guard so later external links are not blocked.
                        isRefreshing = false;

                        ActivityIndicatorInterationLoad(false);
                    }
                }
                else
                {
                    // The URL is lowercased before the Contains check; the constant is compared as
                    // it stands.
                    if (e.Url.ToLower().Contains(TAGGeneral.PeaceWebViewRoutineRoot))
                    {
                        // The site-root page loads only when the connectivity check succeeds;
                        // otherwise the bundled error page replaces it.
                        if (VelraVan.Code.Utilities.CheckLiveDirect(VelraVan.Code.Constants.LiveUrlPeace))
                        {
                            e.Cancel = false;
                        }
                        else
                        {
                            e.Cancel = true;

                            ActivityIndicatorInterationLoad(false);

                            // Error page address: assets root combined with the error file name,
                            // with the BuildUserAgent(true) result appended to that name.
                            webView.Source = System.IO.Path.Combine(ConfigurationsDefault.RootPathAssetsAndroid, TAGWebViewFile.RoutineRootErrorFile + Utilities.BuildUserAgent(true));
                        }
                    }
                    else if (e.Url.ToLower().Contains(TAGGeneral.PeaceWebViewAppRoot))
                    {
                        // Same online check as the routine root, with its own error file.
                        if (VelraVan.Code.Utilities.CheckLiveDirect(VelraVan.Code.Constants.LiveUrlPeace))
                        {
                            e.Cancel = false;
                        }
                        else
                        {
                            e.Cancel = true;

                            ActivityIndicatorInterationLoad(false);

                            webView.Source = System.IO.Path.Combine(ConfigurationsDefault.RootPathAssetsAndroid, TAGWebViewFile.AppRootErrorFile + Utilities.BuildUserAgent(true));
                        }
                    }
                    else
                    {
                        // Any other link loads normally in the WebView.
                        e.Cancel = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Navigated
        /// </summary>
        private void Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Hides the indicator whenever a navigation completes, whether it succeeded or failed.
            ActivityIndicatorInterationLoad(false);
        }

        /// <summary>
        /// Activity indicator
        /// </summary>
        private void ActivityIndicatorInterationLoad(bool isVisible)
        {
            try
            {
                // Marshalled to the main thread so it can be called from the background task in
                // LoadUrl as well as from event handlers.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        activityIndicator.IsRunning = isVisible;
                        activityIndicator.IsVisible = isVisible;
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), ConfigurationsDefault.NotificationNo);
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On size allocated
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);

                // Landscape hides the navigation bar and portrait shows it; when width equals
                // height the bar is left as it is.
                if (width > height)
                {
                    NavigationPage.SetHasNavigationBar(this, false);
                }
                else if (width < height)
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Log navigation
        /// </summary>
        private void LogNavigation(object sender, EventArgs e)
        {
            try
            {
                // Shares the isRefreshing guard with external links and rating, so a second tap
                // while busy does nothing.
                if (!isRefreshing)
                {
                    isRefreshing = true;

                    // Set directly because this handler already runs on the UI thread.
                    activityIndicator.IsVisible = activityIndicator.IsRunning = true;

                    Device.BeginInvokeOnMainThread(async () => await LogNavigationAfterAsync());
                }
            }
            catch (Exception ex)
            {
                // Resets the guard and indicator so the button works again after a failure.
                isRefreshing = false;

                activityIndicator.IsVisible = activityIndicator.IsRunning = false;

                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rate navigation
        /// </summary>
        private void RateNavigation(object sender, EventArgs e)
        {
            try
            {
                // Same guard and indicator pattern as LogNavigation.
                if (!isRefreshing)
                {
                    isRefreshing = true;

                    activityIndicator.IsVisible = activityIndicator.IsRunning = true;

                    Device.BeginInvokeOnMainThread(async () => await RateNavigationAfterAsync());
                }
            }
            catch (Exception ex)
            {
                isRefreshing = false;

                activityIndicator.IsVisible = activityIndicator.IsRunning = false;

                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #endregion



        #region # void

        /// <summary>
        /// Open url outside, then hide activity indicator
        /// </summary>
        private async Task RefreshActivityIndicatorAfterWaitAsync(string urlOpen)
        {
            try
            {
                // The flag and indicator are reset only after the open call returns.
                await Utilities.OpenBrowser(urlOpen, true);

                isRefreshing = false;

                ActivityIndicatorInterationLoad(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), ConfigurationsDefault.NotificationNo);
            }
        }

        /// <summary>
        /// Log navigation after
        /// </summary>
        private async Task LogNavigationAfterAsync()
        {
            try
            {
                // Records an outgoing contact action before opening the ContactMail address
                // through OpenBrowser.
                Actions.SAction(Screen.WebView, ActionType.NavigationOut, ConfigurationsDefault.ContactMail, ActionSubType.Contact);

                await Utilities.OpenBrowser(ConfigurationsDefault.ContactMail, true);

                isRefreshing = false;
                activityIndicator.IsVisible = activityIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), ConfigurationsDefault.NotificationNo);
            }
        }

        /// <summary>
        /// Rate navigation after
        /// </summary>
        private async Task RateNavigationAfterAsync()
        {
            try
            {
                // The guard and indicator are cleared only after this awaited call completes.
                await Utilities.LogActionAsync(Screen.WebView, ConfigurationsDefault.AppLinkMarket, ConfigurationsDefault.AppLinkMarketWeb, ConfigurationsDefault.AppLinkMarketText, EnmRateType.Google, ActionSubType.UpdateAvailable);

                isRefreshing = false;
                activityIndicator.IsVisible = activityIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), ConfigurationsDefault.NotificationNo);
            }
        }

        /// <summary>
        /// Load url
        /// </summary>
        private async Task LoadUrlAsync()
        {
            try
            {
                // Connectivity is checked once per load, and the result drives the branch choice
                // below.
                bool isOnline = VelraVan.Code.Utilities.CheckLiveDirect(VelraVan.Code.Constants.LiveUrlPeace);

                // Branches are tried in order. Live and online, or alWaysUseUrl, loads url
                // directly. Live, offline and not a local path gives assets root plus
                // urlAlternate. A local path gives RootPathAndroid plus urlAlternate. Otherwise,
                // for example isLive false, gives assets root plus url.
                if ((isLive && isOnline) || alWaysUseUrl)
                {
                    webView.Source = new UrlWebViewSource { Url = url };
                }
                else if (isLive && !isOnline && !isUrlAternateLocalPath)
                {
                    webView.Source = new UrlWebViewSource { Url = System.IO.Path.Combine(ConfigurationsDefault.RootPathAssetsAndroid, urlAlternate) };
                }
                else if (isUrlAternateLocalPath)
                {
                    // Plain concatenation rather than Path.Combine; Replace then removes every
                    // occurrence of UrlStart, not only a leading one.
                    webView.Source = new UrlWebViewSource { Url = (ConfigurationsDefault.RootPathAndroid + urlAlternate).Replace(ConfigurationsDefault.UrlStart, "") };
                }
                else
                {
                    webView.Source = new UrlWebViewSource { Url = System.IO.Path.Combine(ConfigurationsDefault.RootPathAssetsAndroid, url) };
                }

                // Enables zooming in the Android WebView, while the next line hides its on-screen
                // zoom buttons.
                webView.On<Xamarin.Forms.PlatformConfiguration.Android>().EnableZoomControls(true);
                webView.On<Xamarin.Forms.PlatformConfiguration.Android>().DisplayZoomControls(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), ConfigurationsDefault.NotificationNo, null, null, true);
            }
        }

        #endregion
    }
}
