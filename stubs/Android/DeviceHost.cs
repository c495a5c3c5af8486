// Stand-in for the Android system's side of the app's life (not a part of Mono.Android): the device (stubs/Device)
// starts the app through it, sends it broadcasts, presses back, moves it to the background and back. It keeps what
// the system knows: the app's package, its manifest's classes, the running activity, granted permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Android.App
{
    public static class DeviceHost
    {
        static readonly HashSet<string> granted = new HashSet<string>();
        static bool paused;

        public static Assembly AppAssembly { get; private set; }
        public static string PackageName { get; private set; } = "app";
        public static Type LauncherType { get; private set; }
        public static Activity Current { get; private set; }
        internal static IEnumerable<Type> ManifestReceivers =>
            AppAssembly == null ? Enumerable.Empty<Type>() : AppAssembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && t.IsDefined(typeof(BroadcastReceiverAttribute), false));

        // Creates the [Application] class if the app has one, then the MainLauncher activity: OnCreate, OnStart, OnResume.
        public static void Start(Assembly app)
        {
            AppAssembly = app;
            ReadManifest(app);
            // The push plugin reads the data that an intent (from a tapped push notification) carries.
            Plugin.FirebasePushNotification.FirebasePushNotificationManager.IntentData = i => (i as Intent)?.ExtrasMap();
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false));
            if (appType != null)
            {
                var application = (Application)Activator.CreateInstance(appType);
                Application.SetContext(application);
                application.OnCreate();
            }
            LauncherType = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) &&
                t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            if (LauncherType == null) throw new InvalidOperationException("The app has no MainLauncher activity.");
            Launch(new Intent(Application.Context, LauncherType).SetAction(Intent.ActionMain));
        }

        public static string VersionName { get; private set; } = "1.0";
        public static int VersionCode { get; private set; } = 1;

        // The package, version name and code from the app's AndroidManifest.xml beside it (else its assembly name).
        static void ReadManifest(Assembly app)
        {
            PackageName = app.GetName().Name.ToLowerInvariant();
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(app.Location) ?? AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!System.IO.File.Exists(path)) return;
            var root = System.Xml.Linq.XElement.Load(path);
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            PackageName = (string)root.Attribute("package") ?? PackageName;
            VersionName = (string)root.Attribute(android + "versionName") ?? VersionName;
            if (int.TryParse((string)root.Attribute(android + "versionCode"), out var code)) VersionCode = code;
        }

        static void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component.Type);
            activity.Intent = intent;
            Current = activity;
            paused = false;
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
        }

        // Sends a broadcast to every manifest receiver whose filter has the action and to those registered at run time.
        public static int Broadcast(string action) => Receivers.Deliver(Application.Context, new Intent(action));

        public static void Back() => Current?.OnBackPressed();

        public static void Pause()
        {
            if (Current == null || paused) return;
            paused = true;
            Current.OnPause();
            Current.OnStop();
        }

        public static void Resume()
        {
            if (Current == null || !paused) return;
            paused = false;
            Current.OnRestart();
            Current.OnStart();
            Current.OnResume();
        }

        internal static void Finish(Activity activity)
        {
            if (activity != Current) return;
            activity.IsFinishing = true;
            if (!paused) { activity.OnPause(); activity.OnStop(); }
            activity.OnDestroy();
            Current = null;
            paused = false;
        }

        static Intent restartIntent;

        // The app's process ends: the activity that a restart task asked for (else the launcher) starts again.
        internal static void Restart()
        {
            if (Current != null) Finish(Current);
            var intent = restartIntent ?? (LauncherType != null ? new Intent(Application.Context, LauncherType).SetAction(Intent.ActionMain) : null);
            restartIntent = null;
            if (intent != null) MainLoop.Post(() => Launch(intent));
        }

        internal static void StartActivity(Intent intent)
        {
            var type = intent.Component?.Type;
            if (type != null && typeof(Activity).IsAssignableFrom(type))
            {
                // A new task: the activity starts once the app's current one is gone (the process ending restarts it).
                if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                {
                    restartIntent = intent;
                    MainLoop.Post(() => { if (restartIntent == intent) Restart(); });
                    return;
                }
                if (Current != null && Current.GetType() == type)
                {
                    Current.OnNewIntent(intent);
                    Resume();
                    return;
                }
                if (Current != null) Pause();
                Launch(intent);
                return;
            }
            // Another app's screen: the browser (web links), the dialer, mail, maps, or the system's settings; the device
            // shows what was opened. No other app (a store, a messenger) is on this phone.
            var scheme = intent.Data?.Scheme?.ToLowerInvariant();
            if (intent.Action == Intent.ActionView)
            {
                if (scheme != "http" && scheme != "https" && scheme != "mailto" && scheme != "tel" && scheme != "geo")
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                DeviceScreen.AddNotice("launcher: " + intent.Data);
                return;
            }
            if (intent.Action != null && (intent.Action.StartsWith("android.settings.", StringComparison.Ordinal) || intent.Action.StartsWith("android.provider.", StringComparison.Ordinal)))
            {
                DeviceScreen.AddNotice("launcher: " + intent.Action + (intent.Data != null ? " " + intent.Data : ""));
                return;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        internal static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return null;
            var t = AppAssembly?.GetType(fullName);
            if (t != null) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        // The app's Resource class (made from its Resources/ folder): Resource.<Type>.<name>.
        internal static int FindResourceId(string type, string name)
        {
            if (AppAssembly == null || string.IsNullOrEmpty(type)) return 0;
            var resource = AppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
            var nested = resource?.GetNestedTypes().FirstOrDefault(n => string.Equals(n.Name, type, StringComparison.OrdinalIgnoreCase));
            var field = nested?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field?.GetValue(null) is int id ? id : 0;
        }

        internal static bool IsGranted(string permission) => granted.Contains(permission);
        internal static void Grant(string permission) => granted.Add(permission);
    }
}
