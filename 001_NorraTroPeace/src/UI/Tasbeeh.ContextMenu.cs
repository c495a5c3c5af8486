using System;
using System.Linq;
using Syncfusion.SfRadialMenu.XForms;
using NorraTro.Peace.Code;
using VelraVan.Code;
using VelraVan.Code.Libraries;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    /// <summary>
    /// Class Tasbeeh.
    /// Implements the <see cref="NorraTro.Peace.UI.BasePage" />
    /// </summary>
    /// <seealso cref="NorraTro.Peace.UI.BasePage" />
    public partial class Tasbeeh
    {
        /// <summary>
        /// Closes the last context menu and hides the close button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CloseContextMenuAndHide(object sender, EventArgs e)
        {
            try
            {
                // Only on Android is the native context menu closed. Other platforms just hide the
                // button.
                if (Device.RuntimePlatform == VelraVan.Code.Defaults.DevicePlatform.Android.ToString())
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }

                closeMenuButton.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure stays inside this event
                // handler.
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ex), isUIThread: true);
            }
        }

        /// <summary>
        /// Handles the Toggled event of the keep screen on switch.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ToggledEventArgs"/> instance containing the event data.</param>
        private void OnKeepScreenOnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // Toggles made before isInitialized is set do nothing here: no action is recorded,
                // the screen state is not changed and no setting is saved.
                if (isInitialized)
                {
                    Actions.SAction(Code.Defaults.Screen.Tasbeeh, Code.Defaults.ActionType.Settings, null,
                        e.Value ? 
                            Code.Defaults.ActionSubType.AdaptiveRefresh : 
                            Code.Defaults.ActionSubType.NonAdaptiveRefresh);

                    /// <summary>
                    /// Invokes a runtime service to keep the screen from sleeping, if the user preference 
                    /// specifies so.
                    /// </summary>
                    DependencyService.Get<IFacesCommon>().KeepScreenOn(e.Value);

                    // The choice is stored under the Tasbeeh screen key as the text of the bool,
                    // "True" or "False".
                    VelraVan.Code.Utilities.SetSettings(VelraVan.Code.Defaults.Screen.Tasbeeh,
                        e.Value.ToString());

                    string notifyText = Code.Utilities.GetResourceLng(Code.Defaults.Language.ActivatedRefreshes,
                        UserSettings.GetLangCode());

                    if (e.Value)
                    {
                        notifyText =
                             Code.Utilities.GetResourceLng(Code.Defaults.Language.DectivatedRefreshes,
                                UserSettings.GetLangCode());
                    }

                    if (!e.Value)
                    {
                        VelraVan.Code.Utilities.ShowToast(notifyText,
                     VelraVan.Code.Enums.EnmToastLength.Long);
                    }
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ex), isUIThread: true);
            }
        }
    }
}
