// Stand-in for Xamarin.Essentials' Android platform class (Xamarin.Essentials.Platform): the current activity and the
// app's context, what the package says of itself, and the permission results handed back to Essentials.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static Activity current;

        public static Context AppContext => Application.Context;
        public static Activity CurrentActivity => DeviceHost.Current ?? current;

        // Essentials learns the current activity and what the installed package says of itself.
        public static void Init(Activity activity, Bundle bundle)
        {
            current = activity;
            AppInfo.PackageName = DeviceHost.PackageName;
            AppInfo.VersionString = DeviceHost.VersionName;
            AppInfo.BuildString = DeviceHost.VersionCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        public static void Init(Application application) { }

        // Essentials asks nothing that is still waiting here: its permission requests are answered at once by the device.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
