// Stand-in for Android.App of Mono.Android: activities and the application, services, the manifest attributes,
// the alarm manager (alarms fire as the device's clock passes them), pending intents, notifications (shown by the
// device as "notification: title | text") and dialogs (shown as "dialog: ...").
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Internals;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Name { get; set; }
        public ForegroundService ForegroundServiceType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Application : ContextWrapper
    {
        static Application context;
        // The application's context: the [Application] class when the app has one.
        public static Context Context => context ??= new Application();
        internal static void SetContext(Application app) => context = app;
        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
    }

    public class Activity : ContextWrapper
    {
        public Window Window { get; } = new Window();
        public Intent Intent { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public bool IsFinishing { get; internal set; }
        public View CurrentFocus => Window.DecorView.FindFocus();
        public int ThemeResId { get; private set; }
        public Android.App.Application Application => Android.App.Application.Context as Android.App.Application;

        public virtual void SetTheme(int resId) => ThemeResId = resId;
        public void SetContentView(View view) => Window.DecorView.AddView(view);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnActionModeStarted(ActionMode mode) { }
        public virtual void OnActionModeFinished(ActionMode mode) { }

        // Since Android 12 back on the launcher activity moves the app to the background instead of finishing it.
        public virtual void OnBackPressed() => DeviceHost.Pause();

        public void Finish() => DeviceHost.Finish(this);
        public void RunOnUiThread(Action action) => MainLoop.Post(action);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            StartActivity(intent);
            MainLoop.Post(() => OnActivityResult(requestCode, Result.Canceled, null));
        }

        // The device's user allows what is asked; the answer comes back as Android gives it, later on the main thread.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            DeviceScreen.AddNotice("permission: " + string.Join(", ", permissions) + " allowed");
            foreach (var p in permissions) DeviceHost.Grant(p);
            var results = permissions.Select(p => Permission.Granted).ToArray();
            MainLoop.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public Permission CheckSelfPermission(string permission) => DeviceHost.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }

    public class Service : ContextWrapper
    {
        int foregroundId;
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual void OnDestroy() { }

        public void StartForeground(int id, Notification notification)
        {
            foregroundId = id;
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
        }

        public void StartForeground(int id, Notification notification, ForegroundService type) => StartForeground(id, notification);

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && foregroundId != 0)
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(foregroundId);
            foregroundId = 0;
        }

        public void StopSelf() => Services.StopSelf(this);
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

    public class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast, Service }

        static readonly List<PendingIntent> tokens = new List<PendingIntent>();

        readonly Kind kind;
        readonly int requestCode;
        readonly Context context;
        Intent intent;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent)
        {
            this.kind = kind; this.context = context; this.requestCode = requestCode; this.intent = intent;
        }

        // As on Android: the same kind, request code and an equal intent give the same token; UpdateCurrent takes the new extras.
        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var found = tokens.FirstOrDefault(t => t.kind == kind && t.requestCode == requestCode && t.intent.FilterEquals(intent));
            if (found != null && (flags & PendingIntentFlags.CancelCurrent) != 0) { tokens.Remove(found); found = null; }
            if (found != null)
            {
                if ((flags & PendingIntentFlags.UpdateCurrent) != 0) found.intent = new Intent(intent);
                return found;
            }
            if ((flags & PendingIntentFlags.NoCreate) != 0) return null;
            var token = new PendingIntent(kind, context, requestCode, new Intent(intent));
            tokens.Add(token);
            return token;
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, context, requestCode, intent, flags);
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, context, requestCode, intent, flags);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Service, context, requestCode, intent, flags);

        public void Cancel() => tokens.Remove(this);

        public void Send()
        {
            switch (kind)
            {
                case Kind.Broadcast: Receivers.Deliver(context, intent); break;
                case Kind.Activity: DeviceHost.StartActivity(intent); break;
                case Kind.Service: context.StartService(intent); break;
            }
        }

        public override string ToString() => "PendingIntent{" + kind + " " + requestCode + " " + intent + "}";
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    // Alarms are kept here and fire when the device's clock passes them: each delivers its pending intent once. The app's
    // timers may set them from other threads, so the list is locked.
    public class AlarmManager : Java.Lang.Object
    {
        class Alarm { public DateTime WhenUtc; public PendingIntent Operation; }

        readonly List<Alarm> alarms = new List<Alarm>();

        internal AlarmManager() { DeviceClock.Moved += Fire; }

        static DateTime ToUtc(AlarmType type, long millis) =>
            type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup
                ? SystemClock.ToDateTime(millis).ToUniversalTime()
                : DateTimeOffset.FromUnixTimeMilliseconds(millis).UtcDateTime;

        void Schedule(AlarmType type, long millis, PendingIntent operation)
        {
            if (operation == null) return;
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation == operation);
                alarms.Add(new Alarm { WhenUtc = ToUtc(type, millis), Operation = operation });
            }
            // the device's clock stops at the alarm's time as it moves, so the alarm fires then and not at the end of a wait
            Xamarin.Forms.Device.StartTimer(ToUtc(type, millis).ToLocalTime() - DeviceClock.Now, () => false);
        }

        public void Set(AlarmType type, long timeInMillis, PendingIntent operation) => Schedule(type, timeInMillis, operation);
        public void SetExact(AlarmType type, long timeInMillis, PendingIntent operation) => Schedule(type, timeInMillis, operation);
        public void SetAndAllowWhileIdle(AlarmType type, long timeInMillis, PendingIntent operation) => Schedule(type, timeInMillis, operation);
        public void SetExactAndAllowWhileIdle(AlarmType type, long timeInMillis, PendingIntent operation) => Schedule(type, timeInMillis, operation);
        public void SetAlarmClock(AlarmClockInfo info, PendingIntent operation) => Schedule(AlarmType.RtcWakeup, info.TriggerTime, operation);
        public void Cancel(PendingIntent operation) { lock (alarms) alarms.RemoveAll(a => a.Operation == operation); }
        public bool CanScheduleExactAlarms() => true;

        public AlarmClockInfo NextAlarmClock
        {
            get
            {
                Alarm next;
                lock (alarms) next = alarms.OrderBy(a => a.WhenUtc).FirstOrDefault();
                return next == null ? null : new AlarmClockInfo(new DateTimeOffset(next.WhenUtc).ToUnixTimeMilliseconds(), next.Operation);
            }
        }

        void Fire(DateTime now)
        {
            var nowUtc = now.ToUniversalTime();
            while (true)
            {
                Alarm due;
                lock (alarms)
                {
                    due = alarms.Where(a => a.WhenUtc <= nowUtc).OrderBy(a => a.WhenUtc).FirstOrDefault();
                    if (due == null) break;
                    alarms.Remove(due);
                }
                try { due.Operation.Send(); }
                catch (Exception e) { if (!AndroidEnvironment.Raise(e)) Console.Error.WriteLine("alarm: " + e); }
            }
        }

        public class AlarmClockInfo : Java.Lang.Object
        {
            public AlarmClockInfo(long triggerTime, PendingIntent showIntent) { TriggerTime = triggerTime; ShowIntent = showIntent; }
            public long TriggerTime { get; }
            public PendingIntent ShowIntent { get; }
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes attributes) { }
        public void EnableVibration(bool on) { }
        public void SetShowBadge(bool on) { }
        public int LockscreenVisibility { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool Ongoing { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public List<Action> Actions { get; } = new List<Action>();

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent) { Icon = icon; Title = title; ActionIntent = intent; }
            public int Icon { get; }
            public string Title { get; }
            public PendingIntent ActionIntent { get; }
        }
    }

    // Posted notifications are kept by id and shown by the device under the screen.
    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<int, Notification> posted = new Dictionary<int, Notification>();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        internal NotificationManager() { }

        public void CreateNotificationChannel(NotificationChannel channel) => channels[channel.Id] = channel;
        public NotificationChannel GetNotificationChannel(string id) => channels.TryGetValue(id, out var c) ? c : null;
        public bool AreNotificationsEnabled() => DeviceHost.IsGranted(Android.Manifest.Permission.PostNotifications);

        public void Notify(int id, Notification notification)
        {
            posted[id] = notification;
            var text = "notification: " + notification.Title + " | " + notification.Text;
            if (notification.Actions.Count > 0) text += " [" + string.Join("] [", notification.Actions.Select(a => a.Title)) + "]";
            DeviceScreen.AddNotice(text);
        }

        public void Cancel(int id) => posted.Remove(id);
        public void CancelAll() => posted.Clear();
        public IReadOnlyDictionary<int, Notification> Posted => posted;
    }

    // A dialog the app builds itself. A plain one (the loading page) only holds its state; an alert dialog is shown
    // by the device as its own alerts are (Forms' dialogs): answered with a button or an item, its text field typed in.
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public event EventHandler DismissEvent;
        public bool RequestWindowFeature(int featureId) => true;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetContentView(View view) => Window.DecorView.AddView(view);

        public void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            OnShow();
        }

        internal virtual void OnShow() { }
        internal virtual void OnDismiss() { }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            OnDismiss();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        string title, message;
        string[] items;
        EventHandler<DialogClickEventArgs> itemsHandler;
        readonly List<(int which, string text, EventHandler<DialogClickEventArgs> handler)> buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
        View view;
        Xamarin.Forms.Internals.Dialog shown;

        AlertDialog(Context context) : base(context) { }

        internal override void OnShow()
        {
            var edit = view?.Descendants().OfType<Android.Widget.EditText>().FirstOrDefault();
            var texts = view == null ? new List<string>() : view.Descendants().OfType<Android.Widget.TextView>()
                .Where(t => !(t is Android.Widget.EditText) && !(t is Android.Widget.CompoundButton) && !string.IsNullOrEmpty(t.Text)).Select(t => t.Text).ToList();
            if (message != null) texts.Insert(0, message);
            string Text(int which) => buttons.Where(b => b.which == which).Select(b => b.text).FirstOrDefault();
            Xamarin.Forms.Internals.Dialog d;
            if (items != null)
                d = new Xamarin.Forms.Internals.Dialog(DialogKind.ActionSheet, title, string.Join(Environment.NewLine, texts), Text(-2), null, items);
            else if (edit != null)
                d = new Xamarin.Forms.Internals.Dialog(DialogKind.Prompt, title, string.Join(Environment.NewLine, texts), Text(-2), Text(-1), buttons.Where(b => b.which != -2).Select(b => b.text).ToArray()) { Text = edit.Text, Placeholder = edit.Hint };
            else
                d = new Xamarin.Forms.Internals.Dialog(DialogKind.Alert, title, string.Join(Environment.NewLine, texts), Text(-2), null, buttons.Where(b => b.which != -2).Select(b => b.text).ToArray());
            var edits = view == null ? new List<Android.Widget.EditText>() : view.Descendants().OfType<Android.Widget.EditText>().ToList();
            var radios = view == null ? new List<Android.Widget.RadioButton>() : view.Descendants().OfType<Android.Widget.RadioButton>().ToList();
            if (edits.Count > 1 || radios.Count > 0)
            {
                // each edit text is typed into by its hint (or "edit1", "edit2", ...), each radio button picked by its text
                d.TypeField = (name, value) =>
                {
                    int i = edits.FindIndex(x => string.Equals(x.Hint, name, StringComparison.OrdinalIgnoreCase) || name == "edit" + (edits.IndexOf(x) + 1));
                    if (i < 0) return false;
                    edits[i].Type(value);
                    if (edits[i] == edit) d.Text = edits[i].Text;
                    return true;
                };
                d.PickField = (name, item) =>
                {
                    var r = radios.FirstOrDefault(x => x.Text == item);
                    if (r == null) return false;
                    r.Checked = true;
                    return true;
                };
                d.FieldLines = () => edits.Select((x, i) => "EditText edit" + (i + 1) + " (" + x.Hint + ") \"" + (x == edit ? d.Text : x.Text) + "\"")
                    .Concat(radios.Select(x => "RadioButton " + (x.Checked ? "(x) " : "( ) ") + x.Text));
            }
            shown = d;
            Dialogs.Show(d).ContinueWith(t => MainLoop.Post(() => Answered(d, edit, t.Result)));
        }

        internal override void OnDismiss()
        {
            var d = shown;
            shown = null;
            if (d != null) Dialogs.Close(d, null);
        }

        void Answered(Xamarin.Forms.Internals.Dialog d, Android.Widget.EditText edit, string answer)
        {
            if (shown != d) return;
            shown = null;
            if (edit != null && d.Text != null) edit.Text = d.Text;
            var i = items == null || answer == null ? -1 : Array.IndexOf(items, answer);
            if (i >= 0) itemsHandler?.Invoke(this, new DialogClickEventArgs(i));
            else
            {
                var b = buttons.FirstOrDefault(x => x.text == answer);
                b.handler?.Invoke(this, new DialogClickEventArgs(b.which));
            }
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { dialog.title = title; return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { dialog.title = title?.ToString(); return this; }
            public Builder SetMessage(string message) { dialog.message = message; return this; }
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
            public Builder SetView(View view) { dialog.view = view; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemsHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((-1, text, handler)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((-2, text, handler)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add((-3, text, handler)); return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }
}
