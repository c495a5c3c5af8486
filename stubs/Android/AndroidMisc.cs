// Stand-in for the smaller parts of Mono.Android: Android.Text (input types, filters, spans), Android.Util,
// Android.Webkit (web view settings, chrome client, web storage), Android.Locations and Android.Hardware (bearing and
// magnetic declination worked out), Android.Icu.Util calendars, Android.Net.Uri, Android.Provider.Settings, Android.Manifest.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadMediaAudio = "android.permission.READ_MEDIA_AUDIO";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ScheduleExactAlarm = "android.permission.SCHEDULE_EXACT_ALARM";
            public const string Internet = "android.permission.INTERNET";
            public const string Vibrate = "android.permission.VIBRATE";
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextFlagCapCharacters = 4096, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextFlagAutoCorrect = 32768,
        TextFlagNoSuggestions = 524288, TextVariationUri = 16, TextVariationEmailAddress = 32, TextVariationPassword = 128,
        NumberFlagSigned = 4096, NumberFlagDecimal = 8192
    }

    public enum JustificationMode { None = 0, InterWord = 1 }

    [Flags]
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

    public interface IInputFilter { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
    }

    public interface IEditable { }

    public class Editable : Java.Lang.Object, IEditable
    {
        readonly string text;
        public Editable(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;
        readonly List<(object what, int start, int end, SpanTypes flags)> spans = new List<(object, int, int, SpanTypes)>();
        public SpannableString(string text) { this.text = text ?? ""; }
        public int Length() => text.Length;
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add((what, start, end, flags));
        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public Android.Graphics.Color ForegroundColor { get; }
    }
}

