/*
 * Builds and pushes the home-screen prayer widget and schedules the Android alarms for upcoming
 * prayers. UpdateWidget and RefreshSchedule both load the saved PrayerTimingsInfo from an XML
 * file, pass it with the current time through PrayerTimingsManager.GetPrayerTimeInfo, and write
 * the result back when IsSet is true. UpdateWidget then finds which prayer period now falls in,
 * fills and highlights six prayer cells, writes the date and countdown text, and may raise a
 * notification and play the azan sound. The static CurrentPrayerInfo is shared state:
 * FormatMinutes and the color helpers read it, so it must be assigned before they run.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Data;
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Droid;
using NorraTro.Peace.Droid.Code;
using NorraTro.Peace.Models;

namespace PrayerAlarms
{
    class PrayerWidgetUpdater
    {
        /// <summary>
        /// Shared by every static method here. UpdateWidget and RefreshSchedule replace it on each
        /// run, and the formatting and color helpers read its resource strings and ThemeIsLight.
        /// </summary>
        internal static PrayerTimingsInfo CurrentPrayerInfo = new PrayerTimingsInfo();

        /// <summary>
        /// Starts one wait period in the past, so lastAzanTicks plus the wait equals the load time.
        /// The first matching minute after load therefore already passes the strict less-than check
        /// in UpdateWidget. Values are SystemClock.ElapsedRealtime milliseconds since boot, which
        /// do not jump when the wall clock is changed.
        /// </summary>
        private static long lastAzanTicks = Android.OS.SystemClock.ElapsedRealtime() - Defaults.PrayerLastAzanNotificationWaitMillis;
        /// <summary>
        /// Kept separate from lastAzanTicks, so the notification and the sound are each throttled
        /// to once per wait period independently.
        /// </summary>
        private static long lastNotificationTicks = Android.OS.SystemClock.ElapsedRealtime() - Defaults.PrayerLastAzanNotificationWaitMillis;

        /// <summary>
        /// Rebuilt from the widget layout at the start of every UpdateWidget call, so no setting
        /// from an earlier run carries over.
        /// </summary>
        private static RemoteViews widgetViews = null;

        internal static void UpdateWidget()
        {
            try
            {
                widgetViews = new RemoteViews(Xamarin.Essentials.Platform.AppContext.PackageName, Resource.Layout.Widget_Layout);

                // Null when the file is missing or unreadable. The result is only used after
                // GetPrayerTimeInfo has turned it into the info for now.
                CurrentPrayerInfo = LoadPrayerTimings();

                DateTime now = DateTime.Now;

                CurrentPrayerInfo = NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now, CurrentPrayerInfo);

                // Only a set result is written back, so an unset one never overwrites the saved
                // file.
                if (CurrentPrayerInfo.IsSet)
                {
                    SavePrayerTimings(CurrentPrayerInfo);
                }

                string nextPrayerText = string.Empty;
                string currentPrayerText = string.Empty;
                string currentPrayerName = string.Empty;
                string notificationTitle = string.Empty;

                _ = CurrentPrayerInfo.IsAr;

                // When IsAr is true, Fajr and Duhar trade slots 1 and 3, and Asar and Isha trade
                // slots 4 and 6. This reverses the order inside each group of three, while Sunrise
                // (2) and Maghrib (5) stay in the middle.
                int fajrViewId = CurrentPrayerInfo.IsAr ? Resource.Id.widgetPrayer3 : Resource.Id.widgetPrayer1;
                int sunriseViewId = Resource.Id.widgetPrayer2;
                int duharViewId = CurrentPrayerInfo.IsAr ? Resource.Id.widgetPrayer1 : Resource.Id.widgetPrayer3;
                int asarViewId = CurrentPrayerInfo.IsAr ? Resource.Id.widgetPrayer6 : Resource.Id.widgetPrayer4;
                int maghribViewId = Resource.Id.widgetPrayer5;
                int ishaViewId = CurrentPrayerInfo.IsAr ? Resource.Id.widgetPrayer4 : Resource.Id.widgetPrayer6;

                // Holds whole minutes until the next prayer, rounded by Math.Round, and is passed
                // to FormatMinutes.
                double Seconds = 0.00;

                // Set only when the current hour and minute equal the start of the current
                // period's prayer. It is therefore true only during the first minute of Fajr,
                // Duhar, Asar, Maghrib or Isha; the Sunrise period never sets it.
                bool AzanOn = false;

                if (widgetViews != null)
                {
                    widgetViews.SetTextViewText(Resource.Id.widgetTime, now.ToString(StringResources.GetString294()));

                    widgetViews.SetInt(Resource.Id.widgetBackground, StringResources.GetString295(), GetBackgroundColor());
                    widgetViews.SetInt(Resource.Id.widgetBorder, StringResources.GetString295(), GetBorderColor());

                    widgetViews.SetTextColor(Resource.Id.widgetMessage, GetTextColor());
                }

                // A value of -1 in either coordinate is treated as having no location. In that
                // case the final else branch hides the prayer grid and shows a settings message
                // instead.
                if (CurrentPrayerInfo.Lon != -1 && CurrentPrayerInfo.Lat != -1)
                {
                    if (widgetViews != null)
                    {
                        widgetViews.SetViewVisibility(Resource.Id.widgetMessagePanel, ViewStates.Invisible);
                        widgetViews.SetViewVisibility(Resource.Id.widgetPrayers, ViewStates.Visible);

                        // All six cell backgrounds are reset to 0 before one branch below
                        // highlights the current period, so no highlight from the previous period
                        // remains.
                        widgetViews.SetInt(fajrViewId, StringResources.GetString295(), 0);
                        widgetViews.SetInt(sunriseViewId, StringResources.GetString295(), 0);
                        widgetViews.SetInt(duharViewId, StringResources.GetString295(), 0);
                        widgetViews.SetInt(asarViewId, StringResources.GetString295(), 0);
                        widgetViews.SetInt(maghribViewId, StringResources.GetString295(), 0);
                        widgetViews.SetInt(ishaViewId, StringResources.GetString295(), 0);

                        widgetViews.SetTextColor(fajrViewId, GetTextColor());
                        widgetViews.SetTextColor(sunriseViewId, GetTextColor());
                        widgetViews.SetTextColor(duharViewId, GetTextColor());
                        widgetViews.SetTextColor(asarViewId, GetTextColor());
                        widgetViews.SetTextColor(maghribViewId, GetTextColor());
                        widgetViews.SetTextColor(ishaViewId, GetTextColor());
                    }

                    // The branches test the periods in day order, and each covers the half-open
                    // range from its prayer's start up to the next prayer. Example: with Fajr
                    // 05:00, Sunrise 06:30 and now 05:40, Sunrise is 50 minutes away and Fajr
                    // began 40 minutes ago.
                    if (now < CurrentPrayerInfo.Sunrise.SunriseSelected && now >= CurrentPrayerInfo.FajrSelected.Selected)
                    {
                        Seconds = Math.Round((CurrentPrayerInfo.Sunrise.SunriseSelected - now).TotalMinutes, 0);

                        nextPrayerText = CurrentPrayerInfo.Sunrise.Sunrise_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                        currentPrayerText = CurrentPrayerInfo.Fajr.Fajr_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.FajrSelected.Selected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                        currentPrayerName = CurrentPrayerInfo.Fajr.Fajr_Prayer;
                        notificationTitle = CurrentPrayerInfo.Fajr.Fajr_Prayer + StringResources.GetString95() + CurrentPrayerInfo.FajrSelected.SelectedAdhanAndZawaal;

                        // Comparing hour and minute, rather than the full time, matches the whole
                        // start minute. A refresh at 05:00:40 for a 05:00 Fajr therefore still
                        // counts.
                        if (now.Hour == CurrentPrayerInfo.FajrSelected.Selected.Hour && now.Minute == CurrentPrayerInfo.FajrSelected.Selected.Minute)
                        {
                            AzanOn = true;
                        }

                        widgetViews?.SetInt(fajrViewId, StringResources.GetString295(), GetHighlightColor());
                    }
                    else if (now < CurrentPrayerInfo.DuharSelected.Selected && now >= CurrentPrayerInfo.Sunrise.SunriseSelected)
                    {
                        Seconds = Math.Round((CurrentPrayerInfo.DuharSelected.Selected - now).TotalMinutes, 0);
                        nextPrayerText = CurrentPrayerInfo.Duhar.Duhar_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                        currentPrayerText = CurrentPrayerInfo.Sunrise.Sunrise_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.Sunrise.SunriseSelected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                        currentPrayerName = CurrentPrayerInfo.Sunrise.Sunrise_Prayer;
                        notificationTitle = CurrentPrayerInfo.Sunrise.Sunrise_Prayer + StringResources.GetString95() + CurrentPrayerInfo.Sunrise.SunriseAdhanAndZawaal;

                        widgetViews?.SetInt(sunriseViewId, StringResources.GetString295(), GetHighlightColor());
                    }
                    else if (now < CurrentPrayerInfo.AsarSelected.Selected && now >= CurrentPrayerInfo.DuharSelected.Selected)
                    {
                        Seconds = Math.Round((CurrentPrayerInfo.AsarSelected.Selected - now).TotalMinutes, 0);
                        nextPrayerText = CurrentPrayerInfo.Asar.Asar_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                        currentPrayerText = CurrentPrayerInfo.Duhar.Duhar_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.DuharSelected.Selected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                        currentPrayerName = CurrentPrayerInfo.Duhar.Duhar_Prayer;
                        notificationTitle = CurrentPrayerInfo.Duhar.Duhar_Prayer + StringResources.GetString95() + CurrentPrayerInfo.DuharSelected.SelectedAdhanAndZawaal;

                        if (now.Hour == CurrentPrayerInfo.DuharSelected.Selected.Hour && now.Minute == CurrentPrayerInfo.DuharSelected.Selected.Minute)
                        {
                            AzanOn = true;
                        }

                        widgetViews?.SetInt(duharViewId, StringResources.GetString295(), GetHighlightColor());
                    }
                    else if (now < CurrentPrayerInfo.MaghribSelected.Selected && now >= CurrentPrayerInfo.AsarSelected.Selected)
                    {
                        Seconds = Math.Round((CurrentPrayerInfo.MaghribSelected.Selected - now).TotalMinutes, 0);
                        nextPrayerText = CurrentPrayerInfo.Maghrib.Maghrib_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                        currentPrayerText = CurrentPrayerInfo.Asar.Asar_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.AsarSelected.Selected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                        currentPrayerName = CurrentPrayerInfo.Asar.Asar_Prayer;
                        notificationTitle = CurrentPrayerInfo.Asar.Asar_Prayer + StringResources.GetString95() + CurrentPrayerInfo.AsarSelected.SelectedAdhanAndZawaal;

                        if (now.Hour == CurrentPrayerInfo.AsarSelected.Selected.Hour && now.Minute == CurrentPrayerInfo.AsarSelected.Selected.Minute)
                        {
                            AzanOn = true;
                        }

                        widgetViews?.SetInt(asarViewId, StringResources.GetString295(), GetHighlightColor());
                    }
                    else if (now < CurrentPrayerInfo.IshaSelected.Selected && now >= CurrentPrayerInfo.MaghribSelected.Selected)
                    {
                        Seconds = Math.Round((CurrentPrayerInfo.IshaSelected.Selected - now).TotalMinutes, 0);
                        nextPrayerText = CurrentPrayerInfo.Isha.Isha_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                        currentPrayerText = CurrentPrayerInfo.Maghrib.Maghrib_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.MaghribSelected.Selected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                        currentPrayerName = CurrentPrayerInfo.Maghrib.Maghrib_Prayer;
                        notificationTitle = CurrentPrayerInfo.Maghrib.Maghrib_Prayer + StringResources.GetString95() + CurrentPrayerInfo.MaghribSelected.SelectedAdhanAndZawaal;

                        if (now.Hour == CurrentPrayerInfo.MaghribSelected.Selected.Hour && now.Minute == CurrentPrayerInfo.MaghribSelected.Selected.Minute)
                        {
                            AzanOn = true;
                        }

                        widgetViews?.SetInt(maghribViewId, StringResources.GetString295(), GetHighlightColor());
                    }
                    else
                    {
                        // The else branch covers times before today's Fajr and from Isha onward.
                        // Before Fajr, Isha began the previous evening, so its start is moved back
                        // one day. With Isha 20:00, Fajr 05:00 and now 03:00, Fajr is 120 minutes
                        // away and Isha began 420 minutes ago.
                        if (now < CurrentPrayerInfo.FajrSelected.Selected && now.Hour >= 0)
                        {
                            Seconds = Math.Round((CurrentPrayerInfo.FajrSelected.Selected - now).TotalMinutes, 0);

                            nextPrayerText = CurrentPrayerInfo.Fajr.Fajr_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                            currentPrayerText = CurrentPrayerInfo.Isha.Isha_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.IshaSelected.Selected.AddDays(-1)).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                            currentPrayerName = CurrentPrayerInfo.Isha.Isha_Prayer;
                        }
                        else
                        {
                            // After Isha, the next Fajr is the following morning, so today's Fajr
                            // is moved forward one day. With now 22:00, that gives 420 minutes
                            // until Fajr and Isha 120 minutes ago.
                            Seconds = Math.Round((CurrentPrayerInfo.FajrSelected.Selected.AddDays(1) - now).TotalMinutes, 0);

                            nextPrayerText = CurrentPrayerInfo.Fajr.Fajr_Prayer + CurrentPrayerInfo.ResourceIn + FormatMinutes(Seconds);
                            currentPrayerText = CurrentPrayerInfo.Isha.Isha_Prayer + CurrentPrayerInfo.ResourceBegan + FormatMinutes(Math.Round((now - CurrentPrayerInfo.IshaSelected.Selected).TotalMinutes, 0)) + CurrentPrayerInfo.ResourceAgo;

                            currentPrayerName = CurrentPrayerInfo.Isha.Isha_Prayer;
                        }

                        if (now.Hour == CurrentPrayerInfo.IshaSelected.Selected.Hour && now.Minute == CurrentPrayerInfo.IshaSelected.Selected.Minute)
                        {
                            AzanOn = true;
                        }

                        // Unlike in the other branches, the title is set outside the inner if, so
                        // both sub-cases announce Isha with its start time.
                        notificationTitle = CurrentPrayerInfo.Isha.Isha_Prayer + StringResources.GetString95() + CurrentPrayerInfo.IshaSelected.SelectedAdhanAndZawaal;

                        widgetViews?.SetInt(ishaViewId, StringResources.GetString295(), GetHighlightColor());
                    }

                    if (widgetViews != null)
                    {
                        // Each cell shows the prayer name above its start time. The text is
                        // written after the branches, so it does not depend on which period is
                        // current.
                        widgetViews.SetTextViewText(fajrViewId, CurrentPrayerInfo.Fajr.Fajr_Prayer + System.Environment.NewLine + CurrentPrayerInfo.FajrSelected.SelectedAdhanAndZawaal);
                        widgetViews.SetTextViewText(sunriseViewId, CurrentPrayerInfo.Sunrise.Sunrise_Prayer + System.Environment.NewLine + CurrentPrayerInfo.Sunrise.SunriseAdhanAndZawaal);
                        widgetViews.SetTextViewText(duharViewId, CurrentPrayerInfo.Duhar.Duhar_Prayer + System.Environment.NewLine + CurrentPrayerInfo.DuharSelected.SelectedAdhanAndZawaal);
                        widgetViews.SetTextViewText(asarViewId, CurrentPrayerInfo.Asar.Asar_Prayer + System.Environment.NewLine + CurrentPrayerInfo.AsarSelected.SelectedAdhanAndZawaal);
                        widgetViews.SetTextViewText(maghribViewId, CurrentPrayerInfo.Maghrib.Maghrib_Prayer + System.Environment.NewLine + CurrentPrayerInfo.MaghribSelected.SelectedAdhanAndZawaal);
                        widgetViews.SetTextViewText(ishaViewId, CurrentPrayerInfo.Isha.Isha_Prayer + System.Environment.NewLine + CurrentPrayerInfo.IshaSelected.SelectedAdhanAndZawaal);
                    }

                    // A notification needs three things: the setting enabled, the start minute of
                    // a prayer (AzanOn), and a full wait period since the last one. If the wait is
                    // W ms and the last notification was at T, the next one can fire only once
                    // ElapsedRealtime exceeds T + W.
                    if (CurrentPrayerInfo.EnablePrayerTimingsNotification && AzanOn && lastNotificationTicks + Defaults.PrayerLastAzanNotificationWaitMillis < Android.OS.SystemClock.ElapsedRealtime())
                    {
                        // The timestamp is advanced before the notification is shown, so if
                        // showing it throws, repeats are still held off for the wait period.
                        lastNotificationTicks = Android.OS.SystemClock.ElapsedRealtime();

                        if (CurrentPrayerInfo.IsSet)
                        {
                            // Records the prayer name, then local time, then UTC time, joined by
                            // the same separator string. It is persisted only when the info is
                            // set.
                            CurrentPrayerInfo.LastNotificationOnUtc = currentPrayerName + StringResources.GetString166() + System.DateTime.Now.ToString(StringResources.GetString296()) + StringResources.GetString166() + System.DateTime.UtcNow.ToString(StringResources.GetString296());

                            SavePrayerTimings(CurrentPrayerInfo);
                        }

                        NorraTro.Peace.Droid.Code.Utilities.ShowNotificationWithActions(true, notificationTitle, NorraTro.Peace.Code.Utilities.GetNotificationMsgPrayer(), null, null, Defaults.Screen.Prayers, Defaults.IntentActions.AppWidgetNotification);
                    }

                    if (CurrentPrayerInfo.EnableAzanSoundWidget && AzanOn && lastAzanTicks + Defaults.PrayerLastAzanNotificationWaitMillis < Android.OS.SystemClock.ElapsedRealtime())
                    {
                        lastAzanTicks = Android.OS.SystemClock.ElapsedRealtime();

                        if (CurrentPrayerInfo.IsSet)
                        {
                            CurrentPrayerInfo.LastAzanOnUtc = currentPrayerName + StringResources.GetString166() + System.DateTime.Now.ToString(StringResources.GetString296()) + StringResources.GetString166() + System.DateTime.UtcNow.ToString(StringResources.GetString296());

                            SavePrayerTimings(CurrentPrayerInfo);
                        }

                        // The sound is skipped on a silent phone, but the timestamp above has
                        // already advanced, so the sound does not play later within the same wait
                        // period.
                        if (!NorraTro.Peace.Droid.Code.Utilities.IsPhoneSilent())
                        {
                            // The track name is AzanVoice plus a resource suffix, played at the
                            // stored AzanVolumeLevel.
                            AudioPlayerWrapper.LoadTrack(false, false, CurrentPrayerInfo.AzanVoice + StringResources.GetString297(), StringResources.GetString298(), Defaults.ActionType.MediaPlay, null, CurrentPrayerInfo.AzanVolumeLevel);
                        }
                    }
                }
                else
                {
                    if (widgetViews != null)
                    {
                        // Without a location, the message shows the settings prompt and the
                        // more-timings text on two lines, and the prayer grid is hidden.
                        widgetViews.SetTextViewText(Resource.Id.widgetMessage, CurrentPrayerInfo.ResourceMsgSettings + System.Environment.NewLine + CurrentPrayerInfo.ResourceMorePrayerTimings);

                        widgetViews.SetViewVisibility(Resource.Id.widgetPrayers, ViewStates.Invisible);
                        widgetViews.SetViewVisibility(Resource.Id.widgetMessagePanel, ViewStates.Visible);
                    }
                }

                var text = new System.Text.StringBuilder();
                // FormatDatePair gives two date strings for now, adjusted by HijriDateAdjuster. If
                // either string is empty, the stored DateGregorian and DateHijri are used instead.
                var dates = NorraTro.Peace.Droid.Code.Utilities.FormatDatePair(now, CurrentPrayerInfo.HijriDateAdjuster);

                if (!string.IsNullOrEmpty(dates.Item1) && !string.IsNullOrEmpty(dates.Item2))
                {
                    text.Append(dates.Item1);
                    text.Append(System.Environment.NewLine);
                    text.Append(dates.Item2);
                }
                else
                {
                    text.Append(CurrentPrayerInfo.DateGregorian);
                    text.Append(System.Environment.NewLine);
                    text.Append(CurrentPrayerInfo.DateHijri);
                }

                // Countdown lines are appended only when the setting is on and a branch filled
                // them. Without a location both texts stay empty, so nothing is added.
                if (CurrentPrayerInfo.ShowCurrentNextPrayerWidget)
                {
                    if (!string.IsNullOrEmpty(nextPrayerText))
                    {
                        text.Append(System.Environment.NewLine);
                        text.Append(nextPrayerText);
                    }
                    if (!string.IsNullOrEmpty(currentPrayerText))
                    {
                        text.Append(System.Environment.NewLine);
                        text.Append(currentPrayerText);
                    }
                }

                if (widgetViews != null)
                {
                    widgetViews.SetTextViewText(Resource.Id.widgetDates, text.ToString());

                    // UpdateAppWidget with a ComponentName sends the same views to every placed
                    // instance of the AppWidget provider.
                    var manager = AppWidgetManager.GetInstance(Xamarin.Essentials.Platform.AppContext);
                    var appWidget = new ComponentName(Xamarin.Essentials.Platform.AppContext, Java.Lang.Class.FromType(typeof(NorraTro.Peace.Droid.Code.Receivers.AppWidget)).Name);

                    if (appWidget != null)
                    {
                        manager.UpdateAppWidget(appWidget, widgetViews);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString299()));
            }
        }

        /// <summary>
        /// Creates the folder under the personal path when it is absent, then serializes the whole
        /// info to XML. Failures are only logged, so callers continue as though the save succeeded.
        /// </summary>
        private static void SavePrayerTimings(PrayerTimingsInfo item)
        {
            try
            {
                string fileName = StringResources.GetString300();
                string appPersonalFolderPath = System.IO.Path.Combine(VelraVan.Droid.Code.UtilitiesCommon.GetPersonalFolderPath(), StringResources.GetString298());
                string filePath = System.IO.Path.Combine(VelraVan.Droid.Code.UtilitiesCommon.GetPersonalFolderPath(), StringResources.GetString298(), fileName);

                if (!System.IO.Directory.Exists(appPersonalFolderPath))
                {
                    System.IO.Directory.CreateDirectory(appPersonalFolderPath);
                }

                VelraVan.Code.Utilities.WriteToXmlFile(filePath, item);
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString301()));
            }
        }

        /// <summary>
        /// Returns null both when the file does not exist and when reading fails, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        internal static PrayerTimingsInfo LoadPrayerTimings()
        {
            string fileName = StringResources.GetString300();

            try
            {

                string filePath = System.IO.Path.Combine(VelraVan.Droid.Code.UtilitiesCommon.GetPersonalFolderPath(), StringResources.GetString298(), fileName);

                if (System.IO.File.Exists(filePath))
                {
                    return VelraVan.Code.Utilities.ReadFromXmlFile<PrayerTimingsInfo>(filePath);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString285()));
            }

            return null;
        }

        /// <param name="ex">Exception</param>
        /// <param name="methodName">Calling method</param>
        private static void LogError(Exception ex, string methodName)
        {
            try
            {
                // Logs the caller's method name alongside this method's own name. The empty catch
                // keeps a logging failure from escaping the caller's catch block.
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString302()), methodName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a minute count into text using the singular or plural resources on
        /// CurrentPrayerInfo. Example: 125 gives 2 hours and 5 minutes, both plural, in the
        /// two-part format. 61 gives 1 and 1, both singular. 45 has no hours, so only the minutes
        /// format is used. Counts of 0 or 1 keep the singular word.
        /// </summary>
        private static string FormatMinutes(double a)
        {
            try
            {
                TimeSpan minutes = TimeSpan.FromMinutes(a);

                string workResource;
                string minutesResource;

                workResource = CurrentPrayerInfo.ResourceHour;
                minutesResource = CurrentPrayerInfo.ResourceMinute;

                if (minutes.Hours > 1)
                {
                    workResource = CurrentPrayerInfo.ResourceHours;
                }

                if (minutes.Minutes > 1)
                {
                    minutesResource = CurrentPrayerInfo.ResourceMinutes;
                }

                if (minutes.Hours > 0)
                {
                    return string.Format(StringResources.GetString303(), minutes.Hours, workResource, minutes.Minutes, minutesResource);
                }
                else
                {
                    return string.Format(StringResources.GetString304(), minutes.Minutes, minutesResource);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString305()));

                return string.Empty;
            }
        }

        /// <summary>
        /// Dark variants apply whenever ThemeIsLight is false. Like the border and background
        /// helpers, this returns a color resource id that is passed to SetInt.
        /// </summary>
        private static int GetHighlightColor()
        {
            if (!CurrentPrayerInfo.ThemeIsLight)
            {
                return Resource.Color.widget_highlight_dark;
            }

            return Resource.Color.widget_highlight_light;
        }

        private static int GetBorderColor()
        {
            if (!CurrentPrayerInfo.ThemeIsLight)
            {
                return Resource.Color.widget_border_dark;
            }

            return Resource.Color.widget_border_light;
        }

        private static int GetBackgroundColor()
        {
            if (!CurrentPrayerInfo.ThemeIsLight)
            {
                return Resource.Color.widget_background_dark;
            }

            return Resource.Color.widget_background_light;
        }

        /// <summary>
        /// Returns an actual color value, not a resource id, because SetTextColor takes a color.
        /// </summary>
        private static Android.Graphics.Color GetTextColor()
        {
            if (!CurrentPrayerInfo.ThemeIsLight)
            {
                return Android.Graphics.Color.White;
            }

            return Android.Graphics.Color.Black;
        }

        /// <summary>
        /// Recomputes today's info and saves it when set, then schedules alarms for today and the
        /// next five days. Each day adds an offset of 10000 times its day number, which keeps
        /// request codes distinct across days. For example, day 2's Asar uses 10003 + 20000 =
        /// 30003.
        /// </summary>
        internal static void RefreshSchedule()
        {
            try
            {
                CurrentPrayerInfo = LoadPrayerTimings();

                DateTime now = DateTime.Now;

                CurrentPrayerInfo = NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now, CurrentPrayerInfo);

                if (CurrentPrayerInfo.IsSet)
                {
                    SavePrayerTimings(CurrentPrayerInfo);
                }

                SchedulePrayerAlarms(CurrentPrayerInfo, 0);

                // Later days are computed from scratch by passing null instead of the saved info.
                SchedulePrayerAlarms(NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now.AddDays(1), null), 10000);
                SchedulePrayerAlarms(NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now.AddDays(2), null), 20000);
                SchedulePrayerAlarms(NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now.AddDays(3), null), 30000);
                SchedulePrayerAlarms(NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now.AddDays(4), null), 40000);
                SchedulePrayerAlarms(NorraTro.Peace.Code.PrayerTimingsManager.GetPrayerTimeInfo(now.AddDays(5), null), 50000);
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString306()));
            }
        }

        /// <summary>
        /// Only prayers still in the future are scheduled, and Sunrise never is. Nothing is
        /// scheduled without a location.
        /// </summary>
        private static void SchedulePrayerAlarms(PrayerTimingsInfo prayerTimingsInfo, int additional)
        {
            try
            {
                if (prayerTimingsInfo.Lon != -1 && prayerTimingsInfo.Lat != -1)
                {
                    if (prayerTimingsInfo.FajrSelected.Selected > DateTime.Now)
                    {
                        // The alarm is set five seconds after the start, which keeps it inside the
                        // start minute that UpdateWidget compares when setting AzanOn.
                        AlarmScheduler.ScheduleAlarmAt(prayerTimingsInfo.FajrSelected.Selected.AddSeconds(5), 10001 + additional, Defaults.IntentActions.AlarmPrayers);
                    }

                    if (prayerTimingsInfo.DuharSelected.Selected > DateTime.Now)
                    {
                        AlarmScheduler.ScheduleAlarmAt(prayerTimingsInfo.DuharSelected.Selected.AddSeconds(5), 10002 + additional, Defaults.IntentActions.AlarmPrayers);
                    }

                    if (prayerTimingsInfo.AsarSelected.Selected > DateTime.Now)
                    {
                        AlarmScheduler.ScheduleAlarmAt(prayerTimingsInfo.AsarSelected.Selected.AddSeconds(5), 10003 + additional, Defaults.IntentActions.AlarmPrayers);
                    }

                    if (prayerTimingsInfo.MaghribSelected.Selected > DateTime.Now)
                    {
                        AlarmScheduler.ScheduleAlarmAt(prayerTimingsInfo.MaghribSelected.Selected.AddSeconds(5), 10004 + additional, Defaults.IntentActions.AlarmPrayers);
                    }

                    if (prayerTimingsInfo.IshaSelected.Selected > DateTime.Now)
                    {
                        AlarmScheduler.ScheduleAlarmAt(prayerTimingsInfo.IshaSelected.Selected.AddSeconds(5), 10005 + additional, Defaults.IntentActions.AlarmPrayers);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString307()));
            }
        }

        /// <summary>
        /// With inclusive false, both ends are excluded: value 5 with start 5 and end 10 gives
        /// false, while inclusive true gives true.
        /// </summary>
        public static bool IsInRange(int value, int start, int end, bool inclusive = false)
        {
            try
            {
                return inclusive ? (start <= value) && (value <= end) : (start < value) && (value < end);
            }
            catch
            {
            }

            return false;
        }
    }
}
