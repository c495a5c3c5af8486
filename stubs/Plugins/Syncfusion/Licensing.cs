// Stand-in for Syncfusion.Licensing: the app registers its Syncfusion key at start. No key is made here and none is checked
// against Syncfusion; an app that registers none is told so on the screen, as the real controls tell an unlicensed app.
using Xamarin.Forms.Internals;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static string Key;

        public static void RegisterLicense(string licenseKey)
        {
            Key = licenseKey;
            if (string.IsNullOrWhiteSpace(licenseKey)) DeviceScreen.AddNotice("Syncfusion: no license key registered");
        }
    }
}
