// Stand-in for Android.OS of Mono.Android: bundles, the build version this device reports, the clock since boot
// (the device's clock), binders, a main-thread handler and the file system's space (StatFs).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v : null;
        public override string ToString() => string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27,
        P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34
    }

    public static class Build
    {
        public static class VERSION
        {
            // The device stands for an Android 13 phone.
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
        public static string Manufacturer => "NorraTro";
        public static string Model => "Device";
        public static string Brand => "NorraTro";
    }

    public static class SystemClock
    {
        // The device is taken as booted a day before the clock's start, so the time since boot is never negative.
        static readonly DateTime boot = DeviceClock.Now.AddDays(-1);
        public static long ElapsedRealtime() => (long)(DeviceClock.Now - boot).TotalMilliseconds;
        internal static DateTime ToDateTime(long elapsedMillis) => boot.AddMilliseconds(elapsedMillis);
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    // The space of the file system that holds a path, as this machine's statvfs reports it.
    public class StatFs : Java.Lang.Object
    {
        readonly System.IO.DriveInfo drive;
        public StatFs(string path) => drive = new System.IO.DriveInfo(path);
        public long AvailableBytes => drive.AvailableFreeSpace;
        public long FreeBytes => drive.TotalFreeSpace;
        public long TotalBytes => drive.TotalSize;
    }

    public class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper => main;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { MainLoop.Post(action); return true; }
    }
}

namespace Android.OS
{
    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator() { }
        public bool HasVibrator => true;
        public void Vibrate(long milliseconds) => Xamarin.Forms.Internals.DeviceScreen.AddNotice("vibrate: " + milliseconds + " ms");
        public void Cancel() { }
    }
}
