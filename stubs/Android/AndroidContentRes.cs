// Stand-in for Android.Content.Res and Android.Content.PM of Mono.Android: assets read from the device's assets
// folder, resource ids looked up by name, colour state lists, permissions and the package manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Xamarin.Forms.Internals;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        static string Full(string path) => Path.Combine(DeviceEnvironment.AssetsDirectory, (path ?? "").Replace('\\', '/').TrimStart('/'));

        public Stream Open(string fileName)
        {
            var path = Full(fileName);
            if (!System.IO.File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public string[] List(string path)
        {
            var dir = Full(path);
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1f;
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        // The framework's ids that the app looks up by name (the search view's parts).
        internal static readonly Dictionary<string, int> FrameworkIds = new Dictionary<string, int>
        {
            ["android:id/search_mag_icon"] = 0x01020400,
            ["android:id/search_close_btn"] = 0x01020401,
            ["android:id/search_plate"] = 0x01020402,
            ["android:id/search_src_text"] = 0x01020403,
        };

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        // "package:type/name" (or a part of it, the rest given apart): the framework's ids, else the app's Resource class.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            string package = defPackage, type = defType, entry = name;
            var colon = entry.IndexOf(':');
            if (colon >= 0) { package = entry.Substring(0, colon); entry = entry.Substring(colon + 1); }
            var slash = entry.IndexOf('/');
            if (slash >= 0) { type = entry.Substring(0, slash); entry = entry.Substring(slash + 1); }
            if (package == "android") return FrameworkIds.TryGetValue("android:" + type + "/" + entry, out var id) ? id : 0;
            return DeviceHost.FindResourceId(type, entry);
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(Android.Graphics.Color color) { DefaultColor = color.ToArgb(); }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
        public int DefaultColor { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5 }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64,
        Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048,
        LayoutDirection = 8192, FontScale = 1073741824
    }

    [Flags]
    public enum ForegroundService { TypeNone = 0, TypeDataSync = 1, TypeMediaPlayback = 2, TypeLocation = 8 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode => VersionCode;
    }

    [Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128 }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        // The launcher intent of this app: its MainLauncher activity.
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName != DeviceHost.PackageName || DeviceHost.LauncherType == null) return null;
            return new Intent(Application.Context, DeviceHost.LauncherType).SetAction(Intent.ActionMain);
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != DeviceHost.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = DeviceHost.VersionName, VersionCode = DeviceHost.VersionCode };
        }

        public Permission CheckPermission(string permission, string packageName) =>
            DeviceHost.IsGranted(permission) ? Permission.Granted : Permission.Denied;

        public class NameNotFoundException : Exception { public NameNotFoundException(string name) : base(name) { } }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : System.IO.FileNotFoundException { public FileNotFoundException(string name) : base(name) { } }
}
