namespace NorraTro.Peace.Code
{
    // State of the permission requests of the Utilities instance: the pending request, the retries,
    // and the callbacks (the events that the pages subscribe to) that run when the permission is granted.
    public partial class Utilities
    {
        private Defaults.ActionSubType pendingStorageAction;
        private Defaults.Screen pendingStorageScreen;
        private string pendingLocationAction;
        private Defaults.Screen pendingLocationScreen;

        private PermissionHandlerStorage storageCallback => OnPermissionStorage;
        private PermissionHandlerLocation locationCallback => OnPermissionLocation;
    }
}

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        // Seconds since 1970-01-01 UTC (as the push notifications send them) to the local time as the app writes it.
        public static string ConvertFromUnixTimestamp(double timestamp)
        {
            return System.DateTimeOffset.FromUnixTimeMilliseconds((long)(timestamp * 1000)).LocalDateTime.ToString(Defaults.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        // Opens the app's page of the phone settings (the "Settings" button of the permission toasts).
        private void OpenSettingPermStorage()
        {
            Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>()?.OpenAppSettings(VelraVan.Code.Enums.EnmActionIntent.Storage);
        }

        private void OpenSettingPermLocation()
        {
            Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>()?.OpenAppSettings(VelraVan.Code.Enums.EnmActionIntent.Location);
        }

        // Third-party ads: the app's flags only (no ad service here); the server's configuration line may switch them.
        // "date,versionCode[,flag]|...", as ApplyVersionFlags splits it (none by default: a past date, no version)
        internal const string ThirdPartyAdsVersion = "2000-01-01,0";
        internal const int ThreeBekAdsSDK = 0;
        internal static bool show3bekAdsByKeEnable;
        internal static bool show3bekAdsByKeOpenPrayerTimes;
        internal static bool show3bekAdsByKsAudio;
        internal static bool show3bekAdsByKeOpenBookmarks;
    }
}
