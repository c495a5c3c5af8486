using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using VelraVan.Code;
using static VelraVan.Code.Enums;

namespace VelraVan.Droid.Code
{
    // The Android side of VelraVan's helpers that the head calls: the app's folders, permissions, notifications.
    public static class UtilitiesCommon
    {
        public static string destPath;
        public static string destPath11;
        public static bool IsSettingActivityOpenStorage;
        public static bool IsSettingActivityOpenLocation;

        const string ChannelIdDefault = "NorraTroPeaceChannel";
        const string ChannelIdPrayer = "NorraTroPeaceChannelPrayer";

        #region Folders
        // The app's private files folder (Environment.SpecialFolder.Personal on Android).
        public static string GetPersonalFolderPath()
        {
            return Application.Context.FilesDir.AbsolutePath;
        }

        // The app's own folder on the external storage (Android/data/<package>/files).
        public static string GetExternalFilesAppFolderName()
        {
            return Application.Context.GetExternalFilesDir(null).AbsolutePath;
        }

        // The root of the shared external storage.
        public static string GetExternalFolderPath()
        {
            var path = Path.Combine(Xamarin.Forms.Internals.DeviceEnvironment.DataDirectory, "external");
            Directory.CreateDirectory(path);
            return path;
        }

        public static string GetDownloadsFolderPath()
        {
            var path = Path.Combine(GetExternalFolderPath(), "Download");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        // The public documents folder (or the app's external folder where the app keeps to its own).
        public static string GetPublicFolderPath(bool appFolder)
        {
            var path = appFolder ? GetExternalFilesAppFolderName() : Path.Combine(GetExternalFolderPath(), "Documents");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        // Where the app's external data goes: its own external folder since Android 11, else the configured folder.
        public static string GetDestPath()
        {
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.R || string.IsNullOrEmpty(destPath))
            {
                return string.IsNullOrEmpty(destPath11) ? GetExternalFilesAppFolderName() : Path.Combine(GetExternalFolderPath(), destPath11.TrimStart('/'));
            }
            return Path.Combine(GetExternalFolderPath(), destPath.TrimStart('/'));
        }
        #endregion

        #region Permissions
        static string[] ToAndroid(EnmPermisions permission)
        {
            switch (permission)
            {
                case EnmPermisions.ReadExternalStorage: return new[] { Android.Manifest.Permission.ReadExternalStorage };
                case EnmPermisions.WriteExternalStorage: return new[] { Android.Manifest.Permission.WriteExternalStorage };
                case EnmPermisions.AccessCoarseLocation: return new[] { Android.Manifest.Permission.AccessCoarseLocation };
                case EnmPermisions.AccessFineLocation: return new[] { Android.Manifest.Permission.AccessFineLocation };
                case EnmPermisions.PostNotifications: return new[] { Android.Manifest.Permission.PostNotifications };
            }
            return new string[0];
        }

        // Whether Android asks the user for the permission on this version: notifications since 13; the storage ones
        // not since 13 when the caller does not need them for the shared storage (ignoreSdkInPermission).
        static bool IsAsked(EnmPermisions permission, bool ignoreSdkInPermission)
        {
            var sdk = (int)Build.VERSION.SdkInt;
            if (permission == EnmPermisions.PostNotifications) return sdk >= 33;
            if (permission == EnmPermisions.ReadExternalStorage || permission == EnmPermisions.WriteExternalStorage)
                return sdk >= 23 && !(ignoreSdkInPermission && sdk >= 33);
            return sdk >= 23;
        }

        static EnmActionIntent RequestCode(List<EnmPermisions> permissions)
        {
            if (permissions.Contains(EnmPermisions.PostNotifications)) return EnmActionIntent.AppNotification;
            bool location = permissions.Any(p => p == EnmPermisions.AccessCoarseLocation || p == EnmPermisions.AccessFineLocation);
            bool storage = permissions.Any(p => p == EnmPermisions.ReadExternalStorage || p == EnmPermisions.WriteExternalStorage);
            return location && storage ? EnmActionIntent.StorageLocation : location ? EnmActionIntent.Location : EnmActionIntent.Storage;
        }

        // Has the app the permissions? Missing ones are asked for when requestMissingPermissions (the answer comes
        // back through the activity's OnRequestPermissionsResult, with the EnmActionIntent as request code).
        public static bool A(List<EnmPermisions> lstPermissions, bool requestMissingPermissions, bool ignoreSdkInPermission)
        {
            var missing = new List<string>();
            foreach (var permission in lstPermissions ?? new List<EnmPermisions>())
            {
                if (!IsAsked(permission, ignoreSdkInPermission)) continue;
                foreach (var p in ToAndroid(permission))
                {
                    if (ContextCompat.CheckSelfPermission(Application.Context, p) != Android.Content.PM.Permission.Granted) missing.Add(p);
                }
            }
            if (missing.Count == 0) return true;
            if (requestMissingPermissions)
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                if (activity != null)
                {
                    ActivityCompat.RequestPermissions(activity, missing.ToArray(), (int)RequestCode(lstPermissions));
                }
            }
            return false;
        }
        #endregion

