/*
 * Settings page handler that opens the terms page in the user's language: it picks an Arabic,
 * French or default link and resource key, appends the built user agent to both, awaits
 * navigation, then clears the busy state. Failures are logged rather than rethrown.
 */
using System;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using VelraVan.Code;
using WayStatusServer.Common.Data;
using Xamarin.Forms;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class Settings
    {
        /// <summary>
        /// Event handlers must be async void, so any exception has to be caught here because the
        /// caller cannot observe it.
        /// </summary>
        private async void OpenTermsAndConditions(object sender, EventArgs e)
        {
            try
            {
                // Arabic is checked before French, and any other language falls back to the
                // default link and key.
                if (Utilities.IsAr())
                {
                    await Utilities.NavigateToScreenAsync(Navigation, Screen.Settings, Utilities.GetResourceLng(Common.ResourceTextKey_TextOkay), string.Concat(Defaults.LinkArabicPrivacyPolicyPage, Utilities.BuildUserAgent(true)), true, true, string.Concat(Common.ResourceTextKey_TermsAndConditions, Utilities.BuildUserAgent(true)));
                }
                else if (Utilities.IsFr())
                {
                    await Utilities.NavigateToScreenAsync(Navigation, Screen.Settings, Utilities.GetResourceLng(Common.ResourceTextKey_TextOkay), string.Concat(Defaults.LinkFrenchPrivacyPolicyPage, Utilities.BuildUserAgent(true)), true, true, string.Concat(Common.ResourceTextKey_TermsAndConditionsFr, Utilities.BuildUserAgent(true)));
                }
                else
                {
                    await Utilities.NavigateToScreenAsync(Navigation, Screen.Settings, Utilities.GetResourceLng(Common.ResourceTextKey_TextOkay), string.Concat(Defaults.LinkPrivacyPolicyPage, Utilities.BuildUserAgent(true)), true, true, string.Concat(Common.ResourceTextKey_TermsAndConditionsEn, Utilities.BuildUserAgent(true)));
                }

                // The busy state is reset only after navigation completes, so a failed navigation
                // skips this reset.
                isProcessing = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception exception)
            {
                exception.WriteLog(VelraVan.Code.Utilities.GetCurrentMethod(), Common.ResourceTextKey_TextMessage);
            }
        }
    }
}
