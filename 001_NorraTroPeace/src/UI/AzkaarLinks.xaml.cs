/*
 * Code-behind for a menu page that, on appearing, styles the stlLine stack layout and hides the
 * bsyMain indicator, and whose three tap handlers open the Azkaar page, the More screen or the
 * Tasbeeh page. Each synchronous tap handler forwards to an async void counterpart, passing nulls
 * because the counterparts never read sender or args. The counterparts share the busy flag as a
 * guard: a tap sets it and shows the indicator, and further taps are ignored until the awaited
 * navigation returns and the flag is cleared. Exceptions in every method are logged rather than
 * rethrown.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.UI
{
    /// <summary> 
    /// Menu for azkaar links page 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AzkaarLinks : BasePage
    {
        /// <summary>
        /// Shared by the three navigation methods; while it is true, any tap is dropped without
        /// navigating.
        /// </summary>
        private bool busy = false;

        public AzkaarLinks()
        {
            InitializeComponent();

            #region Lng
            // Set after InitializeComponent, using the localized btnAzkaarLinks text of the Peace
            // project, before the tab icon and title are applied to this page.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Defaults.ResourceKey.btnAzkaarLinks, Defaults.Project.Peace));

            Utilities.ApplyTabIconAndTitle(this);
            #endregion
        }

        #region Events
        protected override void OnAppearing()
        {
            try
            {
                // Entry and exit markers bracket the base call and content setup; if either
                // throws, the exit marker is skipped and only the exception is logged.
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.AzkaarLinks);

                base.OnAppearing();

                ShowPageContent();

                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.AzkaarLinks);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion

        #region Functions
        private void ShowPageContent()
        {
            try
            {
                // Runs on every appearance, so coming back from a pushed page also hides the
                // indicator again.
                Utilities.ApplyStackLayoutBackground(stlLine);
                SetBusyIndicator(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }   

        /// <summary>
        /// Tap gesture for the azkaar
        /// </summary>
        private void lblOpenAzkaar_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Starts the async counterpart without awaiting it, so this handler returns at
                // once.
                lblOpenAzkaar_TappedAsync(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Open the azkaar screen
        /// </summary>
        private async void lblOpenAzkaar_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // Guards against double taps: a second tap while the push is pending finds busy
                // true and does nothing.
                if (!busy)
                {
                    busy = true;

                    SetBusyIndicator(true);

                    // Control resumes here once the push completes, after which the indicator is
                    // hidden and taps are accepted again.
                    await Utilities.PushPageAsync(Navigation, new Azkaar());

                    SetBusyIndicator(false);
                    busy = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets the busy indicator running and visible
        /// </summary>
        private void SetBusyIndicator(bool value)
        {
            try
            {
                // Both properties take the same value, so the indicator is either spinning and
                // shown or stopped and hidden.
                bsyMain.IsRunning = value;
                bsyMain.IsVisible = value;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Tap gesture for the more screen
        /// </summary>
        private void lblGoMore_Tapped(object sender, EventArgs e)
        {
            try
            {
                lblGoMore_TappedAsync(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Open the more screen
        /// </summary>
        private async void lblGoMore_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (!busy)
                {
                    busy = true;

                    SetBusyIndicator(true);

                    (string, string) notification = Utilities.GetNotificationTitleAndBody();

                    // Unlike the other two methods, this navigates by screen id with the localized
                    // btnMore title instead of pushing a page instance.
                    await Utilities.NavigateToScreenAsync(Navigation, Defaults.Screen.More, Utilities.GetResourceLng(Defaults.ResourceKey.btnMore, Defaults.Project.Peace), notification.Item1, true, false, notification.Item2, false, false, false);

                    SetBusyIndicator(false);
                    busy = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Tap gesture for the tasbeeh
        /// </summary>
        private void lblTasbeeh_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Forwards to lblGoTasbeeh_TappedAsync without awaiting it, like the other tap
                // handlers.
                lblGoTasbeeh_TappedAsync(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Open the tasbeeh screen
        /// </summary>
        private async void lblGoTasbeeh_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (!busy)
                {
                    busy = true;

                    SetBusyIndicator(true);

                    // Same busy guard and indicator sequence as the Azkaar push, with a new
                    // Tasbeeh page created on each accepted tap.
                    await Utilities.PushPageAsync(Navigation, new Tasbeeh());

                    SetBusyIndicator(false);
                    busy = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
    }
}
