using System;
using System.IO;
using System.Text;

namespace NorraTro.Peace.Code
{
    // The app's error log: each error goes to the debug output and to log.txt in the app's data folder.
    // The callers name the details in several ways; the forms below all write the same entry.
    public partial class Utilities
    {
        private const string LogFileName = "log.txt";
        private const long LogFileMaxBytes = 256 * 1024;
        private static readonly object logLock = new object();

        public static void WriteLog(Exception ex)
        {
            WriteLogEntry(ex, null, null);
        }

        public static void WriteLog(Exception error, string systemMethod)
        {
            WriteLogEntry(error, systemMethod, null);
        }

        public static void WriteLog(Exception ex, string method = null, string Info = null, string HttpStatusCode = null, string Return = null,
            bool ShowInDebug = true, bool FileWrite = false, string SettingsKey = null, string SettingsValue = null,
            bool send = false, bool sendEmail = false, string descDefault = null, bool isUIThread = false,
            string person = null, string remarks = null, string professional = null)
        {
            WriteLogEntry(ex, method, Join(Info, HttpStatusCode, Return, SettingsKey, SettingsValue, descDefault, person, remarks, professional));
        }

        public static void WriteLog(Exception ex, string Method, object info = null, string file = null, string method = null, bool addDateTime = false)
        {
            WriteLogEntry(ex, Method ?? method, Join(info?.ToString(), file));
        }

        private static string Join(params string[] parts)
        {
            var sb = new StringBuilder();
            foreach (string part in parts)
            {
                if (string.IsNullOrEmpty(part))
                    continue;
                if (sb.Length > 0)
                    sb.Append(" | ");
                sb.Append(part);
            }
            return sb.ToString();
        }

        private static void WriteLogEntry(Exception ex, string method, string details)
        {
            try
            {
                string line = DateTime.UtcNow.ToString(Defaults.Qc) + " " + (method ?? string.Empty) + ": " +
                    (ex == null ? string.Empty : ex.GetType().Name + ": " + ex.Message) +
                    (string.IsNullOrEmpty(details) ? string.Empty : " [" + details + "]");
                System.Diagnostics.Debug.WriteLine(line);
                lock (logLock)
                {
                    string path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, LogFileName);
                    if (File.Exists(path) && new FileInfo(path).Length > LogFileMaxBytes)
                        File.Delete(path);
                    File.AppendAllText(path, line + Environment.NewLine + (ex?.StackTrace ?? string.Empty) + Environment.NewLine);
                }
            }
            catch
            {
                // the log never breaks the caller
            }
        }
    }
}

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        // An error of a screen.
        public static void WriteLog(Exception ex, Defaults.Screen screen, string details = null, string info = null, string more = null, bool send = false)
        {
            WriteLogEntry(ex, screen.ToString(), Join(details, info, more));
        }

        // A log entry of a message (not an exception).
        public static void WriteLog(string message, string method = null, string details = null, string info = null, string more = null, bool send = false)
        {
            WriteLogEntry(null, method, Join(message, details, info, more));
        }

        // A log entry that is not an error.
        public static void WriteLog(VelraVan.Code.Enums.Severity severity, string method, string details = null, string info = null)
        {
            WriteLogEntry(null, method, Join(severity.ToString(), details, info));
        }
    }
}
