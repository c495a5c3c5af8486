/*
 * Android-side helpers for this app: building and showing notifications, staging data files from a
 * zip or from bundled assets, finding a file on disk, copying backups to and from shared folders,
 * window and system-bar styling, crash-report tagging and restarting the process. Every method
 * catches all exceptions, logs them through WriteLog and returns a neutral value (null, false, 0
 * or empty) instead of throwing. The file methods share one protocol for the main file and two
 * companion paths, each formed by appending a suffix resource to the main path: CreateBakupAndMove
 * before overwriting, RestoreBakupAndMove on failure and DeleteBackup once the result is verified.
 * FindExistingFilePath relies on CopyAssetToFile to fill in missing files. Most steps are also
 * recorded through Actions.SAction.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Format;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Droid.Code.Receivers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static NorraTro.Peace.Code.Defaults;
using Color = Xamarin.Forms.Color;
using Thickness = Xamarin.Forms.Thickness;
using VelraVan.Code;
using VelraVan.Droid.Code;
using static VelraVan.Code.Enums;
using Data;

namespace NorraTro.Peace.Droid.Code
{
    /// <summary>
    /// Stateless static helpers; all members are static and the class keeps no fields, so calls
    /// have no required order beyond the steps inside each method.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Any failure while turning off the keyboard sound is logged and swallowed, so callers can
        /// invoke this during teardown without guarding it.
        /// </summary>
        internal static void StopStateListener() { try { NorraTro.Peace.Code.StateListener.DeactivateKeyboardSound(); } catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString308())); } }

        /// <summary>
        /// Uses the default notification title and a message from GetNotificationMsg, then defers
        /// to the three-argument overload below.
        /// </summary>
        public static Android.App.Notification GetNotification(bool channelPrayer) { return GetNotification(channelPrayer, NorraTro.Peace.Code.Defaults.NotificationTitle, NorraTro.Peace.Code.Utilities.GetNotificationMsg()); }

        /// <summary>
        /// Returns null when building fails, because the catch only logs and the method then falls
        /// through to return default.
        /// </summary>
        public static Android.App.Notification GetNotification(bool channelPrayer, string title, string msg)
        {
            try
            {
                // The tap target is MainActivity. Its action is set to OnLaunchApp, so the
                // activity can tell it was opened from the notification.
                Android.Content.Intent mainIntent = new Android.Content.Intent(Xamarin.Essentials.Platform.AppContext, typeof(MainActivity));
                mainIntent.SetAction(NorraTro.Peace.Code.Defaults.IntentActions.OnLaunchApp.ToString());

                return UtilitiesCommon.GetNotification(channelPrayer, title, msg, VelraVan.Code.Constants.resourceId_icon, mainIntent);
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString5())); }

            return default;
        }

        #region Files

        /// <summary>
        /// Replaces pathOutput with a file extracted from pathZip and accepts it only if the MD5 of
        /// the extracted file equals md5. Returns true only when the hash matches and the file
        /// exists. Every other outcome returns false: a failed backup, a failed extraction, a hash
        /// mismatch or an exception.
        /// </summary>
        internal static bool ExtractZipPackage(string pathZip, string pathOutput, string pps, string md5, NorraTro.Peace.Code.Defaults.ActionType actionType)
        {
            bool success = true;

            try
            {
                // Creating the parent folder first matters because both the backup move and the
                // extraction write into it.
                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(pathOutput)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOutput));
                }

                // Only an existing file is backed up. On a first install there is nothing to
                // restore later, so a failure leaves no file.
                if (System.IO.File.Exists(pathOutput))
                {
                    // Only the main file's backup result decides whether extraction goes ahead.
                    // The two companion backups are attempted, but their results are ignored.
                    success = NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput, StringResources.GetString309(), actionType);
                    NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput + StringResources.GetString213(), StringResources.GetString309(), actionType);
                    NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput + StringResources.GetString214(), StringResources.GetString309(), actionType);

                    NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString310(), NorraTro.Peace.Code.Defaults.ActionSubType.ExtractZipFile, success.ToString(), pathZip, pathOutput, pps, md5, null, VelraVan.Code.Utilities.GetStgInfo());
                }

                NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString311(), NorraTro.Peace.Code.Defaults.ActionSubType.ExtractZipFile, success.ToString(), pathZip, pathOutput, pps, md5, null, VelraVan.Code.Utilities.GetStgInfo());

                // When the main backup failed, the method skips extraction and returns false
                // without calling any restore, because nothing was moved aside.
                if (success)
                {
                    bool md5Identical = false;

                    string fileOutputPath = System.IO.Path.GetDirectoryName(pathOutput);
                    // The logged detail defaults to a resource string and is replaced by the zip
                    // size in bytes when the zip file exists.
                    string xmlDetails = StringResources.GetString312();
                    System.IO.FileInfo fi = new System.IO.FileInfo(pathZip);
                    if (fi != null && fi.Exists)
                    {
                        long length = fi.Length;
                        xmlDetails = length.ToString();
                    }

                    // The archive is unpacked into the folder of pathOutput, not to pathOutput
                    // itself. The zip must therefore contain an entry with the same file name as
                    // pathOutput for the hash check below to find it.
                    VelraVan.Code.ResultBE result = VelraVan.Code.Compressions.ExtractZipFile(pathZip, fileOutputPath);

                    NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString313(), NorraTro.Peace.Code.Defaults.ActionSubType.ExtractZipFile, result.IsSuccess.ToString(), pathZip, pathOutput, pps, md5, fileOutputPath, VelraVan.Code.Utilities.GetStgInfo(), result.Msg + StringResources.GetString314() + result.MsgInt.ToString(), xmlDetails);

                    string MD5Calculated = string.Empty;
                    if (result.IsSuccess)
                    {
                        // The hash is computed only after a successful extraction. Otherwise
                        // MD5Calculated stays empty and cannot match a non-empty md5.
                        MD5Calculated = VelraVan.Code.Utilities.CalculateMD5(pathOutput);
                        // This is an exact, case-sensitive string comparison. The expected md5
                        // must use the same letter case and format as CalculateMD5 returns.
                        if (md5 == MD5Calculated)
                        {
                            md5Identical = true;
                        }
                    }

                    // Both a failed extraction and a hash mismatch end here. The previous main and
                    // companion files are moved back so the app keeps its last working data.
                    if (!md5Identical)
                    {
                        NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString315(), NorraTro.Peace.Code.Defaults.ActionSubType.ExtractZipFile, md5Identical.ToString(), pathZip, pathOutput, pps, md5, success.ToString(), VelraVan.Code.Utilities.GetStgInfo(), MD5Calculated, null);

                        NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput, StringResources.GetString309(), actionType);
                        NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString213(), StringResources.GetString309(), actionType);
                        NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString214(), StringResources.GetString309(), actionType);
                    }

                    // Backups are removed only after the new file has been verified, so a crash
                    // before this point still leaves them available for a restore.
                    if (md5Identical && System.IO.File.Exists(pathOutput))
                    {
                        //Delete backup file
                        NorraTro.Peace.Code.Utilities.DeleteBackup(pathOutput, StringResources.GetString309(), actionType);
                        NorraTro.Peace.Code.Utilities.DeleteBackup(pathOutput + StringResources.GetString213(), StringResources.GetString309(), actionType);
                        NorraTro.Peace.Code.Utilities.DeleteBackup(pathOutput + StringResources.GetString214(), StringResources.GetString309(), actionType);
                        return true;
                    }                    
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is logged, the user gets a localized toast, and all three backups
                // are restored. A backup that was never created is passed to RestoreBakupAndMove
                // as well.
                NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString316(), NorraTro.Peace.Code.Defaults.ActionSubType.ExtractZipFile, ex.Message, pathZip, pathOutput, pps, md5, success.ToString(), VelraVan.Code.Utilities.GetStgInfo());

                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString309()), true);
                VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString265(), StringResources.GetString16()));
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput, StringResources.GetString309(), actionType);
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString213(), StringResources.GetString309(), actionType);
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString214(), StringResources.GetString309(), actionType);
            }

            return false;
        }

        /// <summary>
        /// Copies a bundled asset to pathOutput, optionally backing up an existing file first. The
        /// asset is looked up by the output file name, inside assetsSubFolder when one is given.
        /// Returns true once the copy completes and false if the backup or the copy fails.
        /// logAction only switches off the action record, log entry and toast; the restore in the
        /// catch always runs.
        /// </summary>
        internal static bool CopyAssetToFile(string pathOutput, bool hasBackup, NorraTro.Peace.Code.Defaults.ActionType actionType, string assetsSubFolder = "", bool logAction = true)
        {
            bool success = true;
            try
            {                
                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(pathOutput)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOutput));
                }

                // Without hasBackup an existing file is overwritten in place, and a failed copy
                // has no backup to fall back on.
                if (hasBackup)
                {
                    if (System.IO.File.Exists(pathOutput))
                    {
                        // As in ExtractZipPackage, only the main file's backup result gates the
                        // copy.
                        success = NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput, StringResources.GetString317(), actionType);
                        NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput + StringResources.GetString213(), StringResources.GetString317(), actionType);
                        NorraTro.Peace.Code.Utilities.CreateBakupAndMove(pathOutput + StringResources.GetString214(), StringResources.GetString317(), actionType);
                    }
                }

                if (success)
                {
                    // Example: pathOutput "/x/audio/a.mp3" with assetsSubFolder "audio" opens
                    // asset "audio/a.mp3". With no subfolder it opens "a.mp3" from the assets
                    // root.
                    string assetsPath = System.IO.Path.GetFileName(pathOutput);
                    if (!string.IsNullOrEmpty(assetsSubFolder))
                    {
                        assetsPath = System.IO.Path.Combine(assetsSubFolder, assetsPath);
                    }

                    // Open the file input stream
                    using (System.IO.BinaryReader dr = new System.IO.BinaryReader(Android.App.Application.Context.Assets.Open(assetsPath)))
                    {
                        // Open the file output stream
                        using (System.IO.BinaryWriter sw = new System.IO.BinaryWriter(new System.IO.FileStream(pathOutput, System.IO.FileMode.Create)))
                        {
                            // Setup byte buffer
                            byte[] buffer = new byte[2048];
                            // Read returns 0 only at the end of the asset stream, which ends the
                            // loop. Each pass writes just the count bytes actually read, so a
                            // short last chunk is not padded.
                            int count = 0;

                            // While the file remains, read and write out to the targeted folder
                            while ((count = dr.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                // FileMode.Create truncates an existing file, so no bytes from a
                                // longer previous file remain after the copy.
                                sw.Write(buffer, 0, count);
                            }
                        }
                    }

                    return true;
                }
            }
            catch (System.Exception ex)
            {
                // The action record, log entry and toast are all skipped when logAction is false,
                // for example when FindExistingFilePath is filling in one of the two built-in
                // asset folders.
                if (logAction)
                {
                    NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, actionType, StringResources.GetString318(), NorraTro.Peace.Code.Defaults.ActionSubType.CopyMp3FilesFromAssets, VelraVan.Code.Utilities.GetStgInfo(), ex.Message, pathOutput, assetsSubFolder);
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString317()), true);
                    VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString265(), StringResources.GetString16()));
                }
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput, StringResources.GetString317(), actionType);
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString213(), StringResources.GetString317(), actionType);
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(pathOutput + StringResources.GetString214(), StringResources.GetString317(), actionType);
            }
            return false;
        }

        /// <summary>
        /// Resolves fileName under folder pps and returns a path to an existing file, or an empty
        /// string. It tries the external folder first when requested, then the personal folder. In
        /// each location it first tries to copy the file from assets (subfolder pps) if it is
        /// missing there.
        /// </summary>
        internal static string FindExistingFilePath(bool needExternalFolder, string fileName, string pps, NorraTro.Peace.Code.Defaults.ActionType actionType)
        {
            string strFilePath = string.Empty;
            try
            {
                // Copy failures are logged only when pps is neither of the two built-in asset
                // folders, compared case-insensitively. A null pps throws here, and the method
                // then returns an empty string.
                bool logAction = pps.ToLower() != NorraTro.Peace.Code.Defaults.AzkaarPathInAssets.ToLower() && pps.ToLower() != NorraTro.Peace.Code.Defaults.AudioPathInAssets.ToLower();

                if (needExternalFolder)
                {
                    // External layout: external root, then the app's external folder name, then
                    // pps, then fileName.
                    strFilePath = System.IO.Path.Combine(UtilitiesCommon.GetExternalFolderPath(), NorraTro.Peace.Code.Defaults.ExternalFolderName, pps, fileName);
                    if (!System.IO.File.Exists(strFilePath))
                    {
                        CopyAssetToFile(strFilePath, true, actionType, pps, logAction);
                    }
                }

                // The fallback runs when the external folder was not requested, or when the
                // external file is still missing after the copy attempt.
                if (string.IsNullOrEmpty(strFilePath) || (!string.IsNullOrEmpty(strFilePath) && !System.IO.File.Exists(strFilePath)))
                {
                    strFilePath = System.IO.Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), pps, fileName);
                    if (!System.IO.File.Exists(strFilePath))
                    {
                        CopyAssetToFile(strFilePath, true, actionType, pps, logAction);
                    }
                }

                // A path whose file could not be found or copied is turned into an empty string,
                // so callers only need to check for empty.
                if (!string.IsNullOrEmpty(strFilePath) && !System.IO.File.Exists(strFilePath))
                {
                    strFilePath = string.Empty;
                }

            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString284())); }

            return strFilePath;
        }
        #endregion

        /// <summary>
        /// Returns the id of the first placed AppWidget instance, or 0 when there is none or the
        /// lookup throws. Android also uses 0 as its invalid widget id.
        /// </summary>
        internal static int GetAppWidgetId()
        {
            try
            {
                ComponentName watchWidget = new ComponentName(Xamarin.Essentials.Platform.AppContext, Java.Lang.Class.FromType(typeof(AppWidget)).Name);
                int[] ids = Android.Appwidget.AppWidgetManager.GetInstance(Xamarin.Essentials.Platform.AppContext).GetAppWidgetIds(watchWidget);
                if (ids != null && ids.Length > 0)
                {
                    return ids[0];
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString289())); }

            return 0;
        }

        /// <summary>
        /// The first item formats currentDate as it is, with the English culture. The second item
        /// shifts the date by daysCounter days and joins two formats rendered with two different
        /// cultures. Example: daysCounter -1 formats the day before currentDate. If AddDays goes
        /// past the DateTime range, the exception is caught and both items come back empty.
        /// </summary>
        internal static (string miladyOrhijari, string elaraby) FormatDatePair(DateTime currentDate, int daysCounter)
        {
            try
            {
                return (
                    currentDate.ToString(StringResources.GetString319(), NorraTro.Peace.Code.Defaults.CultureInfoEn),
                    currentDate.AddDays(daysCounter).ToString(StringResources.GetString320(), NorraTro.Peace.Code.Defaults.CultureInfoAe) +
                    currentDate.AddDays(daysCounter).ToString(StringResources.GetString321(), NorraTro.Peace.Code.Defaults.CultureInfoAr)
                    );
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString322())); }

            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// Styles the navigation bar of the given window, or of the current activity when w is
        /// null. Nothing happens when neither is available.
        /// </summary>
        internal static void ApplyNavigationBarTheme(Window w = null)
        {
            try
            {
                if (w == null)
                {
                    Activity activity = Xamarin.Essentials.Platform.CurrentActivity;
                    if (activity != null)
                    {
                        w = activity.Window;
                    }
                }

                if (w != null)
                {
                    // The base colour is black, or white under the light theme.
                    string hex = Color.FromRgb(0, 0, 0).ToHex();
                    if (VelraVan.Code.Constants.AppThemer == Themer.Light)
                    {
                        hex = Color.FromRgb(255, 255, 255).ToHex();
                    }

                    // Below API 26, black is forced when the stored setting is false.
                    // Convert.ToBoolean throws on a value that is not a boolean string, which
                    // skips all styling through the catch.
                    if (!System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString323(), StringResources.GetString324())) && (int)Build.VERSION.SdkInt < 26)
                    {
                        hex = Color.FromRgb(0, 0, 0).ToHex();
                    }

                    // SetNavigationBarColor exists only from Lollipop onward, so older devices
                    // keep their default bar.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    {
                        w.SetNavigationBarColor(Color.FromHex(hex).ToAndroid());
                    }

                    // The comparison is strictly greater than 26, so API 26 gets only the colour
                    // and no icon-contrast flag.
                    if ((int)Build.VERSION.SdkInt > 26)
                    {
                        if (VelraVan.Code.Constants.AppThemer == Themer.Light)
                        {
                            // Assigning SystemUiVisibility replaces every other visibility flag on
                            // the decor view. Light theme sets dark navigation icons; otherwise
                            // all flags are cleared.
                            w.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightNavigationBar;
                        }
                        else
                        {
                            w.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                        }
                    }
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString259())); }
        }

        /// <summary>
        /// hex must be a string that Color.FromHex accepts. A null current activity makes this a
        /// no-op through the null-conditional call.
        /// </summary>
        internal static void SetStatusBarColor(string hex)
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    Xamarin.Essentials.Platform.CurrentActivity?.Window.SetStatusBarColor(Color.FromHex(hex).ToAndroid());
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString258())); }
        }

        /// <summary>
        /// Copies fileName, plus any existing companion files, from the personal folder to the
        /// Downloads folder or the public folder. The copy is named prefix + timestamp + separator
        /// + fileName, with each part taken from resources. Returns a localized message with both
        /// paths, an error message on exception, or an empty string when the source file does not
        /// exist.
        /// </summary>
        internal static string BackupToDownloads(string fileName, bool toSaooundFolder)
        {
            string result = string.Empty;
            string sourcePath = string.Empty;
            string destinationPath = string.Empty;
            string fileNameInDestination = string.Empty;

            try
            {
                string fileInputPath = System.IO.Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), fileName);
                if (System.IO.File.Exists(fileInputPath))
                {
                    if (toSaooundFolder)
                    {
                        sourcePath = UtilitiesCommon.GetDownloadsFolderPath();
                    }
                    else
                    {
                        sourcePath = UtilitiesCommon.GetPublicFolderPath(true);
                    }

                    fileNameInDestination = StringResources.GetString325() + System.DateTime.Now.ToString(StringResources.GetString326()) + StringResources.GetString327() + fileName;
                    // The folder and the name are joined by plain concatenation, not Path.Combine,
                    // so the separator must already come from the folder path or the prefix.
                    destinationPath = sourcePath + fileNameInDestination;

                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(destinationPath)))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destinationPath));
                    }
                    // Overwrites a destination with the same name. With a timestamp in the name,
                    // that happens only when two backups fall within the timestamp's resolution.
                    System.IO.File.Copy(fileInputPath, destinationPath, true);

                    if (System.IO.File.Exists(fileInputPath + StringResources.GetString213()))
                    {
                        System.IO.File.Copy(fileInputPath + StringResources.GetString213(), destinationPath + StringResources.GetString213(), true);
                    }
                    if (System.IO.File.Exists(fileInputPath + StringResources.GetString214()))
                    {
                        System.IO.File.Copy(fileInputPath + StringResources.GetString214(), destinationPath + StringResources.GetString214(), true);
                    }

                    result = NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString328(), StringResources.GetString16()) + destinationPath + System.Environment.NewLine + NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString329(), StringResources.GetString16()) + fileInputPath + System.Environment.NewLine;
                    NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, NorraTro.Peace.Code.Defaults.ActionType.ExportFilesInternalToExternalPublic, destinationPath, ActionSubType.ExportBackupFilesPrivateToExternalPublic, fileInputPath, VelraVan.Code.Utilities.GetStgInfo());
                }
            }
            catch (System.Exception ex)
            {
                result = NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString222(), StringResources.GetString16()) + ex.Message;
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString256()));
            }

            return result;
        }

        /// <summary>
        /// Looks for prefix + fileName, with no timestamp part, in the Downloads folder or the
        /// public folder. When found, copies it over fileName in the personal folder. Returns a
        /// localized message with both paths, an error message on exception, or an empty string
        /// when no such file exists.
        /// </summary>
        internal static string RestoreFromDownloads(string fileName, bool fromSoundFolder)
        {
            string result = string.Empty;
            string sourcePath = string.Empty;
            string fileNameInDestination = string.Empty;
            string finalPathOutputPPS = string.Empty;

            try
            {
                if (fromSoundFolder)
                {
                    sourcePath = UtilitiesCommon.GetDownloadsFolderPath();
                }
                else
                {
                    sourcePath = UtilitiesCommon.GetPublicFolderPath(true);
                }

                fileNameInDestination = StringResources.GetString325() + fileName;
                sourcePath = sourcePath + fileNameInDestination;

                if (System.IO.File.Exists(sourcePath))
                {
                    finalPathOutputPPS = System.IO.Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), fileName);
                    // Overwrites the current personal copy without making a backup first.
                    System.IO.File.Copy(sourcePath, finalPathOutputPPS, true);

                    result = NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString330(), StringResources.GetString16()) + finalPathOutputPPS + System.Environment.NewLine + NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString329(), StringResources.GetString16()) + sourcePath + System.Environment.NewLine;
                    NorraTro.Peace.Code.Actions.SAction(Screen.PrayerTime, NorraTro.Peace.Code.Defaults.ActionType.ExportFilesInternalToExternalPublic, finalPathOutputPPS, ActionSubType.ExportBackupFilesPrivateExternalToPublic, sourcePath, VelraVan.Code.Utilities.GetStgInfo());
                }
            }
            catch (System.Exception ex)
            {
                result = NorraTro.Peace.Code.Utilities.GetResourceLng(StringResources.GetString222(), StringResources.GetString16()) + ex.Message;
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString257()));
            }

            return result;
        }

        /// <summary>
        /// Empty or null keys and values are ignored and never sent to Crashlytics.
        /// </summary>
        internal static void SetCrashlyticsKey(string key, string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetCustomKey(key, value);
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString286())); }
        }

        /// <summary>
        /// An empty or null id leaves the Crashlytics user id as it was.
        /// </summary>
        internal static void SetCrashlyticsUserId(string userId)
        {
            try
            {
                if (!string.IsNullOrEmpty(userId))
                {
                    Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetUserId(userId);
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString287())); }
        }

        /// <summary>
        /// Starts the launcher activity in a fresh task, then ends the process. The StartActivity
        /// call must come before Exit, because no code runs after Exit.
        /// </summary>
        internal static void RestartApp()
        {
            try
            {
                Context context = Xamarin.Essentials.Platform.AppContext;
                // MakeRestartActivityTask clears the existing task so the app opens at its root. A
                // package with no launch intent throws here, and the restart is skipped after
                // logging.
                Intent mystartActivity = Intent.MakeRestartActivityTask(context.PackageManager.GetLaunchIntentForPackage(context.PackageName).Component);
                mystartActivity.SetPackage(context.PackageName);
                context.StartActivity(mystartActivity);
                Java.Lang.Runtime.GetRuntime().Exit(0);
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString288())); }
        }

        /// <summary>
        /// Shows a notification that opens MainActivity with the given action when tapped. It can
        /// also carry a retry button and a dismiss button, both handled by NotificationReceiver. A
        /// button is added only when its label is non-empty; otherwise a null PendingIntent and the
        /// empty label are passed on.
        /// </summary>
        internal static void ShowNotificationWithActions(bool channelPrayer, string title, string msg, string strButtonTryAgain, string strButtonDismiss, Screen scr, IntentActions launchAppIntentAction)
        {
            try
            {
                Android.Content.Intent mainIntent = new Android.Content.Intent(Xamarin.Essentials.Platform.AppContext, typeof(MainActivity));
                mainIntent.SetAction(launchAppIntentAction.ToString());
                // The request codes differ (0 here, 15 for retry, 16 for dismiss), so the three
                // PendingIntents stay distinct. UpdateCurrent then refreshes a matching earlier
                // intent instead of creating another.
                PendingIntent resultPendingIntentLaunchApp = PendingIntent.GetActivity(Xamarin.Essentials.Platform.AppContext, 0, mainIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                PendingIntent resultPendingIntentTryAgain = null;
                if (!string.IsNullOrEmpty(strButtonTryAgain))
                {
                    Intent LaunchInitializeOrGetDiscoveryInfo = new Intent(Xamarin.Essentials.Platform.AppContext, typeof(NotificationReceiver));
                    // Retry from the Qibla screen rebroadcasts the initialize or discovery step;
                    // every other screen retries the download.
                    if (scr == Screen.Qibla)
                    {
                        LaunchInitializeOrGetDiscoveryInfo.SetAction(IntentActions.LaunchInitializeOrGetDiscoveryInfo.ToString());
                    }
                    else
                    {
                        LaunchInitializeOrGetDiscoveryInfo.SetAction(IntentActions.LaunchDownload.ToString());
                    }
                    resultPendingIntentTryAgain = PendingIntent.GetBroadcast(Xamarin.Essentials.Platform.AppContext, 15, LaunchInitializeOrGetDiscoveryInfo, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                }

                PendingIntent resultPendingIntentDismissTryAgain = null;
                if (!string.IsNullOrEmpty(strButtonDismiss))
                {
                    Intent intentDismiss = new Intent(Xamarin.Essentials.Platform.AppContext, typeof(NotificationReceiver));
                    intentDismiss.SetAction(IntentActions.Dismiss.ToString());
                    resultPendingIntentDismissTryAgain = PendingIntent.GetBroadcast(Xamarin.Essentials.Platform.AppContext, 16, intentDismiss, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                }

                UtilitiesCommon.ShowNotification(channelPrayer, title, msg, VelraVan.Code.Constants.resourceId_icon, resultPendingIntentLaunchApp, resultPendingIntentTryAgain, strButtonTryAgain, resultPendingIntentDismissTryAgain, strButtonDismiss);
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString4())); }
        }

        /// <summary>
        /// Toggles the fullscreen window flag on the current activity and does nothing when there
        /// is no activity.
        /// </summary>
        internal static void SetFullScreen(bool isFullScreen)
        {
            try
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                if (activity != null)
                {
                    if (isFullScreen)
                    {
                        activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
                    }
                    else
                    {
                        activity.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                    }
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString290())); }
        }

        /// <summary>
        /// True only for RingerMode.Silent, so vibrate mode counts as not silent. It is also false
        /// when there is no current activity, no service, or an exception, including a failed cast
        /// of the returned service to AudioManager.
        /// </summary>
        internal static bool IsPhoneSilent()
        {
            try
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                if (activity != null)
                {
                    AudioManager am = (AudioManager)(((Context)activity)).GetSystemService(StringResources.GetString102());
                    if (am != null)
                    {
                        return am.RingerMode == RingerMode.Silent;
                    }
                }
            }
            catch (System.Exception ex) { NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString291())); }

            return false;
        }
    }
}
