// Stand-in for AndroidX (Core, Core.App, Core.Content, Core.View, AppCompat.App, AppCompat.View, AppCompat.Widget)
// and Google.Android.Material (tabs, snackbar, ...): the compat activity, night mode, notification builder and
// manager (posting through the notification manager), compat permission checks and requests, drawables by id.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace AndroidX.AppCompat.App
{
    public class AppCompatDelegate
    {
        public const int ModeNightFollowSystem = -1;
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    public class AppCompatActivity : Activity
    {
        AndroidX.AppCompat.View.ActionMode supportActionMode;

        public virtual AndroidX.AppCompat.View.ActionMode StartSupportActionMode(AndroidX.AppCompat.View.ActionMode.ICallback callback)
        {
            supportActionMode = new AndroidX.AppCompat.View.ActionMode(this, callback);
            return supportActionMode;
        }

        public virtual void OnSupportActionModeFinished(AndroidX.AppCompat.View.ActionMode mode)
        {
            if (supportActionMode == mode) supportActionMode = null;
        }
    }
}

namespace AndroidX.AppCompat.View
{
    public class ActionMode : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.App.AppCompatActivity activity;
        readonly ICallback callback;
        internal ActionMode(AndroidX.AppCompat.App.AppCompatActivity activity, ICallback callback) { this.activity = activity; this.callback = callback; }
        public bool Finished { get; private set; }

        public void Finish()
        {
            if (Finished) return;
            Finished = true;
            callback?.OnDestroyActionMode(this);
            activity.OnSupportActionModeFinished(this);
        }

        public interface ICallback
        {
            void OnDestroyActionMode(ActionMode mode);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public Drawable TrackDrawable { get; set; } = new ColorDrawable(Android.Graphics.Color.Gray);
        public Drawable ThumbDrawable { get; set; } = new ColorDrawable(Android.Graphics.Color.White);
    }
}

namespace AndroidX.Core
{
    internal static class Namespace { }
}

namespace AndroidX.Core.View { internal static class Namespace { } }

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        // A blank drawable for the app's resource id (the art is a blank placeholder).
        public static Drawable GetDrawable(Context context, int id) => new ColorDrawable(Android.Graphics.Color.Transparent) { ResourceId = id };

        public static Permission CheckSelfPermission(Context context, string permission) =>
            DeviceHost.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
    }

    public class NotificationCompat
    {
        public const int PriorityDefault = 0;
        public const int PriorityLow = -1;
        public const int PriorityHigh = 1;
        public const int VisibilityPublic = 1;
        public const string CategoryAlarm = "alarm";
        public const string CategoryTransport = "transport";

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetPriority(int priority) => this;
            public Builder SetCategory(string category) => this;
            public Builder SetVisibility(int visibility) => this;
            public Builder SetOnlyAlertOnce(bool onlyAlertOnce) => this;
            public Builder SetShowWhen(bool showWhen) => this;
            public Builder AddAction(int icon, string title, PendingIntent intent) { notification.Actions.Add(new Notification.Action(icon, title, intent)); return this; }
            public Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager manager;
        NotificationManagerCompat(NotificationManager manager) { this.manager = manager; }
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));
        public void Notify(int id, Notification notification) => manager.Notify(id, notification);
        public void Cancel(int id) => manager.Cancel(id);
        public void CancelAll() => manager.CancelAll();
        public bool AreNotificationsEnabled() => manager.AreNotificationsEnabled();
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : global::Android.Widget.LinearLayout
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;
        public TabLayout(Context context) : base(context) { }
        public int TabMode { get; set; } = ModeFixed;
        public IReadOnlyList<string> Tabs { get; private set; } = new string[0];
        internal void SetTabs(IEnumerable<string> titles) => Tabs = titles.ToList();
    }
}


namespace Google.Android.Material.Navigation { internal static class Namespace { } }
namespace Google.Android.Material.FloatingActionButton { internal static class Namespace { } }
namespace Google.Android.Material.BottomNavigation { internal static class Namespace { } }
namespace Google.Android.Material.AppBar { internal static class Namespace { } }
namespace Com.Google.Android.Material.Dialog { internal static class Namespace { } }

namespace Google.Android.Material.Snackbar
{
    // A snackbar is shown by the device as "snackbar: text [action]"; its action runs when the device taps it.
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthShort = -1;
        public const int LengthLong = 0;
        public const int LengthIndefinite = -2;

        static Snackbar shown;
        readonly string text;
        string actionText;
        Action<global::Android.Views.View> action;
        readonly global::Android.Views.View view;

        Snackbar(global::Android.Views.View view, string text) { this.view = view; this.text = text; }

        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(view, text);

        public Snackbar SetAction(string text, Action<global::Android.Views.View> clickHandler) { actionText = text; action = clickHandler; return this; }

        public void Show()
        {
            shown = this;
            Xamarin.Forms.Internals.DeviceScreen.AddNotice("snackbar: " + text + (actionText != null ? " [" + actionText + "]" : ""));
        }

        public void Dismiss() { if (shown == this) shown = null; }

        // The device's tap on the shown snackbar's action.
        public static bool TapAction(string actionText)
        {
            var s = shown;
            if (s?.action == null || s.actionText != actionText) return false;
            shown = null;
            s.action(s.view);
            return true;
        }
    }
}