        public static InputTypes ConvertInputType(EnmInputType inputType)
        {
            return inputType == EnmInputType.Number ? InputTypes.ClassNumber : InputTypes.ClassText;
        }

        #region Notifications
        static NotificationManager GetNotificationManager()
        {
            var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            if ((int)Build.VERSION.SdkInt >= 26 && manager.GetNotificationChannel(ChannelIdDefault) == null)
            {
                manager.CreateNotificationChannel(new NotificationChannel(ChannelIdDefault, Constants.ChannelName ?? ChannelIdDefault, NotificationImportance.Low) { Description = Constants.ChannelDescription });
                manager.CreateNotificationChannel(new NotificationChannel(ChannelIdPrayer, Constants.ChannelName2 ?? ChannelIdPrayer, NotificationImportance.High) { Description = Constants.ChannelDescription2 });
            }
            return manager;
        }

        public static Notification GetNotification(bool channelPrayer, string title, string msg, int resourceIdIcon, Intent mainIntent)
        {
            var launch = PendingIntent.GetActivity(Application.Context, 0, mainIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            GetNotificationManager();
            return new NotificationCompat.Builder(Application.Context, channelPrayer ? ChannelIdPrayer : ChannelIdDefault)
                .SetContentTitle(title)
                .SetContentText(msg)
                .SetSmallIcon(resourceIdIcon)
                .SetContentIntent(launch)
                .SetOngoing(!channelPrayer)
                .SetOnlyAlertOnce(true)
                .Build();
        }

        public static void ShowNotification(bool channelPrayer, string title, string msg, int resourceIdIcon, PendingIntent launchApp,
            PendingIntent actionIntent1, string actionText1, PendingIntent actionIntent2, string actionText2)
        {
            var manager = GetNotificationManager();
            var builder = new NotificationCompat.Builder(Application.Context, channelPrayer ? ChannelIdPrayer : ChannelIdDefault)
                .SetContentTitle(title)
                .SetContentText(msg)
                .SetSmallIcon(resourceIdIcon)
                .SetContentIntent(launchApp)
                .SetAutoCancel(channelPrayer)
                .SetOngoing(!channelPrayer);
            if (actionIntent1 != null && !string.IsNullOrEmpty(actionText1))
            {
                builder.AddAction(Constants.resourceId_play, actionText1, actionIntent1);
            }
            if (actionIntent2 != null && !string.IsNullOrEmpty(actionText2))
            {
                builder.AddAction(Constants.resourceId_cancel, actionText2, actionIntent2);
            }
            manager.Notify(Constants.NotificationId, builder.Build());
        }

        public static void CancelNotification()
        {
            GetNotificationManager().Cancel(Constants.NotificationId);
        }
        #endregion
    }
}