namespace Android.Text.Format
{
    public static class DateUtils
    {
        public const long SecondInMillis = 1000, MinuteInMillis = 60000, HourInMillis = 3600000, DayInMillis = 86400000;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) { Console.Error.WriteLine("D/" + tag + ": " + msg); return 0; }
        public static int Info(string tag, string msg) { Console.Error.WriteLine("I/" + tag + ": " + msg); return 0; }
        public static int Warn(string tag, string msg) { Console.Error.WriteLine("W/" + tag + ": " + msg); return 0; }
        public static int Error(string tag, string msg) { Console.Error.WriteLine("E/" + tag + ": " + msg); return 0; }
    }

    // A 1080x1920 phone at 420 dpi.
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 2.625f;
        public int DensityDpi { get; set; } = 420;
        public float ScaledDensity { get; set; } = 2.625f;
        public float Xdpi { get; set; } = 420f;
        public float Ydpi { get; set; } = 420f;
    }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool AllowContentAccess { get; set; } = true;
        public bool AllowFileAccess { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public WebChromeClient ChromeClient { get; private set; }
        public void LoadUrl(string url) => Url = url;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        public void ClearCache(bool includeDiskFiles) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public interface ICustomViewCallback { void OnCustomViewHidden(); }
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }
        public virtual void OnHideCustomView() { }
    }

    // The web views' stored data (local storage, databases) under the app's data folder.
    public class WebStorage : Java.Lang.Object
    {
        public static WebStorage Instance { get; } = new WebStorage();
        public void DeleteAllData()
        {
            var dir = System.IO.Path.Combine(Xamarin.Forms.Internals.DeviceEnvironment.DataDirectory, "app_webview");
            if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }

        // The initial bearing of the great circle from here to the destination, in degrees east of true north (-180..180).
        public float BearingTo(Location dest)
        {
            double lat1 = Rad(Latitude), lat2 = Rad(dest.Latitude), dLon = Rad(dest.Longitude - Longitude);
            var y = Math.Sin(dLon) * Math.Cos(lat2);
            var x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
            return (float)(Math.Atan2(y, x) * 180 / Math.PI);
        }

        // The great-circle distance in metres.
        public float DistanceTo(Location dest)
        {
            double lat1 = Rad(Latitude), lat2 = Rad(dest.Latitude), dLat = lat2 - lat1, dLon = Rad(dest.Longitude - Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (float)(6371008.8 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }

        static double Rad(double d) => d * Math.PI / 180;
    }
}

namespace Android.Hardware
{
    // The magnetic declination from the main field's first four degrees (IGRF-13, 2020, nT) on a spherical earth:
    // within a few degrees of the full model, enough for a compass.
    public class GeomagneticField : Java.Lang.Object
    {
        // (n, m, g, h)
        static readonly double[,] Coefficients =
        {
            { 1, 0, -29404.8, 0 }, { 1, 1, -1450.9, 4652.5 },
            { 2, 0, -2499.6, 0 }, { 2, 1, 2982.0, -2991.6 }, { 2, 2, 1677.0, -734.6 },
            { 3, 0, 1363.2, 0 }, { 3, 1, -2381.2, -82.1 }, { 3, 2, 1236.2, 241.9 }, { 3, 3, 525.7, -543.4 },
            { 4, 0, 903.0, 0 }, { 4, 1, 809.5, 281.9 }, { 4, 2, 86.3, -158.4 }, { 4, 3, -309.4, 199.7 }, { 4, 4, 48.0, -349.7 },
        };

        public GeomagneticField(float gdLatitudeDeg, float gdLongitudeDeg, float altitudeMeters, long timeMillis)
        {
            double theta = (90 - Math.Max(-89.9, Math.Min(89.9, gdLatitudeDeg))) * Math.PI / 180, phi = gdLongitudeDeg * Math.PI / 180, e = 1e-6;
            // North and east components: the potential's derivatives along the colatitude and the longitude.
            var x = (Potential(theta + e, phi) - Potential(theta - e, phi)) / (2 * e);
            var y = -(Potential(theta, phi + e) - Potential(theta, phi - e)) / (2 * e) / Math.Sin(theta);
            Declination = (float)(Math.Atan2(y, x) * 180 / Math.PI);
        }

        public float Declination { get; }

        static double Potential(double theta, double phi)
        {
            double sum = 0;
            for (var i = 0; i < Coefficients.GetLength(0); i++)
            {
                int n = (int)Coefficients[i, 0], m = (int)Coefficients[i, 1];
                sum += (Coefficients[i, 2] * Math.Cos(m * phi) + Coefficients[i, 3] * Math.Sin(m * phi)) * Legendre(n, m, Math.Cos(theta));
            }
            return sum;
        }

        // Schmidt semi-normalised associated Legendre functions up to degree 4.
        static double Legendre(int n, int m, double x)
        {
            var s = Math.Sqrt(Math.Max(0, 1 - x * x));
            switch (n * 10 + m)
            {
                case 10: return x;
                case 11: return s;
                case 20: return (3 * x * x - 1) / 2;
                case 21: return Math.Sqrt(3) * x * s;
                case 22: return Math.Sqrt(3) / 2 * s * s;
                case 30: return (5 * x * x * x - 3 * x) / 2;
                case 31: return Math.Sqrt(3.0 / 8) * s * (5 * x * x - 1);
                case 32: return Math.Sqrt(15) / 2 * x * s * s;
                case 33: return Math.Sqrt(5.0 / 8) * s * s * s;
                case 40: return (35 * Math.Pow(x, 4) - 30 * x * x + 3) / 8;
                case 41: return Math.Sqrt(2.5) / 2 * s * (7 * x * x * x - 3 * x);
                case 42: return Math.Sqrt(5) / 4 * s * s * (7 * x * x - 1);
                case 43: return Math.Sqrt(17.5) / 2 * x * s * s * s;
                default: return Math.Sqrt(35) / 8 * Math.Pow(s, 4);
            }
        }
    }
}

namespace Android.Icu.Util
{
    public class Calendar : Java.Lang.Object { }
    public class GregorianCalendar : Calendar { }
    public class IslamicCalendar : Calendar { }
    public class HebrewCalendar : Calendar { }
    public class JapaneseCalendar : Calendar { }
    public class TaiwanCalendar : Calendar { }
    public class BuddhistCalendar : Calendar { }
    public class ChineseCalendar : Calendar { }
    public class CopticCalendar : Calendar { }
    public class EthiopicCalendar : Calendar { }
    public class IndianCalendar : Calendar { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string value;
        Uri(string value) { this.value = value; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme { get { var i = value.IndexOf(':'); return i > 0 ? value.Substring(0, i) : null; } }
        public override string ToString() => value;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionRequestScheduleExactAlarm = "android.settings.REQUEST_SCHEDULE_EXACT_ALARM";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionManageAppAllFilesAccessPermission = "android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
    }
}
