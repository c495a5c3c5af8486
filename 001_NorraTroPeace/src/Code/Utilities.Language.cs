/*
 * Reads persisted settings through GetSettings and turns them into app state: the theme resource
 * dictionary, language and text direction, time format, reciter display names, location
 * availability and coordinates, and ad-display flags. Storage and location permission requests go
 * through the IPermission dependency service. When a request is raised, the pending action and
 * screen are saved in fields and a handler is attached to OnPermissionResponse; that handler later
 * reads those fields to log the answer, run a callback, count denials and finally offer a settings
 * shortcut through MessagingCenter. Almost every method catches its own exceptions, logs them with
 * WriteLog and returns a fallback value, so callers see defaults rather than exceptions. Settings
 * are often compared as strings against enum ToString names, so stored values must match those
 * names exactly.
 */
using Data;
using Localization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using NorraTro.Peace.Themes;
using NorraTro.Peace.UI;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using Device = Xamarin.Forms.Device;
using static VelraVan.Code.Utilities;
using VelraVan.Code;
using IPermission = VelraVan.Code.IFacesCommon;
using static VelraVan.Code.Enums;

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        #region Translate

        /// <summary>
        /// Switches Application.Current.Resources between ThemeDark and ThemeLight to match the
        /// DarkMode setting, then restyles the given tabbed page. The static isEnabled flag works
        /// as a re-entrancy guard: a call made while another call holds it does nothing at all.
        /// </summary>
        internal static void ApplyTheme(TabbedPage tabbedPage)
        {
            // Records whether this call took the guard, so that the finally block clears isEnabled
            // only for the call that set it. A call that skipped the body leaves the running
            // call's flag alone.
            bool isRunning = false;
            try
            {
                if (!isEnabled)
                {
                    isRunning = true;
                    isEnabled = true;
                    // Convert.ToBoolean accepts only "True" or "False" (any case). Any other
                    // stored text throws, is logged below, and leaves the theme unchanged.
                    Enums.Themer newThemer = Convert.ToBoolean(GetSettings(Defaults.ConfigsKeys.DarkMode, StringTable.GetString233())) ? Enums.Themer.Dark : Enums.Themer.Light;
                    // Comparing with the recorded AppThemer avoids rebuilding the resource
                    // dictionary when the theme is already right. AppThemer is updated right after
                    // the swap, so the next call sees the new state.
                    if (newThemer == Enums.Themer.Dark && VelraVan.Code.Constants.AppThemer != Enums.Themer.Dark)
                    {
                        Application.Current.Resources = new ThemeDark();
                        VelraVan.Code.Constants.AppThemer = Enums.Themer.Dark;
                    }
                    else if (newThemer == Enums.Themer.Light && VelraVan.Code.Constants.AppThemer != Enums.Themer.Light)
                    {
                        Application.Current.Resources = new ThemeLight();
                        VelraVan.Code.Constants.AppThemer = Enums.Themer.Light;
                    }
                    // Runs even when no swap happened, so the page is always restyled against the
                    // current resources. A null page is skipped.
                    if (tabbedPage != null)
                        ApplyThemeToTabbedPage(tabbedPage);
                }
            }
            catch (Exception ex)
            {
                // The finally block still runs after a logged failure, so the guard is released
                // and later calls are not blocked.
                WriteLog(ex, GetCurrentMethod(), GetLiveState());
            }
            finally
            {
                if (isRunning)
                    isEnabled = false;
            }
        }

        /// <summary>
        /// Asks the list instances that currently exist to re-apply their colours; the
        /// null-conditional calls skip any list that has not been created. Because one try covers
        /// all three calls, an exception in the first call skips the ones after it.
        /// </summary>
        internal static void RefreshLists()
        {
            try
            {
                SurahList.sharedAudioPlayer?.RefreshState(true);
                SurahList.activeInstance?.ApplyThemeColors();
                JuzList.currentInstance?.ApplyTheme();
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(), GetLiveState());
            }
        }
        /// <summary>
        /// Checks storage permission with the second argument false, and returns the result of that
        /// check. If permission is missing and no other permission flow is running, it repeats the
        /// call with the second argument true to start the request. The method then still returns
        /// false, and the real answer arrives later in OnStoragePermissionResult.
        /// </summary>
        internal bool RequestStoragePermission(ActionSubType subType, Screen screen)
        {
            bool hasPermissions = false;
            try
            {
                hasPermissions = DependencyService.Get<IPermission>().HasPermissions( GetEnmListStorage(), false, true);

                if (!hasPermissions && !VelraVan.Code.Constants.IsInPermissionsFlow)
                {
                    DependencyService.Get<IPermission>().HasPermissions(GetEnmListStorage(), true, true);
                    // The handler reads these fields when the answer arrives. A second request
                    // made before then overwrites them, so the answer is reported against the
                    // latest action and screen.
                    pendingStorageAction = subType;
                    pendingStorageScreen = screen;
                    // Removing the handler before adding it keeps exactly one subscription.
                    // Delegates built from the same method and instance compare equal, so without
                    // the removal each request would add another copy and every answer would be
                    // handled several times.
                    OnPermissionResponse -= new PermissionResponseHandler(OnStoragePermissionResult);
                    OnPermissionResponse += new PermissionResponseHandler(OnStoragePermissionResult);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
			return hasPermissions;
        }
        /// <summary>
        /// Handles a storage permission answer with escalating feedback. PlayAyat is not logged,
        /// and its denials are counted silently: retryCount goes 0→1→2, and the third denial resets
        /// the count and shows a toast with a Settings action. For any other action, the first
        /// denial shows a plain toast (count 0→1), and the second shows the Settings toast and
        /// resets to 0. Both kinds share one counter.
        /// </summary>
        private void OnStoragePermissionResult(int requestCode, bool requestResult)
        {
            try
            {
                if (pendingStorageAction != ActionSubType.PlayAyat)
                {
                    Actions.SAction(pendingStorageScreen, ActionType.Permission, pendingStorageAction.ToString(), ActionSubType.Check, LogEnums.Actions.OSPermissionsStorageRequestPermanentlyResponse.ToString(), requestResult.ToString(), requestCode.ToString());
                }
                // A grant only invokes storageCallback, if one is set; the denial counter is left
                // as it is.
                if (requestResult)
                {
                    storageCallback?.Invoke(requestResult);
                }
                else if (pendingStorageAction == ActionSubType.PlayAyat && retryCount < 2)
                {
                    retryCount++;
                }
                else if (pendingStorageAction != ActionSubType.PlayAyat && retryCount < 1)
                {
                    retryCount++;
                    ShowToast(GetResourceLng(LanguageKeys.PermissionsStorageDeniedRequest), EnmToastLength.Long);
                }
                else
                {
                    retryCount = 0;
                    ShowToast(GetResourceLng(LanguageKeys.PermissionsStorageDeniedRequest), EnmToastLength.Long, false, GetResourceLng(LanguageKeys.Settings), EnmActionIntent.Storage);
                    try
                    {
                        // Unsubscribing first keeps one MessagingCenter subscription for this
                        // instance and key, so one tap on the toast's Settings action opens
                        // settings once. The empty catch keeps a messaging error from reaching the
                        // outer log; the toast has already been shown by then.
                        MessagingCenter.Unsubscribe<object>(this, GlobalMessageCenterKey.OpenSettingStorage);
                        MessagingCenter.Subscribe<object>(this, GlobalMessageCenterKey.OpenSettingStorage, (sender) => { OpenSettingPermStorage(); });
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Follows the same check-then-request pattern as RequestStoragePermission, using the
        /// location permission list and false as the third argument. Here subType is a string and
        /// is logged exactly as passed.
        /// </summary>
        internal bool RequestLocationPermission(string subType, Screen screen)
        {
            bool hasPermissions = false;
            try
            {
                hasPermissions = DependencyService.Get<IPermission>().HasPermissions( GetEnmListLocation(), false, false);

                if (!hasPermissions && !VelraVan.Code.Constants.IsInPermissionsFlow)
                {
                    DependencyService.Get<IPermission>().HasPermissions(GetEnmListLocation(), true, false);
                    pendingLocationAction = subType;
                    pendingLocationScreen = screen;
                    OnPermissionResponse -= new PermissionResponseHandler(OnLocationPermissionResult);
                    OnPermissionResponse += new PermissionResponseHandler(OnLocationPermissionResult);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return hasPermissions;
        }
        /// <summary>
        /// Logs every answer, including grants, unlike the storage handler. Denials alternate: with
        /// eventCount 0 a plain toast is shown and the count becomes 1; the next denial shows the
        /// toast with a Settings action and resets the count to 0, so a third denial gives a plain
        /// toast again.
        /// </summary>
        private void OnLocationPermissionResult(int requestCode, bool requestResult)
        {
            try
            {
                Actions.SAction(pendingLocationScreen, ActionType.Permission, pendingLocationAction, ActionSubType.Check, LogEnums.Actions.OSPermissionsLocationRequestPermanentlyResponse.ToString(), requestResult.ToString());
                if (requestResult)
                {
                    locationCallback?.Invoke(requestResult);
                }
                else
                {
                    if (eventCount < 1)
                    {
                        eventCount++;
                        ShowToast(GetResourceLng(LanguageKeys.PermissionsLocationDeniedRequest), EnmToastLength.Long);
                    }
                    else
                    {
                        eventCount = 0;
                        ShowToast(GetResourceLng(LanguageKeys.PermissionsLocationDeniedRequest), EnmToastLength.Long, false, GetResourceLng(LanguageKeys.Settings), EnmActionIntent.Location);
                    }
                    // Runs for both denial branches, so the settings subscription is refreshed
                    // even when only the plain toast was shown.
                    try
                    {
                        MessagingCenter.Unsubscribe<object>(this, GlobalMessageCenterKey.OpenSettingLocation);
                        MessagingCenter.Subscribe<object>(this, GlobalMessageCenterKey.OpenSettingLocation, (sender) => { OpenSettingPermLocation(); });
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        /// <summary>
        /// In Automatic mode, location counts as available only with permission and coordinates
        /// other than the (-1, -1) that GetCoordinates returns when Forms isn't initialized or
        /// reading fails. In Manual mode, permission alone is enough. Any other stored mode gives
        /// false.
        /// </summary>
        internal static bool IsLocationAvailable()
        {
            bool hasLocation = false;
            try
            {
                string userSelectLocation = GetSettings(ConfigsKeys.PositionMode, Defaults.EnmPositionMode.Automatic.ToString());
                bool hasPermissions = DependencyService.Get<IPermission>().HasPermissions( GetEnmListLocation(), false, false);

                // The stored mode is compared with enum names as strings, so a value differing in
                // case or spelling matches neither branch.
                if (userSelectLocation == EnmPositionMode.Automatic.ToString())
                {
                    var (latitude, longitude) = GetCoordinates();
                    if (hasPermissions && latitude != -1 && longitude != -1)
                    {
                        hasLocation = true;
                    }
                }
                else if (hasPermissions)
                {
                    if (userSelectLocation == Defaults.EnmPositionMode.Manual.ToString())
                    {
                        hasLocation = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return hasLocation;
        }
        /// <summary>
        /// Returns true in Automatic mode with permission. Otherwise, only when checkPermission is
        /// true, it returns true in Manual mode with a non-empty EditCity. The parameter gates the
        /// manual branch, not the permission check: Manual mode with a city set and checkPermission
        /// false returns false.
        /// </summary>
        internal static bool IsLocationModeActive(bool checkPermission = true)
        {
            try
            {
                string userSelectLocation = GetSettings(ConfigsKeys.PositionMode, EnmPositionMode.Automatic.ToString());
                bool hasPermissions = DependencyService.Get<IPermission>().HasPermissions(GetEnmListLocation(), false, false);
                string editCity = GetSettings(ConfigKeys.EditCity, string.Empty);
                if (userSelectLocation == Defaults.EnmPositionMode.Automatic.ToString() && hasPermissions)
                {
                    return true;
                }
                else
                {
                    if (checkPermission)
                    {
                        if (userSelectLocation == EnmPositionMode.Manual.ToString() && editCity != string.Empty)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }
        /// <summary>
        /// Returns the stored Latitude and Longitude. In Manual mode, when both country and city
        /// are set and the city is found in MoreDatabase, it returns that city's coordinates
        /// instead. Before Forms is initialized, or on any exception, it returns (-1, -1).
        /// </summary>
        internal static (double latitude, double longitude) GetCoordinates()
        {
            try
            {
                if (IsFormsInitialized)
                {
                    double latitude = Convert.ToDouble(GetSettings(ConfigKeys.Latitude, DefaultValue.Number0));
                    double longitude = Convert.ToDouble(GetSettings(ConfigKeys.Longitude, DefaultValue.Number0));
                    string userSelectLocation = GetSettings(ConfigsKeys.PositionMode, Defaults.EnmPositionMode.Automatic.ToString());
                    // Has a single case, guarded by when; every other mode leaves the stored
                    // coordinates in place.
                    switch (userSelectLocation)
                    {
                        case var name when userSelectLocation == Defaults.EnmPositionMode.Manual.ToString():
                            string country = GetSettings(ConfigKeys.EditCountry, string.Empty);
                            string city = GetSettings(ConfigKeys.EditCity, string.Empty);
                            if (!string.IsNullOrEmpty(country) && !string.IsNullOrEmpty(city))
                            {
                                var citySel = MoreDatabase.GetInstance().GetCityByCountryAndName(country, city);
                                // If the city is not in the database, the stored coordinates are
                                // kept.
                                if (citySel != null)
                                {
                                    latitude = citySel.Latitude;
                                    longitude = citySel.Longitude;
                                }
                            }
                            break;
                    }
                    return (latitude, longitude);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return (-1, -1);
        }
        /// <summary>
        /// Sets static reload flags on the list, settings, bookmarks, audio, azkaar and tasbeeh
        /// page types, then re-initializes or refreshes the players that currently exist. A single
        /// try covers every step, so one exception skips all the steps after it.
        /// </summary>
        internal static void MarkPagesForReload()
        {
            try
            {
                SurahList.needsRefresh = true;
                JuzList.isSearchRendererPending = true;
                UI.Settings.isLocked = true;
                Bookmarks.RefreshPending = true;
                Audio.NeedsRefresh = true;
                Azkaar.AutoPlayEnabled = true;
                UI.Tasbeeh.forceReload = true;
                SurahList.sharedAudioPlayer?.InitializePlayer();
                Audio.ActivePlayer?.RefreshPlayer();
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Looks the key up in the TranslateResourceManager singleton and returns its answer as it
        /// is. If the manager is absent or throws, it returns defaultValue when that is non-empty,
        /// otherwise the key itself, or an empty string for a null key. For example, key "Settings"
        /// with no manager gives "Settings".
        /// </summary>
        public static string GetResourceLng(string key, string defaultValue = "")
        {
            try
            {
                if (TranslateResourceManager.Instance != null)
                {
                    return TranslateResourceManager.Instance.GetValue(key, defaultValue);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod(), key);
            }
            return !string.IsNullOrEmpty(defaultValue) ? defaultValue : key ?? string.Empty;
        }
        /// <summary>
        /// Returns the language setting in lower case. The IsEn, IsAr and IsFr checks compare the
        /// raw stored value, so a value that differs only in case is recognised here but not by
        /// them.
        /// </summary>
        public static string GetLanguage()
        {
            try
            {
                return GetSettings(ConfigsKeys.Language, Languages.En).ToLower();
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return Languages.En;
        }
        /// <summary>
        /// An unset language defaults to En, so this is true on a fresh install; an exception gives
        /// false.
        /// </summary>
        public static bool IsEn()
        {
            try
            {
                return GetSettings(ConfigsKeys.Language, Languages.En) == Languages.En;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }
        public static bool IsAr()
        {
            try
            {
                return GetSettings(ConfigsKeys.Language, Languages.En) == Languages.Ar;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }
        public static bool IsFr()
        {
            try
            {
                return GetSettings(ConfigsKeys.Language, Languages.En) == Languages.Fr;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }
        /// <summary>
        /// Passes RTL as the default, so when the manager is absent or throws, this reports
        /// right-to-left.
        /// </summary>
        public static bool IsRtl()
        {
            try
            {
                return GetResourceLng(LanguageKeys.FlowDirection, DefaultValue.RTL) == DefaultValue.RTL;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }
        /// <summary>
        /// Passes no default, so the fallback returns the key itself, which does not equal LTR, and
        /// this reports false. When the resource holds neither value, both IsRtl and IsLtr return
        /// false.
        /// </summary>
        public static bool IsLtr()
        {
            try
            {
                return GetResourceLng(LanguageKeys.FlowDirection) == DefaultValue.LTR;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Parses a comma-separated resource of four numbers into Thickness(left, top, right,
        /// bottom); for example "10,0,5,0" gives a left margin of 10 and a right margin of 5. Any
        /// other count of parts, or a part that fails to parse (logged), gives a zero thickness.
        /// </summary>
        public static Thickness TranslateResourceMarginBulletsChoices
        {
            get
            {

                try
                {
                    string[] Margin = GetResourceLng(LanguageKeys.MarginBulletsChoices).Split(',');
                    if (Margin.Length == 4)
                    {
                        return new Thickness(Convert.ToDouble(Margin[0]), Convert.ToDouble(Margin[1]), Convert.ToDouble(Margin[2]), Convert.ToDouble(Margin[3]));
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(ex, GetCurrentMethod());
                }
                return new Thickness(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Maps the stored string to the enum member with the same name. An unknown value, an unset
        /// value or an exception all give HH12.
        /// </summary>
        public static EnmTimeFormats GetTimeFormat()
        {
            try
            {
                string timeFormat = GetSettings(ConfigsKeys.TimeFormat, EnmTimeFormats.HH12.ToString());
                switch (timeFormat)
                {
                    case var name when timeFormat == EnmTimeFormats.HH24.ToString():
                        return EnmTimeFormats.HH24;
                    case var name when timeFormat == EnmTimeFormats.HH12.ToString():
                        return EnmTimeFormats.HH12;
                    case var name when timeFormat == EnmTimeFormats.HH12NS.ToString():
                        return EnmTimeFormats.HH12NS;
                    case var name when timeFormat == EnmTimeFormats.HHFL.ToString():
                        return EnmTimeFormats.HHFL;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return EnmTimeFormats.HH12;
        }
        #endregion Translate

        #region Reciters
        /// <summary>
        /// Removes the substring "voice" and lower-cases the rest; for example "voicexyz" becomes
        /// "xyz". Replace is case-sensitive, so "VoiceXyz" keeps its prefix and becomes "voicexyz".
        /// Any error silently gives the Alafasy key.
        /// </summary>
        internal static string GetAudioVoiceSetting()
        {
            try
            {
                return GetSettings(ConfigKeys.AudioVoice, Defaults.ChoiceTitleKey.VoiceAlafasy).Replace("voice", string.Empty).ToLower();
            }
            catch { }
            return LanguageKeys.Alafasy;
        }

        /// <summary>
        /// Looks the reciter up with audioVoice as given (not lower-cased). When found, it returns
        /// the short Arabic name in right-to-left layouts and the short English name otherwise.
        /// When not found, it title-cases the key, translates it, and title-cases the result again.
        /// For example, "abc" becomes "Abc"; with no translation the lookup returns "Abc", which
        /// ends as "Abc". An empty key starts from the Alafasy key, but the database is still
        /// queried with the empty value.
        /// </summary>
        public static string GetReciterNameDisplay(string audioVoice)
        {
            string displayReciter = !string.IsNullOrEmpty(audioVoice) ? audioVoice.ToLower() : LanguageKeys.Alafasy;
            try
            {
                var reciters = MoreDatabase.GetInstance().FindReciterByKey(audioVoice);
                if (reciters != null)
                {
                    if (IsRtl())
                    {
                        displayReciter = reciters.ReciterArShort;
                    }
                    else
                    {
                        displayReciter = reciters.ReciterEnShort;
                    }
                }
                else
                {
                    displayReciter = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(displayReciter);
                    displayReciter = GetResourceLng(displayReciter);
                    // Lower-casing first matters because TextInfo.ToTitleCase leaves words that
                    // are entirely upper case unchanged. A translation "XY" therefore ends as "Xy"
                    // rather than staying "XY".
                    displayReciter = !string.IsNullOrEmpty(displayReciter) ? displayReciter.ToLower() : LanguageKeys.Alafasy;
                    displayReciter = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(displayReciter);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return displayReciter;
        }
        #endregion Reciters
        
        #region Globals
        /// <summary>
        /// A null key makes ToTitleCase throw; the exception is swallowed and the null key is
        /// returned.
        /// </summary>
        internal static string ToTitleCase(string key)
        {
            try
            {
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(key);
            }
            catch { }
            return key;
        }
        /// <summary>
        /// Returns -999 as the marker for any conversion failure. A null object converts to 0, not
        /// to the marker.
        /// </summary>
        public static double ConvertToDouble(object val)
        {
            try
            {
                return Convert.ToDouble(val);
            }
            catch { }
            return -999d;
        }
        /// <summary>
        /// Matches val against the centre value and the Right constant. When useLocale is true and
        /// the device flows right-to-left, Start and End are swapped, so "Right" gives Start and
        /// every other value gives End; otherwise "Right" gives End and the rest give Start. A null
        /// val throws inside the first try, is logged, and falls through to the default alignment.
        /// </summary>
        public static TextAlignment ConvertToTextAlignment(object val, bool useLocale)
        {
            try
            {
                if (val.ToString() == StringTable.GetString593())
                {
                    return TextAlignment.Center;
                }
                else if (val.ToString() == Right)
                {
                    if (useLocale && Device.FlowDirection == FlowDirection.RightToLeft)
                    {
                        return TextAlignment.Start;
                    }
                    return TextAlignment.End;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            // A separate try keeps the default alignment reachable even after the first block
            // failed.
            try
            {
                if (useLocale && Device.FlowDirection == FlowDirection.RightToLeft)
                {
                    return TextAlignment.End;
                }
                return TextAlignment.Start;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return TextAlignment.Start;
        }
        /// <summary>
        /// Only the exact CenterAndExpand or EndAndExpand names are recognised; every other value,
        /// including null, gives StartAndExpand.
        /// </summary>
        public static LayoutOptions ConvertToHorizontalOptionsExpand(object val)
        {
            try
            {
                if (val.ToString() == CenterAndExpand)
                {
                    return LayoutOptions.CenterAndExpand;
                }
                else if (val.ToString() == EndAndExpand)
                {
                    return LayoutOptions.EndAndExpand;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return LayoutOptions.StartAndExpand;
        }
        /// <summary>
        /// Only the exact RTL value gives right-to-left; anything else, including null, gives
        /// left-to-right.
        /// </summary>
        public static FlowDirection ConvertToFlowDirection(object val)
        {
            try
            {
                if (val.ToString() == DefaultValue.RTL)
                    return Xamarin.Forms.FlowDirection.RightToLeft;
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return Xamarin.Forms.FlowDirection.LeftToRight;
        }
        #endregion Globals           
        #region Converts Chars
        /// <summary>
        /// Fills the shared alphabetTranslations map on first use. The Count check turns later
        /// calls into no-ops. TryAdd ignores a key that is already present instead of throwing, so
        /// two callers filling at the same moment do not fail on duplicates.
        /// </summary>
        private static void FillAlphabetTranslations()
        {
            try
            {
                if (alphabetTranslations.Count == 0)
                {
                    alphabetTranslations.TryAdd(ArabicKeys.Alef, ArabicValues.Alef);
                    alphabetTranslations.TryAdd(ArabicKeys.Baa, ArabicValues.Baa);
                    alphabetTranslations.TryAdd(ArabicKeys.TaaMarbota, ArabicValues.TaaMarbota);
                    alphabetTranslations.TryAdd(ArabicKeys.Taa, ArabicValues.Taa);
                    alphabetTranslations.TryAdd(ArabicKeys.Thaa, ArabicValues.Thaa);
                    alphabetTranslations.TryAdd(ArabicKeys.Jeem, ArabicValues.Jeem);
                    alphabetTranslations.TryAdd(ArabicKeys.Hhaa, ArabicValues.Hhaa);
                    alphabetTranslations.TryAdd(ArabicKeys.Haa, ArabicValues.Haa);
                    alphabetTranslations.TryAdd(ArabicKeys.Khhaa, ArabicValues.Khhaa);
                    alphabetTranslations.TryAdd(ArabicKeys.Daal, ArabicValues.Daal);
                    alphabetTranslations.TryAdd(ArabicKeys.Thaal, ArabicValues.Thaal);
                    alphabetTranslations.TryAdd(ArabicKeys.Raa, ArabicValues.Raa);
                    alphabetTranslations.TryAdd(ArabicKeys.Zai, ArabicValues.Zai);
                    alphabetTranslations.TryAdd(ArabicKeys.Seen, ArabicValues.Seen);
                    alphabetTranslations.TryAdd(ArabicKeys.Sheen, ArabicValues.Sheen);
                    alphabetTranslations.TryAdd(ArabicKeys.Saad, ArabicValues.Saad);
                    alphabetTranslations.TryAdd(ArabicKeys.Daad, ArabicValues.Daad);
                    alphabetTranslations.TryAdd(ArabicKeys.Taa3, ArabicValues.Taa3);
                    alphabetTranslations.TryAdd(ArabicKeys.Daa, ArabicValues.Daa);
                    alphabetTranslations.TryAdd(ArabicKeys.Ain, ArabicValues.Ain);
                    alphabetTranslations.TryAdd(ArabicKeys.Ghain, ArabicValues.Ghain);
                    alphabetTranslations.TryAdd(ArabicKeys.Faa, ArabicValues.Faa);
                    alphabetTranslations.TryAdd(ArabicKeys.Qaaf, ArabicValues.Qaaf);
                    alphabetTranslations.TryAdd(ArabicKeys.Kaaf, ArabicValues.Kaaf);
                    alphabetTranslations.TryAdd(ArabicKeys.Laam, ArabicValues.Laam);
                    alphabetTranslations.TryAdd(ArabicKeys.Meem, ArabicValues.Meem);
                    alphabetTranslations.TryAdd(ArabicKeys.Noon, ArabicValues.Noon);
                    alphabetTranslations.TryAdd(ArabicKeys.Waaw, ArabicValues.Waaw);
                    alphabetTranslations.TryAdd(ArabicKeys.Haa2, ArabicValues.Haa2);
                    alphabetTranslations.TryAdd(ArabicKeys.Yaa, ArabicValues.Yaa);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Replaces every digit i, from 0 up to the table length minus one, with arabicDigits[i].
        /// For example, "12" becomes arabicDigits[1] followed by arabicDigits[2]. A table with
        /// fewer entries converts only the digits it covers. Null input returns an empty string.
        /// </summary>
        public static string ToArabicDigit(string input)
        {
            try
            {
                if (!string.IsNullOrEmpty(input) && arabicDigits != null)
                {
                    for (int i = 0; i < arabicDigits.Length; i++)
                    {
                        input = input.Replace(i.ToString(), arabicDigits[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return input ?? string.Empty;
        }
        /// <summary>
        /// Converts digits first, then fills the map and looks each character up by its lower-case
        /// form. Replace swaps every occurrence of that character in its original case, so "A" and
        /// "a" both use the "a" entry but are replaced in separate passes.
        /// </summary>
        public static string ToArabicDigitAlphabats(string input)
        {
            try
            {
                if (!string.IsNullOrEmpty(input))
                {
                    input = ToArabicDigit(input);
                    FillAlphabetTranslations();
                    for (int i = 0; i < input.Length; i++)
                    {
                        if (alphabetTranslations.ContainsKey(input[i].ToString().ToLower()))
                        {
                            input = input.Replace(input[i].ToString(), alphabetTranslations[input[i].ToString().ToLower()]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return input ?? string.Empty;
        }
        /// <summary>
        /// Converts digits only when the translator key is ArJalalayn or ArMuyassar; for every
        /// other key, the input comes back unchanged.
        /// </summary>
        public static string ToLanguageSpecific(string input, string languageTranslators)
        {
            try
            {
                if (!string.IsNullOrEmpty(input) && !string.IsNullOrEmpty(languageTranslators))
                {
                    if (languageTranslators == Defaults.ChoiceTitleKey.ArJalalayn || languageTranslators == Defaults.ChoiceTitleKey.ArMuyassar)
                    {
                        input = ToArabicDigit(input);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return input ?? string.Empty;
        }
        #endregion Converts Chars
        #region UIU/UIX

        /// <summary>
        /// Maps an image source string to the ImageFiles key of its light variant by checking
        /// whether it contains the full or short file name. The checks run in the listed order and
        /// the first match wins, so a source containing two of the names gets the earlier one. No
        /// match gives an empty string, and a null source is logged and also gives an empty string.
        /// </summary>
        private static string GetFontKeyForText(string thisFile)
        {
            string findLight = string.Empty;
            try
            {
                if (thisFile.Contains(ImageFiles.HijirFileFullName) || thisFile.Contains(ImageFiles.HijirFileShortName))
                {
                    findLight = ImageFiles.HijirFileLight;
                }
                else if (thisFile.Contains(ImageFiles.HasanatFileFullName) || thisFile.Contains(ImageFiles.HasanatFileShortName))
                {
                    findLight = ImageFiles.HasanatFileLight;
                }
                else if (thisFile.Contains(ImageFiles.AzkarFileFullName) || thisFile.Contains(ImageFiles.AzkarFileShortName))
                {
                    findLight = ImageFiles.AzkarFileLight;
                }
                else if (thisFile.Contains(ImageFiles.TasbihFileFullName) || thisFile.Contains(ImageFiles.TasbihFileShortName))
                {
                    findLight = ImageFiles.TasbihFileLight;
                }
                else if (thisFile.Contains(ImageFiles.SearchFileFullName) || thisFile.Contains(ImageFiles.SearchFileShortName))
                {
                    findLight = ImageFiles.SearchFileLight;
                }
                else if (thisFile.Contains(ImageFiles.MenuFileFullName) || thisFile.Contains(ImageFiles.MenuFileShortName))
                {
                    findLight = ImageFiles.MenuFileLight;
                }
                else if (thisFile.Contains(ImageFiles.SettingsFileFullName) || thisFile.Contains(ImageFiles.SettingsFileShortName))
                {
                    findLight = ImageFiles.SettingsFileLight;
                }
                else if (thisFile.Contains(ImageFiles.MenuHamburgerFileFullName) || thisFile.Contains(ImageFiles.MenuHamburgerFileShortName))
                {
                    findLight = ImageFiles.MenuHamburgerFileLight;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            return findLight;
        }

        /// <summary>
        /// تحديد فاتح او غامق بناء على الاعدادات
        /// </summary>
        /// <param name="imageButton"></param>
        internal static void FindLightDark(ImageButtonCustom imageButton)
        {
            try
            {
                // The resource looked up by key is cast to string, so a resource of another type
                // throws, is logged, and leaves the image unchanged. Sources that match no known
                // name are left alone.
                string findLight = GetFontKeyForText(imageButton.Source.ToString());
                if (!string.IsNullOrEmpty(findLight))
                {
                    SetImg(imageButton, (string)VelraVan.Code.Utilities.GetResource(findLight));
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Assigns the new file only when it differs, which avoids reloading an unchanged image.
        /// The current source's ToString is compared with EnmSource.FileImage plus the file name,
        /// so a file source already showing sourceImg is skipped. A null button is ignored, and a
        /// null source is set directly.
        /// </summary>
        internal static void SetImg(ImageButtonCustom imageButton, string sourceImg)
        {
            try
            {
                if (imageButton != null)
                {
                    if (imageButton.Source != null && imageButton.Source.ToString() != EnmSource.FileImage + sourceImg)
                    {
                        imageButton.Source = sourceImg;
                    }
                    else if (imageButton.Source == null)
                    {
                        imageButton.Source = sourceImg;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// Unlike the custom-button overload, this one does not check for null: a null Source
        /// throws, is logged, and nothing is assigned.
        /// </summary>
        internal static void SetImg(Xamarin.Forms.ImageButton imageButton, string sourceImg)
        {
            try
            {
                if (imageButton.Source.ToString() != Defaults.EnmSource.FileImage + sourceImg)
                {
                    imageButton.Source = sourceImg;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// A null Source throws here too; it is logged and the image keeps no source.
        /// </summary>
        internal static void SetImg(Image image, string sourceImg)
        {
            try
            {
                if (image.Source.ToString() != Defaults.EnmSource.FileImage + sourceImg)
                {
                    image.Source = sourceImg;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        /// <summary>
        /// تحديد فاتح او غامق بناء على الاعدادات
        /// </summary>
        /// <param name="image"></param>
        internal static void FindLightDark(Image image)
        {
            try
            {
                // Uses the same lookup and cast as the button overload; a source with no known
                // light variant is left unchanged.
                string findLight = GetFontKeyForText(image.Source.ToString());
                if (!string.IsNullOrEmpty(findLight))
                {
                    SetImg(image, (string)VelraVan.Code.Utilities.GetResource(findLight));
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        #endregion UIU/UIX
        #region Ads
        /// <summary>
        /// Reads '|'-separated entries of the form "date,versionCode[,flagKey]". The first entry
        /// whose version equals AppVersionCode and that is still in date decides the flags, then
        /// the method returns. If the SDK version is blocked, all four flags are set true. A
        /// two-field entry sets all four false. A three-field entry sets a flag true only when the
        /// third field, lower-cased, equals that flag's key. With no matching entry, or on an
        /// exception, the final lines set the Enable, OpenPrayerTimes and Audio flags true.
        /// </summary>
        internal static void ApplyVersionFlags()
        {
            try
            {
                string[] appsSettings = GetSettings(ConfigKeys.ThirdPartyAdsVersion, ThirdPartyAdsVersion.ToString()).Split('|');
                foreach (string appVersion in appsSettings)
                {
                    string[] appInfo = appVersion.Split(',');
                    // An entry with only one field throws when index 1 is read. The whole loop
                    // then stops and the method falls back to the final assignments.
                    var oldDateTime = ParseToDateTime(appInfo[0]);
                    // True only while today's UTC date is strictly before the entry's date, so an
                    // entry stops matching on its own date.
                    var isSameDay = DateTime.UtcNow.Date < oldDateTime.Date;
                    if (AppInfo.AppVersionCode == appInfo[1] && isSameDay)
                    {
                        if (IsVersionBlocked())
                        {
                            show3bekAdsByKeEnable = true;
                            show3bekAdsByKeOpenPrayerTimes = true;
                            show3bekAdsByKsAudio = true;
                            show3bekAdsByKeOpenBookmarks = true;
                            return;
                        }
                        else if (appInfo.Length == 2)
                        {
                            show3bekAdsByKeEnable = false;
                            show3bekAdsByKeOpenPrayerTimes = false;
                            show3bekAdsByKsAudio = false;
                            show3bekAdsByKeOpenBookmarks = false;
                            return;
                        }
                        else if (appInfo.Length == 3)
                        {
                            show3bekAdsByKeEnable = appInfo[2].ToLower() == Defaults.ConfigKeyService.ThirdPartyAdsEnable;
                            show3bekAdsByKeOpenPrayerTimes = appInfo[2].ToLower() == Defaults.ConfigKeyService.ThirdPartyAdsOpenPrayerTimes;
                            show3bekAdsByKsAudio = appInfo[2].ToLower() == Defaults.ConfigKeyService.ThirdPartyAdsShowAudio;
                            show3bekAdsByKeOpenBookmarks = appInfo[2].ToLower() == Defaults.ConfigKeyService.ThirdPartyAdsOpenBookmarks;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
            show3bekAdsByKeEnable = true;
            show3bekAdsByKeOpenPrayerTimes = true;
            show3bekAdsByKsAudio = true;
        }
        /// <summary>
        /// Returns true when the stored AdsSdkVersion, parsed as an integer, is greater than
        /// ThreeBekAdsSDK. A value that does not parse is swallowed and gives false.
        /// </summary>
        private static bool IsVersionBlocked()
        {
            try
            {
                if (Convert.ToInt32(GetSettings(ConfigKeys.AdsSdkVersion, StringTable.GetString230())) > ThreeBekAdsSDK)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion Ads
    }
}
