/*
 * Runs the Qibla page's status label on a one-second timer and handles its help and scroll events.
 * StartUpdateTimer registers OnTimerTick, which reads the shared isRefreshPending flag on each
 * tick and steps retryCount through four label texts. When no refresh is pending, the tick hides
 * the label, resets the cycle, clears isActive and stops the timer. Help uses isCompassRunning as
 * a guard while its navigation is awaited. The scroll handlers animate pageScroll to a given
 * element, and two of them do so only when a stored setting reads true.
 */
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    /// <summary>
    /// Displays the Qibla Direction.
    /// </summary>
    public partial class QiblaDirection : BasePage
    {
        /// <summary>
        /// Starts a one-second timer that updates the status label.
        /// </summary>
        private void StartUpdateTimer()
        {
            try
            {
                // Device.StartTimer calls the callback every second for as long as it returns
                // true, so OnTimerTick's return value decides how long the timer runs.
                Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                {
                    return OnTimerTick();
                });
            }
            catch (Exception exception)
            {
                Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()), descDefault: "Partial error.");
            }        
        }

        /// <summary>
        /// Cycles the status label text while a refresh is pending.
        /// </summary>
        /// <returns>True to keep the timer running.</returns>
        private bool OnTimerTick()
        {
            try
            {
                if (isRefreshPending)
                {
                    if (!statusLabel.IsVisible)
                    {
                        statusLabel.IsVisible = true;
                        statusLabel.IsVisible = NorraTro.Peace.Code.Defaults.hidden;
                    }

                    // retryCount cycles 0, 1, 2, 3 and back to 0. The first four ticks append
                    // No54, No55 and No53 to the base text and then show the base text alone, so
                    // the pattern repeats every four seconds.
                    if (retryCount == 0)
                    {
                        statusLabel.Text = Peace.Code.Utilities.GetResourceLng(Std2Determine.NoStr.No, Std2Determine.NoStr.J) + Std2Determine.NoStr.No54;
                        retryCount += 1;
                    }
                    else if (retryCount == 1)
                    {
                        statusLabel.Text = Peace.Code.Utilities.GetResourceLng(Std2Determine.NoStr.No, Std2Determine.NoStr.J) + Std2Determine.NoStr.No55;
                        retryCount += 1;
                    }
                    else if (retryCount == 2)
                    {
                        statusLabel.Text = Peace.Code.Utilities.GetResourceLng(Std2Determine.NoStr.No, Std2Determine.NoStr.J) + Std2Determine.NoStr.No53;
                        retryCount += 1;
                    }
                    else
                    {
                        statusLabel.Text = Peace.Code.Utilities.GetResourceLng(Std2Determine.NoStr.No, Std2Determine.NoStr.J);
                        retryCount = 0;
                    }

                    // Returning true keeps the timer firing while the refresh is still pending.
                    return true;
                }
                else
                {
                    // With nothing pending, the label is hidden and retryCount goes back to 0, so
                    // the next run starts at the first text. Returning false then ends this timer.
                    statusLabel.IsVisible = false;
                    retryCount = 0;
                    isActive = false;
                    return false;
                }
            }
            catch (Exception exception)
            {
                Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()), descDefault: "Display Error.");
                // After an error the timer always stops, because the method returns false. The
                // state is reset only if no refresh is pending; otherwise isActive and retryCount
                // keep their current values.
                if (!isRefreshPending)
                {
                    statusLabel.IsVisible = false;
                    retryCount = 0;
                    isActive = false;
                }
                return false;
            }
        }

        /// <summary>
        /// Opens help window.
        /// </summary>
        private async void Help(object sender, EventArgs e)
        {
            try
            {
                // isCompassRunning is set before the awaited navigation, so taps made while the
                // help screen is opening are ignored rather than opening a second screen.
                if (!isCompassRunning)
                {
                    isCompassRunning = true;
                    Code.Actions.SAction(Code.Defaults.Screen.Qibla, Code.Defaults.ActionType.Help, subType1: Code.Defaults.ActionSubType.Show);

                    // Each image value is the default constant with BuildUserAgent(true) appended.
                    // Under Arabic, both values are rebuilt from the Ar constants.
                    string qblaImg = NorraTro.Peace.Code.Defaults.QblaImg + Peace.Code.Utilities.BuildUserAgent(true);
                    string qblaHelpImg = Peace.Code.Defaults.QBLAHelpImg + Peace.Code.Utilities.BuildUserAgent(true);
                    if (Code.Utilities.IsAr())
                    {
                        qblaImg = NorraTro.Peace.Code.Defaults.QblaImgAr + Peace.Code.Utilities.BuildUserAgent(true);
                        qblaHelpImg = Peace.Code.Defaults.QBLAHelpImgAr + Peace.Code.Utilities.BuildUserAgent(true);
                    }
                    await Code.Utilities.NavigateToScreenAsync(Navigation, Code.Defaults.Screen.Settings, Code.Utilities.GetResourceLng(Std2Determine.NoStr.Qb, Std2Determine.NoStr.J), qblaImg, true, true, qblaHelpImg, false, false, false);
                    // The flag is cleared only after NavigateToScreenAsync completes, which lets a
                    // later tap open help again.
                    isCompassRunning = false;
                }
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        private async void ScrollDown(object sender, EventArgs e)
        {
            try
            {
                // The stored setting goes through Convert.ToBoolean. Any exception in this async
                // void handler is caught and logged here, because there is no caller to receive
                // it.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Peace.Code.Defaults.SettingsKey.ShowAmharicTutorial)))
                {
                    await pageScroll.ScrollToAsync(positionMode, ScrollToPosition.Start, true);
                }
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        private async void ScrollToGauge(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Peace.Code.Defaults.SettingsKey.ShowAmharicTutorial)))
                {
                    await pageScroll.ScrollToAsync(compassGauge, ScrollToPosition.Start, true);
                }
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        /// <summary>
        /// The scroll is animated and brings headingPanel to the top of the visible area; any
        /// failure is logged rather than thrown.
        /// </summary>
        private async void OnRefreshRequested(object sender, EventArgs e)
        {
            try
            {
                await pageScroll.ScrollToAsync(headingPanel, ScrollToPosition.Start, true);
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }
    }
}
