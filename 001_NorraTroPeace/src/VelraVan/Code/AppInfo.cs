using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace VelraVan.Code
{
    // What the running app and device are; filled by Utilities.InitializeVariables from IFacesCommon.
    public static class AppInfo
    {
        public static string Pkg = "com.norratro.peace";
        public static string AppVersionName = "1.0";
        public static string AppVersionCode = "1";
        public static string IdFier = string.Empty;
        public static string IdDi = Guid.NewGuid().ToString("N");
        public static string Man = "unknown";
        public static string Dnm = "device";
        public static string Version = Environment.OSVersion.Version.ToString();
        public static int VersionMajor = Environment.OSVersion.Version.Major;
        public static int SdkNumber = 33;
    }

    // The package name, as the Android head reads it for its storage path.
    public static class DAI
    {
        public static string Pkg = AppInfo.Pkg;
    }

    public static class TimeInfo
    {
        public static string TimeZoneDisplayName
        {
            get { return TimeZoneInfo.Local.DisplayName; }
        }
    }

    // Imported statically by NorraTro.Peace.Code.Utilities; no member is read from it.
    public static class ResourceLng
    {
    }

    public static class ConstantsShare
    {
        public static string AppStorePath
        {
            get { return "https://play.google.com/store/apps/details?id=" + AppInfo.Pkg; }
        }
    }

    public class LangPreferences
    {
        public string Language
        {
            get { return Utilities.GetSettings(Constants.Setting_Language, "en"); }
        }
    }

    public static class AppConstant
    {
        public static readonly LangPreferences LangPreferences = new LangPreferences();
    }

    public class ResultBE
    {
        public bool IsSuccess { get; set; }
        public string Msg { get; set; }
        public int MsgInt { get; set; }
    }

    public static class Compressions
    {
        // Extracts every entry of the zip file into the output folder.
        public static ResultBE ExtractZipFile(string zipPath, string outputFolder, string password = null)
        {
            var result = new ResultBE();
            try
            {
                Directory.CreateDirectory(outputFolder);
                using (var zip = new ZipFile(zipPath))
                {
                    if (!string.IsNullOrEmpty(password))
                        zip.Password = password;
                    foreach (ZipEntry entry in zip)
                    {
                        if (!entry.IsFile)
                            continue;
                        string target = Path.GetFullPath(Path.Combine(outputFolder, entry.Name));
                        if (!target.StartsWith(Path.GetFullPath(outputFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                            continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (var input = zip.GetInputStream(entry))
                        using (var output = File.Create(target))
                            input.CopyTo(output);
                        result.MsgInt++;
                    }
                }
                result.IsSuccess = true;
                result.Msg = "OK";
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.Msg = ex.Message;
            }
            return result;
        }
    }
}

namespace VelraVan.Code.Libraries
{
    public static class UserSettings
    {
        public static string GetLangCode()
        {
            return Utilities.GetSettings(Constants.Setting_Language, "en");
        }
    }
}

namespace VelraVan.Code.API
{
    public static class API
    {
        // The data source the app's server calls go to.
        public static string DataWahy()
        {
            return Constants.GetApiBaseUrl();
        }
    }
}

namespace WayStatusServer.Common.Data
{
    public static class Common
    {
        public const string ResourceTextKey_TextOkay = "TextOkay";
        public const string ResourceTextKey_TextMessage = "TextMessage";
        public const string ResourceTextKey_TermsAndConditions = "TermsAndConditions";
        public const string ResourceTextKey_TermsAndConditionsEn = "TermsAndConditionsEn";
        public const string ResourceTextKey_TermsAndConditionsFr = "TermsAndConditionsFr";
    }
}
