using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.Code
{
    // HTTP client of the app's own server. Its base address is the setting VelraVan.Code.Constants.ApiBaseUrlSettingKey.
    // Answers are JSON (lists, string arrays) or XML text (settings, database updates); any failure gives null.
    internal static class ServiceClient
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static string Url(string path, params (string, string)[] query)
        {
            string baseUrl = VelraVan.Code.Constants.GetApiBaseUrl();
            if (string.IsNullOrEmpty(baseUrl))
                return null;
            var sb = new StringBuilder(baseUrl).Append(path);
            for (int i = 0; i < query.Length; i++)
                sb.Append(i == 0 ? '?' : '&').Append(query[i].Item1).Append('=').Append(Uri.EscapeDataString(query[i].Item2 ?? string.Empty));
            return sb.ToString();
        }

        internal static async Task<string> GetStringAsync(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    request.Headers.TryAddWithoutValidation("User-Agent", VelraVan.Code.Utilities.GetUserAgent());
                    using (var response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        if (!response.IsSuccessStatusCode)
                            return null;
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        internal static async Task<T> GetAsync<T>(string url) where T : class
        {
            string json = await GetStringAsync(url).ConfigureAwait(false);
            if (string.IsNullOrEmpty(json))
                return null;
            try { return JsonConvert.DeserializeObject<T>(json); } catch { return null; }
        }

        internal static async Task<T> PostAsync<T>(string url, object body) where T : class
        {
            if (string.IsNullOrEmpty(url))
                return null;
            try
            {
                using (var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"))
                using (var response = await client.PostAsync(url, content).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        return null;
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
            catch
            {
                return null;
            }
        }

        internal static (string, string)[] App(string pkg, string versionCode)
        {
            return new[] { ("pkg", pkg), ("code", versionCode) };
        }
    }

    // The VelraVan framework's texts used in logs.
    public static class VelraVanResource
    {
        public static string Project_Version
        {
            get { return VelraVan.Code.AppInfo.AppVersionName + " (" + VelraVan.Code.AppInfo.AppVersionCode + ")"; }
        }
    }

    // The app's status and settings server.
    public static class WayServiceApp
    {
        // [latest version code, latest version name, message] of the app.
        public static Task<string[]> GetVersionInfoAsync(string pkg, string versionCode)
        {
            return ServiceClient.GetAsync<string[]>(ServiceClient.Url("api/version", ServiceClient.App(pkg, versionCode)));
        }

        // The remote settings document (XML) of this app version.
        public static Task<string> GetAppSettingsAsync(string pkg, string versionCode)
        {
            return ServiceClient.GetStringAsync(ServiceClient.Url("api/settings", ServiceClient.App(pkg, versionCode)));
        }

        public static Task<string> GetResponseAsync(string url)
        {
            return ServiceClient.GetStringAsync(url);
        }

        // Messages the server has for some installs.
        public static Task<List<ApsMsgs>> a()
        {
            return ServiceClient.GetAsync<List<ApsMsgs>>(ServiceClient.Url("api/messages", ServiceClient.App(VelraVan.Code.AppInfo.Pkg, VelraVan.Code.AppInfo.AppVersionCode)));
        }

        // Sends the kept user actions; the server answers the ids it took.
        public static Task<string[]> A(List<NorraTro.Peace.Models.Action> actions)
        {
            return ServiceClient.PostAsync<string[]>(ServiceClient.Url("api/actions", ServiceClient.App(VelraVan.Code.AppInfo.Pkg, VelraVan.Code.AppInfo.AppVersionCode)), actions);
        }

        // Tells the server this install started.
        public static Task<string> B()
        {
            return ServiceClient.GetStringAsync(ServiceClient.Url("api/start", ("pkg", VelraVan.Code.AppInfo.Pkg), ("code", VelraVan.Code.AppInfo.AppVersionCode), ("id", VelraVan.Code.AppInfo.IdFier)));
        }
    }

    // The app's data server: database versions, syncs, translators, azkaar.
    public static class QuranServiceApp
    {
        public static Task<List<Syncer>> GetSyncersAsync(string pkg, string versionCode)
        {
            return ServiceClient.GetAsync<List<Syncer>>(ServiceClient.Url("api/syncers", ServiceClient.App(pkg, versionCode)));
        }

        public static Task<List<SyncerHadiths>> GetSyncerHadithsAsync(string pkg, string versionCode)
        {
            return ServiceClient.GetAsync<List<SyncerHadiths>>(ServiceClient.Url("api/syncerhadiths", ServiceClient.App(pkg, versionCode)));
        }

        public static Task<List<Translators>> GetTranslatorsAsync(string pkg, string versionCode)
        {
            return ServiceClient.GetAsync<List<Translators>>(ServiceClient.Url("api/translators", ServiceClient.App(pkg, versionCode)));
        }

        public static Task<List<Azkaars>> GetItemsByAppVersion(string lastModified, string pkg, string versionCode)
        {
            return ServiceClient.GetAsync<List<Azkaars>>(ServiceClient.Url("api/azkaar", ("since", lastModified), ("pkg", pkg), ("code", versionCode)));
        }

        // The database updates document (XML) for this app version.
        public static Task<string> GetDbUpdatesAsync(string versionCode)
        {
            return ServiceClient.GetStringAsync(ServiceClient.Url("api/dbupdates", ("code", versionCode)));
        }

        // [version, url, md5] of the translation database newer than the given one.
        public static Task<string[]> GetTranslationVersionAsync(string versionCode, string currentVersion)
        {
            return ServiceClient.GetAsync<string[]>(ServiceClient.Url("api/translationversion", ("code", versionCode), ("version", currentVersion)));
        }

        // [version, url, md5] of the hadith database newer than the given one.
        public static Task<string[]> A(string versionCode, string currentVersion)
        {
            return ServiceClient.GetAsync<string[]>(ServiceClient.Url("api/hadithversion", ("code", versionCode), ("version", currentVersion)));
        }

        // [version code, ...] of the app version the data needs.
        public static Task<string[]> GetNeededApp(string versionCode, string dataVersion)
        {
            return ServiceClient.GetAsync<string[]>(ServiceClient.Url("api/neededapp", ("code", versionCode), ("version", dataVersion)));
        }
    }
}
