using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static VelraVan.Code.Enums;

namespace VelraVan.Code
{
    // The app's shared helpers: settings, logging context, toasts, sharing, connectivity and files.
    public static class Utilities
    {
        public static bool EnableLog;
        public static bool isDebug;
        public static bool KeepAlive = true;
        public static bool CheckLiveDirectEnabled = true;
        public static int IsLive = 1;
        public static DateTime StartTimeUtc = DateTime.UtcNow;

        private static string startId;
        private static readonly HttpClient liveClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private static IFacesCommon Faces
        {
            get { try { return Xamarin.Forms.DependencyService.Get<IFacesCommon>(); } catch { return null; } }
        }

        #region Settings
        public static string GetSettings(string key, object o1 = null)
        {
            string def = o1 == null ? null : Convert.ToString(o1, CultureInfo.InvariantCulture); // no default: null when unset
            if (string.IsNullOrEmpty(key))
                return def;
            return Xamarin.Essentials.Preferences.Get(key, def);
        }

        public static void SetSettings(string key, object value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            Xamarin.Essentials.Preferences.Set(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public static void RemoveSettings(string key)
        {
            if (!string.IsNullOrEmpty(key))
                Xamarin.Essentials.Preferences.Remove(key);
        }
        #endregion

        #region Start
        public static void InitializeVariables()
        {
            StartTimeUtc = DateTime.UtcNow;
            startId = null;
            GetStartId();
            IFacesCommon faces = Faces;
            if (faces == null)
                return;
            AppInfo.Pkg = faces.GetPkg();
            DAI.Pkg = AppInfo.Pkg;
            AppInfo.AppVersionName = faces.GetAppVersionName();
            AppInfo.AppVersionCode = faces.GetAppVersionCode();
            AppInfo.IdFier = faces.GetIdentifier();
            AppInfo.SdkNumber = faces.GetSdkNumber();
        }

        public static string GetStartId()
        {
            if (startId == null)
                startId = StartTimeUtc.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + GetShortId();
            return startId;
        }

        public static string GetShortId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string GetStampDurationFromStart()
        {
            return GetStampDurationFromPast(StartTimeUtc);
        }

        public static string GetStampDurationFromPast(DateTime past)
        {
            TimeSpan span = DateTime.UtcNow - past.ToUniversalTime();
            return ((long)span.TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        public static string GetStampDurationFromPast(string past)
        {
            return GetStampDurationFromPast(ParseToDateTime(past));
        }
        #endregion

        #region Logging context
        // The name of the method being logged: the given name, or the exception's or method's, or else the caller's.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod(object source = null)
        {
            System.Reflection.MethodBase method;
            if (source is string name && !string.IsNullOrEmpty(name))
                return name;
            else if (source is Exception ex)
                method = ex.TargetSite;
            else if (source is System.Reflection.MethodBase given)
                method = given;
            else
                method = new StackFrame(1, false).GetMethod();
            return method == null ? string.Empty : method.DeclaringType?.Name + "." + method.Name;
        }

        // Writes the error to the app's log.
        public static void WriteLog(this Exception exception, string method, string details = null)
        {
            NorraTro.Peace.Code.Utilities.WriteLog(exception, method, details);
        }

        public static string GetException(Exception ex)
        {
            if (ex == null)
                return string.Empty;
            var sb = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
                sb.AppendLine(e.GetType().Name + ": " + e.Message);
            sb.Append(ex.StackTrace);
            return sb.ToString();
        }

        public static string GetStgInfo()
        {
            try
            {
                IFacesCommon faces = Faces;
                if (faces != null)
                {
                    var info = faces.GetInternalStorageSpaceInfo();
                    return "used " + info.usedInGigaBytes.ToString("0.00", CultureInfo.InvariantCulture) + "GB free " + info.freeInGigaBytes.ToString("0.00", CultureInfo.InvariantCulture) + "GB";
                }
                var drive = new DriveInfo(Path.GetFullPath(Xamarin.Essentials.FileSystem.AppDataDirectory));
                return "free " + (drive.AvailableFreeSpace / 1073741824.0).ToString("0.00", CultureInfo.InvariantCulture) + "GB";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string GetUserAgent()
        {
            return AppInfo.Pkg + "/" + AppInfo.AppVersionName + " (" + AppInfo.AppVersionCode + "; Android " + AppInfo.Version + ")";
        }

        public static string GetSystemTheme()
        {
            var app = Xamarin.Forms.Application.Current;
            return app == null ? "Unspecified" : app.RequestedTheme.ToString();
        }
        #endregion

        #region Device
        // Shows the message as a toast (through the platform); false when there is nothing to show or no platform.
        public static bool ShowToast(string message, EnmToastLength enmToastLength = EnmToastLength.Short, bool forceShowToast = false, string actionButtonText = null, EnmActionIntent enmActionIntent = EnmActionIntent.None)
        {
            IFacesCommon faces = Faces;
            if (string.IsNullOrEmpty(message) || faces == null)
                return false;
            faces.ShowToast(message, enmToastLength, forceShowToast, actionButtonText, enmActionIntent);
            return true;
        }

        public static void CancelToast()
        {
            Faces?.CancelToast();
        }

        public static async Task ShareUri(string text, string title, bool isText = false)
        {
            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest { Text = text, Title = title });
        }

        public delegate void PermissionResponseHandler(int requestCode, bool requestResult);

        // Raised when the platform answers a permission request.
        public static event PermissionResponseHandler OnPermissionResponse;

        public static void PermissionResponse(int requestCode, bool allPermissionsGranted)
        {
            OnPermissionResponse?.Invoke(requestCode, allPermissionsGranted);
        }

        public static string GetResource(string key, string defaultValue = null)
        {
            var app = Xamarin.Forms.Application.Current;
            if (string.IsNullOrEmpty(key) || app == null || !app.Resources.TryGetValue(key, out object value) || value == null)
                return defaultValue;
            if (value is Xamarin.Forms.Color color)
                return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", (int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
            return value.ToString();
        }
        #endregion

        #region Connectivity
        public static bool CheckLive(bool checkDirect = false, bool showToast = false)
        {
            bool live = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            if (live && checkDirect && CheckLiveDirectEnabled)
                live = CheckLiveDirect();
            IsLive = live ? 1 : 0;
            return live;
        }

        public static bool CheckLiveDirect(string url = null)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                    url = string.IsNullOrEmpty(Constants.LiveUrlPeace) ? Constants.GetApiBaseUrl() : Constants.LiveUrlPeace;
                if (string.IsNullOrEmpty(url))
                    return false;
                using (var response = liveClient.Send(new HttpRequestMessage(HttpMethod.Head, url)))
                    return (int)response.StatusCode < 500;
            }
            catch
            {
                return false;
            }
        }

        public static string GetLiveState()
        {
            return "IsLive: " + IsLive + " Network: " + Xamarin.Essentials.Connectivity.NetworkAccess;
        }

        public static void CheckServerCertificateValidation()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
        }

        public static void AbortWebRequest(HttpWebRequest request)
        {
            try { request?.Abort(); } catch { }
        }

        public static string GetResponseHeaders(WebResponse response)
        {
            if (response == null)
                return string.Empty;
            return string.Join("; ", response.Headers.AllKeys.Select(k => k + "=" + response.Headers[k]));
        }

        public static string GetFileNameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? Path.GetFileName(uri.LocalPath) : Path.GetFileName(url);
        }

        public static (bool, string) DownloadFile(string url, string destinationPath, bool overwrite)
        {
            try
            {
                if (File.Exists(destinationPath) && !overwrite)
                    return (true, destinationPath);
                string folder = Path.GetDirectoryName(destinationPath);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", GetUserAgent());
                    using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        if (!response.IsSuccessStatusCode)
                            return (false, GetFileNameFromUrl(url) + " " + (int)response.StatusCode);
                        using (var input = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                        using (var output = File.Create(destinationPath))
                            input.CopyTo(output);
                    }
                }
                return (true, destinationPath);
            }
            catch (Exception ex)
            {
                return (false, GetFileNameFromUrl(url) + " " + ex.Message);
            }
        }
        #endregion

