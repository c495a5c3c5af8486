/*
 * Runs the More page's menu actions and a group of small nested helpers that each open a screen
 * from that page. Each handler and ShowAsync method here awaits one navigation, browser or logging
 * call, then clears the page's isLoading flag and stops and hides busyIndicator. That shared busy
 * state is what ties them together. Each nested helper carries an Owner page plus text fields,
 * which must be set before ShowAsync runs because it reads Owner.Navigation and
 * Owner.busyIndicator. Failures are caught locally and passed to Utl.WriteLog with a method label
 * and a resource message.
 */
using System;
using VelraVan.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Defs = NorraTro.Peace.Code.Defaults;
using Res = Localization.StringTable;
using Utl = NorraTro.Peace.Code.Utilities;
using Uth = NorraTro.Peace.Code.Actions;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class More : BasePage
    {
        /// <summary>
        /// Event handlers must be async void, so no caller can observe their exceptions; the
        /// try/catch logs them here instead of letting them escape.
        /// </summary>
        private async void OnRecents(object sender, System.EventArgs e)
        {
            try
            {
                await Utl.PushPageAsync(Navigation, new Recents());
                // The busy state is reset only after the awaited push returns. The chained
                // assignment sets IsRunning to false, then IsVisible to that same false.
                isLoading = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avC()), Res.aAf()); }
        }

        private async void OnFavorites(object sender, System.EventArgs e)
        {
            try
            {
                // Unlike its neighbours, this handler pushes no page on Navigation; it passes the
                // More screen identifier and true to Utl.ShowScreenAsync.
                await Utl.ShowScreenAsync(Defs.Screen.More, true);
                isLoading = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.anZ()), Res.aAf()); }
        }

        private async void OnOffline(object sender, System.EventArgs e)
        {
            try
            {
                await Utl.PushPageAsync(Navigation, new ViewerAudioQueue());
                isLoading = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avn()), Res.aAf()); }
        }

        private async void OnContactUs(object sender, System.EventArgs e)
        {
            try
            {
                // The outbound navigation is recorded before the browser call, so it is logged
                // even if OpenBrowser later throws.
                Uth.SAction(Defs.Screen.More, Defs.ActionType.NavigationOut, Defs.Pr, Defs.ActionSubType.Contact);
                await Utl.OpenBrowser(Defs.Pr, true);
                isLoading = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.aBY()), Res.aAf()); }
        }

        private async void OnUpdateNow(object sender, System.EventArgs e)
        {
            try
            {
                // Passes both the market link and its web variant, with the Google rate type and
                // the UpdateAvailable subtype, to a single awaited call.
                await Utl.LogActionAsync(Defs.Screen.More, Defs.AppLinkMarket, Defs.AppLinkMarketWeb, Defs.PS, Defs.EnmRateType.Google, Defs.ActionSubType.UpdateAvailable);
                isLoading = false; busyIndicator.IsVisible = busyIndicator.IsRunning = false;
            }
            catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avv()), Res.aAf()); }
        }

        /// <summary>
        /// Holds the state ShowAsync needs, because it runs without arguments: the owning page, a
        /// title, and body text passed through unchanged.
        /// </summary>
        private sealed class PrimaryMessageDialog
        {
            public More Owner;
            public string Title;
            public string Body;

            internal async void ShowAsync()
            {
                try
                {
                    // Apart from the resource lookup and the body, this is the same call as in the
                    // other helpers. Only the resource key, the title and the body differ from one
                    // helper to the next.
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.lC(), Res.GetString18()), Title, true, false, Body, false, false, false);
                    // If Owner was never set, this line or the call above throws a
                    // NullReferenceException inside the try, and the catch only logs it.
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avJ()), Res.aAf()); }
            }
        }

        private sealed class RatingLoader
        {
            public More Owner;
            public string Title;
            public string Body;

            /// <summary>
            /// Identical in shape to PrimaryMessageDialog.ShowAsync except for the resource key and
            /// the logging label.
            /// </summary>
            internal async void ShowAsync()
            {
                try
                {
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.Sp(), Res.GetString18()), Title, true, false, Body, false, false, false);
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avk()), Res.aAf()); }
            }
        }

        private sealed class FeedbackLoader
        {
            public More Owner;
            public string Title;

            internal async void ShowAsync()
            {
                try
                {
                    // This helper has no Body field. Its body is a cached resource string followed
                    // by the text from Utl.BuildUserAgent(true).
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.SP(), Res.GetString18()), Title, true, false, Res.CachedString29() + Utl.BuildUserAgent(true), false, false, false);
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avl()), Res.aAf()); }
            }
        }

        private sealed class PrivacyLoader
        {
            public More Owner;
            public string Title;

            internal async void ShowAsync()
            {
                try
                {
                    // Builds its body from a different cached resource string, followed by the
                    // same BuildUserAgent(true) text as FeedbackLoader.
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.QT(), Res.GetString18()), Title, true, false, Res.CachedString30() + Utl.BuildUserAgent(true), false, false, false);
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avm()), Res.aAf()); }
            }
        }

        private sealed class DefaultPageContext
        {
            public More Owner;
            public string Title;
            public string Body;

            internal async void ShowAsync()
            {
                try
                {
                    // Uses the caller-supplied Body, like PrimaryMessageDialog and RatingLoader.
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.RF(), Res.GetString18()), Title, true, false, Body, false, false, false);
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avP()), Res.aAf()); }
            }
        }

        private sealed class ContactMessageDialog
        {
            public More Owner;
            public string Title;

            internal async void ShowAsync()
            {
                try
                {
                    // Uses a third cached prefix with the same BuildUserAgent(true) suffix as
                    // FeedbackLoader and PrivacyLoader.
                    await Utl.NavigateToScreenAsync(Owner.Navigation, Defs.Screen.More, Utl.GetResourceLng(Res.Px(), Res.GetString18()), Title, true, false, Res.CachedString31() + Utl.BuildUserAgent(true), false, false, false);
                    Owner.isLoading = false; Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex) { Utl.WriteLog(ex, Utilities.GetCurrentMethod(Res.avQ()), Res.aAf()); }
            }
        }

        private sealed partial class LinkedPageContext
        {
            /// <summary>
            /// Carries the same Owner, Title and Body fields as the other nested helpers.
            /// </summary>
            public More Owner;
            public string Title;
            public string Body;
        }
    }
}
