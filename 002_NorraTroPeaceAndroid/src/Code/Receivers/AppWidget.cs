/*
 * Acts as the app-widget provider: it draws the widget, wires its click targets and keeps a
 * self-repeating refresh alarm going. OnUpdate calls PrayerWidgetUpdater, then builds one
 * RemoteViews whose card and refresh button get pending intents from
 * AlarmScheduler.UpdateWidgetViews. It pushes those views to each given id and to the whole
 * provider component. OnReceive handles the custom AppWidget action, which is fired both by the
 * alarm and by the refresh button, and schedules the next alarm. OnEnabled, OnDeleted and
 * OnDisabled record a usage action with the current coordinates and keep a widget count in
 * settings.
 */
using System;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Widget;
using Data;
using PrayerAlarms;
using NorraTro.Peace.Code;
using VelraVan.Code;
using Xamarin.Essentials;
using Class = Java.Lang.Class;

namespace NorraTro.Peace.Droid.Code.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = true, Label = "Prayer Time Hijri Date Widget")]
    [IntentFilter(new[] { AppWidgetManager.ActionAppwidgetUpdate })]
    [MetaData(name: "android.appwidget.provider", Resource = "@xml/appwidgetprovider")]
    
    public class AppWidget : AppWidgetProvider
    {
        public override void OnUpdate(Context? context, AppWidgetManager? appWidgetManager, int[]? appWidgetIds)
        {
            try
            {
                base.OnUpdate(context, appWidgetManager, appWidgetIds);
                // PrayerWidgetUpdater.UpdateWidget runs before this method builds and pushes its
                // own RemoteViews.
                PrayerWidgetUpdater.UpdateWidget();
                // A fresh RemoteViews from the widget layout. UpdateWidgetViews only attaches the
                // card and refresh click intents to it.
                var updateViews = new RemoteViews(Platform.AppContext.PackageName, Resource.Layout.Widget_Layout);
                AlarmScheduler.UpdateWidgetViews(Platform.AppContext, updateViews);

                foreach (var appWidgetId in appWidgetIds)
                {
                    appWidgetManager.UpdateAppWidget(appWidgetId, updateViews);
                }

                // Pushes the same views to every instance of this provider by component name,
                // which also reaches ids not passed in appWidgetIds.
                var thisWidget = new ComponentName(Platform.AppContext, Class.FromType(typeof(AppWidget)).Name);
                if (thisWidget != null && updateViews != null)
                {
                    appWidgetManager.UpdateAppWidget(thisWidget, updateViews);
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString352()));
            }
        }

        public override void OnReceive(Context? context, Intent? intent)
        {
            try
            {
                // Calling base first lets AppWidgetProvider dispatch the standard widget
                // broadcasts to OnUpdate, OnEnabled and the others. The custom action is checked
                // afterwards.
                base.OnReceive(context, intent);
                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    // This action comes from the scheduled alarm (request code 12) and from the
                    // refresh button (request code 13). Each receipt schedules the next alarm with
                    // forceNext false, so the chain continues only while the setting read in
                    // ScheduleWidgetAlarm is true.
                    if (intent.Action.Equals(Defaults.IntentActions.AppWidget.ToString()))
                    {
                        PrayerWidgetUpdater.UpdateWidget();
                        AlarmScheduler.ScheduleWidgetAlarm(Defaults.PrayerIntervalMillisWidget, false);
                    }
                }
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString347()));
            }
        }

        public override void OnEnabled(Context? context)
        {
            try
            {
                base.OnEnabled(context);
                // Records the widget event, with latitude and longitude joined by a separator
                // string.
                Actions.SAction(Defaults.Screen.NorraTroNative, Defaults.ActionType.WidgetEdit, PrayerWidgetUpdater.CurrentPrayerInfo.Lat.ToString() + StringResources.GetString314() + PrayerWidgetUpdater.CurrentPrayerInfo.Lon.ToString(), Defaults.ActionSubType.WidgetAdded);
                // The stored count is read with a default and then incremented; for example, a
                // stored 2 becomes 3. Non-numeric text makes Convert.ToInt32 throw
                // FormatException, which is logged below and leaves the count unchanged.
                var appWidgets = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringResources.GetString353(), StringResources.GetString354()));
                VelraVan.Code.Utilities.SetSettings(StringResources.GetString353(), (appWidgets + 1).ToString());
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString355()));
            }
        }

        public override void OnDeleted(Context? context, int[] appWidgetIds)
        {
            try
            {
                base.OnDeleted(context, appWidgetIds);
                Actions.SAction(Defaults.Screen.NorraTroNative, Defaults.ActionType.WidgetEdit, PrayerWidgetUpdater.CurrentPrayerInfo.Lat.ToString() + StringResources.GetString314() + PrayerWidgetUpdater.CurrentPrayerInfo.Lon.ToString(), Defaults.ActionSubType.WidgetDeleted);
                // The count drops by one per call, not per deleted id; for example, 3 becomes 2
                // even when several ids arrive together.
                var appWidgets = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringResources.GetString353(), StringResources.GetString354()));
                VelraVan.Code.Utilities.SetSettings(StringResources.GetString353(), (appWidgets - 1).ToString());
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString356()));
            }
        }

        public override void OnDisabled(Context? context)
        {
            try
            {
                base.OnDisabled(context);
                Actions.SAction(Defaults.Screen.NorraTroNative, Defaults.ActionType.WidgetEdit, PrayerWidgetUpdater.CurrentPrayerInfo.Lat.ToString() + StringResources.GetString314() + PrayerWidgetUpdater.CurrentPrayerInfo.Lon.ToString(), Defaults.ActionSubType.WidgetRemoved);
                // When the last widget is removed, the count is reset to the same value used as
                // the default when reading. The refresh alarm is then cancelled so it stops
                // firing.
                VelraVan.Code.Utilities.SetSettings(StringResources.GetString353(), StringResources.GetString354());

                AlarmScheduler.CancelWidgetAlarm();
            }
            catch (Exception exception)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString357()));
            }
        }
    }
}
