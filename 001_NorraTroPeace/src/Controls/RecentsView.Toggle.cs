/*
 * Shows, hides and toggles the recent-items panels of this view, and opens a recent entry as a
 * modal ayat list. Both visibility methods set the expansion flags and panel visibility, then call
 * ChangePlayingImage and RefreshTemps, send a Tapped action with the counts and isExpanded, and
 * clear the busy flag, one loader and the SurahList loading state. The Safe wrappers call
 * AllRecentsVisibility and discard any exception, while the async methods log exceptions through
 * WriteLog.
 */
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static NorraTro.Peace.Code.Actions;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.Controls
{
    public partial class RecentsView : ContentView
    {
        #region 'C U S T O M - E V E N T S'

        #endregion

        #region 'P R O P E R T I E S'

        #endregion

        #region 'C O N S T R U C T O R'
        #endregion

        #region 'C U S T O M - M E T H O D S'

        private async void ToggleRecentsAsync()
        {
            try
            {
                // Only the alternate panel flips here; isExpanded and contentPanel are left as
                // they are.
                isAltExpanded = !isAltExpanded;
                expandPanel.IsVisible = isAltExpanded;
                ChangePlayingImage();
                lastCounts = RefreshTemps();
                // The action carries isExpanded, which this method does not change, so the sent
                // value is the same before and after the toggle.
                SAction(CurrentScreen, ActionType.Tapped,
                        lastCounts.ToString(), ActionSubType.RecentBookmark,
                        isExpanded.ToString());
                isBusy = false;
                bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = false;
                // The loading reset is skipped when no SurahList instance is active.
                if (SurahList.activeInstance != null)
                    SurahList.activeInstance.SetLoading(false);

                await Task.Delay(DelayTaskMillisecond);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }


        /// <summary>
        /// Any exception from AllRecentsVisibility is discarded with no log.
        /// </summary>
        private void CollapseRecentsSafe(object sender)
        {
            try
            {
                AllRecentsVisibility(false);
            }
            catch
            {
            }
        }

        private void ExpandRecentsSafe(object sender)
        {
            try
            {
                AllRecentsVisibility(true);
            }
            catch
            {
            }
        }

        internal async void AllRecentsVisibility(bool show)
        {
            try
            {

                isExpanded = show;
                // Setting overall visibility always closes the alternate panel, whether show is
                // true or false.
                isAltExpanded = false;
                contentPanel.IsVisible = isExpanded;
                expandPanel.IsVisible = false;
                ChangePlayingImage();
                lastCounts = RefreshTemps();
                SAction(CurrentScreen, ActionType.Tapped,
                        lastCounts.ToString(), ActionSubType.Recent,
                        isExpanded.ToString());
                isBusy = false;
                primaryLoader.IsVisible = primaryLoader.IsRunning = false;
                if (SurahList.activeInstance != null)
                    SurahList.activeInstance.SetLoading(false);

                // The count panel appears only when the view is expanded and the first count is
                // above zero. For example, show true with Item1 of 0 hides it, and show false
                // hides it whatever the count.
                if (isExpanded)
                {
                    if (lastCounts.Item1 > 0)
                    {
                        countPanel.IsVisible = true;
                    }
                    else
                    {
                        countPanel.IsVisible = false;
                    }
                }
                else
                {
                    countPanel.IsVisible = false;
                }

                await Task.Delay(DelayTaskMillisecond);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }


        async void RecentPageShow(Recent recent, bool recentPage)
        {
            try
            {
                // The mask stays -1 unless the entry comes from the recent page, where it becomes
                // the entry Id. For example, Id 7 gives a mask of 7.
                int mask = -1;
                if (recentPage)
                    mask = recent.Id;
                // IsJuz equal to 1 opens the list by JuzId with true; any other value opens it by
                // SurahId with false.
                if (recent.IsJuz == 1)
                {
                    await Navigation.PushModalAsync(new AyatList(
                        Screen.Recents, recent.JuzId, true,
                        -1, recent.FocusId, recent.Configs, mask));
                }
                else
                {
                    await Navigation.PushModalAsync(new AyatList(
                        Screen.Recents, recent.SurahId, false,
                        -1, recent.FocusId, recent.Configs, mask));
                }

                // This runs after the modal push completes. recentPage picks the loader to reset:
                // the bookmark loader for the recent page, the primary loader otherwise.
                isBusy = false;
                if (recentPage)
                {
                    bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = false;
                }
                else
                {
                    primaryLoader.IsVisible = primaryLoader.IsRunning = false;
                }
                if (SurahList.activeInstance != null)
                    SurahList.activeInstance.SetLoading(false);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        #endregion

        #region 'C U S T O M - E V E N T - H A N D L E R'
        #endregion
    }
}
