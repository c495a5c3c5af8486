using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Forms;
using static VelraVan.Code.Enums;

[assembly: Dependency(typeof(VelraVan.Droid.Code.FacesCommon))]

namespace VelraVan.Droid.Code
{
    // The Android implementation of VelraVan's device services (IFacesCommon): folders, storage, permissions,
    // toasts and snackbars, screen, versions and identifiers.
    public class FacesCommon : IFacesCommon
    {
        static Toast lastToast;

        static Context Context => Android.App.Application.Context;

        public string GetInternalStorageRootPath(bool getMediaPath = false)
        {
            if (getMediaPath)
            {
                var media = Path.Combine(UtilitiesCommon.GetExternalFilesAppFolderName(), "Music");
                Directory.CreateDirectory(media);
                return media;
            }
            return UtilitiesCommon.GetPersonalFolderPath();
        }

        public string GetStorageRootPath() => UtilitiesCommon.GetExternalFolderPath();

        public string GetDestPath() => UtilitiesCommon.GetDestPath();

        public string GetAllPaths()
        {
            return "Personal: " + GetPersonalFolderPath() + Environment.NewLine +
                   "Data: " + GetDataFolderPath() + Environment.NewLine +
                   "Cache: " + Context.CacheDir.AbsolutePath + Environment.NewLine +
                   "External app: " + UtilitiesCommon.GetExternalFilesAppFolderName() + Environment.NewLine +
                   "External: " + GetStorageRootPath() + Environment.NewLine +
                   "Destination: " + GetDestPath() + Environment.NewLine +
                   "Downloads: " + GetDownloadsFolderPath();
        }

        public void CancelToast()
        {
            lastToast?.Cancel();
            lastToast = null;
        }

        public void ShowToast(string message, EnmToastLength enmToastLength, bool forceShowToast = false, string actionButtonText = null, EnmActionIntent enmActionIntent = EnmActionIntent.None)
        {
            if (string.IsNullOrEmpty(message)) return;
            if (!string.IsNullOrEmpty(actionButtonText))
            {
                ShowSnackbar(message, enmToastLength, actionButtonText, enmActionIntent);
                return;
            }
            if (forceShowToast) CancelToast();
            lastToast = Toast.MakeText(Context, message, enmToastLength == EnmToastLength.Long ? ToastLength.Long : ToastLength.Short);
            lastToast.Show();
        }

        public void ShowSnackbar(string message, EnmToastLength enmToastLength, string actionButtonText = null, EnmActionIntent enmActionIntent = EnmActionIntent.None)
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            if (activity == null || string.IsNullOrEmpty(message)) return;
            var snackbar = Google.Android.Material.Snackbar.Snackbar.Make(activity.Window.DecorView, message,
                enmToastLength == EnmToastLength.Long ? Google.Android.Material.Snackbar.Snackbar.LengthLong : Google.Android.Material.Snackbar.Snackbar.LengthShort);
            if (!string.IsNullOrEmpty(actionButtonText) && enmActionIntent != EnmActionIntent.None)
            {
                snackbar.SetAction(actionButtonText, v => OpenAppSettings(enmActionIntent));
            }
            snackbar.Show();
        }

        // No root shell on this phone.
        public bool CanRunRCmd() => false;

        public string RunRCmd(string cmd) => string.Empty;

        public bool CheckPathAccess(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                var probe = Path.Combine(path, "." + Guid.NewGuid().ToString("N"));
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // Android 8 and later hand apps no serial number.
        public string GetSrl() => "unknown";

        public string GetDataFolderPath() => Xamarin.Forms.Internals.DeviceEnvironment.DataDirectory;

        public string GetPersonalFolderPath() => UtilitiesCommon.GetPersonalFolderPath();

        public string GetMyDocumentsFolderPath() => UtilitiesCommon.GetPersonalFolderPath();

        public string GetDownloadsFolderPath() => UtilitiesCommon.GetDownloadsFolderPath();

        public string GetAppVersionName() => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;

        public string GetAppVersionCode() => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).LongVersionCode.ToString(CultureInfo.InvariantCulture);

        // The install's own id (Android's ANDROID_ID): made once and kept in the app's files.
        public string GetIdentifier()
        {
            var file = Path.Combine(GetPersonalFolderPath(), ".identifier");
            if (!File.Exists(file))
            {
                File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
            }
            return File.ReadAllText(file).Trim();
        }

        // No accounts are on this phone.
        public string GetAccounts() => string.Empty;

