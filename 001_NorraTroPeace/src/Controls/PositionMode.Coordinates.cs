/*
 * Handles the coordinates behind a location-selection control. In automatic mode it starts from
 * coordinates saved in settings, then replaces them with the device's last known location and then
 * a fresh fix, saving each one. In manual mode it looks up coordinates for the country and city
 * shown in the labels from the local database. Two search popups, built from database lists, let
 * the user pick a country or city; these selections are saved in settings and shown in the labels,
 * which the manual path reads later. The latitude, longitude, isAcquiring and locationSubscribed
 * fields carry state between handlers, and results are reported through optional callbacks.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;
using VelraVan.Code;
using Data;

namespace NorraTro.Peace.Controls
{
    public partial class PositionMode : ContentView
    {

        /// <summary>
        /// Both unsubscribe calls share one try block, so if UnsubscribePermission throws,
        /// UnsubscribeFromMessages is skipped and the exception is swallowed without logging.
        /// </summary>
        private void OnPageAppearing(object sender)
        {
            try
            {
                UnsubscribePermission();
                UnsubscribeFromMessages();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Shows the current latitude and longitude fields, each after a prefix from Constants;
        /// latitude goes into hintLabel. A failure is logged together with the network status.
        /// </summary>
        private void RefreshCoordinates()
        {
            try
            {
                this.hintLabel.Text = Constants.appLiveLatitude + latitude;
                this.longitudeLabel.Text = Constants.appLiveLongitude + longitude;
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Constants.appNetworkStatus());
                return;
            }
        }

        /// <summary>
        /// isAcquiring stops a second run while the permission helper is still awaited. It is reset
        /// on both the success path and the exception path; if either reset were missing, every
        /// later call would return early.
        /// </summary>
        private async void OnLocaleChangedAsync(object sender, EventArgs args)
        {
            try
            {
                if (isAcquiring)
                {
                    return;
                }
                isAcquiring = true;
                // The action is recorded before the helper is shown, so it is logged even if
                // ShowPermissionHelper then throws.
                Actions.SAction(Screen.Qibla, ActionType.NavigationOut, null, ActionSubType.EnableAllowPermission, null, null, null, null, null, null, null, null, null);
                await DependencyService.Get<IFacesCommon>().ShowPermissionHelper(Enums.EnmActionIntent.StorageLocation);
                isAcquiring = false;
            }
            catch (Exception exception)
            {
                isAcquiring = false;
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills latitude and longitude for the given mode, saves or logs the result, and raises
        /// callbacks so the parent can update. Every path, including each caught exception, ends at
        /// InvokeOnMainThread.
        /// </summary>
        private async void SetPositionModeAsync(EnmPositionMode mode)
        {
            try
            {
                string notAvailableText = Code.Utilities.GetResourceLng(Constants.appGPSNotAvailable, Constants.appLanguageUsing);
                string rejectText = Code.Utilities.GetResourceLng(Constants.appPermissionRejectGPS, Constants.appLanguageUsing);
                if (mode == EnmPositionMode.Automatic)
                {
                    latitude = Convert.ToDouble(VelraVan.Code.Utilities.GetSettings(Constants.appCurrentLatitude, Constants.appDefault));
                    longitude = Convert.ToDouble(VelraVan.Code.Utilities.GetSettings(Constants.appCurrentLongitude, Constants.appDefault));
                    // Signals that acquisition has started before either await; the matching stop
                    // signal is raised after a fresh fix or in the location-specific catch blocks.
                    OnPositionStartAcquiringTimer?.Invoke();
                    // A cached fix gives a quick result; the timer is not stopped here because a
                    // fresh request follows.
                    Xamarin.Essentials.Location location = await Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                    {
                        latitude = location.Latitude;
                        longitude = location.Longitude;
                        Actions.SAction(screen, ActionType.Location, GetCurrentLocationInfo().Item1, ActionSubType.LastKnown, latitude + blSpace + longitude, null, null, null, null, null, null, null, null);
                        VelraVan.Code.Utilities.SetSettings(Constants.appCurrentLatitude, latitude.ToString());
                        VelraVan.Code.Utilities.SetSettings(Constants.appCurrentLongitude, longitude.ToString());
                        isUsingCurrentPosition = true;
                        OnPositionMode?.Invoke();
                        autoLocationPanel.IsVisible = false;
                    }
                    // Asks for a medium-accuracy fix with a 10 second timeout; if a fix is
                    // returned, it overwrites the last-known values and is saved the same way.
                    Xamarin.Essentials.Location current = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10.0)));
                    if (current != null)
                    {
                        latitude = current.Latitude;
                        longitude = current.Longitude;
                        Actions.SAction(screen, ActionType.Location, GetCurrentLocationInfo().Item1, ActionSubType.Known, latitude + blSpace + longitude, null, null, null, null, null, null, null, null);
                        VelraVan.Code.Utilities.SetSettings(Constants.appCurrentLatitude, latitude.ToString());
                        VelraVan.Code.Utilities.SetSettings(Constants.appCurrentLongitude, longitude.ToString());
                        isUsingCurrentPosition = true;
                        OnPositionStopAcquiringTimer?.Invoke();
                        OnPositionMode?.Invoke();
                        autoLocationPanel.IsVisible = false;
                    }
                }
                else if (countryLabel.Text != notAvailableText && cityLabel.Text != rejectText)
                {
                    // Coordinates come from the database row matching both names; if no row
                    // matches, OnPositionNoData is raised and the fields keep their old values.
                    Cities city = MoreDatabase.GetInstance().GetCityByCountryAndName(countryLabel.Text, cityLabel.Text);
                    if (city != null)
                    {
                        latitude = city.Latitude;
                        longitude = city.Longitude;
                        // The manual action logs the coordinates plus the country and city names,
                        // each pair joined with blSpace.
                        Actions.SAction(screen, ActionType.Location, GetCurrentLocationInfo().Item1, ActionSubType.Manual, latitude + blSpace + longitude, countryLabel.Text + blSpace + cityLabel.Text, null, null, null, null, null, null, null);
                        OnPositionMode?.Invoke();
                        OnPositionScrollUp?.Invoke();
                        autoLocationPanel.IsVisible = false;
                    }
                    else
                    {
                        OnPositionNoData?.Invoke();
                    }
                }
                else
                {
                    OnPositionScrollDown?.Invoke();
                }
            }
            catch (FeatureNotEnabledException exception)
            {
                OnPositionStopAcquiringTimer?.Invoke();
                OnPositionMode?.Invoke();
                VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(Constants.appLocationDisabled, Constants.appLanguageUsing), Enums.EnmToastLength.Long, false, null, Enums.EnmActionIntent.None);
                Actions.SAction(screen, ActionType.Location, GetCurrentLocationInfo().Item1, ActionSubType.Disabled, exception.Message, null, null, null, null, null, null, null, null);
            }
            catch (PermissionException)
            {
                // locationSubscribed makes the permission and not-supported handlers show their
                // toast at most once; nothing in this code clears the flag again.
                if (!locationSubscribed)
                {
                    locationSubscribed = true;
                    OnPositionStopAcquiringTimer?.Invoke();
                    OnPositionMode?.Invoke();
                    VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(Constants.appLocationDisabled, Constants.appLanguageUsing), Enums.EnmToastLength.Long, false, null, Enums.EnmActionIntent.None);
                }
            }
            catch (FeatureNotSupportedException)
            {
                if (!locationSubscribed)
                {
                    locationSubscribed = true;
                    OnPositionStopAcquiringTimer?.Invoke();
                    OnPositionMode?.Invoke();
                    VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(Constants.appLocationDisabled, Constants.appLanguageUsing), Enums.EnmToastLength.Long, false, null, Enums.EnmActionIntent.None);
                }
            }
            catch (Exception exception2)
            {
                // Errors whose message contains the RequestCanceled status name are dropped; all
                // other errors are logged.
                if (!exception2.Message.Contains(WebExceptionStatus.RequestCanceled.ToString()))
                {
                    Code.Utilities.WriteLog(exception2, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
            InvokeOnMainThread();
        }

        /// <summary>
        /// Opens a city search popup for the country saved in settings. If the database returns
        /// null or no cities, nothing is shown.
        /// </summary>
        private async void OnDisappearingAsync(object sender, EventArgs args)
        {
            try
            {
                string settings = VelraVan.Code.Utilities.GetSettings(Constants.appCurrentCountry, string.Empty);
                List<Cities> list = MoreDatabase.GetInstance().GetCitiesByCountryName(settings);
                if (list != null && list.Count > 0)
                {
                    List<KeyValueDisplay> list2 = new List<KeyValueDisplay>();
                    foreach (Cities city in list)
                    {
                        // Each entry keeps the city id as its key and the city name as the text
                        // shown; only Display is used after selection.
                        list2.Add(new KeyValueDisplay(null, city.CityId.ToString(), city.CityName));
                    }
                    SearchPopup popup = new SearchPopup(list2, EnmSearchType.Cities, Code.Utilities.GetResourceLng(Constants.appCityHeaderText, Constants.appLanguageUsing), screen, null, null, null, false);
                    if (popup != null)
                    {
                        await Code.Utilities.PushPopupAsync(popup);
                        // The popup's result passes through OrDefaultKeyValue; a null result or
                        // one with empty Display counts as no selection and changes nothing.
                        KeyValueDisplay keyValueDisplay = Code.Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);
                        if (keyValueDisplay != null && !string.IsNullOrEmpty(keyValueDisplay.Display))
                        {
                            // The old city is read before it is overwritten so the settings action
                            // can log both new and previous values.
                            string previousCity = VelraVan.Code.Utilities.GetSettings(Constants.appCurrentCity, string.Empty);
                            VelraVan.Code.Utilities.SetSettings(Constants.appCurrentCity, keyValueDisplay.Display);
                            cityLabel.Text = keyValueDisplay.Display;
                            Actions.SAction(screen, ActionType.Settings, GetCurrentLocationInfo().Item1, ActionSubType.City, keyValueDisplay.Display, previousCity, null, null, null, null, null, null, null);
                            // RefreshIfTextChanged runs only after the new city is saved and
                            // shown.
                            RefreshIfTextChanged();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Opens a country search popup built from every country in the database, with the country
        /// id as key and its name as display text.
        /// </summary>
        private async void OnAppearingAsync(object sender, EventArgs args)
        {
            try
            {
                List<Countries> list = MoreDatabase.GetInstance().GetCountries();
                if (list != null && list.Count > 0)
                {
                    List<KeyValueDisplay> list2 = new List<KeyValueDisplay>();
                    foreach (Countries countries in list)
                    {
                        list2.Add(new KeyValueDisplay(null, countries.CountryId.ToString(), countries.CountryName));
                    }
                    SearchPopup popup = new SearchPopup(list2, EnmSearchType.Countries, Code.Utilities.GetResourceLng(Constants.appCountryHeaderText, Constants.appLanguageUsing), screen, null, null, null, false);
                    if (popup != null)
                    {
                        await Code.Utilities.PushPopupAsync(popup);
                        KeyValueDisplay keyValueDisplay = Code.Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);
                        if (keyValueDisplay != null && !string.IsNullOrEmpty(keyValueDisplay.Display))
                        {
                            // The previous country is captured for the action log before the new
                            // one is saved.
                            string settings = VelraVan.Code.Utilities.GetSettings(Constants.appCurrentCountry, string.Empty);
                            VelraVan.Code.Utilities.SetSettings(Constants.appCurrentCountry, keyValueDisplay.Display);
                            countryLabel.Text = keyValueDisplay.Display;
                            Actions.SAction(screen, ActionType.Settings, GetCurrentLocationInfo().Item1, ActionSubType.Country, keyValueDisplay.Display, settings, null, null, null, null, null, null, null);
                            // The saved city and city label are reset because the old city may not
                            // belong to the new country. The label placeholder then makes the
                            // manual check in SetPositionModeAsync fail until a city is picked.
                            VelraVan.Code.Utilities.SetSettings(Constants.appCurrentCity, string.Empty);
                            cityLabel.Text = Code.Utilities.GetResourceLng(Constants.appPermissionRejectGPS, Constants.appLanguageUsing);
                            // The animation is started without being awaited, so the callbacks
                            // below fire at once.
                            Code.Utilities.AnimateViewAsync(manualEntryGrid, 50U, 6.0);
                            OnPositionNoData?.Invoke();
                            OnPositionScrollDown?.Invoke();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
