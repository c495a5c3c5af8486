/*
 * Implements the IFaces operations on Android and registers them with Xamarin.Forms'
 * DependencyService through the assembly attribute, so shared code can reach device features. Most
 * members wrap one call into Utilities, UtilitiesCommon, AlarmScheduler, AudioPlayerWrapper or
 * PrayerWidgetUpdater inside a try/catch that logs through WriteLog and returns a neutral value
 * such as false, string.Empty, zero or null. The database methods build file names from
 * Defaults.DbName members and fill them from bundled assets or zip packages, in the personal
 * folder or the external app folder. ResetDBUser with keepUserData copies the live user database
 * aside under the DataUserBk name, and CheckDBUpgradeUser later merges rows from that copy back
 * into the fresh database table by table, then deletes it. Localization loading, Qibla bearing
 * math, navigation-bar styling and audio volume cover the remaining device-facing calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Webkit;
using AndroidX.Core.View;
using PrayerAlarms;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using VelraVan.Droid.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Action = NorraTro.Peace.Models.Action;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Code.Faces))]

namespace NorraTro.Peace.Droid.Code
{
    /// <summary>
    /// Holds no fields, so each call works only from its arguments, Defaults and Constants values
    /// and the static helpers; instances carry no state between calls.
    /// </summary>
    public class Faces : IFaces
    {
        /// <summary>
        /// Returns the full path of a database file and whether it was copied from assets during
        /// this call. An existing file is never replaced here, so the flag is false whenever the
        /// file is already present. On any exception the tuple is (string.Empty, false), and the
        /// empty path is the only way to tell that case from a copy that returned false.
        /// </summary>
        public (string, bool) GetDBFilePath(string dbLocalPath, Defaults.ActionType actionType, bool isInternal = true)
        {
            try
            {
                var dBFilePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbLocalPath);
                // With isInternal false the personal-folder path is dropped and the file sits
                // under Defaults.ExternalFolderName in the external app folder; for dbLocalPath
                // "x.db" the result is <external folder>/<ExternalFolderName>/x.db.
                if (!isInternal)
                    dBFilePath = Path.Combine(UtilitiesCommon.GetExternalFilesAppFolderName(), Defaults.ExternalFolderName, dbLocalPath);
                var IsDBCopied = false;
                if (!File.Exists(dBFilePath))
                {
                    // True is passed in the same position that the ResetDB overloads fill with
                    // keepUserData, and the copy's result becomes the returned flag unchanged.
                    IsDBCopied = Utilities.CopyAssetToFile(dBFilePath, true, actionType);
                }
                return (dBFilePath, IsDBCopied);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return (string.Empty, false);
            }
        }

        /// <summary>
        /// Exposes the same folder that every internal database path in this class is built on.
        /// </summary>
        public string GetPersonalFolderPath()
        {
            return UtilitiesCommon.GetPersonalFolderPath();
        }

        /// <summary>
        /// Recreates the main content database at the personal-folder path from its bundled asset,
        /// passing keepUserData through. The file name is the enum member's name with every
        /// Defaults.Backupper substring swapped for Defaults.Backup. Returns CopyAssetToFile's
        /// result, or false if building the path or copying throws.
        /// </summary>
        public bool ResetDB(bool keepUserData)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                return Utilities.CopyAssetToFile(Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName), keepUserData, Defaults.ActionType.DBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Same steps as ResetDB(bool) for the translation database; the copy is reported under
        /// ActionType.TranslationDBUpdated.
        /// </summary>
        public bool ResetDBTranslation(bool keepUserData)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_Translation_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                return Utilities.CopyAssetToFile(Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName), keepUserData, Defaults.ActionType.TranslationDBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Same steps as ResetDB(bool) for the More database, reported under
        /// ActionType.MoreDBUpdated.
        /// </summary>
        public bool ResetDBMore(bool keepUserData)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_More_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                return Utilities.CopyAssetToFile(Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName), keepUserData, Defaults.ActionType.MoreDBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Same steps as ResetDB(bool) for the Hadith database, reported under
        /// ActionType.HadithDBUpdated.
        /// </summary>
        public bool ResetDBHadith(bool keepUserData)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_Hadith_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                return Utilities.CopyAssetToFile(Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName), keepUserData, Defaults.ActionType.HadithDBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Generalises the ResetDB overloads: the caller picks the database enum, the action type
        /// and the storage root, so several language databases share one code path. With isInternal
        /// false the file goes under Defaults.ExternalFolderName in the external app folder, the
        /// same layout GetDBFilePath uses.
        /// </summary>
        public bool ResetDBHadithLanguage(Defaults.DbName dbName, bool keepUserData, bool isInternal, Defaults.ActionType actionType)
        {
            try
            {
                var newDbName = dbName.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dbLocalPath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), newDbName);
                if (!isInternal)
                    dbLocalPath = Path.Combine(UtilitiesCommon.GetExternalFilesAppFolderName(), Defaults.ExternalFolderName, newDbName);
                var isUpdated = Utilities.CopyAssetToFile(dbLocalPath, keepUserData, actionType);
                return isUpdated;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }


        /// <summary>
        /// Copies rather than moves: the source file and the files named by appending
        /// Defaults.dbtype and Defaults.dbshm each overwrite the matching destination, and the
        /// sources stay in place. Any of the three that is missing is skipped, so the result is
        /// true even when nothing was copied. It is false only when a copy throws, and files copied
        /// before the throw stay at the destination.
        /// </summary>
        private bool MoveDataFile(string dbBackup, string dbDest)
        {
            try
            {
                if (File.Exists(dbBackup))
                {
                    File.Copy(dbBackup, dbDest, true);
                }
                if (File.Exists(dbBackup + Defaults.dbtype))
                {
                    File.Copy(dbBackup + Defaults.dbtype, dbDest + Defaults.dbtype, true);
                }
                if (File.Exists(dbBackup + Defaults.dbshm))
                {
                    File.Copy(dbBackup + Defaults.dbshm, dbDest + Defaults.dbshm, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return false;
            }
        }

        /// <summary>
        /// Merges rows from the DataUserBk backup database into the live user database and then
        /// deletes the backup files. With no backup file it only sets Result to true and leaves
        /// ResultInfo empty. Each table runs in its own try/catch, so a failing table is reported
        /// through Actions.SAction and the next table still runs. Only an exception outside those
        /// blocks sets Result to false. All work is synchronous, and the finished Results is
        /// wrapped with Task.FromResult.
        /// </summary>
        public Task<Results> CheckDBUpgradeUser(string username, string password)
        {
            var results = new Results();
            // Collects a running text report with "Current", "Deleted" and "Added" lines for each
            // table step; it ends up in ResultInfo and in the final SAction entry.
            var sbResult = new StringBuilder();
            // Per-table counters that are reset before each table; totalExists only grows in the
            // audio-queue step, where some backup rows are applied as updates.
            var totalAdded = 0;
            var totalExists = 0;
            try
            {
                var dbName = Defaults.DbName.DataUserBk.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBBackupPath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                // This path is the same one ResetDBUser copies the live user database to when
                // keepUserData is true.
                if (File.Exists(dBBackupPath))
                {
                    sbResult.Append("=== DB Backup Stats");
                    // Records approval of the restore before any table is touched.
                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Backup is approved", null, null, null, null, null);
                    try
                    {
                        // Bookmarks are reconciled in two passes: first, system bookmarks in the
                        // fresh database that the backup does not know are pruned, then the user's
                        // own bookmarks are carried over from the backup.
                        var listBm = DalUser.GetDbUser.GetAllBookmark();
                        if (listBm != null)
                            sbResult.Append("\nCurrent ue: " + listBm.Count);
                        var listBmPrev = DalUser.GetDbUserBak.GetAllBookmark();
                        if (listBmPrev != null)
                            sbResult.Append("\nCurrent ub: " + listBmPrev.Count);
                        var dElements = 0;
                        foreach (var bm in listBm)
                        {
                            try
                            {
                                // A system bookmark (IsSystem 1) with null Info is deleted unless
                                // the backup holds a system bookmark with the same CreatedOnUtc.
                                // For example, a fresh system bookmark created at 500 with no
                                // backup counterpart at 500 is removed and dElements becomes 1,
                                // while one whose time matches a backup system row stays.
                                if (bm.IsSystem == 1 && bm.Info == null && listBmPrev.Find(x => (x.IsSystem == 1 && x.CreatedOnUtc == bm.CreatedOnUtc)) == null)
                                {
                                    DalUser.GetDbUser.DeleteBookmark(bm);
                                    dElements++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        sbResult.Append("\nDeleted uu: " + dElements);
                        foreach (var bm in listBmPrev)
                        {
                            try
                            {
                                // Only user bookmarks (IsSystem 0) are copied. Each row is deleted
                                // from the backup only after its insert succeeds, so a row whose
                                // insert throws, for example on a unique key clash, stays in the
                                // backup and is not counted.
                                if (bm.IsSystem == 0)
                                {
                                    DalUser.GetDbUser.InsertBookmark(bm);
                                    DalUser.GetDbUserBak.DeleteBookmark(bm);
                                    totalAdded++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        listBmPrev = null;
                        listBm = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Bookmark failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded uu: " + totalAdded);
                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        // Actions, Loog, Recent, Syncer and Upgrader rows are copied whole: each
                        // backup row is inserted into the live database, then removed from the
                        // backup. Per-row failures are swallowed, so duplicate rows are skipped
                        // without ending the table.
                        var listAtL = DalUser.GetDbUserBak.GetAllAction();
                        if (listAtL != null)
                            sbResult.Append("\nCurrent ub: " + listAtL.Count);
                        foreach (var at in listAtL)
                        {
                            try
                            {
                                DalUser.GetDbUser.InsertSAction(at);
                                DalUser.GetDbUserBak.DeleteAction(at);
                                totalAdded++;
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listAtL = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Action failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded uu: " + totalAdded);
                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        // Loog rows follow the same insert-then-delete pattern; the two flags are
                        // passed to GetAllLoog exactly as written.
                        var listLg = DalUser.GetDbUserBak.GetAllLoog(false, true);
                        if (listLg != null)
                            sbResult.Append("\nCurrent ub: " + listLg.Count);
                        foreach (var lg in listLg)
                        {
                            try
                            {
                                DalUser.GetDbUser.InsertLoog(lg);
                                DalUser.GetDbUserBak.DeleteLoog(lg);
                                totalAdded++;
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listLg = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Loog failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded uu: " + totalAdded);

                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        var listAtQ = DalUser.GetDbUserBak.GetAllRecent();
                        if (listAtQ != null)
                            sbResult.Append("\nCurrent ub: " + listAtQ.Count);
                        foreach (var qt in listAtQ)
                        {
                            try
                            {
                                DalUser.GetDbUser.InsertRecent(qt);
                                DalUser.GetDbUserBak.DeleteRecent(qt);
                                totalAdded++;
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listAtQ = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Recent failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded uu: " + totalAdded);

                    // totalExists is reset again here, although only the audio-queue step
                    // increments it.
                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        var listSr = DalUser.GetDbUserBak.GetAllSyncer();
                        if (listSr != null)
                            sbResult.Append("\nCurrent ub: " + listSr.Count);
                        foreach (var sr in listSr)
                        {
                            try
                            {
                                DalUser.GetDbUser.InsertSyncer(sr);
                                DalUser.GetDbUserBak.DeleteSyncer(sr);
                                totalAdded++;
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listSr = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Syncer failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded uu: " + totalAdded);

                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        // Tasbeeh entries use the bookmark pattern with one extra rule: a system
                        // entry's ModifiedOnUtc shows whether the user changed it.
                        var listTbDefaults = DalUser.GetDbUser.GetAllTasbeehDefault();
                        if (listTbDefaults != null)
                            sbResult.Append("\nCurrent ue: " + listTbDefaults.Count);
                        var listTbUserDefaults = DalUser.GetDbUserBak.GetAllTasbeehDefault();
                        if (listTbUserDefaults != null)
                            sbResult.Append("\nCurrent ub: " + listTbUserDefaults.Count);
                        var dElements = 0;
                        // delete defaults if not exists in the current backup
                        foreach (var tb in listTbDefaults)
                        {
                            try
                            {
                                // A fresh system entry with null Info is kept only if the backup
                                // has an unmodified system entry (ModifiedOnUtc 0) with the same
                                // CreatedOnUtc. For example, if the backup's entry created at 500
                                // has ModifiedOnUtc 900, the fresh entry at 500 is deleted here,
                                // and the next loop restores the modified one.
                                if (tb.IsSystem == 1 && tb.Info == null && (listTbUserDefaults.Find(x => x.IsSystem == 1 && x.CreatedOnUtc == tb.CreatedOnUtc && x.ModifiedOnUtc == 0)) == null)
                                {
                                    DalUser.GetDbUser.DeleteTasbeeh(tb);
                                    dElements++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        sbResult.Append("\nDeleted ua: " + dElements);
                        //restore defaults and customs
                        foreach (var tb in listTbUserDefaults)
                        {
                            try
                            {
                                // Restores custom entries (IsSystem 0) and system entries the user
                                // modified. Unmodified system entries stay in the backup, because
                                // the previous loop kept their fresh counterparts with matching
                                // CreatedOnUtc.
                                if (tb.IsSystem == 0 || (tb.IsSystem == 1 && tb.ModifiedOnUtc != 0))
                                {
                                    DalUser.GetDbUser.InsertTasbeeh(tb);
                                    DalUser.GetDbUserBak.DeleteTasbeeh(tb);
                                    totalAdded++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        listTbUserDefaults = null;
                        listTbDefaults = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Tasbeeh failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded ua: " + totalAdded);

                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        var listAQ = DalUser.GetDbUserBak.GetAllAudioQueue();
                        if (listAQ != null)
                            sbResult.Append("\nCurrent ub: " + listAQ.Count);
                        foreach (var aq in listAQ)
                        {
                            try
                            {
                                // IsOffline selects the operation: 1 updates an existing live row
                                // and counts in totalExists, and 0 inserts a row and counts in
                                // totalAdded. A row with any other value is left in the backup and
                                // counted in neither.
                                if (aq.IsOffline == 1)
                                {
                                    DalUser.GetDbUser.UpdateAudioQueue(aq);
                                    DalUser.GetDbUserBak.DeleteAudioQueue(aq);
                                    totalExists++;
                                }
                                else if (aq.IsOffline == 0)
                                {
                                    DalUser.GetDbUser.InsertAudioQueue(aq);
                                    DalUser.GetDbUserBak.DeleteAudioQueue(aq);
                                    totalAdded++;
                                }
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listAQ = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"AudioQueue failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded ua: " + totalAdded + "\nUpdated uua: " + totalExists);

                    totalAdded = 0; totalExists = 0;
                    try
                    {
                        var listUpg = DalUser.GetDbUserBak.GetAllUpgrader();
                        if (listUpg != null)
                            sbResult.Append("\nCurrent ub: " + listUpg.Count);
                        foreach (var up in listUpg)
                        {
                            try
                            {
                                DalUser.GetDbUser.InsertUpgrader(up);
                                DalUser.GetDbUserBak.DeleteUpgrader(up);
                                totalAdded++;
                            }
                            catch
                            {
                                // to work with unique keys
                            }
                        }
                        listUpg = null;
                    }
                    catch (Exception ex)
                    {
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Upgrader failed to backup. {ex.Message}", null, null, null, null, null);
                    }
                    sbResult.Append("\nAdded ua: " + totalAdded + "\nUpdated uua: " + totalExists);

                    totalAdded = 0; totalExists = 0;
                    // The backup file and its two suffixed companions are deleted even if some
                    // tables failed, so any rows still in the backup at this point go with it.
                    // File.Delete does not throw for a missing file.
                    File.Delete(dBBackupPath);
                    File.Delete(dBBackupPath + Defaults.dbtype);
                    File.Delete(dBBackupPath + Defaults.dbshm);
                    // The full report text goes into this final SAction record, alongside the
                    // restored message.
                    Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, "B restored from backup", sbResult.ToString(), null, null, null, null);
                }
                // Set to true whenever the outer block finishes, even if individual tables logged
                // failures.
                results.Result = true;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                // After an outer failure the backup files have not been deleted, so a later call
                // still finds them through the File.Exists check.
                Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.UpgradeDb, "Restoring Data", Defaults.ActionSubType.BackupRestore, username, password, null, $"Failed to restore. {ex.Message}", null, null, null, null, null);
                results.Result = false;
                sbResult.Append("\nError: " + ex.Message);
            }
            results.ResultInfo = sbResult.ToString();
            return Task.FromResult(results);
        }

        /// <summary>
        /// Discards the DataUserBk backup and its two suffixed companion files without merging
        /// anything; missing files are not an error, because File.Delete ignores them.
        /// </summary>
        public void RemoveDBUserBak()
        {
            try
            {
                var dbName = Defaults.DbName.DataUserBk.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBBackupPath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                File.Delete(dBBackupPath);
                File.Delete(dBBackupPath + Defaults.dbtype);
                File.Delete(dBBackupPath + Defaults.dbshm);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rebuilds the user database from its bundled asset. With keepUserData, the live file and
        /// its companions are first copied to the DataUserBk path, which CheckDBUpgradeUser later
        /// merges back. The copy has to run before CopyAssetToFile, which targets the live path.
        /// </summary>
        public bool ResetDBUser(bool keepUserData)
        {
            try
            {
                var dbName = Defaults.DbName.DataUser.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBFilePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                if (keepUserData)
                {
                    var dbNameFrom = Defaults.DbName.DataUserBk.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                    var dBFilePathFrom = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbNameFrom);
                    MoveDataFile(dBFilePath, dBFilePathFrom);
                }
                return Utilities.CopyAssetToFile(dBFilePath, keepUserData, Defaults.ActionType.UpgradeDb);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Overload that installs the main database from the zip package named by dbNameFrom
        /// instead of from the bundled asset. passwordEncrypted goes to ExtractZipPackage as given,
        /// together with the target path and file name.
        /// </summary>
        public bool ResetDB(string dbNameFrom, string passwordEncrypted)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBFilePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                return Utilities.ExtractZipPackage(dbNameFrom, dBFilePath, dbName, passwordEncrypted, Defaults.ActionType.DBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Same steps as ResetDB(string, string) for the Hadith database, reported under
        /// ActionType.HadithDBUpdated.
        /// </summary>
        public bool ResetDBHadith(string dbNameFrom, string passwordEncrypted)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_Hadith_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBFilePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                return Utilities.ExtractZipPackage(dbNameFrom, dBFilePath, dbName, passwordEncrypted, Defaults.ActionType.HadithDBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Same steps as ResetDB(string, string) for the translation database, reported under
        /// ActionType.TranslationDBUpdated.
        /// </summary>
        public bool ResetDBTranslation(string dbNameFrom, string passwordEncrypted)
        {
            try
            {
                var dbName = Defaults.DbName.NorraTro_Peace_Translation_db.ToString().Replace(Defaults.Backupper, Defaults.Backup);
                var dBFilePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), dbName);
                return Utilities.ExtractZipPackage(dbNameFrom, dBFilePath, dbName, passwordEncrypted, Defaults.ActionType.TranslationDBUpdated);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Opens uriApp with an ACTION_VIEW intent and falls back to uriWeb if starting that
        /// activity throws; empty arguments default to the store link constants. Returns true once
        /// either intent has started, and false when the web fallback also throws.
        /// </summary>
        public async Task<bool> NavigateAppOrWeb(string uriApp, string uriWeb, bool waitAfterOpen)
        {
            try
            {
                // Yields for Defaults.DelayTaskMillisecond before launching, on every call.
                await Task.Delay(Defaults.DelayTaskMillisecond);

                // The application context is used instead of an activity, so both intents need
                // ActivityFlags.NewTask, because Android will not start an activity from a
                // non-activity context without it. NoHistory keeps the opened activity out of the
                // history stack.
                var context = Android.App.Application.Context;
                if (string.IsNullOrEmpty(uriApp)) uriApp = Defaults.AppLinkMarket;
                if (string.IsNullOrEmpty(uriWeb)) uriWeb = Defaults.AppLinkMarketWeb;
                var uri = Android.Net.Uri.Parse(uriApp);
                using (var intent = new Intent(Intent.ActionView, uri))
                {
                    try
                    {
                        intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewTask);
                        context.StartActivity(intent);
                    }
                    catch (Exception ex)
                    {
                        // Android throws when no installed app handles the intent
                        // (ActivityNotFoundException), and that sends control here. The failure is
                        // logged with a string resource as extra text before the web URI is tried.
                        NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), global::Data.StringResources.GetString365());
                        uri = Uri.Parse(uriWeb);
                        using (var intent2 = new Intent(Intent.ActionView, uri))
                        {
                            intent2.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewTask);
                            context.StartActivity(intent2);
                        }
                    }
                }
                // A WaitAfterOpenAsyncMilliseconds of -1 turns off the post-open wait even when
                // waitAfterOpen is true.
                if (waitAfterOpen && Constants.WaitAfterOpenAsyncMilliseconds != -1)
                    await Task.Delay(Constants.WaitAfterOpenAsyncMilliseconds);
                return true;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Passes every argument to Utilities.ShowNotificationWithActions; failures are only
        /// logged.
        /// </summary>
        public void ShowNotification(bool onGoing, string title, string message,
            string actionTitle, string actionData, Defaults.Screen screen, Defaults.IntentActions intentActions)
        {
            try
            {
                Utilities.ShowNotificationWithActions(onGoing, title, message, actionTitle, actionData, screen, intentActions);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Cancels through UtilitiesCommon, which decides which notification is removed.
        /// </summary>
        public void CancelNotification()
        {
            try
            {
                UtilitiesCommon.CancelNotification();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Only calls Utilities.StopStateListener; this method registers no listener itself.
        /// </summary>
        public void RegisterAudioListener()
        {
            Utilities.StopStateListener();
        }

        /// <summary>
        /// Returns the message from Utilities.BackupToDownloads, or string.Empty when it throws;
        /// unlike Import, it shows no toast.
        /// </summary>
        public string Export(string destination, bool showAsSuccess)
        {
            var msg = string.Empty;
            try
            {
                msg = Utilities.BackupToDownloads(destination, showAsSuccess);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return msg;
        }

        /// <summary>
        /// Restores through Utilities.RestoreFromDownloads and shows the returned message as a
        /// toast before returning it. If the restore throws, no toast appears and string.Empty is
        /// returned.
        /// </summary>
        public string Import(string destination, bool showAsSuccess)
        {
            var msg = string.Empty;
            try
            {
                msg = Utilities.RestoreFromDownloads(destination, showAsSuccess);
                VelraVan.Code.Utilities.ShowToast(msg);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return msg;
        }

        /// <summary>
        /// Any error from the helper is logged and not raised to the caller.
        /// </summary>
        public void SetStatusBarColor(string colorHex)
        {
            try
            {
                Utilities.SetStatusBarColor(colorHex);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Parameterless overload: applies the navigation bar through
        /// Utilities.ApplyNavigationBarTheme with a null argument instead of a caller-chosen
        /// colour.
        /// </summary>
        public void SetNavigationBarColor()
        {
            try
            {
                Utilities.ApplyNavigationBarTheme(null);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Sets the navigation bar on the current activity to colorHex and picks system UI flags
        /// from the app theme. Without a current activity it returns without changing anything.
        /// </summary>
        public void SetNavigationBarColor(string colorHex)
        {
            try
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                if (activity == null) return;
                // Each block has its own SDK check, so on versions below the check that block is
                // skipped.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    activity.Window.SetNavigationBarColor(Color.FromHex(colorHex).ToAndroid());
                }
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    // Assigning SystemUiVisibility replaces every flag: the Dark theme sets only
                    // LightNavigationBar, and every other theme clears all flags by setting
                    // Visible.
                    if (Constants.AppThemer == Themer.Dark)
                    {
                        activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightNavigationBar;
                    }
                    else
                    {
                        activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns three angles in degrees: direction (Qibla bearing minus the
        /// declination-corrected heading), dirRotation (Qibla bearing minus the raw heading) and
        /// bearTo (the bearing itself). Azimuth is the device heading supplied by the caller. On
        /// failure all three are 0.
        /// </summary>
        public (double, double, double) GetQiblaDirection(double lat, double lon, float Azimuth)
        {
            try
            {
                // Only latitude and longitude are set on these locations; altitude is never set
                // here, yet it is read for the geomagnetic model below.
                var myLocation = new Android.Locations.Location("point A")
                {
                    Latitude = lat,
                    Longitude = lon
                };
                var qiblaPoint = new Android.Locations.Location("point A")
                {
                    Latitude = Defaults.QiblaLat,
                    Longitude = Defaults.QiblaLon
                };
                // BearingTo gives the initial great-circle bearing in degrees east of true north,
                // in the range -180 to 180.
                var bearTo = myLocation.BearingTo(qiblaPoint); //To get bear degrees of Qibla

                //Create a new Geomagnetic field object
                var geoField = new Android.Hardware.GeomagneticField(Convert.ToSingle(myLocation.Latitude), Convert.ToSingle(myLocation.Longitude), Convert.ToSingle(myLocation.Altitude), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                //We are going to use getDeclination() to to offset the difference between the magnetic north and true north.
                var trueCompass = Azimuth - geoField.Declination;
                //Make sure the bear degrees is never a negative value
                if (bearTo < 0)
                {
                    // Negative bearings are lifted into 0 to 360; for example, -60 becomes 300.
                    bearTo = bearTo + 360;
                }

                // With bearTo 300, Azimuth 100 and a declination of 5, trueCompass is 100 - 5 = 95
                // and direction is 300 - 95 = 205. A negative difference gets 360 added.
                float direction = bearTo - trueCompass;
                if (direction < 0)
                {
                    direction = direction + 360;
                }
                // Skips the declination correction; the same example gives 300 - 100 = 200.
                float dirRotation = bearTo - Azimuth;
                if (dirRotation < 0)
                {
                    dirRotation = dirRotation + 360;
                }

                return (direction, dirRotation, bearTo);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return (0, 0, 0);
            }
        }

        /// <summary>
        /// Public entry point to GetAssetFilePathLocalDo. It returns the local path even when
        /// extraction produced no file, so callers check File.Exists themselves, as
        /// LoadLocalization does.
        /// </summary>
        public string GetAssetFilePathLocal(string localPath, bool forceUpdate)
        {
            return GetAssetFilePathLocalDo(localPath, forceUpdate);
        }
        /// <summary>
        /// Copies a file from the app assets to local storage on localPath
        /// Used for Uri 'file:///'
        /// </summary>
        private string GetAssetFilePathLocalDo(string localPath, bool forceUpdate)
        {
            try
            {
                var filePath = Path.Combine(UtilitiesCommon.GetPersonalFolderPath(), localPath);
                // Extraction runs when the local copy is missing or forceUpdate is true; otherwise
                // the existing file is reused. The path is returned whatever ExtractFileFromAssets
                // reports.
                if (!File.Exists(filePath) || forceUpdate)
                {
                    ExtractFileFromAssets(filePath, localPath);
                }
                return filePath;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the asset at assetFilePath, relative to the app's assets, to filePath. An
        /// existing file is first handed to CreateBakupAndMove, and if that reports failure nothing
        /// is copied and false is returned. Returns true after the lookup even when no matching
        /// asset is found and nothing is written, and false after any exception.
        /// </summary>
        private bool ExtractFileFromAssets(string filePath, string assetFilePath)
        {
            var isSuccess = true;
            try
            {
                // Creates the target folder first, because the FileStream below cannot create
                // missing directories.
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }
                if (File.Exists(filePath))
                {
                    isSuccess = NorraTro.Peace.Code.Utilities.CreateBakupAndMove(filePath, nameof(ExtractFileFromAssets), Defaults.ActionType.FileUpdated);
                }
                if (isSuccess)
                {
                    var folderTimesAssetFile = Path.GetDirectoryName(assetFilePath);
                    // Lists the asset's folder; Path.GetDirectoryName returns an empty string for
                    // a bare file name, and that lists the assets root.
                    var listAssets = Android.App.Application.Context.Assets.List(folderTimesAssetFile);
                    var foundInFolder = false;
                    if (listAssets != null && listAssets.Length > 0)
                    {
                        foreach (var asset in listAssets)
                        {
                            // The match is a case-insensitive substring test, so an asset path
                            // ending in "a.xml" is found in a listing that holds "A.xml".
                            if (asset.ToLower().Contains(Path.GetFileName(assetFilePath).ToLower()))
                            {
                                foundInFolder = true;
                                break;
                            }
                        }
                    }
                    if (foundInFolder)
                    {
                        // Load with stream to be compatible with Xamarin10 => using .Till Xamarin9
                        using (var br = new BinaryReader(Android.App.Application.Context.Assets.Open(assetFilePath)))
                        {
                            // FileMode.Create truncates any file still at filePath, and the
                            // 2048-byte buffer copies the asset stream chunk by chunk until Read
                            // returns 0.
                            using (var bw = new BinaryWriter(new FileStream(filePath, FileMode.Create)))
                            {
                                int len;
                                var buffer = new byte[2048];
                                while ((len = br.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    bw.Write(buffer, 0, len);
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // On failure the error is recorded as an action and as a log entry, the user sees
                // the localized backup-failed message, and RestoreBakupAndMove is called for
                // filePath as the counterpart of the earlier CreateBakupAndMove.
                Actions.SAction(Defaults.Screen.Misc, Defaults.ActionType.FileUpdated, "Load file from local asset", Defaults.ActionSubType.MdnToa, VelraVan.Code.Utilities.GetStgInfo(), ex.Message);
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), true);
                VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(Defaults.SorryUpdateDBBackupFailed));
                NorraTro.Peace.Code.Utilities.RestoreBakupAndMove(filePath, nameof(ExtractFileFromAssets), Defaults.ActionType.FileUpdated);
            }
            return false;
        }

        public void ClearWebView()
        {
            try
            {
                // Deletes the data that WebStorage holds for the app's WebViews; errors are only
                // logged.
                WebStorage.Instance.DeleteAllData();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds a key-to-text map for a language from a local copy of an XML resource file.
        /// Arabic and French have their own files, and every other language reads Defaults.strings.
        /// Each Defaults.ResElement element contributes its Defaults.ResName attribute as the key
        /// and the attribute named after the language as the value. The map is created before the
        /// try, so the result is never null but may be empty.
        /// </summary>
        public ConcurrentDictionary<string, string> LoadLocalization(string language, bool forceUpdate)
        {
            var dicPairs = new ConcurrentDictionary<string, string>();
            var filePath = string.Empty;
            try
            {
                var refFileName = string.Empty;
                refFileName = Defaults.strings;
                if (language == Defaults.Language_CoreAr)
                {
                    refFileName = Defaults.stringsar;
                }
                else if (language == Defaults.Language_CoreFr)
                {
                    refFileName = Defaults.stringsfr;
                }
                // Makes sure the file exists locally, extracting it from Defaults.Dir_Assets when
                // it is missing or when forceUpdate asks for a fresh copy.
                filePath = GetAssetFilePathLocalDo(Defaults.Dir_Assets + refFileName, forceUpdate);

                if (forceUpdate)
                {
                    // A forced reload is recorded as an action with the language, path and file
                    // name.
                    Actions.SAction(Defaults.Screen.Misc, Defaults.ActionType.LocalSingleFileLoaded, "Loaded", Defaults.ActionSubType.Reload, language, filePath, refFileName);
                }

                if (File.Exists(filePath))
                {
                    var doc = XElement.Load(filePath);
                    foreach (var element in doc.Descendants(Defaults.ResElement))
                    {
                        try
                        {
                            // An element missing either attribute throws on .Value and is skipped;
                            // TryAdd keeps the first value when a name repeats.
                            dicPairs.TryAdd(element.Attribute(Defaults.ResName).Value, element.Attribute(language).Value);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), filePath);
                try
                {
                    // Deleting the local copy after a load failure makes the next call extract a
                    // fresh one, since GetAssetFilePathLocalDo extracts whenever the file is
                    // missing.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        Actions.SAction(Defaults.Screen.Misc, Defaults.ActionType.LocalSingleFileLoaded, "Failed, Reloading on Next Call", Defaults.ActionSubType.Reload, language, filePath, ex.Message, Defaults.SetVerResourceEn, Defaults.SetVerResourceAr, Defaults.SetVerResourceFr);
                    }
                }
                catch (Exception ex2)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex2, VelraVan.Code.Utilities.GetCurrentMethod(), Defaults.Fail);
                }
            }
            return dicPairs;
        }

        /// <summary>
        /// Alarm scheduling is done entirely by AlarmScheduler.RefreshAlarms; this wrapper only
        /// logs its exceptions.
        /// </summary>
        public void StartAlarmPrayer()
        {
            try
            {
                AlarmScheduler.RefreshAlarms();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Forwards every argument unchanged to AudioPlayerWrapper.LoadTrack; bitmapPath and
        /// seekPosition are null when omitted.
        /// </summary>
        public void PlayAudioWrapper(bool playPlayPause, bool isInternet, string maintainAudioSubType, string mediaPath, Defaults.ActionType actionType, string bitmapPath = null, double? seekPosition = null)
        {
            try
            {
                AudioPlayerWrapper.LoadTrack(playPlayPause, isInternet, maintainAudioSubType, mediaPath, actionType, bitmapPath, seekPosition);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// userDestroyed goes straight to AudioPlayerWrapper.PausePlayback.
        /// </summary>
        public void PauseAudioWrapper(bool userDestroyed)
        {
            try
            {
                AudioPlayerWrapper.PausePlayback(userDestroyed);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Returns (current, max) for the music stream. Without a current activity, without an
        /// AudioManager, or on any exception, it returns the preset (0, 15).
        /// </summary>
        public (int, int) GetStreamVolume()
        {
            var volume = (current: 0, max: 15);
            try
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                if (activity == null) return volume;
                var mAudioManager = (AudioManager)activity.GetSystemService(Context.AudioService);
                if (mAudioManager == null) return volume;
                var currentVolume = mAudioManager.GetStreamVolume(Android.Media.Stream.Music);
                var maxVolume = mAudioManager.GetStreamMaxVolume(Android.Media.Stream.Music);
                volume = (currentVolume, maxVolume);
            }
            catch
            {
            }
            return volume;
        }
        /// <summary>
        /// On Android 12 (S) and later, opens the system screen where the user grants exact-alarm
        /// scheduling for this package; earlier versions or a missing activity do nothing. The
        /// outcome comes back to the activity's OnActivityResult under request code 111, and this
        /// method does not wait for it.
        /// </summary>
        public void SetScheduleExactAlarms()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {
                    var activity = Xamarin.Essentials.Platform.CurrentActivity;
                    if (activity == null) return;
                    var intent = new Intent(Android.Provider.Settings.ActionRequestScheduleExactAlarm, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                    intent.PutExtra(Android.Provider.Settings.ExtraAppPackage, Android.App.Application.Context.PackageName);
                    activity.StartActivityForResult(intent, 111);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Reports AlarmScheduler.CanScheduleExact; if that call throws, true is returned.
        /// </summary>
        public bool CanScheduleExactAlarms()
        {
            try
            {
                return AlarmScheduler.CanScheduleExact();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return true;
        }

        /// <summary>
        /// Returns Utilities.FindExistingFilePath's result for the same arguments, or string.Empty
        /// if it throws.
        /// </summary>
        public string ExtractAssets(bool keepData, string dbLocalPath, string assetDBName, Defaults.ActionType actionType)
        {
            try
            {
                return Utilities.FindExistingFilePath(keepData, dbLocalPath, assetDBName, actionType);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the timings that PrayerWidgetUpdater.LoadPrayerTimings reads, or null if it
        /// throws, so callers must handle null.
        /// </summary>
        public Models.PrayerTimingsInfo ReadPrayerWidgetFromFile()
        {
            try
            {
                return PrayerWidgetUpdater.LoadPrayerTimings();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return null;
        }
        /// <summary>
        /// Sets a crash-report custom key through Utilities; errors are logged, not raised.
        /// </summary>
        public void SetCrashlyticsCustomKey(string keyId, string value)
        {
            try
            {
                Utilities.SetCrashlyticsKey(keyId, value);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Sets the crash-report user id through Utilities; errors are logged, not raised.
        /// </summary>
        public void SetCrashlyticsUser(string value)
        {
            try
            {
                Utilities.SetCrashlyticsUserId(value);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Restarts the app through Utilities.RestartApp; if that throws, the app keeps running and
        /// the error is logged.
        /// </summary>
        public void TriggerRebirth()
        {
            try
            {
                Utilities.RestartApp();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Returns the value of Utilities.GetAppWidgetId, or 0 if it throws.
        /// </summary>
        public int GetWidgetCounts()
        {
            try
            {
                return Utilities.GetAppWidgetId();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return 0;
        }

        /// <summary>
        /// onOffByDef goes unchanged to Utilities.SetFullScreen.
        /// </summary>
        public void FullScreen(bool onOffByDef)
        {
            try
            {
                Utilities.SetFullScreen(onOffByDef);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Reports Utilities.IsPhoneSilent and treats a failure as not silent (false).
        /// </summary>
        public bool IsSilentMode()
        {
            try
            {
                return Utilities.IsPhoneSilent();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return false;
        }
    }
}
