/*
 * Keeps the app's local databases in line with the versions this build expects, repairs databases
 * that fail a probe query or a hash check, and fetches replacement or language database files from
 * a service. Versions are kept in app settings as decimal strings and compared using the invariant
 * culture. When a rebuild through the platform IFaces service reports success, the stored version
 * is rewritten and the cached static database instance is set to null, so the next GetInstance
 * call opens the new file. SyncAndGetDbSettings drives the startup work and runs the version
 * checks before the integrity probes; the restore, update and sync methods are called on their
 * own. Three static flags mark a restore or update check in progress, and the hash check and
 * translator sync read the restore flags to skip a database that is being replaced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace Data
{
    /// <summary>
    /// Has no instance members; the three flags below are the only state kept between calls, and
    /// every other value is read from settings or from the cached database instances.
    /// </summary>
    internal class DbMaintenance
    {
        /// <summary>
        /// Set for the whole run of RestoreHadithDbAsync. VerifyDbFileHashes reads it and skips the
        /// main hadith hash check while it is true, so the file being replaced is not hashed or
        /// rebuilt at the same time.
        /// </summary>
        internal static bool IsHadithRestoreRunning;
        /// <summary>
        /// Set for the whole run of RestoreTranslationDbAsync. VerifyDbFileHashes and
        /// SyncTranslators both skip translation work while it is true.
        /// </summary>
        internal static bool IsTranslationRestoreRunning;
        /// <summary>
        /// Re-entry guard for CheckQuranUpdatesAsync. A call that finds it set does nothing and
        /// returns false.
        /// </summary>
        internal static bool IsQuranCheckRunning;

        /// <summary>
        /// Downloads a content database file from url, hands it to the platform ResetDB with
        /// dbVersion, and records newVersion as the stored content version only if that reset
        /// succeeds. Because the method is async void, callers cannot await it or see its
        /// exceptions, so every failure is caught and logged here. Unlike the hadith and
        /// translation restores, no running flag guards it, so overlapping calls share the same
        /// temporary file path.
        /// </summary>
        internal static async void RestoreContentDbAsync(string newVersion, string dbVersion, string url)
        {
            try
            {
                // The await returns control to the caller before the download below, which runs
                // synchronously, starts.
                await Task.Delay(Defaults.DelayTaskMillisecond);

                // The stored content version, with the build default as fallback, is used only in
                // the two log records below.
                string dbsContent = VelraVan.Code.Utilities.GetSettings(StringTable.GetString287(), Defaults.ContentDbVersion);
                // The temporary file path is built as personal folder, then the download folder,
                // then the content file name; the folder is created when missing.
                string dataFile = DependencyService.Get<IFaces>().GetPersonalFolderPath();
                dataFile = Path.Combine(dataFile, StringTable.DownloadFolderName());
                if (!Directory.Exists(dataFile))
                {
                    Directory.CreateDirectory(dataFile);
                }
                dataFile = Path.Combine(dataFile, StringTable.ContentDownloadFileName());
                // A leftover file from an earlier run is removed so the download starts from an
                // empty target.
                if (File.Exists(dataFile))
                {
                    File.Delete(dataFile);
                }
                // DownloadFile returns a tuple whose Item1 is the success flag; the whole tuple is
                // written into the log text through ToString.
                var _result = VelraVan.Code.Utilities.DownloadFile(url, dataFile, true);
                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBContent, StringTable.DownloadResultLabel() + _result.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, null, null, null, null, null);

                if (_result.Item1)
                {
                    // The platform reset takes the downloaded file path and the expected version.
                    // Its result decides whether the stored version moves forward.
                    bool _isUpgradeVerContent = DependencyService.Get<IFaces>().ResetDB(dataFile, dbVersion);
                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBContent, StringTable.ResetResultLabel() + _isUpgradeVerContent.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, null, null, null, null, null);
                    if (_isUpgradeVerContent)
                    {
                        // The stored version is advanced only after a successful reset. Setting
                        // the cached instance to null makes the next QuranDatabase.GetInstance
                        // open the replaced file instead of the old connection.
                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString287(), newVersion);
                        QuranDatabase.instance = null;
                    }
                }
                // The temporary file is deleted after both a successful and a failed download or
                // reset, so only the reset database keeps the new content.
                if (File.Exists(dataFile))
                {
                    File.Delete(dataFile);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including folder or file access errors, ends here; the stored
                // version is left unchanged because it is only set after a successful reset.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString311()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
            }
        }

        /// <summary>
        /// Makes sure the file _fileName in the target folder has the MD5 _md5, downloading and
        /// unpacking a zip from _url when it does not. It returns true only when the hash matches,
        /// either before any download or after extraction; in that case it stores _dbVersion under
        /// the setting key _settingDbVer and clears the cached instance tied to that key. An
        /// existing file is moved to a backup before extraction and put back if the new file fails
        /// the hash check or anything throws. For example, a matching file already on disk skips
        /// the download and goes straight to storing the version.
        /// </summary>
        internal static async Task<bool> DownloadLanguageDbAsync(Defaults.Screen _screen, string _settingDbVer, string _dbVersion, string _md5, string _url, string _fileName, string _sActionType)
        {
            // These locals are declared outside the try so the catch block can log them and
            // restore the backup from _toFilePath.
            string _toFilePath = string.Empty;
            string _downloadPath = string.Empty;
            // Every log entry and backup call in this method uses the same action type, whichever
            // language database is being handled.
            Defaults.ActionType _dbType = Defaults.ActionType.DBHadithLang;
            bool _isMoveSuccess = false;
            bool hasDownloaded = false;

            try
            {
                await Task.Delay(Defaults.DelayTaskMillisecond);

                string dataFile = DependencyService.Get<IFaces>().GetPersonalFolderPath();
                // When the target equals StringTable.GetString230(), the file goes under the
                // common destination path plus Defaults.ExternalFolderName; any other target uses
                // the personal folder.
                if (_sActionType == StringTable.GetString230())
                {
                    dataFile = Path.Combine(DependencyService.Get<VelraVan.Code.IFacesCommon>().GetDestPath(), Defaults.ExternalFolderName);
                }
                if (!Directory.Exists(dataFile))
                {
                    Directory.CreateDirectory(dataFile);
                }
                string toFilePath = Path.Combine(dataFile, _fileName);
                // Refuses a file name that resolves outside the target folder. For example, folder
                // "/d/app" with name "../x.db" gives the full path "/d/x.db", which does not start
                // with "/d/app/", so the method returns false before any file is touched. A rooted
                // name also fails, because Path.Combine then returns the name unchanged.
                if (!IsInsideFolder(dataFile, toFilePath))
                {
                    return hasDownloaded;
                }
                // Copied to the outer variable only after the folder check, so the catch block
                // never restores a backup at a rejected path.
                _toFilePath = toFilePath;

                bool _isAlreadyDownload = false;
                // An existing file whose MD5 already equals the expected hash counts as
                // downloaded, and no network call is made.
                if (File.Exists(_toFilePath))
                {
                    string newMd5 = VelraVan.Code.Utilities.CalculateMD5(_toFilePath);
                    if (_md5 == newMd5)
                    {
                        _isAlreadyDownload = true;
                    }
                }

                if (!_isAlreadyDownload)
                {
                    // The archive is saved under the last path segment of the URL, for example
                    // "a/b/pack.zip" becomes "pack.zip" in the same folder. It goes through the
                    // same folder check as the target file.
                    string downloadPath = Path.Combine(dataFile, Path.GetFileName(_url));
                    if (!IsInsideFolder(dataFile, downloadPath))
                    {
                        return hasDownloaded;
                    }
                    _downloadPath = downloadPath;
                    // A leftover archive from an earlier attempt is deleted so DownloadFile writes
                    // a fresh copy.
                    if (File.Exists(_downloadPath))
                    {
                        File.Delete(_downloadPath);
                    }

                    // The stored version before the download is read only for the log entry below.
                    string _settingDbVerDownload = VelraVan.Code.Utilities.GetSettings(_settingDbVer, StringTable.GetString64());
                    var _result = VelraVan.Code.Utilities.DownloadFile(_url, _downloadPath, true);
                    Actions.SAction(Defaults.Screen.Maintenance, _dbType, StringTable.DownloadedLabel() + _result.ToString(), Defaults.ActionSubType.RestoreWeb, _settingDbVerDownload, _dbVersion, _url, _md5, _screen.ToString(), _settingDbVer, null, null, null);

                    if (_result.Item1)
                    {
                        // With no existing file there is nothing to back up, so the move counts as
                        // successful.
                        _isMoveSuccess = true;

                        if (File.Exists(_toFilePath))
                        {
                            // The current file is moved aside under the backup tag before
                            // extraction overwrites it. If this fails, extraction is skipped and
                            // the existing file stays where it is.
                            _isMoveSuccess = Utilities.CreateBakupAndMove(_toFilePath, StringTable.BackupTag(), _dbType);
                        }

                        if (_isMoveSuccess)
                        {
                            // The archive length is kept for the failure log; the sentinel from
                            // GetString64 stands when the archive file is missing.
                            string _fileLenDbUserDl = StringTable.GetString64();
                            FileInfo fileDl = new FileInfo(_downloadPath);
                            if (fileDl != null && fileDl.Exists)
                            {
                                _fileLenDbUserDl = fileDl.Length.ToString();
                            }

                            // The archive is unpacked into the target folder. The target path is
                            // then judged by its hash, not by the extraction result alone.
                            VelraVan.Code.ResultBE _ExtractZipFileResult = VelraVan.Code.Compressions.ExtractZipFile(_downloadPath, dataFile, null);

                            if (_ExtractZipFileResult.IsSuccess)
                            {
                                // The same flag now means "verified after extraction": it becomes
                                // true only if extraction succeeded and the extracted file hashes
                                // to _md5.
                                string _fileLocalMd5 = VelraVan.Code.Utilities.CalculateMD5(_toFilePath);
                                if (_md5 == _fileLocalMd5)
                                {
                                    _isAlreadyDownload = true;
                                }
                            }

                            // On a failed extraction or a hash mismatch, the details are logged
                            // and the backup is moved back in place of whatever extraction left.
                            if (!_isAlreadyDownload)
                            {
                                Actions.SAction(Defaults.Screen.Maintenance, _dbType, StringTable.GetText6027(), Defaults.ActionSubType.RestoreWeb, _isAlreadyDownload.ToString() + StringTable.GetString142() + _settingDbVer, _downloadPath, _toFilePath, _fileName, _md5, _isMoveSuccess.ToString(), VelraVan.Code.Utilities.GetStgInfo(), _ExtractZipFileResult.IsSuccess.ToString() + StringTable.GetString142() + _ExtractZipFileResult.MsgInt.ToString(), _fileLenDbUserDl);
                                Utilities.RestoreBakupAndMove(_toFilePath, StringTable.BackupTag(), _dbType);
                            }
                        }
                    }
                }

                // Shared success path for both a file that was already valid and a newly verified
                // one. The version setting is written and the backup, if any, is deleted.
                if (_isAlreadyDownload)
                {
                    hasDownloaded = true;
                    VelraVan.Code.Utilities.SetSettings(_settingDbVer, _dbVersion);
                    Utilities.DeleteBackup(_toFilePath, StringTable.BackupTag(), _dbType);
                    Actions.SAction(Defaults.Screen.Maintenance, _dbType, StringTable.BackupTag(), Defaults.ActionSubType.RestoreWeb, _isAlreadyDownload.ToString(), _downloadPath, _toFilePath, _fileName, _md5, _isMoveSuccess.ToString(), VelraVan.Code.Utilities.GetStgInfo(), _settingDbVer, null);

                    // Maps the setting key to the cached database instance to clear, so the next
                    // GetInstance opens the new file. A key not in this chain still gets its
                    // version stored, but no instance is cleared.
                    if (_settingDbVer == StringTable.HadithExtDbVersionKey())
                    {
                        ExtraHadithDatabase.instance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithArDbVersionKey())
                    {
                        ArabicHadithDatabase.instance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithEnDbVersionKey())
                    {
                        EnglishHadithDatabase.instance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithUrDbVersionKey())
                    {
                        HadithUrDatabase.CurrentInstance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithFrDbVersionKey())
                    {
                        FrenchHadithDatabase.instance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithTrDbVersionKey())
                    {
                        HadithTrDatabase.CurrentInstance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithTmDbVersionKey())
                    {
                        HadithTmDatabase.CurrentInstance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithIdDbVersionKey())
                    {
                        HadithIdDatabase.CurrentInstance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithBdDbVersionKey())
                    {
                        BengaliHadithDatabase.instance = null;
                    }
                    else if (_settingDbVer == StringTable.HadithRuDbVersionKey())
                    {
                        HadithRuDatabase.CurrentInstance = null;
                    }
                }
                // The archive is removed whether or not verification passed. When no download
                // happened, _downloadPath is still empty and File.Exists returns false for it.
                if (File.Exists(_downloadPath))
                {
                    File.Delete(_downloadPath);
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with the paths known so far, then moves the backup back to
                // _toFilePath so an interrupted replacement leaves the earlier file in place.
                Actions.SAction(Defaults.Screen.Maintenance, _dbType, StringTable.GetText6028(), Defaults.ActionSubType.RestoreWeb, ex.Message, _downloadPath, _toFilePath, _fileName, _md5, _isMoveSuccess.ToString(), VelraVan.Code.Utilities.GetStgInfo(), _settingDbVer, null);
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6029()), true);
                Utilities.RestoreBakupAndMove(_toFilePath, StringTable.BackupTag(), _dbType);
            }

            // False for a rejected path, a failed download, failed extraction, a hash mismatch or
            // any exception.
            return hasDownloaded;
        }

        /// <summary>
        /// Returns true when path resolves to a location under folder. The base path is normalised
        /// to end in exactly one separator, so folder "/a/db" becomes "/a/db/" and the path
        /// "/a/dbx/f" is rejected even though it shares the text "/a/db". The comparison is
        /// ordinal, so case differences count as different paths.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// Replaces the main hadith database from url in the same way as the content restore, but
        /// guarded by IsHadithRestoreRunning and with progress shown on the secondary settings
        /// page. A second call while one is running does nothing. isStarted makes sure only the
        /// call that set the flag clears it in the finally block.
        /// </summary>
        internal static async void RestoreHadithDbAsync(Defaults.Screen _screen, string newVersion, string dbVersion, string url)
        {
            bool isStarted = false;
            try
            {
                try
                {
                    // The check and the set happen before the first await, so a second call made
                    // while the first is awaiting sees the flag and skips.
                    if (!IsHadithRestoreRunning)
                    {
                        isStarted = true;
                        IsHadithRestoreRunning = true;
                        // The status is set before the delay, so the restoring text appears before
                        // the download blocks.
                        NorraTro.Peace.UI.Settings.secondarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoringText(), StringTable.GetString18()));

                        await Task.Delay(Defaults.DelayTaskMillisecond);

                        // The stored hadith version, with the build default as fallback, is used
                        // only in the log records.
                        string dbsContent = VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), Defaults.HadithDbVersion);
                        string dataFile = DependencyService.Get<IFaces>().GetPersonalFolderPath();
                        dataFile = Path.Combine(dataFile, StringTable.DownloadFolderName());
                        if (!Directory.Exists(dataFile))
                        {
                            Directory.CreateDirectory(dataFile);
                        }
                        // Uses its own file name in the shared download folder, so it does not
                        // reuse the content restore's temporary file.
                        dataFile = Path.Combine(dataFile, StringTable.HadithDownloadFileName());
                        if (File.Exists(dataFile))
                        {
                            File.Delete(dataFile);
                        }
                        var _result = VelraVan.Code.Utilities.DownloadFile(url, dataFile, true);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadith, StringTable.DownloadedLabel() + _result.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, _screen.ToString(), null, null, null, null);

                        if (_result.Item1)
                        {
                            // The platform hadith reset installs the downloaded file for
                            // dbVersion; the result chooses the status text shown below.
                            bool _isUpgradeVerContent = DependencyService.Get<IFaces>().ResetDBHadith(dataFile, dbVersion);

                            if (_isUpgradeVerContent)
                            {
                                // On success the version is stored, the cached instance is
                                // cleared, and HadithsList.IsListLoaded is set to true before the
                                // restored status is shown. SetBusy(false) is called only on this
                                // branch.
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString289(), newVersion);
                                MainHadithDatabase.instance = null;
                                NorraTro.Peace.UI.HadithsList.IsListLoaded = true;

                                NorraTro.Peace.UI.Settings.secondarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoredText(), StringTable.GetString18()));
                                NorraTro.Peace.UI.Settings.secondarySetting.SetBusy(false);
                            }
                            else
                            {
                                // On failure only the status text changes; the stored version and
                                // the cached instance stay as they were.
                                NorraTro.Peace.UI.Settings.secondarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoreFailedText(), StringTable.GetString18()));
                            }
                            (string, string, string) lastHadithIds = Utilities.GetLastHadithIds();
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadith, StringTable.HadithResetResultLabel() + _isUpgradeVerContent.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, _screen.ToString(), lastHadithIds.ToString(), null, null, null);
                        }
                        // The downloaded file is deleted whether the reset worked or not.
                        if (File.Exists(dataFile))
                        {
                            File.Delete(dataFile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.RestoreHadithDbName()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
                }
            }
            finally
            {
                // Clears the flag only when this call set it, so a call that skipped does not
                // release a restore that is still running.
                if (isStarted)
                {
                    IsHadithRestoreRunning = false;
                }
            }
        }

        /// <summary>
        /// Replaces the translation database from url, following the same flow as the hadith
        /// restore. It is guarded by IsTranslationRestoreRunning and reports progress on the
        /// primary settings page. While the flag is set, SyncTranslators and the translation hash
        /// check skip their work.
        /// </summary>
        internal static async void RestoreTranslationDbAsync(Defaults.Screen _screen, string newVersion, string dbVersion, string url)
        {
            bool isStarted = false;
            try
            {
                try
                {
                    // Check and set happen before the first await, so an overlapping call skips
                    // instead of downloading to the same file.
                    if (!IsTranslationRestoreRunning)
                    {
                        isStarted = true;
                        IsTranslationRestoreRunning = true;
                        NorraTro.Peace.UI.Settings.primarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoringText(), StringTable.GetString18()));

                        await Task.Delay(Defaults.DelayTaskMillisecond);

                        string dbsContent = VelraVan.Code.Utilities.GetSettings(StringTable.GetString288(), Defaults.TranslationDbVersion);
                        string dataFile = DependencyService.Get<IFaces>().GetPersonalFolderPath();
                        dataFile = Path.Combine(dataFile, StringTable.DownloadFolderName());
                        if (!Directory.Exists(dataFile))
                        {
                            Directory.CreateDirectory(dataFile);
                        }
                        dataFile = Path.Combine(dataFile, StringTable.GetText6030());
                        if (File.Exists(dataFile))
                        {
                            File.Delete(dataFile);
                        }
                        var _result = VelraVan.Code.Utilities.DownloadFile(url, dataFile, true);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, StringTable.GetText6031() + _result.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, _screen.ToString(), null, null, null, null);

                        if (_result.Item1)
                        {
                            // The platform translation reset installs the downloaded file; on
                            // success the version setting moves forward and the cached instance is
                            // cleared.
                            bool _isUpgradeVerContent = DependencyService.Get<IFaces>().ResetDBTranslation(dataFile, dbVersion);
                            if (_isUpgradeVerContent)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString288(), newVersion);
                                TranslationDatabase.Instance = null;

                                NorraTro.Peace.UI.Settings.primarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoredText(), StringTable.GetString18()));
                                NorraTro.Peace.UI.Settings.primarySetting.SetBusy(false);
                            }
                            else
                            {
                                NorraTro.Peace.UI.Settings.primarySetting.SetStatus(Utilities.GetResourceLng(StringTable.RestoreFailedText(), StringTable.GetString18()));
                            }

                            // The default from GetString230 is replaced by the first translator id
                            // read from the database after the reset. Since Instance was cleared
                            // on success, GetInstance opens the new file. Any error here is
                            // ignored because the value is only used in the log record.
                            string translatorId = StringTable.GetString230();
                            try
                            {
                                List<Translators> lstTranslators = TranslationDatabase.GetInstance().GetAllTranslators();
                                if (lstTranslators != null && lstTranslators.Count > 0)
                                {
                                    translatorId = lstTranslators[0].TranslatorId.ToString();
                                }
                            }
                            catch
                            {
                            }
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, StringTable.GetText6032() + _isUpgradeVerContent.ToString(), Defaults.ActionSubType.RestoreWeb, dbsContent, newVersion, url, dbVersion, _screen.ToString(), translatorId, null, null, null);
                        }
                        // The temporary translation file is deleted after both outcomes.
                        if (File.Exists(dataFile))
                        {
                            File.Delete(dataFile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6033()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
                }
            }
            finally
            {
                if (isStarted)
                {
                    IsTranslationRestoreRunning = false;
                }
            }
        }

        /// <summary>
        /// Startup entry point. It runs the version checks and rebuilds first, then the integrity
        /// probes, so the probes query databases that are already at the expected version. It
        /// returns the stored content, user, more and hadith versions in that order; the
        /// translation version is not part of the tuple. If anything escapes, four empty strings
        /// are returned.
        /// </summary>
        internal static (string, string, string, string) SyncAndGetDbSettings(bool m)
        {

            try
            {

                (string, string, string, string) k = CheckDbVersions(m);

                // Runs after the version check whatever that step did; its own failures are logged
                // inside it.
                CheckDbIntegrity();

                return k;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.SyncAndGetDbSettingsName()), m);
                return (string.Empty, string.Empty, string.Empty, string.Empty);
            }

        }

        /// <summary>
        /// Runs a probe query from StringTable.DbProbeQuery against the chosen database and returns
        /// false if that query throws. It does not rebuild anything itself; the callers use a false
        /// result to decide on a rebuild. A DbName with no branch here returns true.
        /// </summary>
        internal static bool ResetDatabase(Defaults.DbName _dbName)
        {

            // Starts as true so that only an exception from the probe marks the database as
            // unusable.
            bool a8 = true;

            try
            {
                if (_dbName == Defaults.DbName.NorraTro_Peace_User_db)
                {
                    NorraTro.Peace.Data.DalUser.GetDbUser.GetSurahIdsForReciter(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_More_db)
                {
                    MoreDatabase.GetInstance().GetIdList(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_db)
                {
                    QuranDatabase.GetInstance().GetIntsForQuery(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Translation_db)
                {
                    TranslationDatabase.GetInstance().GetIdList(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_db)
                {
                    MainHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_ext_db)
                {
                    ExtraHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_ar_db)
                {
                    ArabicHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_en_db)
                {
                    EnglishHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_ur_db)
                {
                    HadithUrDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_fr_db)
                {
                    FrenchHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_tr_db)
                {
                    HadithTrDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_tm_db)
                {
                    HadithTmDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_id_db)
                {
                    HadithIdDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_bd_db)
                {
                    BengaliHadithDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
                else if (_dbName == Defaults.DbName.NorraTro_Peace_Hadith_ru_db)
                {
                    HadithRuDatabase.GetInstance().QueryIds(StringTable.DbProbeQuery());
                }
            }
            catch
            {
                a8 = false;
            }

            return a8;

        }

        /// <summary>
        /// For each main database, compares the stored version with the build's version and
        /// rebuilds through IFaces when needed. With m false, a database is rebuilt only when its
        /// stored version parses lower than the build's. With m true, every database is probed with
        /// ResetDatabase and rebuilt only when the probe fails, and errors are not logged. Each
        /// database has its own try block, so a failure or a bad version string skips that database
        /// only; the language databases are handled at the end.
        /// </summary>
        private static (string, string, string, string) CheckDbVersions(bool m)
        {

            // Declared outside the try so the tuple returned at the end still carries whatever was
            // read before an exception.
            string dbsContent = string.Empty;
            string dbsUser = string.Empty;
            string dbsMore = string.Empty;
            string dbsTranslation = string.Empty;
            string dbsHadith = string.Empty;

            try
            {
                string _dbVerContent = Defaults.ContentDbVersion;
                string _dbVerUser = Defaults.UserDbVersion;
                string _dbVerMore = Defaults.MoreDbVersion;
                string _dbVerTranslation = Defaults.TranslationDbVersion;
                string _dbVerHadith = Defaults.HadithDbVersion;

                // The GetString64 value is the fallback that marks a setting that has never been
                // written.
                dbsContent = VelraVan.Code.Utilities.GetSettings(StringTable.GetString287(), StringTable.GetString64());
                dbsUser = VelraVan.Code.Utilities.GetSettings(StringTable.UserDbVersionKey(), StringTable.GetString64());
                dbsMore = VelraVan.Code.Utilities.GetSettings(StringTable.MoreDbVersionKey(), StringTable.GetString64());
                dbsTranslation = VelraVan.Code.Utilities.GetSettings(StringTable.GetString288(), StringTable.GetString64());
                dbsHadith = VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), StringTable.GetString64());

                // A missing version is treated as a fresh install: the build's version is adopted
                // and stored before any comparison, so the checks below compare equal and do not
                // rebuild a database that was just installed.
                if (dbsUser == StringTable.GetString64())
                {
                    dbsUser = _dbVerUser;
                    VelraVan.Code.Utilities.SetSettings(StringTable.UserDbVersionKey(), _dbVerUser);
                }

                if (dbsContent == StringTable.GetString64())
                {
                    dbsContent = _dbVerContent;
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString287(), _dbVerContent);
                }

                if (dbsMore == StringTable.GetString64())
                {
                    dbsMore = _dbVerMore;
                    VelraVan.Code.Utilities.SetSettings(StringTable.MoreDbVersionKey(), _dbVerMore);
                }

                if (dbsTranslation == StringTable.GetString64())
                {
                    dbsTranslation = _dbVerTranslation;
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString288(), _dbVerTranslation);
                }

                if (dbsHadith == StringTable.GetString64())
                {
                    dbsHadith = _dbVerHadith;
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString289(), _dbVerHadith);
                }

                try
                {

                    bool _isUpgradeVerUser = false;
                    bool _isResetUser = false;

                    // Versions compare as decimals, not as dotted parts: stored "1.2" against
                    // build "1.10" gives 1.2 > 1.10, so no rebuild happens. A value that does not
                    // parse throws and skips this database's block.
                    if (m || decimal.Parse(dbsUser, CultureInfo.InvariantCulture) < decimal.Parse(_dbVerUser, CultureInfo.InvariantCulture))
                    {
                        // When m is false the inner condition is always true, so the version test
                        // alone decides. When m is true the probe decides, and a database that
                        // answers the probe is kept even though a rebuild was requested.
                        if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_User_db)))
                        {
                            // On a successful rebuild the version is stored and the cached user
                            // database instance is cleared. On failure the platform is asked to
                            // remove the user database backup.
                            _isResetUser = DependencyService.Get<IFaces>().ResetDBUser(true);
                            if (_isResetUser)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.UserDbVersionKey(), _dbVerUser);
                                NorraTro.Peace.Data.DalUser.DbUserInstance = null;
                            }
                            if (!_isResetUser)
                            {
                                DependencyService.Get<IFaces>().RemoveDBUserBak();
                            }

                            // Set whenever a rebuild was attempted, so both successful and failed
                            // attempts are logged below.
                            _isUpgradeVerUser = true;
                        }
                    }

                    // The write test on the audio queue runs only for the m path and only when the
                    // user database was not just rebuilt.
                    if (m && !_isResetUser)
                    {
                        CheckAudioQueueIntegrity();
                    }

                    if (_isUpgradeVerUser)
                    {
                        (string, int) versionInfo = Utilities.GetVersionInfo();

                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBUser, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, dbsUser, _dbVerUser, _isResetUser.ToString(), m.ToString(), versionInfo.ToString(), null, null, null, null);
                    }

                    // Runs in the background without being awaited. It gets dbsUser as read before
                    // any rebuild, because dbsUser is not updated after a reset, together with the
                    // build's user version. It runs whether or not a rebuild happened.
                    Task.Run(() => CheckUserDbUpgrade(dbsUser, _dbVerUser));
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.UserDbLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    // Same decision as for the user database, applied to the more database.
                    if (m || decimal.Parse(dbsMore, CultureInfo.InvariantCulture) < decimal.Parse(_dbVerMore, CultureInfo.InvariantCulture))
                    {
                        if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_More_db)))
                        {
                            // The azkaar rows are read before the rebuild because the reset
                            // replaces the file. Their user fields are copied back afterwards.
                            List<Azkaars> _lstAzkaarsFav = MoreDatabase.GetInstance().GetAzkaarsOrdered();

                            bool _isReset = DependencyService.Get<IFaces>().ResetDBMore(true);
                            (string, int) versionInfo = Utilities.GetVersionInfo();
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBMore, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, dbsMore, _dbVerMore, _isReset.ToString(), m.ToString(), versionInfo.ToString(), null, null, null, null);
                            if (_isReset)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.MoreDbVersionKey(), _dbVerMore);
                                dbsMore = _dbVerMore;
                                // Cleared before the loop, so the GetInstance calls below open the
                                // rebuilt file and not the old connection.
                                MoreDatabase.Instance = null;
                                if (_lstAzkaarsFav != null)
                                {
                                    // Each saved row is matched to the new database by AzkaarId,
                                    // and its favourite flag, counters, audio path, modified time
                                    // and download flag are copied over. A row with no match in
                                    // the new data is dropped. A failure on one row is logged
                                    // (when m is false) without stopping the others.
                                    foreach (Azkaars item in _lstAzkaarsFav)
                                    {
                                        try
                                        {
                                            Azkaars itemUpd = MoreDatabase.GetInstance().GetAzkaarById(item.AzkaarId);
                                            if (itemUpd != null)
                                            {
                                                itemUpd.IsFavourite = item.IsFavourite;
                                                itemUpd.Counts = item.Counts;
                                                itemUpd.CountsLife = item.CountsLife;
                                                itemUpd.CountsReset = item.CountsReset;
                                                itemUpd.CountsPlay = item.CountsPlay;
                                                itemUpd.AudioPathLocal = item.AudioPathLocal;
                                                itemUpd.ModifiedOnUtc = item.ModifiedOnUtc;
                                                itemUpd.IsDown = item.IsDown;

                                                MoreDatabase.GetInstance().UpdateAzkaar(itemUpd);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            if (!m)
                                            {
                                                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.MoreDbItemLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.MoreDbLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    // Content database: rebuilt by ResetDB(true). On success the returned tuple
                    // gets the new version and the cached QuranDatabase instance is cleared.
                    if (m || decimal.Parse(dbsContent, CultureInfo.InvariantCulture) < decimal.Parse(_dbVerContent, CultureInfo.InvariantCulture))
                    {
                        if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_db)))
                        {
                            bool _isReset = DependencyService.Get<IFaces>().ResetDB(true);
                            (string, int) versionInfo = Utilities.GetVersionInfo();
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBContent, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, dbsContent, _dbVerContent, _isReset.ToString(), m.ToString(), versionInfo.ToString(), null, null, null, null);
                            if (_isReset)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString287(), _dbVerContent);
                                dbsContent = _dbVerContent;
                                QuranDatabase.instance = null;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.ContentDbLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    // Translation database: same pattern; its version is updated here but is not
                    // part of the returned tuple.
                    if (m || decimal.Parse(dbsTranslation, CultureInfo.InvariantCulture) < decimal.Parse(_dbVerTranslation, CultureInfo.InvariantCulture))
                    {
                        if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Translation_db)))
                        {
                            bool _isReset = DependencyService.Get<IFaces>().ResetDBTranslation(true);
                            (string, int) versionInfo = Utilities.GetVersionInfo();
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, dbsTranslation, _dbVerTranslation, _isReset.ToString(), m.ToString(), versionInfo.ToString(), null, null, null, null);
                            if (_isReset)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString288(), _dbVerTranslation);
                                dbsTranslation = _dbVerTranslation;
                                TranslationDatabase.Instance = null;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.TranslationDbLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    // Main hadith database: same pattern, clearing MainHadithDatabase's cached
                    // instance on success.
                    if (m || decimal.Parse(dbsHadith, CultureInfo.InvariantCulture) < decimal.Parse(_dbVerHadith, CultureInfo.InvariantCulture))
                    {
                        if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_db)))
                        {
                            bool _isReset = DependencyService.Get<IFaces>().ResetDBHadith(true);
                            (string, int) versionInfo = Utilities.GetVersionInfo();
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadith, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, dbsHadith, _dbVerHadith, _isReset.ToString(), m.ToString(), versionInfo.ToString(), null, null, null, null);
                            if (_isReset)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString289(), _dbVerHadith);
                                dbsHadith = _dbVerHadith;
                                MainHadithDatabase.instance = null;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), StringTable.HadithDbLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                // The language databases are checked after the main ones, inside the outer try, so
                // they are skipped if an exception escapes the earlier steps.
                CheckLanguageDbVersions(m);

            }
            catch (Exception ex)
            {
                if (!m)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbVersionsName()), m);
                }
            }

            // Holds the stored versions after any rebuilds, or the values reached before an outer
            // exception.
            return (dbsContent, dbsUser, dbsMore, dbsHadith);

        }

        /// <summary>
        /// Applies the same version or probe rule to each hadith language database, but only to
        /// those whose version setting exists. A language never downloaded still holds the fallback
        /// from GetString64 and is skipped. The ext, ar, en, ur and fr databases are always
        /// checked. The tr, tm, id, bd and ru databases are checked only when storage permission is
        /// granted, and they pass false instead of true as the third argument to
        /// ResetDBHadithLanguage. Each language has its own try block.
        /// </summary>
        private static void CheckLanguageDbVersions(bool m)
        {

            try
            {

                // Shared between the blocks and reassigned at the start of each one, so a log
                // written after an error refers to the language being handled.
                string _currentDbVersion = StringTable.GetString64();
                string _updatedDbVersion = StringTable.GetString64();

                try
                {
                    _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithExtDbVersionKey(), StringTable.GetString64());
                    _updatedDbVersion = Defaults.HadithExtDbVersion;

                    // The fallback value means this language database was never installed, so
                    // there is nothing to upgrade or probe.
                    if (_currentDbVersion != StringTable.GetString64())
                    {
                        // Same decimal comparison as for the main databases, for example stored
                        // "2" against build "2.5" triggers a rebuild when m is false.
                        if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                        {
                            if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_ext_db)))
                            {
                                bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_ext_db, false, true, Defaults.ActionType.DBHadithExt);

                                // Database details are collected after the reset, so the log shows
                                // the state that results from it.
                                string _dbInfo = Utilities.GetDbInfo();

                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithExt, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                // Only a successful reset moves the stored version forward and
                                // clears the cached instance; after a failed one, the same
                                // comparison triggers another attempt on the next run.
                                if (_isReset)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.HadithExtDbVersionKey(), _updatedDbVersion);
                                    ExtraHadithDatabase.instance = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithExtLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithArDbVersionKey(), StringTable.GetString64());
                    _updatedDbVersion = Defaults.HadithArDbVersion;

                    if (_currentDbVersion != StringTable.GetString64())
                    {
                        if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                        {
                            if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_ar_db)))
                            {
                                bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_ar_db, false, true, Defaults.ActionType.DBHadithAr);

                                string _dbInfo = Utilities.GetDbInfo();

                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithAr, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                if (_isReset)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.HadithArDbVersionKey(), _updatedDbVersion);
                                    ArabicHadithDatabase.instance = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithArLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithEnDbVersionKey(), StringTable.GetString64());
                    _updatedDbVersion = Defaults.HadithEnDbVersion;

                    if (_currentDbVersion != StringTable.GetString64())
                    {
                        if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                        {
                            if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_en_db)))
                            {
                                bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_en_db, false, true, Defaults.ActionType.DBHadithEn);

                                string _dbInfo = Utilities.GetDbInfo();

                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithEn, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                if (_isReset)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.HadithEnDbVersionKey(), _updatedDbVersion);
                                    EnglishHadithDatabase.instance = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithArLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithUrDbVersionKey(), StringTable.GetString64());
                    _updatedDbVersion = Defaults.HadithUrDbVersion;

                    if (_currentDbVersion != StringTable.GetString64())
                    {
                        if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                        {
                            if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_ur_db)))
                            {
                                bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_ur_db, false, true, Defaults.ActionType.DBHadithUr);

                                string _dbInfo = Utilities.GetDbInfo();

                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithUr, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                if (_isReset)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.HadithUrDbVersionKey(), _updatedDbVersion);
                                    HadithUrDatabase.CurrentInstance = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithUrLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                try
                {
                    _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithFrDbVersionKey(), StringTable.GetString64());
                    _updatedDbVersion = Defaults.HadithFrDbVersion;

                    if (_currentDbVersion != StringTable.GetString64())
                    {
                        if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                        {
                            if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_fr_db)))
                            {
                                bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_fr_db, false, true, Defaults.ActionType.DBHadithFr);

                                string _dbInfo = Utilities.GetDbInfo();

                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithFr, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                if (_isReset)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.HadithFrDbVersionKey(), _updatedDbVersion);
                                    FrenchHadithDatabase.instance = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!m)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithFrLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                    }
                }

                // The second group is checked only with storage permission; without it those
                // databases are left untouched, whatever their versions.
                if (DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true))
                {

                    try
                    {
                        _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithTrDbVersionKey(), StringTable.GetString64());
                        _updatedDbVersion = Defaults.HadithTrDbVersion;

                        if (_currentDbVersion != StringTable.GetString64())
                        {
                            if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                            {
                                if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_tr_db)))
                                {
                                    // Same reset call as the first group except for the third
                                    // argument, which is false for every database in this group.
                                    bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_tr_db, false, false, Defaults.ActionType.DBHadithTr);

                                    string _dbInfo = Utilities.GetDbInfo();

                                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithTr, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                    if (_isReset)
                                    {
                                        VelraVan.Code.Utilities.SetSettings(StringTable.HadithTrDbVersionKey(), _updatedDbVersion);
                                        HadithTrDatabase.CurrentInstance = null;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!m)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithTrLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                        }
                    }

                    try
                    {
                        _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithTmDbVersionKey(), StringTable.GetString64());
                        _updatedDbVersion = Defaults.HadithTmDbVersion;

                        if (_currentDbVersion != StringTable.GetString64())
                        {
                            if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                            {
                                if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_tm_db)))
                                {
                                    bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_tm_db, false, false, Defaults.ActionType.DBHadithTm);

                                    string _dbInfo = Utilities.GetDbInfo();

                                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithTm, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                    if (_isReset)
                                    {
                                        VelraVan.Code.Utilities.SetSettings(StringTable.HadithTmDbVersionKey(), _updatedDbVersion);
                                        HadithTmDatabase.CurrentInstance = null;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!m)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithTmLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                        }
                    }

                    try
                    {
                        _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithIdDbVersionKey(), StringTable.GetString64());
                        _updatedDbVersion = Defaults.HadithIdDbVersion;

                        if (_currentDbVersion != StringTable.GetString64())
                        {
                            if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                            {
                                if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_id_db)))
                                {
                                    bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_id_db, false, false, Defaults.ActionType.DBHadithId);

                                    string _dbInfo = Utilities.GetDbInfo();

                                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithId, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                    if (_isReset)
                                    {
                                        VelraVan.Code.Utilities.SetSettings(StringTable.HadithIdDbVersionKey(), _updatedDbVersion);
                                        HadithIdDatabase.CurrentInstance = null;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!m)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithIdLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                        }
                    }

                    try
                    {
                        _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithBdDbVersionKey(), StringTable.GetString64());
                        _updatedDbVersion = Defaults.HadithBdDbVersion;

                        if (_currentDbVersion != StringTable.GetString64())
                        {
                            if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                            {
                                if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_bd_db)))
                                {
                                    bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_bd_db, false, false, Defaults.ActionType.DBHadithBd);

                                    string _dbInfo = Utilities.GetDbInfo();

                                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithBd, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                    if (_isReset)
                                    {
                                        VelraVan.Code.Utilities.SetSettings(StringTable.HadithBdDbVersionKey(), _updatedDbVersion);
                                        BengaliHadithDatabase.instance = null;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!m)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithBdLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                        }
                    }

                    try
                    {
                        _currentDbVersion = VelraVan.Code.Utilities.GetSettings(StringTable.HadithRuDbVersionKey(), StringTable.GetString64());
                        _updatedDbVersion = Defaults.HadithRuDbVersion;

                        if (_currentDbVersion != StringTable.GetString64())
                        {
                            if (m || decimal.Parse(_currentDbVersion, CultureInfo.InvariantCulture) < decimal.Parse(_updatedDbVersion, CultureInfo.InvariantCulture))
                            {
                                if (!m || (m && !ResetDatabase(Defaults.DbName.NorraTro_Peace_Hadith_ru_db)))
                                {
                                    bool _isReset = DependencyService.Get<IFaces>().ResetDBHadithLanguage(Defaults.DbName.NorraTro_Peace_Hadith_ru_db, false, false, Defaults.ActionType.DBHadithRu);

                                    string _dbInfo = Utilities.GetDbInfo();

                                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadithRu, m ? StringTable.ForcedResetLabel() : StringTable.VersionResetLabel(), Defaults.ActionSubType.DBReset, _currentDbVersion, _updatedDbVersion, _isReset.ToString(), m.ToString(), _dbInfo, null, null, null, null);

                                    if (_isReset)
                                    {
                                        VelraVan.Code.Utilities.SetSettings(StringTable.HadithRuDbVersionKey(), _updatedDbVersion);
                                        HadithRuDatabase.CurrentInstance = null;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!m)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), StringTable.HadithRuLogTag(), (string)null, (string)null, true, m, (string)null, (string)null);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                if (!m)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckLanguageDbVersionsName()), m);
                }
            }

        }

        /// <summary>
        /// Writes, updates and deletes a blank AudioQueue row in the user database to test that it
        /// accepts writes. cnt records the step reached: 0 if constructing the row failed, 1 for
        /// the insert, 2 for the update and 3 for the delete. The user database is rebuilt only
        /// when the error message equals MalformedDbMessage and the stack trace contains
        /// InsertStatementMarker; every other error is ignored. The value of cnt goes into the log
        /// entry.
        /// </summary>
        internal static void CheckAudioQueueIntegrity()
        {
            try
            {
                int cnt = 0;
                try
                {
                    // The row has default values only; if the delete fails after the insert
                    // succeeded, the row stays in the table.
                    AudioQueue _Row = new AudioQueue();
                    cnt = 1;
                    NorraTro.Peace.Data.DalUser.GetDbUser.InsertAudioQueue(_Row);
                    cnt = 2;
                    NorraTro.Peace.Data.DalUser.GetDbUser.UpdateAudioQueue(_Row);
                    cnt = 3;
                    NorraTro.Peace.Data.DalUser.GetDbUser.DeleteAudioQueue(_Row);
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Both conditions must hold, so a malformed-database error raised outside
                        // the insert path does not trigger a rebuild.
                        if (ex.Message == StringTable.MalformedDbMessage() && ex.StackTrace.Contains(StringTable.InsertStatementMarker()))
                        {
                            string _dbUserVersion = Defaults.UserDbVersion;
                            string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.UserDbVersionKey(), StringTable.GetString64());
                            // The version is read before the rebuild so the log can show the old
                            // and new values side by side.
                            bool _isResetUser = DependencyService.Get<IFaces>().ResetDBUser(true);

                            if (_isResetUser)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.UserDbVersionKey(), _dbUserVersion);

                                NorraTro.Peace.Data.DalUser.DbUserInstance = null;
                            }
                            // After a failed rebuild, the user database backup is removed, as in
                            // the version check.
                            if (!_isResetUser)
                            {
                                DependencyService.Get<IFaces>().RemoveDBUserBak();
                            }

                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBUser, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckUser, _currDbUserVersion, _dbUserVersion, _isResetUser.ToString(), StringTable.AudioQueueCheckTag(), cnt.ToString(), null, null, null, null);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs a fixed probe query against the user, content, translation, more and main hadith
        /// databases. A failure is always logged. A database is rebuilt only when the error message
        /// contains DbErrorPrefix followed by that exact query text, so other errors are logged and
        /// left alone. _pathDbUser holds the query text of the current probe and is reused by every
        /// block. On a successful rebuild, each block stores the build's version and clears a
        /// cached instance.
        /// </summary>
        private static void CheckDbIntegrity()
        {

            try
            {
                string _pathDbUser = string.Empty;
                try
                {
                    _pathDbUser = StringTable.UserDbQuery();
                    NorraTro.Peace.Data.DalUser.GetDbUser.GetSurahIdsForReciter(_pathDbUser);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), StringTable.UserDbIntegrityTag(), (string)null, (string)null, true, false, (string)null, (string)null);
                    // The message must name this query, which ties the rebuild to a failure of
                    // this probe and not to an unrelated exception.
                    if (ex.Message.Contains(StringTable.DbErrorPrefix() + _pathDbUser))
                    {
                        string _dbUserVersion = Defaults.UserDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.UserDbVersionKey(), StringTable.GetString64());
                        // Here the user reset is called with false, unlike the true passed by the
                        // version check and the audio queue check.
                        bool _isResetUser = DependencyService.Get<IFaces>().ResetDBUser(false);
                        if (_isResetUser)
                        {
                            VelraVan.Code.Utilities.SetSettings(StringTable.UserDbVersionKey(), _dbUserVersion);

                            NorraTro.Peace.Data.DalUser.DbUserInstance = null;
                        }

                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBUser, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckUser, _currDbUserVersion, _dbUserVersion, _isResetUser.ToString(), null, null, null, null, null, null);
                    }
                }

                try
                {
                    _pathDbUser = StringTable.StringAt1107();
                    // Content probe. The stored version is read before the reset only for the log
                    // record that follows it.
                    QuranDatabase.GetInstance().GetIntsForQuery(_pathDbUser);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), StringTable.ContentDbIntegrityTag(), (string)null, (string)null, true, false, (string)null, (string)null);
                    if (ex.Message.Contains(StringTable.DbErrorPrefix() + _pathDbUser))
                    {
                        string _currDbVersion = Defaults.ContentDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString287(), StringTable.GetString64());
                        bool _isResetUser = DependencyService.Get<IFaces>().ResetDB(false);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBContent, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckCore, _currDbUserVersion, _currDbVersion, _isResetUser.ToString(), null, null, null, null, null, null);
                        if (_isResetUser)
                        {
                            VelraVan.Code.Utilities.SetSettings(StringTable.GetString287(), _currDbVersion);

                            QuranDatabase.instance = null;
                        }
                    }
                }

                try
                {
                    // Translation probe, handled the same way: the query text sets which error
                    // message leads to a rebuild.
                    _pathDbUser = StringTable.TranslationDbQuery();
                    TranslationDatabase.GetInstance().GetIdList(_pathDbUser);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), StringTable.TranslationDbIntegrityTag(), (string)null, (string)null, true, false, (string)null, (string)null);
                    if (ex.Message.Contains(StringTable.DbErrorPrefix() + _pathDbUser))
                    {
                        string _currDbVersion = Defaults.TranslationDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString288(), StringTable.GetString64());
                        bool _isResetUser = DependencyService.Get<IFaces>().ResetDBTranslation(false);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckCore, _currDbUserVersion, _currDbVersion, _isResetUser.ToString(), null, null, null, null, null, null);
                        if (_isResetUser)
                        {
                            VelraVan.Code.Utilities.SetSettings(StringTable.GetString288(), _currDbVersion);

                            QuranDatabase.instance = null;
                        }
                    }
                }

                try
                {
                    // More database probe; a successful rebuild stores the more version and clears
                    // MoreDatabase's cached instance.
                    _pathDbUser = StringTable.MoreDbQuery();
                    MoreDatabase.GetInstance().GetIdList(_pathDbUser);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), StringTable.MoreDbIntegrityTag(), (string)null, (string)null, true, false, (string)null, (string)null);
                    if (ex.Message.Contains(StringTable.DbErrorPrefix() + _pathDbUser))
                    {
                        string _currDbVersion = Defaults.MoreDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.MoreDbVersionKey(), StringTable.GetString64());
                        bool _isResetUser = DependencyService.Get<IFaces>().ResetDBMore(false);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBMore, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckMore, _currDbUserVersion, _currDbVersion, _isResetUser.ToString(), null, null, null, null, null, null);
                        if (_isResetUser)
                        {
                            VelraVan.Code.Utilities.SetSettings(StringTable.MoreDbVersionKey(), _currDbVersion);

                            MoreDatabase.Instance = null;
                        }
                    }
                }

                try
                {
                    // Main hadith probe; a successful rebuild stores the hadith version and clears
                    // MainHadithDatabase's cached instance.
                    _pathDbUser = StringTable.HadithDbQuery();
                    MainHadithDatabase.GetInstance().QueryIds(_pathDbUser);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), StringTable.HadithDbIntegrityTag(), (string)null, (string)null, true, false, (string)null, (string)null);
                    if (ex.Message.Contains(StringTable.DbErrorPrefix() + _pathDbUser))
                    {
                        string _currDbVersion = Defaults.HadithDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), StringTable.GetString64());
                        bool _isResetUser = DependencyService.Get<IFaces>().ResetDBHadith(false);
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadith, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckHadith, _currDbUserVersion, _currDbVersion, _isResetUser.ToString(), null, null, null, null, null, null);
                        if (_isResetUser)
                        {
                            VelraVan.Code.Utilities.SetSettings(StringTable.GetString289(), _currDbVersion);

                            MainHadithDatabase.instance = null;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckDbIntegrityName()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
            }

        }

        /// <summary>
        /// Checks the content, translation and main hadith database files against the MD5 hashes
        /// built into Defaults and rebuilds a file that differs. A file is checked only if it
        /// exists and its stored version equals the build's version. The check is also skipped when
        /// the setting under the database's hash key equals that database's default version;
        /// SyncTranslators writes that value after changing translator rows. Translation and hadith
        /// are skipped while their restore is running, and each database has its own try block.
        /// </summary>
        internal static void VerifyDbFileHashes()
        {
            try
            {
                // The file name is derived from the enum member's name by replacing GetString90
                // with GetString80, then resolved to a full path by the platform.
                string dbWayName = Defaults.DbName.NorraTro_Peace_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());

                (string dbFilePath, bool isUsingDisk) = DependencyService.Get<IFaces>().GetDBFilePath(dbWayName, Defaults.ActionType.DBContent, true);
                FileInfo item = new FileInfo(dbFilePath);
                if (item.Exists)
                {
                    string _currDbVersion = Defaults.ContentDbVersion;
                    string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString287(), Defaults.ContentDbVersion);

                    // Equality is decimal, so "2.0" and "2" count as the same version. A file at
                    // an older or newer version is left to the version checks.
                    if (decimal.Parse(_currDbUserVersion, CultureInfo.InvariantCulture) == decimal.Parse(_currDbVersion, CultureInfo.InvariantCulture))
                    {
                        string _prefDbMd5 = VelraVan.Code.Utilities.GetSettings(StringTable.ContentDbHashKey(), string.Empty);
                        string _fileLocalMd5 = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                        // The hash is checked only if it could be computed. A stored hash-key
                        // value equal to the default version exempts the file, even when its hash
                        // no longer matches.
                        if (!string.IsNullOrEmpty(_fileLocalMd5) && _fileLocalMd5 != Defaults.ContentDbHash && _prefDbMd5 != Defaults.ContentDbVersion)
                        {
                            bool _isUpgradeVerUser = DependencyService.Get<IFaces>().ResetDB(false);
                            // The file is measured and hashed again after the reset, so the log
                            // shows the length and hash before and after next to the expected
                            // hash.
                            FileInfo dbUserFile = new FileInfo(dbFilePath);
                            string _fileLenDbUser = dbUserFile.Exists ? dbUserFile.Length.ToString() : StringTable.GetString64();
                            string _fileLocalMd5Db = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                            Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBContent, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckCoreHash, _currDbUserVersion, _currDbVersion, _isUpgradeVerUser.ToString(), StringTable.FileLengthPrefix() + item.Length.ToString() + StringTable.FileLengthSeparator() + _fileLenDbUser, StringTable.StoredHashPrefix() + _fileLocalMd5 + StringTable.LocalHashPrefix() + _fileLocalMd5Db + StringTable.ExpectedHashPrefix() + Defaults.ContentDbHash, null, null, null, null);
                            if (_isUpgradeVerUser)
                            {
                                VelraVan.Code.Utilities.SetSettings(StringTable.GetString287(), _currDbVersion);

                                QuranDatabase.instance = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.VerifyDbFileHashesName()), StringTable.ContentHashLogTag(), (string)null, (string)null, true, false, (string)null, (string)null);
            }

            try
            {
                // While a translation restore is running, the file may be partly written, so this
                // block does nothing.
                if (!IsTranslationRestoreRunning)
                {
                    string dbWayName = Defaults.DbName.NorraTro_Peace_Translation_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());

                    (string dbFilePath, bool isUsingDisk) = DependencyService.Get<IFaces>().GetDBFilePath(dbWayName, Defaults.ActionType.DBTranslation, true);
                    FileInfo item = new FileInfo(dbFilePath);
                    if (item.Exists)
                    {
                        string _currDbVersion = Defaults.TranslationDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString288(), Defaults.TranslationDbVersion);

                        if (decimal.Parse(_currDbUserVersion, CultureInfo.InvariantCulture) == decimal.Parse(_currDbVersion, CultureInfo.InvariantCulture))
                        {
                            string _prefDbMd5 = VelraVan.Code.Utilities.GetSettings(StringTable.TranslationDbHashKey(), string.Empty);
                            string _fileLocalMd5 = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                            // Skipped when SyncTranslators has edited the translation file,
                            // because it writes TranslationDbVersion under TranslationDbHashKey.
                            // That edit changes the file's hash, and without this condition the
                            // edited file would be rebuilt.
                            if (!string.IsNullOrEmpty(_fileLocalMd5) && _fileLocalMd5 != Defaults.TranslationDbHash && _prefDbMd5 != Defaults.TranslationDbVersion)
                            {
                                bool _isUpgradeVerUser = DependencyService.Get<IFaces>().ResetDBTranslation(false);
                                FileInfo dbUserFile = new FileInfo(dbFilePath);
                                string _fileLenDbUser = dbUserFile.Exists ? dbUserFile.Length.ToString() : StringTable.GetString64();
                                string _fileLocalMd5Db = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckCoreHash, _currDbUserVersion, _currDbVersion, _isUpgradeVerUser.ToString(), StringTable.FileLengthPrefix() + item.Length.ToString() + StringTable.FileLengthSeparator() + _fileLenDbUser, StringTable.StoredHashPrefix() + _fileLocalMd5 + StringTable.LocalHashPrefix() + _fileLocalMd5Db + StringTable.ExpectedHashPrefix() + Defaults.TranslationDbHash, null, null, null, null);
                                if (_isUpgradeVerUser)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString288(), _currDbVersion);

                                    TranslationDatabase.Instance = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.VerifyDbFileHashesName()), StringTable.TranslationHashLogTag(), (string)null, (string)null, true, false, (string)null, (string)null);
            }

            try
            {
                // Skipped while a hadith restore is replacing the file.
                if (!IsHadithRestoreRunning)
                {
                    string dbWayName = Defaults.DbName.NorraTro_Peace_Hadith_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());

                    (string dbFilePath, bool isUsingDisk) = DependencyService.Get<IFaces>().GetDBFilePath(dbWayName, Defaults.ActionType.DBHadith, true);
                    FileInfo item = new FileInfo(dbFilePath);
                    if (item.Exists)
                    {
                        string _currDbVersion = Defaults.HadithDbVersion;
                        string _currDbUserVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), Defaults.HadithDbVersion);

                        if (decimal.Parse(_currDbUserVersion, CultureInfo.InvariantCulture) == decimal.Parse(_currDbVersion, CultureInfo.InvariantCulture))
                        {
                            string _prefDbMd5 = VelraVan.Code.Utilities.GetSettings(StringTable.HadithDbHashKey(), string.Empty);
                            string _fileLocalMd5 = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                            // Same three conditions as the content and translation blocks, using
                            // the hadith hash and the hadith hash key.
                            if (!string.IsNullOrEmpty(_fileLocalMd5) && _fileLocalMd5 != Defaults.HadithDbHash && _prefDbMd5 != Defaults.HadithDbVersion)
                            {
                                bool _isUpgradeVerUser = DependencyService.Get<IFaces>().ResetDBHadith(false);
                                FileInfo dbUserFile = new FileInfo(dbFilePath);
                                string _fileLenDbUser = dbUserFile.Exists ? dbUserFile.Length.ToString() : StringTable.GetString64();
                                string _fileLocalMd5Db = VelraVan.Code.Utilities.CalculateMD5(dbFilePath);
                                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBHadith, StringTable.IntegrityCheckLabel(), Defaults.ActionSubType.IntegrityCheckHadithHash, _currDbUserVersion, _currDbVersion, _isUpgradeVerUser.ToString(), StringTable.FileLengthPrefix() + item.Length.ToString() + StringTable.FileLengthSeparator() + _fileLenDbUser, StringTable.StoredHashPrefix() + _fileLocalMd5 + StringTable.LocalHashPrefix() + _fileLocalMd5Db + StringTable.ExpectedHashPrefix() + Defaults.HadithDbHash, null, null, null, null);
                                if (_isUpgradeVerUser)
                                {
                                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString289(), _currDbVersion);

                                    MainHadithDatabase.instance = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.VerifyDbFileHashesName()), StringTable.ResultElement(), (string)null, (string)null, true, false, (string)null, (string)null);
            }
        }

        /// <summary>
        /// Asks the platform to upgrade the user database from currentVersion to newVersion. It
        /// writes a log record only when the result carries information. Being async void and
        /// started with Task.Run, it runs without the version check waiting for it, so its errors
        /// are caught and logged here.
        /// </summary>
        private static async void CheckUserDbUpgrade(string currentVersion, string newVersion)
        {
            try
            {
                Results result = await DependencyService.Get<IFaces>().CheckDBUpgradeUser(currentVersion, newVersion);
                if (!string.IsNullOrEmpty(result.ResultInfo))
                {
                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBUser, StringTable.UserDbUpgradeLabel(), Defaults.ActionSubType.Upgrade, currentVersion, newVersion, result.Result.ToString(), null, result.ResultInfo, null, null, null, null);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.UserDbUpgradeName()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
            }
        }

        /// <summary>
        /// Reloads the localization resources for language when isForced is set or when the version
        /// stored under settingKey parses lower than newVersion. The stored version moves to
        /// newVersion only when the reload loaded more than zero entries, but the method returns
        /// true whenever a reload was attempted. For example, stored "3" and new "4" with 0 entries
        /// loaded returns true and leaves "3" stored, so the next call tries again.
        /// </summary>
        internal static bool UpgradeResourceLanguage(bool isForced, string settingKey, string newVersion, string language)
        {
            bool isUpgraded = false;
            try
            {
                string currentVersion = VelraVan.Code.Utilities.GetSettings(settingKey, StringTable.GetString64());
                if (isForced || decimal.Parse(currentVersion, CultureInfo.InvariantCulture) < decimal.Parse(newVersion, CultureInfo.InvariantCulture))
                {
                    // Language info is captured before and after the reload so the log shows what
                    // changed.
                    string infoBefore = TranslateResourceManager.GetLanguageInfo(language);
                    int loadedCount = TranslateResourceManager.LoadLocalization(true, true, language);
                    if (loadedCount > 0)
                    {
                        VelraVan.Code.Utilities.SetSettings(settingKey, newVersion);
                    }
                    string infoAfter = TranslateResourceManager.GetLanguageInfo(language);
                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.Upgrade, currentVersion, Defaults.ActionSubType.ResourceUpdate, newVersion, loadedCount.ToString(), infoBefore, infoAfter, StringTable.UpgradeResourceLanguageName(), settingKey, null, null, null);
                    isUpgraded = true;
                }
            }
            catch (Exception ex)
            {
                // A stored version that does not parse throws and ends here, returning false. A
                // forced call is not logged.
                if (!isForced)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.UpgradeResourceLanguageName()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
                }
            }
            return isUpgraded;
        }

        /// <summary>
        /// Fetches the list of available database updates from the service and handles each result
        /// element. In automatic mode (isManual false) it downloads nothing: at the first newer
        /// entry whose minimum hadith version is met, it sets the return value and stops. In manual
        /// mode it downloads, one after another, each newer entry that meets the minimum and has a
        /// URL. The return value is true only in the automatic case, and IsQuranCheckRunning keeps
        /// a second call from overlapping.
        /// </summary>
        internal static async Task<bool> CheckQuranUpdatesAsync(bool isManual, bool isForced)
        {
            bool isStarted = false;
            bool hasPendingUpdate = false;
            try
            {
                try
                {
                    if (!IsQuranCheckRunning)
                    {
                        isStarted = true;
                        IsQuranCheckRunning = true;
                        bool hasStorage = DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);
                        // Runs unless this is a manual, unforced call without storage permission.
                        if (!isManual || isForced || hasStorage)
                        {
                            string resultApiService = await QuranServiceApp.GetDbUpdatesAsync(VelraVan.Code.AppInfo.AppVersionCode);
                            if (!string.IsNullOrEmpty(resultApiService))
                            {
                                XDocument doc = XDocument.Parse(resultApiService);
                                // With no stored last-check time, the current time is used, so the
                                // time gate below treats the check as having just happened.
                                string lastCheckTime = VelraVan.Code.Utilities.GetSettings(StringTable.GetString274(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));

                                foreach (XElement xe in doc.Descendants(StringTable.ResultElement()))
                                {
                                    // XElement.Attribute returns null for a missing attribute, so
                                    // reading Value then throws. The exception leaves the loop, is
                                    // logged, and ends processing of the remaining entries.
                                    _ = xe.Attribute(StringTable.IdAttribute()).Value;
                                    string _fileName = xe.Attribute(StringTable.FileNameAttribute()).Value;
                                    string _version = xe.Attribute(StringTable.VersionAttribute()).Value;
                                    string _md5 = xe.Attribute(StringTable.HashAttribute()).Value;
                                    string _url = xe.Attribute(StringTable.UrlAttribute()).Value;
                                    string _settingKey = xe.Attribute(StringTable.SettingKeyAttribute()).Value;
                                    string _minHadithVersion = xe.Attribute(StringTable.MinHadithVersionAttribute()).Value;
                                    string _autoDownload = xe.Attribute(StringTable.AutoDownloadAttribute()).Value;
                                    string _target = xe.Attribute(StringTable.TargetAttribute()).Value;

                                    string currentVersion = VelraVan.Code.Utilities.GetSettings(_settingKey, StringTable.GetString64());
                                    // The installed main hadith version is compared with each
                                    // entry's minimum, so a language pack is used only when the
                                    // main hadith database is recent enough.
                                    string hadithVersion = VelraVan.Code.Utilities.GetSettings(StringTable.GetString289(), StringTable.GetString64());

                                    // Example: stored "3" and offered "4" make isNewer true; with
                                    // hadith version "5" and minimum "5", 5 >= 5 holds, so an
                                    // automatic check reports a pending update here.
                                    bool isNewer = decimal.Parse(currentVersion, CultureInfo.InvariantCulture) < decimal.Parse(_version, CultureInfo.InvariantCulture);
                                    if (!isManual && isNewer && decimal.Parse(hadithVersion, CultureInfo.InvariantCulture) >= decimal.Parse(_minHadithVersion, CultureInfo.InvariantCulture))
                                    {
                                        hasPendingUpdate = true;
                                        break;
                                    }

                                    // Skips the entry in automatic mode, or when it is not newer,
                                    // the minimum is not met, or the URL is empty. In a forced
                                    // manual run, an entry whose autoDownload is not GetString226
                                    // is also skipped until Defaults.UpdateCheckMinutes have
                                    // passed since the last check time.
                                    if (!isManual || !isNewer || !(decimal.Parse(hadithVersion, CultureInfo.InvariantCulture) >= decimal.Parse(_minHadithVersion, CultureInfo.InvariantCulture)) || string.IsNullOrEmpty(_url)
                                        || (isForced && _autoDownload != StringTable.GetString226() && !(VelraVan.Code.Utilities.ParseToDateTime(lastCheckTime).AddMinutes((double)Defaults.UpdateCheckMinutes) < DateTime.UtcNow)))
                                    {
                                        continue;
                                    }

                                    // Downloads are awaited one at a time; after a successful one
                                    // the method waits when Defaults.WaitAfterDownload is set,
                                    // before moving to the next entry.
                                    if (await DownloadLanguageDbAsync(Defaults.Screen.App, _settingKey, _version, _md5, _url, _fileName, _target) && Defaults.WaitAfterDownload)
                                    {
                                        await Task.Delay(Defaults.DownloadWaitMillisecond);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.CheckQuranUpdatesName()), VelraVan.Code.Utilities.GetLiveState(), (string)null, (string)null, true, false, (string)null, (string)null);
                }
            }
            finally
            {
                // Only the call that set the flag clears it, so a call that found a check in
                // progress leaves it set.
                if (isStarted)
                {
                    IsQuranCheckRunning = false;
                }
            }
            // False after an exception, in manual mode, or when the guard was already set.
            return hasPendingUpdate;
        }

        /// <summary>
        /// Merges the translator list from the service into the local translation database. Rows
        /// are matched by TranslatorKey; a local row whose TranslatorVer differs gets every field
        /// overwritten, and a key missing locally is inserted. Local rows the service does not list
        /// are left alone. Each change writes TranslationDbVersion under TranslationDbHashKey,
        /// which makes VerifyDbFileHashes skip the translation hash check that would otherwise
        /// rebuild the edited file. Reading Result blocks the calling thread until the service
        /// responds.
        /// </summary>
        internal static void SyncTranslators(Defaults.Screen _screen)
        {
            try
            {
                // Does nothing during a translation restore, so no rows are written into a
                // database that is being replaced.
                if (!IsTranslationRestoreRunning)
                {
                    List<Translators> lstLocal = TranslationDatabase.GetInstance().GetTranslators(false, false);
                    List<Translators> lstServer = QuranServiceApp.GetTranslatorsAsync(VelraVan.Code.AppInfo.Pkg, VelraVan.Code.AppInfo.AppVersionCode).Result;
                    int updatedCount = 0;
                    int insertedCount = 0;
                    int totalCount = 0;
                    // The lock's body is the if statement below, so the whole merge loop runs
                    // while MaintenanceTask.DbChangeLock is held.
                    lock (MaintenanceTask.DbChangeLock)
                    if (lstServer != null && lstServer.Count > 0)
                    {
                        totalCount = lstServer.Count;
                        foreach (Translators item in lstServer)
                        {
                            try
                            {
                                // Lookup by key; the version test on the next line decides between
                                // update, insert or no change. A matching row with the same
                                // version is left unchanged.
                                Translators itemLocal = lstLocal.Find(x => x.TranslatorKey == item.TranslatorKey);
                                if (itemLocal != null && itemLocal.TranslatorVer != item.TranslatorVer)
                                {
                                    itemLocal.Language = item.Language;
                                    itemLocal.TranslatorAr = item.TranslatorAr;
                                    itemLocal.TranslatorEn = item.TranslatorEn;
                                    itemLocal.TranslatorId = item.TranslatorId;
                                    itemLocal.TranslatorKey = item.TranslatorKey;
                                    itemLocal.TranslatorShort = item.TranslatorShort;
                                    itemLocal.TranslatorVer = item.TranslatorVer;
                                    itemLocal.IsRTL = item.IsRTL;
                                    itemLocal.IsHTML = item.IsHTML;
                                    itemLocal.CreatedOn = item.CreatedOn;
                                    itemLocal.ModifiedOn = item.ModifiedOn;
                                    itemLocal.IsActive = item.IsActive;
                                    itemLocal.OrderNo = item.OrderNo;
                                    TranslationDatabase.GetInstance().UpdateTranslator(itemLocal);
                                    // Written after each change, not once after the loop, so the
                                    // hash-check exemption is in place even if a later row fails.
                                    VelraVan.Code.Utilities.SetSettings(StringTable.TranslationDbHashKey(), Defaults.TranslationDbVersion);
                                    updatedCount++;
                                }
                                else if (itemLocal == null)
                                {
                                    TranslationDatabase.GetInstance().InsertTranslator(item);
                                    VelraVan.Code.Utilities.SetSettings(StringTable.TranslationDbHashKey(), Defaults.TranslationDbVersion);
                                    insertedCount++;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // A log record is written only when at least one row was updated or inserted.
                    if (updatedCount > 0 || insertedCount > 0)
                    {
                        Actions.SAction(_screen, Defaults.ActionType.DBTranslation, StringTable.SyncTranslatorsName(), Defaults.ActionSubType.Sync, StringTable.UpdatedCountPrefix() + updatedCount.ToString() + StringTable.InsertedCountPrefix() + insertedCount.ToString(), totalCount.ToString() + StringTable.GetString110() + lstServer?.ToString() != null ? lstServer.Count.ToString() : string.Empty, null, null, null, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the local read or the service call end here, and no rows are
                // written.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.SyncTranslatorsName()), (string)null, (string)null, (string)null, true, false, (string)null, (string)null);
            }
        }
    }
}
