using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace
{
    public partial class App
    {
        /// <summary>The tag the app's log lines carry.</summary>
        internal const string Tag = nameof(App);

        /// <summary>The language argument of GetResourceLng (the page's LangId).</summary>
        internal static string language => UI.BasePage.LangId;

        private static bool ratingOffered;

        /// <summary>
        /// Once the user has opened the app's screens often enough this session (Settings.activeCount, counted by the callers),
        /// offers the market popup where the app can be rated: once a session, or now when forced.
        /// </summary>
        internal static async void CheckAppRatingStatus(bool force)
        {
            try
            {
                if (force || (!ratingOffered && UI.Settings.activeCount >= Defaults.rateAppPromptLaunch))
                {
                    ratingOffered = true;
                    await Utilities.PushPopupAsync(new MarketPopup(Defaults.Screen.App));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
