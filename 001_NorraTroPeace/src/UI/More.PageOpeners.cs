// The More page's openers that its tap handlers post to the main thread and none holds (the bodies were lost): each opens
// its page the way the other openers of the page do (More.Navigation.cs), then frees the page.
// Prayer times and the azkaar links are pages nothing else opens; the debug row's Start, Info and Settings buttons open the
// intro, the system info and the settings page.
using System;
using NorraTro.Peace.Code;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class More
    {
        // "Quran" row: the prayer times page
        private void StartPendingAction() => OpenPage(new PrayerTimings(), Defaults.Screen.Prayer);

        // "Azkar" row: the azkaar links page
        private void RunDeferredAction() => OpenPage(new AzkaarLinks(), Defaults.Screen.AzkaarLinks);

        // debug "Start": the intro pages
        private void RunNavigation() => OpenPage(new Intro(), Defaults.Screen.Intro);

        // debug "Info": the device and app information
        private void RunPageAction() => OpenPage(new VelraVan.UI.SystemInfo(), Defaults.Screen.Self);

        // debug "Settings": the settings page on its own
        private void RunAsyncAction() => OpenPage(new Settings(), Defaults.Screen.Settings);

        private async void OpenPage(Page page, Defaults.Screen screen)
        {
            try
            {
                Actions.SAction(Defaults.Screen.More, Defaults.ActionType.Navigation, screen.ToString(), Defaults.ActionSubType.Tapped);
                await Utilities.PushPageAsync(Navigation, page);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                isLoading = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
        }
    }
}
