/*
 * Static helpers on the shared Utilities class for navigation, a label shake animation, storing
 * the device location, opening URLs, posting to the API, navigating to a place and composing
 * email. Most helpers catch their own exceptions, write them to the log and report failure through
 * a false result. Post and PostMultiple instead rethrow after optional logging. Post and
 * PostMultiple build the same HttpClient setup on every call. NavigateToMosque falls back to
 * OpenBrowser when platform navigation throws.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        #region UI
        /// <summary>
        /// Pushes the page only while Quran.Busy is clear, and sets the flag before pushing so a
        /// repeated call does not push a second page. Nothing here clears the flag. The result is
        /// false only when the push throws.
        /// </summary>
        public static async Task<bool> LaunchTasbihPage(Xamarin.Forms.INavigation pNavigation)
        {
            try
            {
                // A call made while the flag is set counts as handled, so it returns true rather
                // than false.
                if (NorraTro.Peace.UI.Quran.Busy)
                {
                    return true;
                }

                NorraTro.Peace.UI.Quran.Busy = true;
                await PushPageAsync(pNavigation, new NorraTro.Peace.UI.PrayerTimings());
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex, Method: VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.BfH()));
                return false;
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await the animation, and any exception is
        /// swallowed. The distance counts down by one on each pass, with each move taking
        /// pDuration. For example, pDistance 3 moves to -3, 3, -2, 2, -1, 1, which is six moves in
        /// all. A distance of 2.5 runs passes at 2.5, 1.5 and 0.5, and a distance of zero or less
        /// makes no move.
        /// </summary>
        public static async void ShakeLabel(Xamarin.Forms.Label pLabel, double pDistance, uint pDuration)
        {
            try
            {
                for (var lvRemaining = pDistance; lvRemaining > 0; lvRemaining--)
                {
                    await pLabel.TranslateTo(-lvRemaining, 0, pDuration);
                    await pLabel.TranslateTo(lvRemaining, 0, pDuration);
                }

                // Puts the label back at its resting position after the last swing, whatever
                // offset the loop stopped on.
                pLabel.TranslationX = 0;
            }
            catch { }
        }
        #endregion

        #region device interaction

        /// <summary>
        /// Fire-and-forget: this saves the last known latitude and longitude as strings into
        /// settings. When no location is known, or the lookup throws, the stored values are left
        /// unchanged.
        /// </summary>
        public static async void Initialize()
        {
            try
            {
                var lvLocation = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (lvLocation != null)
                {
                    var lvLatitude = lvLocation.Latitude;
                    var lvLongitude = lvLocation.Longitude;
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.agK(), lvLatitude.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.agL(), lvLongitude.ToString());
                }
            }
            catch { }
        }

        /// <summary>
        /// A URL that starts with the prefix has the prefix stripped from its lower-cased form, and
        /// the rest goes to A together with a built URL. If A returns true, the system launcher is
        /// skipped. Otherwise the URL opens through Launcher. The result is true on either path and
        /// false when anything throws, such as an invalid Uri.
        /// </summary>
        public static async Task<bool> OpenBrowser(string pUrl, bool pWait = false)
        {
            try
            {
                #region web configure check
                var lvConfigureWeb = false;
                if (pUrl.ToLower().StartsWith(Localization.StringTable.Bfh()))
                {
                    var lvUrl = string.Empty;
                    var lvResource = string.Empty;
                    var lvFullUrl = string.Empty;
                    // When Defaults.RC is false, lvFullUrl stays empty and A receives an empty
                    // URL.
                    if (Defaults.RC)
                    {
                        lvUrl = Localization.StringTable.BfI() + Defaults.PS
                            + Localization.StringTable.Bfi() + GetResourceLng(Localization.StringTable.Sn(), Localization.StringTable.GetString18()) + Localization.StringTable.GetString28()
                            + GetResourceLng(Localization.StringTable.SN(), Localization.StringTable.GetString18()) + Localization.StringTable.BfJ();
                        lvResource = Localization.StringTable.aNL();
                        // Appends version text, the app identifier (empty when null) and a
                        // resource suffix to the base built above.
                        lvFullUrl = lvUrl + GetVersionText(true, false, Localization.StringTable.GetString115()) + Localization.StringTable.GetString65() + (VelraVan.Code.AppInfo.IdFier ?? string.Empty) + lvResource;
                    }

                    lvConfigureWeb = await A(string.Empty, lvFullUrl, new List<string>() { pUrl.ToLower().Replace(Localization.StringTable.Bfh(), string.Empty) });
                }

                #endregion

                if (!lvConfigureWeb)
                {
                    var lvWaitInMilliseconds = VelraVan.Code.Constants.WaitAfterOpenAsyncMilliseconds;

                    await Xamarin.Essentials.Launcher.OpenAsync
                        (new Uri(pUrl));

                    // A wait of -1 disables the delay even when pWait is set.
                    if (pWait && lvWaitInMilliseconds != -1)
                    {
                        await Task.Delay(lvWaitInMilliseconds);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex, Method: VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.Bfj()));
                return false;
            }
        }


        /// <summary>
        /// Builds a new HttpClient per call, so EndPoint is resolved against the configured API
        /// base address. A non-success status returns null instead of throwing. With
        /// pDeSerializeResponse set, the body is read as a JSON string literal and unwrapped. For
        /// example, the body "\"abc\"" becomes abc.
        /// </summary>
        public static async Task<string> Post(string EndPoint, string pData, string pLogTitle, bool pDeSerializeResponse = true)
        {
            var lvResponse = string.Empty;

            try
            {
                using var lvHttpClient = new HttpClient();

                lvHttpClient.BaseAddress = new Uri(VelraVan.Code.Constants.GetApiBaseUrl());

                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEE(), Localization.StringTable.aEe());
                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEF(), VelraVan.Code.Utilities.GetUserAgent());
                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEf(), Localization.StringTable.aEG());

                // This extra header is sent only when KeepAlive is off.
                if (!VelraVan.Code.Utilities.KeepAlive)
                {
                    lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.BfK(), Localization.StringTable.Bfk());
                }

                // The auth header carries a fixed prefix plus Base64 of the UTF-8 bytes of
                // Defaults.Pq. For example, "ab" becomes bytes 61 62, which encode as "YWI=".
                var lvID = Defaults.Pq;
                var lvPlainIdBytes = System.Text.Encoding.UTF8.GetBytes(lvID);
                lvHttpClient.DefaultRequestHeaders.Add
                    (Localization.StringTable.aEg(), Localization.StringTable.aEH() + Convert.ToBase64String(lvPlainIdBytes));

                var lvResponseMessage = await lvHttpClient.PostAsync
                    (EndPoint, new StringContent(pData, Encoding.UTF8, Localization.StringTable.aEe()));

                if (lvResponseMessage.IsSuccessStatusCode)
                {
                    lvResponse = await lvResponseMessage.Content.ReadAsStringAsync();

                    if (pDeSerializeResponse)
                    {
                        lvResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(lvResponse);
                    }

                    return lvResponse;
                }

                return null;
            }
            catch (Exception ex)
            {
                // Only errors whose message contains this text are logged. lvResponse is still
                // empty unless the body was read, so the log gets either an empty string or the
                // raw body. The exception is rethrown in every case.
                if (ex.Message.Contains(Localization.StringTable.afX()))
                {
                    WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.BfL()),
                        pLogTitle, VelraVan.Code.Utilities.GetLiveState(),
                        lvResponse ?? string.Empty);
                }

                throw ex;
            }
        }

        /// <summary>
        /// Same request setup as Post, but the body is deserialized as a JSON string array. For
        /// example, ["a","b"] yields two elements. The result is null on a non-success status, and
        /// errors are logged and rethrown as in Post.
        /// </summary>
        public static async Task<string[]> PostMultiple(string EndPoint, string pData, string pLogTitle)
        {
            var lvResponse = string.Empty;

            try
            {
                using var lvHttpClient = new HttpClient();

                lvHttpClient.BaseAddress = new Uri(VelraVan.Code.Constants.GetApiBaseUrl());

                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEE(), Localization.StringTable.aEe());
                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEF(), VelraVan.Code.Utilities.GetUserAgent());
                lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.aEf(), Localization.StringTable.aEG());

                if (!VelraVan.Code.Utilities.KeepAlive)
                {
                    lvHttpClient.DefaultRequestHeaders.TryAddWithoutValidation(Localization.StringTable.BfK(), Localization.StringTable.Bfk());
                }

                var lvID = Defaults.Pq;
                var lvPlainIdBytes = System.Text.Encoding.UTF8.GetBytes(lvID);
                lvHttpClient.DefaultRequestHeaders.Add
                    (Localization.StringTable.aEg(), Localization.StringTable.aEH() + Convert.ToBase64String(lvPlainIdBytes));

                var lvResponseMessage = await lvHttpClient.PostAsync
                    (EndPoint, new StringContent(pData, Encoding.UTF8, Localization.StringTable.aEe()));

                if (lvResponseMessage.IsSuccessStatusCode)
                {
                    lvResponse = await lvResponseMessage.Content.ReadAsStringAsync();
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(lvResponse);
                }

                return null;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains(Localization.StringTable.afX()))
                {
                    WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.Bfl()),
                        pLogTitle, VelraVan.Code.Utilities.GetLiveState(),
                        lvResponse ?? string.Empty);
                }

                throw ex;
            }
        }

        /// <summary>
        /// Records the navigation action first, then asks the platform service to navigate to the
        /// coordinates. If either step throws, the error is logged and pPhone is passed to
        /// OpenBrowser with waiting on. Failures from that fallback are ignored.
        /// </summary>
        public static async Task<bool> NavigateToMosque(Defaults.Screen pFrom, Defaults.EnmRateType pType, Defaults.ActionSubType pSubActionType, string pLat, string pLong, string pPhone)
        {
            try
            {
                Actions.SAction(pFrom, Defaults.ActionType.NavigationOut, pType.ToString(), pSubActionType, pLat, pLong, pPhone);
                await DependencyService.Get<IFaces>(DependencyFetchTarget.GlobalInstance).NavigateAppOrWeb(pLat, pLong, true);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.awB()));

                try
                {
                    await OpenBrowser(pPhone, true);
                }
                catch { }
            }

            // Runs on both the success and the failure path, so the method always pauses and then
            // returns true.
            await Task.Delay(Defaults.DelayTaskMillisecond);

            return true;
        }


        /// <summary>
        /// Returns true once the compose request completes. A platform without email support is
        /// logged with extra text, and any other error is logged plainly. Both failure cases return
        /// false.
        /// </summary>
        public static async Task<bool> SendEmail(string pTitle, string pBody, List<string> pTo)
        {
            try
            {
                await Xamarin.Essentials.Email.ComposeAsync(new Xamarin.Essentials.EmailMessage
                {
                    Subject = pTitle,
                    Body = pBody,
                    To = pTo
                });

                return true;
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.BfM()),
                    Localization.StringTable.Bfm());
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.BfM()));
            }

            return false;
        }
        #endregion
    }
}