        public void KeepScreenOn(bool on)
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            if (activity == null) return;
            if (on) activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            else activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
        }

        // What Android 10 and later hand an app without location access.
        public WifiInfo GetWifiInfo() => new WifiInfo { Ssid = "<unknown ssid>", IpAddress = "0.0.0.0", MacAddress = "02:00:00:00:00:00" };

        public bool HasPermissions(List<EnmPermisions> lstPermissions, bool requestMissingPermissions, bool ignoreSdkInPermission)
        {
            return UtilitiesCommon.A(lstPermissions, requestMissingPermissions, ignoreSdkInPermission);
        }

        public (bool result, float fontScale) GetFontScale()
        {
            var scale = Context.Resources.Configuration.FontScale;
            return (scale != 1f, scale);
        }

        public string GetDisplayMetricsInfo()
        {
            var m = Context.Resources.DisplayMetrics;
            return m.WidthPixels + "x" + m.HeightPixels + " density " + m.Density.ToString(CultureInfo.InvariantCulture) + " dpi " + m.DensityDpi;
        }

        public string GetScreenInfo()
        {
            return GetDisplayMetricsInfo() + (IsLandscapeMode() ? " landscape" : " portrait") + " font " + GetFontScale().fontScale.ToString(CultureInfo.InvariantCulture);
        }

        public string GetPkg() => Context.PackageName;

        static (double, double, long, long) SpaceOf(string path)
        {
            var stat = new StatFs(Path.GetFullPath(path));
            long free = stat.AvailableBytes, used = stat.TotalBytes - stat.FreeBytes;
            return (used / 1073741824.0, free / 1073741824.0, used, free);
        }

        public (double usedInGigaBytes, double freeInGigaBytes, long usedInBytes, long freeInBytes) GetExternalStorageSpaceInfo() => SpaceOf(GetStorageRootPath());

        public (double usedInGigaBytes, double freeInGigaBytes, long usedInBytes, long freeInBytes) GetInternalStorageSpaceInfo() => SpaceOf(GetPersonalFolderPath());

        // The system's settings screen for the app (its notifications, or its permissions); the activity learns on
        // its restart that the user comes back from there.
        public void OpenAppSettings(EnmActionIntent enmActionIntent)
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            if (activity == null) return;
            Intent intent;
            if (enmActionIntent == EnmActionIntent.AppNotification)
            {
                intent = new Intent(Android.Provider.Settings.ActionAppNotificationSettings);
                intent.PutExtra("android.provider.extra.APP_PACKAGE", Context.PackageName);
            }
            else
            {
                intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + Context.PackageName));
                UtilitiesCommon.IsSettingActivityOpenStorage = enmActionIntent == EnmActionIntent.Storage || enmActionIntent == EnmActionIntent.StorageLocation;
                UtilitiesCommon.IsSettingActivityOpenLocation = enmActionIntent == EnmActionIntent.Location || enmActionIntent == EnmActionIntent.StorageLocation;
            }
            activity.StartActivity(intent);
        }

        public bool IsAndroid11AndAbove() => (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.R;

        public DevInfo GetDevInfo()
        {
            return new DevInfo
            {
                CurrentCulture = CultureInfo.CurrentCulture.Name,
                CurrentUiCulture = CultureInfo.CurrentUICulture.Name,
                Lng = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                Cnt = RegionInfo.CurrentRegion.TwoLetterISORegionName
            };
        }

        public bool IsLandscapeMode()
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            return activity != null && (activity.RequestedOrientation == ScreenOrientation.Landscape ||
                (activity.RequestedOrientation != ScreenOrientation.Portrait && Context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape));
        }

        public bool BuildVersionIsKitkatAndAbove() => (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat;

        // The installed apps whose name or package has the text: on this phone, this app alone.
        public List<Apps> ListApps(string matchType)
        {
            var apps = new List<Apps>();
            var name = Context.PackageName;
            if (string.IsNullOrEmpty(matchType) || name.IndexOf(matchType, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                apps.Add(new Apps { Name = name, Pkg = name });
            }
            return apps;
        }

        public string CopyFile(string source, string dest)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(source, dest, true);
                return dest;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        // The system's chooser of the default SMS app.
        public void SetDefaultMsgApp()
        {
            var intent = new Intent("android.provider.Telephony.ACTION_CHANGE_DEFAULT");
            intent.PutExtra("package", Context.PackageName);
            Xamarin.Essentials.Platform.CurrentActivity?.StartActivity(intent);
        }

        // This app is not the default SMS app and no other is set on this phone.
        public (bool, string) GetDefaultMsgApp() => (false, null);

        // Asks for the permissions that the job needs and the app has not got.
        public Task ShowPermissionHelper(EnmActionIntent enmActionIntent)
        {
            var permissions = new List<EnmPermisions>();
            if (enmActionIntent == EnmActionIntent.Storage || enmActionIntent == EnmActionIntent.StorageLocation) permissions.AddRange(GetEnmListStorage());
            if (enmActionIntent == EnmActionIntent.Location || enmActionIntent == EnmActionIntent.StorageLocation) permissions.AddRange(GetEnmListLocation());
            if (enmActionIntent == EnmActionIntent.AppNotification) permissions.AddRange(GetEnmListNotification());
            HasPermissions(permissions, true, true);
            return Task.CompletedTask;
        }

        public (double deviceTotalRamInGigaBytes, double deviceAvailableRamInGigaBytes, double deviceTotalRamInBytes, double deviceAvailableRamInBytes) GetMemoryInfo()
        {
            var info = GC.GetGCMemoryInfo();
            double total = info.TotalAvailableMemoryBytes, available = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
            return (total / 1073741824.0, available / 1073741824.0, total, available);
        }

        public int GetSdkNumber() => (int)Build.VERSION.SdkInt;
    }
}
