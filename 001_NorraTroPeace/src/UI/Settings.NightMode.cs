// Settings.OnToggledOnMainThread of the first commit's NorraTro.Peace.UI/Settings.xaml.cs, kept under a name of its own:
// the second night-mode switch (tgb2, toggleChipButtonAlt, AutomationId BlurView) saves on the main thread (the
// notifications switch has the other OnToggledOnMainThread, in CyvaNia). StartToggleSave is the save it names.
using System;
using NorraTro.Peace.Code;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        void OnNightModeToggledOnMainThread(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded && !_IsClosing)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() => StartToggleSave(sender, e));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.ToggledOnMainThreadName())); }
            }
        }

        // the night mode saved and applied, and the other night-mode switch set to match (SwitchHandlers.StartToggleSave)
        void StartToggleSave(object sender, ToggledEventArgs e)
        {
            new SwitchHandlers { Page = this, Sender = sender, Args = e }.StartToggleSave();
        }
    }
}
