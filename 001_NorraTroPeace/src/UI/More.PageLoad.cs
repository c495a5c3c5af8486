/*
 * Event handlers for a settings-style page that start navigations, dialogs and actions, change the
 * display culture, save toggle settings and show diagnostic text. Most "Begin…"/"Load…" handlers
 * share one pattern: they check the shared isLoading flag and set it, set suppressEnterLog, show
 * busyIndicator, and queue the real work on the main thread. While isLoading stays true, each
 * gated handler returns without doing anything, so taps that arrive while work is pending are
 * dropped. The "On…Requested" wrappers forward to one of these loaders with null arguments and log
 * any exception they throw.
 */
using System;
using System.Globalization;
using NorraTro.Peace.Code;

using Xamarin.Forms;

using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class More : BasePage
    {
        /// <summary>
        /// Queues RunNavigation. The busy indicator is turned on before queuing, so it shows while
        /// the navigation waits its turn.
        /// </summary>
        private void StartPageLoad(object sender, EventArgs e)
        {
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    // BeginInvokeOnMainThread returns at once, so an exception thrown later inside
                    // RunNavigation is not caught by this try block.
                    Device.BeginInvokeOnMainThread(RunNavigation);
                }
            }
            catch (Exception ex)
            {
                // Only a failure before the work is queued resets the flag and indicator here.
                // Otherwise isLoading stays true after this handler returns.
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Passes null sender and arguments; LoadDefaultPage does not read either.
        /// </summary>
        private void OnPageLoadRequested(object sender, EventArgs e)
        {
            try
            {
                LoadDefaultPage(null, null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void LoadDefaultPage(object sender, EventArgs e)
        {
            // The context is built outside the try, so an exception from its constructor goes to
            // the caller; the wrapper handler logs it.
            var context = new DefaultPageContext();
            context.Owner = this;
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    // Title and body both end with the text from BuildUserAgent(true), so one call
                    // gives each its own copy of the same suffix.
                    context.Title = Defaults.pO + Code.Utilities.BuildUserAgent(true);
                    context.Body = Localization.StringTable.avo() + Code.Utilities.BuildUserAgent(true);
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(context.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Forwards to LoadLocalizedPage, not LoadDefaultPage; the chain follows the calls, not the
        /// names.
        /// </summary>
        private void OnLoadDefaultPageRequested(object sender, EventArgs e)
        {
            try
            {
                LoadLocalizedPage(null, null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void LoadLocalizedPage(object sender, EventArgs e)
        {
            var dialog = new ContactMessageDialog();
            dialog.Owner = this;
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    // The default title is set first and then overwritten by a language branch.
                    // IsAr is tested before IsFr, so Arabic wins if both are true, and neither
                    // gives the default.
                    dialog.Title = Defaults.pp + Code.Utilities.BuildUserAgent(true);
                    if (Code.Utilities.IsAr())
                    {
                        dialog.Title = Defaults.pQ + Code.Utilities.BuildUserAgent(true);
                    }
                    else if (Code.Utilities.IsFr())
                    {
                        dialog.Title = Defaults.pq + Code.Utilities.BuildUserAgent(true);
                    }
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    // ShowAsync is handed over as a plain Action, so the handler does not wait for
                    // the dialog and cannot see exceptions raised after it starts.
                    Device.BeginInvokeOnMainThread(dialog.ShowAsync);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void OnLoadLocalizedPageRequested(object sender, EventArgs e)
        {
            try
            {
                LoadPageData(null, null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same gate as StartPageLoad but queues NavigateBack. No title or body is set up.
        /// </summary>
        private void LoadPageData(object sender, EventArgs e)
        {
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(NavigateBack);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void OnLoadPageDataRequested(object sender, EventArgs e)
        {
            try
            {
                LoadLinkedPage(null, null);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void LoadLinkedPage(object sender, EventArgs e)
        {
            var context = new LinkedPageContext();
            context.Owner = this;
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    // Each of title and body gets a default value and is replaced together in the
                    // Arabic or French branch, so the two always come from the same language.
                    context.Title = Defaults.pD + Code.Utilities.BuildUserAgent(true);
                    context.Body = Localization.StringTable.avr() + Code.Utilities.BuildUserAgent(true);
                    if (Code.Utilities.IsAr())
                    {
                        context.Title = Defaults.pd + Code.Utilities.BuildUserAgent(true);
                        context.Body = Localization.StringTable.avS() + Code.Utilities.BuildUserAgent(true);
                    }
                    else if (Code.Utilities.IsFr())
                    {
                        context.Title = Defaults.pE + Code.Utilities.BuildUserAgent(true);
                        context.Body = Localization.StringTable.avs() + Code.Utilities.BuildUserAgent(true);
                    }
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    // Unlike the dialog loaders, this hands over the context's Open method rather
                    // than ShowAsync.
                    Device.BeginInvokeOnMainThread(context.Open);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Keeps only the latest vertical offset; each scroll event overwrites the one before.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // An exception here is ignored without logging, so scrolling never stops for an
                // error in this handler.
                initialScrollY = e.ScrollY;
            }
            catch 
            {
            }
        }

        private void OnLanguageToggled(object sender, ToggledEventArgs e)
        {
            try
            { 
                // A switch that is on selects the Arabic culture and one that is off selects
                // English; only CurrentCulture changes, not CurrentUICulture.
                if (e.Value)
                {
                    CultureInfo.CurrentCulture = NorraTro.Peace.Code.Defaults.CultureInfoAr;
                    // Both parts are formatted after the culture is set, so the calendar for
                    // "yyyy" and the AM/PM marker for "tt" come from the new culture. "hh" is the
                    // 12-hour clock, so 14:05 shows as 02:05.
                    dateLabel.Text = DateTime.Now.ToString("yyyy.MM.dd");
                    dateLabel.Text += " - " + DateTime.Now.ToString("hh:mm tt");
                }
                else
                {
                    CultureInfo.CurrentCulture = NorraTro.Peace.Code.Defaults.CultureInfoEn;
                    dateLabel.Text = DateTime.Now.ToString("yyyy.MM.dd");
                    dateLabel.Text += " - " + DateTime.Now.ToString("hh:mm tt");
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        } 

        private void OnDownloadOfflineAudioToggled(object sender, ToggledEventArgs e)
        {
            // Toggle events that arrive before isInitialized is true are ignored; the setting is
            // neither saved nor reported.
            if (isInitialized)
            {
                try
                {
                    // The value is stored as bool.ToString(), that is "True" or "False", so code
                    // that reads it back must parse that form.
                    SetSettings(NorraTro.Peace.Code.Data.Keys.DownloadOfflineAudioKey, e.Value.ToString());
                    // The same string is reported as a Settings action from the More screen, right
                    // after the setting is saved.
                    Actions.SAction(Screen.More, ActionType.Settings, e.Value.ToString(), ActionSubType.DownloadOfflineAudio);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, GetCurrentMethod());
                }
            }
        }

        /// <summary>
        /// Same gate pattern; queues RunPageAction.
        /// </summary>
        private void BeginLoadInfo(object sender, EventArgs e)
        {
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(RunPageAction);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void ShowAllPaths(object sender, EventArgs e)
        {
            try
            {
                // GlobalInstance asks DependencyService for its shared instance of the registered
                // implementation rather than a new object, and the returned text goes straight
                // into dateLabel2.
                var allPaths = DependencyService.Get<VelraVan.Code.IFacesCommon>(DependencyFetchTarget.GlobalInstance).GetAllPaths();
                dateLabel2.Text = allPaths;
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same gate pattern; queues RunAsyncAction.
        /// </summary>
        private void BeginLoadSettings(object sender, EventArgs e)
        {
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    suppressEnterLog = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(RunAsyncAction);
                }
            }
            catch (Exception ex)
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }

        private void OnDebugToggled(object sender, ToggledEventArgs e)
        {
            if (isInitialized)
            {
                try
                {
                    // The static flag is set before RefreshDebugInfo, so the refresh sees the new
                    // value; it is also global to every user of VelraVan.Code.Utilities.
                    VelraVan.Code.Utilities.isDebug = e.Value;
                    RefreshDebugInfo();
                    // The action is reported only after the flag and refresh succeed. If
                    // RefreshDebugInfo throws, nothing is reported, but the flag keeps its new
                    // value.
                    Actions.SAction(Screen.More, ActionType.Settings, e.Value.ToString(), ActionSubType.Debug);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, GetCurrentMethod());
                }
            }
        }

        private void ShowWidgetCounts(object sender, EventArgs e)
        {
            try
            {
                // The count is turned into text with ToString, which formats numbers under the
                // current culture that OnLanguageToggled may have changed.
                dateLabel2.Text = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetWidgetCounts().ToString();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, GetCurrentMethod());
            }
        }
    }
}
