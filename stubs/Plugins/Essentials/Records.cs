// Stand-in for Xamarin.Essentials' clipboard, share, launcher, email, app info and version tracking:
// nothing leaves the device; each records what it is given and shows it under the screen (DeviceScreen.AddNotice).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static string text;
        public static bool HasText => !string.IsNullOrEmpty(text);

        public static Task SetTextAsync(string value)
        {
            text = value;
            DeviceScreen.AddNotice("Clipboard: " + value);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            DeviceScreen.AddNotice("Share: " + string.Join(" | ", new[] { request.Title, request.Text }.Where(s => !string.IsNullOrEmpty(s))));
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            DeviceScreen.AddNotice("Launcher: " + uri);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            DeviceScreen.AddNotice("Email: to " + string.Join(", ", message.To ?? new List<string>()) + " | " + message.Subject + " | " + message.Body);
            return Task.CompletedTask;
        }
    }

    // what the installed package says of itself; the Android stand-in may set them from the manifest
    public static class AppInfo
    {
        public static string PackageName { get; set; } = "com.norratro.peace";
        public static string VersionString { get; set; } = "1.0";
        public static string BuildString { get; set; } = "1";
    }

    // keeps the versions and builds the app has run as, in Preferences
    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";
        const string BuildsKey = "VersionTracking.Builds";
        static bool tracked;
        static List<string> versions = new List<string>();
        static List<string> builds = new List<string>();

        public static void Track()
        {
            if (tracked) return;
            tracked = true;
            versions = Load(VersionsKey);
            builds = Load(BuildsKey);
            IsFirstLaunchEver = versions.Count == 0;
            IsFirstLaunchForCurrentVersion = !versions.Contains(CurrentVersion);
            IsFirstLaunchForCurrentBuild = !builds.Contains(CurrentBuild);
            if (IsFirstLaunchForCurrentVersion) { versions.Remove(CurrentVersion); versions.Add(CurrentVersion); }
            if (IsFirstLaunchForCurrentBuild) { builds.Remove(CurrentBuild); builds.Add(CurrentBuild); }
            Preferences.Set(VersionsKey, string.Join("|", versions));
            Preferences.Set(BuildsKey, string.Join("|", builds));
            DeviceScreen.AddNotice("Version tracked: " + CurrentVersion + " (" + CurrentBuild + ")" + (IsFirstLaunchEver ? ", first launch" : string.Empty));
        }

        static List<string> Load(string key)
            => (Preferences.Get(key, string.Empty) ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public static bool IsFirstLaunchEver { get; private set; }
        public static bool IsFirstLaunchForCurrentVersion { get; private set; }
        public static bool IsFirstLaunchForCurrentBuild { get; private set; }
        public static string CurrentVersion => AppInfo.VersionString;
        public static string CurrentBuild => AppInfo.BuildString;
        public static string PreviousVersion => Previous(versions, CurrentVersion);
        public static string PreviousBuild => Previous(builds, CurrentBuild);
        public static string FirstInstalledVersion => versions.FirstOrDefault();
        public static string FirstInstalledBuild => builds.FirstOrDefault();
        public static IEnumerable<string> VersionHistory => versions;
        public static IEnumerable<string> BuildHistory => builds;

        static string Previous(List<string> list, string current)
        {
            int i = list.IndexOf(current);
            return i > 0 ? list[i - 1] : null;
        }
    }
}
