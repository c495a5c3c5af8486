// Stand-in for Android.Content of Mono.Android: the context (files folder under the device's data folder, assets
// from the device's assets folder, system services, services started and bound, broadcasts delivered to the
// receivers, activities started), intents, filters, component names, receivers and service connections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public bool DirectBootAware { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public int Priority { get; set; }
    }

    public enum Bind { AutoCreate = 1, DebugUnbind = 2, NotForeground = 4, AboveClient = 8, Important = 64 }

    [Flags]
    public enum ActivityFlags { NoHistory = 0x40000000, NewTask = 0x10000000, ClearTop = 0x04000000, SingleTop = 0x20000000, ClearTask = 0x00008000 }

    public class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string AudioService = "audio";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";
        public const string ActivityService = "activity";
        public const string WindowService = "window";
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";
        public const string AppwidgetService = "appwidget";

        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => DeviceHost.PackageName;
        public Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Instance;
        public Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.Instance;
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;

        public Java.IO.File FilesDir => Java.IO.File.Folder(Path.Combine(DeviceEnvironment.DataDirectory, "files"));
        public Java.IO.File CacheDir => Java.IO.File.Folder(Path.Combine(DeviceEnvironment.DataDirectory, "cache"));
        public Java.IO.File GetExternalFilesDir(string type) =>
            Java.IO.File.Folder(Path.Combine(DeviceEnvironment.DataDirectory, "external", "Android", "data", PackageName, "files", type ?? ""));

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(name);

        public ComponentName StartService(Intent intent) => Services.Start(intent);
        public ComponentName StartForegroundService(Intent intent) => Services.Start(intent);
        public bool StopService(Intent intent) => Services.Stop(intent);
        public bool BindService(Intent intent, IServiceConnection connection, Bind flags) => Services.Bind(this, intent, connection, flags);
        public void UnbindService(IServiceConnection connection) => Services.Unbind(connection);

        public void SendBroadcast(Intent intent) => MainLoop.Post(() => Receivers.Deliver(this, intent));
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Receivers.Register(receiver, filter); return null; }
        public void UnregisterReceiver(BroadcastReceiver receiver) => Receivers.Unregister(receiver);

        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(intent);
    }

    public class ContextWrapper : Context { }

    public class ActivityNotFoundException : Exception { public ActivityNotFoundException(string message) : base(message) { } }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context context, string cls) : this(context.PackageName, cls) { }
        public ComponentName(Context context, Java.Lang.Class cls) : this(context.PackageName, cls.Name) { }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type => DeviceHost.FindType(ClassName);
        public override bool Equals(object obj) => obj is ComponentName c && c.ClassName == ClassName && c.PackageName == PackageName;
        public override int GetHashCode() => (ClassName ?? "").GetHashCode();
        public override string ToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionUserPresent = "android.intent.action.USER_PRESENT";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionLockedBootCompleted = "android.intent.action.LOCKED_BOOT_COMPLETED";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { Component = new ComponentName(context, type.FullName); }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; Component = other.Component; Package = other.Package; Flags = other.Flags;
            foreach (var kv in other.extras) extras[kv.Key] = kv.Value;
        }

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ComponentName Component { get; set; }
        public string Package { get; private set; }
        public ActivityFlags Flags { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int[] value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public int[] GetIntArrayExtra(string name) => extras.TryGetValue(name, out var v) ? v as int[] : null;
        internal IDictionary<string, object> ExtrasMap() => new Dictionary<string, object>(extras);

        public static Intent MakeRestartActivityTask(ComponentName component) =>
            new Intent(ActionMain) { Component = component, Flags = ActivityFlags.NewTask | ActivityFlags.ClearTask };

        // Android's filterEquals: the same action, data, component and package (extras do not count).
        internal bool FilterEquals(Intent other) =>
            other != null && other.Action == Action && other.Data?.ToString() == Data?.ToString() &&
            Equals(other.Component, Component) && other.Package == Package;

        public override string ToString() => "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (Component != null ? " cmp=" + Component : "") + " }";
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) { if (!actions.Contains(action)) actions.Add(action); }
        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public interface IDialogInterface { void Dismiss(); void Cancel(); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    // The receivers: those the manifest declares ([BroadcastReceiver] with an [IntentFilter]) and those registered at run time.
    internal static class Receivers
    {
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> registered = new List<(BroadcastReceiver, IntentFilter)>();

        internal static void Register(BroadcastReceiver receiver, IntentFilter filter)
        {
            registered.RemoveAll(r => r.receiver == receiver);
            registered.Add((receiver, filter));
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            if (registered.RemoveAll(r => r.receiver == receiver) == 0)
                throw new ArgumentException("Receiver not registered: " + receiver);
        }

        // An intent naming its receiver goes to that receiver only; else to every receiver whose filter has its action.
        // Returns how many receivers it reached.
        internal static int Deliver(Context context, Intent intent)
        {
            var targets = new List<BroadcastReceiver>();
            var type = intent.Component?.Type;
            if (type != null)
            {
                if (typeof(BroadcastReceiver).IsAssignableFrom(type)) targets.Add(CreateReceiver(type));
            }
            else if (!string.IsNullOrEmpty(intent.Action))
            {
                foreach (var t in DeviceHost.ManifestReceivers)
                {
                    var filters = t.GetCustomAttributes(typeof(IntentFilterAttribute), true).Cast<IntentFilterAttribute>();
                    if (filters.Any(f => f.Actions != null && f.Actions.Contains(intent.Action))) targets.Add(CreateReceiver(t));
                }
                foreach (var r in registered.ToList())
                    if (r.filter.HasAction(intent.Action)) targets.Add(r.receiver);
            }
            foreach (var receiver in targets)
            {
                try { receiver.OnReceive(context, intent); }
                catch (Exception e) { if (!Android.Runtime.AndroidEnvironment.Raise(e)) throw; }
            }
            return targets.Count;
        }

        static BroadcastReceiver CreateReceiver(Type type) => (BroadcastReceiver)Activator.CreateInstance(type);
    }

    // The app's services: created on the first start or bind, destroyed when stopped and no longer bound.
    internal static class Services
    {
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        static readonly HashSet<Type> started = new HashSet<Type>();
        static readonly Dictionary<IServiceConnection, (Type type, Intent intent)> bound = new Dictionary<IServiceConnection, (Type, Intent)>();
        static int startId;

        static Service Ensure(Type type)
        {
            if (!running.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type);
                running[type] = service;
                service.OnCreate();
            }
            return service;
        }

        internal static ComponentName Start(Intent intent)
        {
            var type = intent.Component?.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type)) return null;
            var service = Ensure(type);
            started.Add(type);
            service.OnStartCommand(intent, 0, ++startId);
            return intent.Component;
        }

        internal static bool Stop(Intent intent)
        {
            var type = intent.Component?.Type;
            if (type == null || !running.ContainsKey(type)) return false;
            started.Remove(type);
            DestroyIfUnused(type);
            return true;
        }

        internal static bool Bind(Context context, Intent intent, IServiceConnection connection, Bind flags)
        {
            var type = intent.Component?.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type)) return false;
            if (!running.ContainsKey(type) && (flags & Content.Bind.AutoCreate) == 0) return false;
            var service = Ensure(type);
            var binder = service.OnBind(intent);
            bound[connection] = (type, intent);
            var name = intent.Component;
            MainLoop.Post(() => connection.OnServiceConnected(name, binder));
            return true;
        }

        internal static void Unbind(IServiceConnection connection)
        {
            if (!bound.TryGetValue(connection, out var b)) throw new ArgumentException("Service not registered: " + connection);
            bound.Remove(connection);
            if (running.TryGetValue(b.type, out var service) && !bound.Values.Any(v => v.type == b.type))
            {
                service.OnUnbind(b.intent);
                DestroyIfUnused(b.type);
            }
        }

        internal static void StopSelf(Service service)
        {
            started.Remove(service.GetType());
            DestroyIfUnused(service.GetType());
        }

        static void DestroyIfUnused(Type type)
        {
            if (started.Contains(type) || bound.Values.Any(v => v.type == type)) return;
            if (running.TryGetValue(type, out var service))
            {
                running.Remove(type);
                service.StopForeground(true);
                service.OnDestroy();
            }
        }
    }

    // One instance of each system service, as GetSystemService hands them out.
    internal static class SystemServices
    {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        internal static Java.Lang.Object Get(string name)
        {
            if (services.TryGetValue(name ?? "", out var s)) return s;
            s = name switch
            {
                Context.AlarmService => new AlarmManager(),
                Context.AudioService => new Android.Media.AudioManager(),
                Context.NotificationService => new NotificationManager(),
                Context.VibratorService => new Android.OS.Vibrator(),
                Context.AppwidgetService => Android.Appwidget.AppWidgetManager.Instance,
                _ => null
            };
            if (s != null) services[name] = s;
            return s;
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }
        internal static File Folder(string path) { Directory.CreateDirectory(path); return new File(path); }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        public override string ToString() => AbsolutePath;
    }
}
