// Stand-in for Android.Appwidget of Mono.Android: the home screen's widgets of this app. A widget is placed when
// the device broadcasts APPWIDGET_UPDATE and none of that provider is placed yet (as a user adding it would);
// what the app sets on the widget's views is shown by the device as "widget: ...".
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Internals;

namespace Android.Appwidget
{
    public class AppWidgetManager : Java.Lang.Object
    {
        public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string ActionAppwidgetEnabled = "android.appwidget.action.APPWIDGET_ENABLED";
        public const string ActionAppwidgetDeleted = "android.appwidget.action.APPWIDGET_DELETED";
        public const string ActionAppwidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
        public const string ExtraAppwidgetIds = "appWidgetIds";

        internal static readonly AppWidgetManager Instance = new AppWidgetManager();

        readonly Dictionary<int, string> placed = new Dictionary<int, string>();
        readonly Dictionary<int, RemoteViews> views = new Dictionary<int, RemoteViews>();
        int nextId = 1;

        public static AppWidgetManager GetInstance(Context context) => Instance;

        public int[] GetAppWidgetIds(ComponentName provider) =>
            placed.Where(p => p.Value == provider.ClassName).Select(p => p.Key).OrderBy(i => i).ToArray();

        internal int Place(string providerClass)
        {
            var id = nextId++;
            placed[id] = providerClass;
            return id;
        }

        internal void Remove(int id) { placed.Remove(id); views.Remove(id); }

        public void UpdateAppWidget(int appWidgetId, RemoteViews remoteViews)
        {
            if (!placed.ContainsKey(appWidgetId) || remoteViews == null) return;
            views[appWidgetId] = remoteViews;
            Show(remoteViews);
        }

        public void UpdateAppWidget(ComponentName provider, RemoteViews remoteViews)
        {
            var ids = GetAppWidgetIds(provider);
            if (ids.Length == 0 || remoteViews == null) return;
            foreach (var id in ids) views[id] = remoteViews;
            Show(remoteViews);
        }

        string lastShown;

        // Views with no text set (a layout's click targets only) add nothing; the same texts twice in a row show once.
        void Show(RemoteViews remoteViews)
        {
            var text = remoteViews.Describe();
            if (string.IsNullOrEmpty(text) || text == lastShown) return;
            lastShown = text;
            DeviceScreen.AddNotice("widget: " + text);
        }

        // A tap on the widget's view: its pending intent is sent.
        public bool Click(int appWidgetId, int viewId)
        {
            if (!views.TryGetValue(appWidgetId, out var v) || !v.ClickIntents.TryGetValue(viewId, out var pi)) return false;
            pi.Send();
            return true;
        }
    }

    public class AppWidgetProvider : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var manager = AppWidgetManager.GetInstance(context);
            var provider = GetType().FullName;
            switch (intent?.Action)
            {
                case AppWidgetManager.ActionAppwidgetUpdate:
                    var ids = intent.GetIntArrayExtra(AppWidgetManager.ExtraAppwidgetIds) ?? manager.GetAppWidgetIds(new ComponentName(context, provider));
                    if (ids.Length == 0)
                    {
                        ids = new[] { manager.Place(provider) };
                        OnEnabled(context);
                    }
                    OnUpdate(context, manager, ids);
                    break;
                case AppWidgetManager.ActionAppwidgetDeleted:
                    var deleted = intent.GetIntArrayExtra(AppWidgetManager.ExtraAppwidgetIds) ?? manager.GetAppWidgetIds(new ComponentName(context, provider));
                    foreach (var id in deleted) manager.Remove(id);
                    OnDeleted(context, deleted);
                    if (manager.GetAppWidgetIds(new ComponentName(context, provider)).Length == 0) OnDisabled(context);
                    break;
                case AppWidgetManager.ActionAppwidgetEnabled: OnEnabled(context); break;
                case AppWidgetManager.ActionAppwidgetDisabled: OnDisabled(context); break;
            }
        }

        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
        public virtual void OnEnabled(Context context) { }
        public virtual void OnDeleted(Context context, int[] appWidgetIds) { }
        public virtual void OnDisabled(Context context) { }
    }
}