        #region Files and text
        public static string CalculateMD5(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return string.Empty;
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(filePath))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
        }

        public static void WriteToXmlFile<T>(string filePath, T item)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StreamWriter(filePath, false))
                serializer.Serialize(writer, item);
        }

        public static T ReadFromXmlFile<T>(string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(filePath))
                return (T)serializer.Deserialize(reader);
        }

        public static string RemoveSpecialCharactersAll(string text, bool keepSpaces)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c) || char.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark || (keepSpaces && c == ' '))
                    sb.Append(c);
            }
            return Regex.Replace(sb.ToString(), " {2,}", " ").Trim();
        }

        public static DateTime ParseToDateTime(string value)
        {
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime result))
                return result;
            if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                return result;
            if (long.TryParse(value, out long ticks) && ticks > 0)
                return new DateTime(ticks, DateTimeKind.Utc);
            return DateTime.MinValue;
        }

        public static string FormatTimeMinuteSeconds(double totalSeconds)
        {
            var span = TimeSpan.FromSeconds(Math.Max(0, totalSeconds));
            return ((int)span.TotalMinutes).ToString("00", CultureInfo.InvariantCulture) + ":" + span.Seconds.ToString("00", CultureInfo.InvariantCulture);
        }

        public static string ConvertTimeZoneSpanToNumber(TimeSpan offset)
        {
            return (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString("hh\\:mm", CultureInfo.InvariantCulture);
        }

        public static double GetDoubleTwoDecimal(double value)
        {
            return Math.Round(value, 2);
        }
        #endregion
    }
}
