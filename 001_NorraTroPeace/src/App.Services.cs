/*
 * Runs the app's background version check, remote settings fetch, status check and resource
 * refresh. Each entry point is fire-and-forget and logs its own exceptions instead of throwing.
 * CheckRemoteSettings fetches settings XML and, when LoadSettings accepts it, passes the same
 * document to LoadSettingsAsync and ApplyPrayerInterval. LoadSettingsAsync calls SendRequestAsync
 * for each resource set, and that calls FetchResultsAsync to back up, download and, if needed,
 * restore files. The static flags isBusy, isSyncPending, isPrimaryActive and isReportSent are
 * shared by these methods and stop their runs from overlapping.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using AppInfo = VelraVan.Code.AppInfo;
using Utilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace
{
    public partial class App : Application
    {

        /// <summary>
        /// Async void, so callers cannot await it and every failure ends in the catch below, where
        /// it is only logged. The holder keeps the fetched state for RunTimedSync, which runs
        /// later.
        /// </summary>
        private async void InitializeServices()
        {
            var holder = new SettingsHolder();
            holder.owner = this;
            try
            {

                // With no stamp stored, the default is now minus VersionCheckDays, so the start
                // time lands just before now and the first launch checks at once. With 7 days, a
                // stamp saved on day 1 gives a start of day 8, and checks are skipped until then.
                holder.key = Utilities.GetSettings(StringTable.VersionCheckStampKey(), DateTime.UtcNow.AddDays(-Defaults.VersionCheckDays).ToString(Defaults.DateTimeFormat));
                holder.startTime = Utilities.ParseToDateTime(holder.key).AddDays(Defaults.VersionCheckDays);

                if (holder.startTime < DateTime.UtcNow)
                {
                    // A null result leaves the stamp unchanged, so the next launch tries again.
                    holder.values = await WayServiceApp.GetVersionInfoAsync(AppInfo.Pkg, AppInfo.AppVersionCode);

                    if (holder.values != null)
                    {
                        // Only a non-null reply resets the throttle stamp. The check and all its
                        // inputs are then recorded as an action.
                        Utilities.SetSettings(StringTable.VersionCheckStampKey(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));

                        Actions.SAction(Defaults.Screen.AppShell, Defaults.ActionType.Application,
                            holder.key, Defaults.ActionSubType.Check, DateTime.UtcNow.ToString(Defaults.DateTimeFormat),
                            AppInfo.Pkg, AppInfo.AppVersionCode, string.Join(StringTable.GetString94(), holder.values), holder.key, holder.startTime.ToString(),
                            Utilities.ParseToDateTime(holder.key).ToString(), DateTime.UtcNow.ToString(), null);
                    }

                    if (holder.values != null && holder.values.Length != 0)
                    {
                        // Both codes must parse as integers, and the server code must be strictly
                        // greater than the installed one.
                        bool isNewerVersion = Convert.ToInt32(holder.values[0]) > Convert.ToInt32(AppInfo.AppVersionCode);
                        // Support ends values[2] days after the date in values[1]. With 30 in
                        // values[2], it counts as expired once more than 30 days have passed since
                        // that date.
                        bool isSupportExpired = Utilities.ParseToDateTime(holder.values[1]).AddDays(Convert.ToInt32(holder.values[2])) < DateTime.UtcNow;

                        // The timed sync is scheduled only when all three hold: the reply has more
                        // than ten entries, the server version is newer, and support has expired.
                        if ((holder.values != null && holder.values.Length > 10) & isNewerVersion & isSupportExpired)
                        {
                            // RunTimedSync is queued on the main thread instead of running on this
                            // continuation.
                            Device.BeginInvokeOnMainThread(holder.RunTimedSync);
                        }
                    }
                }
            }

            #pragma warning disable CA1031
            catch (Exception wEx)
            #pragma warning disable CA1031
            {
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.InitializeServicesName()));
            }


        }

        /// <summary>
        /// Handles the English, Arabic and French sets in that fixed order, awaiting each before
        /// the next. A set whose paths or version read back empty is skipped by SendRequestAsync.
        /// </summary>
        private static async void LoadSettingsAsync(XDocument document)
        {
            #pragma warning disable CA1031
            try
            {
                string englishPaths = ReadXmlString(document, StringTable.EnglishResourcePathsKey(), string.Empty);
                string englishVersion = ReadXmlString(document, StringTable.GetString251(), string.Empty);
                bool englishUpdated = await SendRequestAsync(englishPaths, englishVersion, StringTable.GetString251(), Defaults.SetVerResourceEn);
                // The new version is stored and that language reloaded only after its files were
                // downloaded.
                if (englishUpdated)
                {
                    Defaults.SetVerResourceEn = englishVersion;
                    TranslateResourceManager.LoadLocalization(false, true, Defaults.Languages.En);
                }

                string arabicPaths = ReadXmlString(document, StringTable.ArabicResourcePathsKey(), string.Empty);
                string arabicVersion = ReadXmlString(document, StringTable.GetString252(), string.Empty);
                bool arabicUpdated = await SendRequestAsync(arabicPaths, arabicVersion, StringTable.GetString252(), Defaults.SetVerResourceAr);
                if (arabicUpdated)
                {
                    Defaults.SetVerResourceAr = arabicVersion;
                    TranslateResourceManager.LoadLocalization(false, true, Defaults.Languages.Ar);
                }

                string frenchPaths = ReadXmlString(document, StringTable.FrenchResourcePathsKey(), string.Empty);
                string frenchVersion = ReadXmlString(document, StringTable.GetString253(), string.Empty);
                bool frenchUpdated = await SendRequestAsync(frenchPaths, frenchVersion, StringTable.GetString253(), Defaults.SetVerResourceFr);
                if (frenchUpdated)
                {
                    Defaults.SetVerResourceFr = frenchVersion;
                    TranslateResourceManager.LoadLocalization(false, true, Defaults.Languages.Fr);
                }

                // If any language updated, localization is reloaded once more with no language
                // given.
                if (arabicUpdated | englishUpdated | frenchUpdated)
                {
                    TranslateResourceManager.LoadLocalization(false, true, null);
                }

                string extraPaths = ReadXmlString(document, StringTable.ExtraResourcePathsKey(), string.Empty);
                string extraVersion = ReadXmlString(document, StringTable.ExtraResourceVersionKey(), string.Empty);
                // Extra resources only record their new version, and no localization reload
                // follows.
                if (await SendRequestAsync(extraPaths, extraVersion, StringTable.ExtraResourceVersionKey(), Defaults.ExtraResourceVersion))
                {
                    Defaults.ExtraResourceVersion = extraVersion;
                }
            }
            catch (Exception wEx)
            {
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.LoadSettingsAsyncName()));
            }
        }

        /// <summary>
        /// Returns true only when the stored version is below remoteVersion and the download
        /// succeeds. Empty paths or version, an equal or higher local version, or any exception
        /// give false.
        /// </summary>
        private static async Task<bool> SendRequestAsync(string resourcePaths, string remoteVersion,
                                            string key, string localVersion)
        {
            bool restored = false;

            #pragma warning disable CA1031
            try
            {
                if (resourcePaths != string.Empty && remoteVersion != string.Empty)
                {
                    string _locVer = Utilities.GetSettings(key, StringTable.GetString64());
                    // Getting back the default passed above means nothing is stored under key yet,
                    // so localVersion is saved and used.
                    if (_locVer == StringTable.GetString64())
                    {
                        _locVer = localVersion;
                        Utilities.SetSettings(key, localVersion);
                    }

                    // Versions compare as invariant-culture decimals, not as text. Local 1.5
                    // against remote 1.10 gives 1.5 > 1.10, so nothing is downloaded. A
                    // non-numeric version throws, is logged, and the method returns false.
                    if (decimal.Parse(_locVer, System.Globalization.CultureInfo.InvariantCulture)
                                      < decimal.Parse(remoteVersion, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        var downloadCompleted = await FetchResultsAsync(resourcePaths);
                        // The outcome and its backup and download log are recorded whether or not
                        // the download succeeded.
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.Assets, StringTable.AssetsRestoreKey(), Defaults.ActionSubType.RestoreWeb, (downloadCompleted.Result.ToString() + StringTable.GetString94() + downloadCompleted.ResultInfo),
                                                                remoteVersion, _locVer, localVersion, resourcePaths, Utilities.GetStgInfo(),
                                                                null, null, null);

                        if (downloadCompleted.Result)
                        {
                            // The stored version advances only on success, so a failed download is
                            // retried on the next call.
                            Utilities.SetSettings(key, remoteVersion);
                            restored = true;
                        }
                    }
                }
            }
            catch (Exception wEx)
            {
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.SendRequestAsyncName()));
            }
            return restored;
        }

        private static async void CheckPrimaryStatus()
        {
            bool lockAcquired = false;

            #pragma warning disable CA1031
            try
            {
                // isReportSent marks a run in progress, so overlapping calls return without
                // sending a request.
                if (!isPrimaryActive && !isReportSent)
                {
                    // lockAcquired shows that this call set the flag, so only this call clears it
                    // in finally.
                    lockAcquired = true;
                    isReportSent = true;

                    string response = await WayServiceApp.GetResponseAsync(VelraVan.Code.Constants.PrimaryStatusUrl());
                    // Falls back to the secondary URL when the primary reply is empty or lacks the
                    // marker text.
                    if (string.IsNullOrEmpty(response) || !response.Contains(StringTable.ResponseMarker()))
                    {
                        response = await WayServiceApp.GetResponseAsync(VelraVan.Code.Constants.SecondaryStatusUrl());
                    }

                    if (!string.IsNullOrEmpty(response) && response.Contains(StringTable.ResponseMarker()))
                    {
                        isPrimaryActive = LoadSettings(XDocument.Parse(response));
                        if (isPrimaryActive)
                        {
                            // An accepted status reply clears isBusy, which lets
                            // CheckRemoteSettings fetch settings again.
                            isBusy = false;
                        }
                    }
                }
            }
            catch (Exception wEx)
            {
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.CheckPrimaryStatusName()));
            }
            finally
            {
                if (lockAcquired)
                {
                    // The flag is cleared even after an exception. Once isPrimaryActive is true,
                    // later calls skip the check.
                    isReportSent = false;
                }
            }
        }

        private static async void CheckRemoteSettings()
        {
            bool lockAcquired = false;

            #pragma warning disable CA1031
            try
            {
                // Skips when settings were already accepted (isBusy) or another fetch is running
                // (isSyncPending).
                if (!isBusy && !isSyncPending)
                {
                    lockAcquired = true;
                    isSyncPending = true;

                    string response = await WayServiceApp.GetAppSettingsAsync(AppInfo.Pkg, AppInfo.AppVersionCode);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XDocument document = XDocument.Parse(response);
                        // isBusy keeps LoadSettings' verdict. Once it is true, later calls do
                        // nothing until CheckPrimaryStatus resets it.
                        isBusy = LoadSettings(document);
                        if (isBusy)
                        {
                            Utilities.SetSettings(StringTable.GetString227(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                            RegisterPushNotifications(false);
                            // LoadSettingsAsync is async void, so it runs on unawaited while
                            // ApplyPrayerInterval reads the same document.
                            LoadSettingsAsync(document);
                            ApplyPrayerInterval(document);
                        }
                    }
                }
            }
            catch (Exception wEx)
            {
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.CheckRemoteSettingsName()));
            }
            finally
            {
                if (lockAcquired)
                {
                    isSyncPending = false;
                }
            }
        }

        /// <summary>
        /// Result is true only if every non-blank path downloads, so an empty or all-blank list
        /// gives false. ResultInfo carries the per-file backup and download log lines.
        /// </summary>
        public static async Task<Results> FetchResultsAsync(string _resoucePaths)
        {
            var _results = new Results
            {
                Result = false,
                ResultInfo = string.Empty
            };
            bool bakStatus = true;
            bool allOk = true;
            var sb = new System.Text.StringBuilder();


            #pragma warning disable CA1031
            try
            {
                await Task.Delay(Defaults.DelayTaskMillisecond);

                // Paths are separated by semicolons, so "a.db;;b.db" yields three entries and the
                // blank middle one is skipped.
                var rList = _resoucePaths.Split(';');

                foreach (var sDPF in rList)
                {
                    if (sDPF.Trim() == string.Empty)
                        continue;

                    // Reset for each entry, so an earlier file's success cannot count for this
                    // one.
                    _results.Result = false;

                    if (!string.IsNullOrEmpty(sDPF))
                    {
                        var localDownPath = DependencyService.Get<IFaces>().GetAssetFilePathLocal(sDPF, false);

                        if (System.IO.File.Exists(localDownPath))    // Create Backup before trying to download
                            bakStatus = Code.Utilities.CreateBakupAndMove(localDownPath, StringTable.FetchResultsAsyncName(), Defaults.ActionType.Assets);
                        sb.Append(StringTable.BackupLogPrefix() + sDPF + StringTable.BackupLogStatus() + bakStatus.ToString() + StringTable.BackupLogSuffix() + Utilities.GetStgInfo() + Environment.NewLine);


                        if (bakStatus) // true=backup exist || not required | false=required but not exist when required
                        {
                            // The remote address is AssetsBaseUrl joined with the relative path.
                            // The file is saved to the local path, and on failure the backup is
                            // moved back.
                            var downloadResponse = Utilities.DownloadFile(Defaults.AssetsBaseUrl + sDPF, localDownPath, false);
                            sb.Append(StringTable.DownloadLogPrefix() + downloadResponse.ToString() + Environment.NewLine);

                            if (downloadResponse.Item1)
                                _results.Result = true;
                            else
                                Code.Utilities.RestoreBakupAndMove(localDownPath, StringTable.FetchResultsAsyncName(), Defaults.ActionType.Assets);
                        }

                    }

                    // If a fails and b succeeds, the last Result is true but allOk is false, so
                    // the final Result is false.
                    allOk &= _results.Result;
                }

                _results.Result &= allOk;
            }
            catch (Exception wEx)
            {
                // Any exception fails the whole fetch, but the log gathered so far is still
                // returned.
                _results.Result = false;
                Code.Utilities.WriteLog(wEx, Utilities.GetCurrentMethod(StringTable.FetchResultsAsyncName()), Utilities.GetLiveState());
            }

            _results.ResultInfo = sb.ToString();
            return _results;
        }
    }
}
