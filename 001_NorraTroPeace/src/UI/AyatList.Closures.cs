// AyatList members that its partial files use and none holds: the jump overload of SetupPage (no translation filter, no
// recitation), the closures its toggle and scroll-pause handlers run in.
using System;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Code;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    // "=" between an alert's answer and the reading mode in the action text
    internal static class Http
    {
        internal const string Equal = "=";
    }

    public partial class AyatList
    {
        private void SetupPage(int titleId, bool isJuz, int ayatOpenParentId, bool showToast, int openAyatId)
        {
            SetupPage(titleId, isJuz, ayatOpenParentId, showToast, openAyatId, true, false);
        }

        // the auto-scroll paused by an audio focus loss resumes two seconds after the focus comes back, if still paused for the same cause
        private sealed class ScrollPauseTimerState
        {
            internal AyatList Page;
            internal string ActionKey;
            internal string ScrollTag;

            internal bool TryResumeScroll()
            {
                try
                {
                    if (Page.isAlternateMode && Page.scrollFlag && Page.pausedStatusQ == ActionKey)
                    {
                        Page.scrollFlag = false;
                        Page.pausedStatusQ = null;
                        Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, ActionKey, Defaults.ActionSubType.ScrollResume, Page.BuildAnalyticsCounters(), null, null, ScrollTag);
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
                return false;
            }
        }

        // the task switch's toggle: handed from the worker to the main thread
        private sealed class TaskToggleClosure
        {
            internal AyatList Page;
            internal object Sender;
            internal ToggledEventArgs Args;

            internal void RaiseToggled()
            {
                var next = new MainThreadToggleClosure { Page = Page, Sender = Sender, Args = Args };
                Device.BeginInvokeOnMainThread(next.HandleToggled);
            }
        }

        // saves the task switch's setting and shows its state (LoadToggleSetting reads the same key), then frees the switch
        private sealed class MainThreadToggleClosure
        {
            internal AyatList Page;
            internal object Sender;
            internal ToggledEventArgs Args;

            internal void HandleToggled()
            {
                try
                {
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, Args.Value.ToString(), Args.Value ? Defaults.ActionSubType.Toggle_On : Defaults.ActionSubType.Toggle_Off, Page.BuildAnalyticsCounters());
                    VelraVan.Code.Utilities.SetSettings(StringTable.aHC(), Args.Value.ToString());
                    Page.LoadToggleSetting(false);
                    Page.RefreshList(false);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
                finally
                {
                    Page.isTaskRunning = false;
                    Page.SetLoadingIndicator(false);
                    if (Page.taskSwitch != null)
                        Page.taskSwitch.IsEnabled = true;
                }
            }
        }
    }
}
