/*
 * Pulls maintenance queries from the remote service and applies them to the app's local databases,
 * using the user database as a ledger of what has already run. SyncDatabaseQueries and
 * SyncHadithQueries follow the same path: fetch the list, keep only entries meant for this
 * install, insert or refresh the matching ledger row, then run the row's query against the
 * database picked by its TypeSync. A ledger row with Status None and Count below 5 is eligible;
 * each attempt bumps Count, and success sets Status to 1, so a failing query is tried at most five
 * times. ApplyFlagAsync separately checks whether a newer translation database version is
 * published and can start its restore.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Forms;

namespace NorraTro.Peace
{
    public partial class App : Application
    {
        /// <summary>
        /// Runs the general sync pass. Any exception in one entry is logged and the loop moves on
        /// to the next entry, while a failure in the fetch itself ends the whole pass through the
        /// outer catch.
        /// </summary>
        private async void SyncDatabaseQueries()
        {
            try
            {
                // The service is asked with this app's package and version code, so the list it
                // returns is already scoped to this build; a null or empty list leaves the ledger
                // untouched.
                List<Syncer> a = await QuranServiceApp.GetSyncersAsync(AppInfo.Pkg, AppInfo.AppVersionCode);
                if (a != null)
                {
                    if (a.Count() > 0)
                    {
                        foreach (var app in a)
                        {
                            Syncer syncer = app;
                            // Each entry gets its own try so that one bad query, parse or database
                            // error does not stop the remaining entries from syncing.
                            try
                            {
                                // Version gate. The entry applies when the app's version code is
                                // at most VersionApsCode and, unless VersionApsCodeMin is 0 (no
                                // lower bound), at least VersionApsCodeMin. Example: app code 45
                                // with max 50 passes for min 0 or min 40, but is skipped for min
                                // 46 or max 44.
                                if ((Convert.ToInt32(AppInfo.AppVersionCode) <= syncer.VersionApsCode && syncer.VersionApsCodeMin == 0) ||
                                    ((Convert.ToInt32(AppInfo.AppVersionCode) <= syncer.VersionApsCode && Convert.ToInt32(AppInfo.AppVersionCode) >= syncer.VersionApsCodeMin)))
                                {
                                    // An empty IdFiers targets every install; otherwise this is a
                                    // substring test, so an IdFiers value containing this
                                    // install's IdFier anywhere in its text matches.
                                    if (String.IsNullOrEmpty(syncer.IdFiers) || syncer.IdFiers.Contains(AppInfo.IdFier))
                                    {
                                        // Looks up the ledger row for this IdSync; only the first
                                        // row of the result is ever read below.
                                        List<Syncer> _ = DalUser.GetDbUser.GetSyncersFiltered(syncer.IdSync);

                                        bool Add = false;
                                        bool Update = false;
                                        
                                        // The current version settings are read per entry, so the
                                        // Info comparison below sees the values as they stand at
                                        // that moment.
                                        string v_1_2 = VelraVan.Code.Utilities.GetSettings("v_1_2_24", Defaults.Or);
                                        string v_2_6 = VelraVan.Code.Utilities.GetSettings("v_2_6_4", Defaults.Os);

                                        // Stays empty for new rows and for rows changed because
                                        // their query or type differs; it only gets a value when
                                        // the stored version stamp is out of date.
                                        string Info = string.Empty;

                                        // No ledger row yet means the entry is new to this device
                                        // and gets inserted.
                                        if (_ == null || _.Count == 0)
                                        {
                                            Add = true;
                                        }
                                        else
                                        {
                                            if (_ != null)
                                            {
                                                // A changed query text or target type counts as a
                                                // new instruction, so the row is rewritten and its
                                                // attempts start over.
                                                if (_[0].Que != syncer.Que || _[0].TypeSync != syncer.TypeSync)
                                                {
                                                    Update = true;
                                                }
                                                else
                                                {
                                                    // Same query and type, but the row was stamped with
                                                    // a different database version than the one now
                                                    // installed, so the row is reset to run again and is
                                                    // stamped with the current version. Only rows
                                                    // already carrying a non-empty Info take this path;
                                                    // rows written with an empty Info are compared on
                                                    // Que and TypeSync alone.
                                                    if (_ != null && _[0].TypeSync == "v_2_6_4" && _[0].Info != null && _[0].Info != string.Empty && _[0].Info != v_2_6)
                                                    {
                                                        Update = true;
                                                        Info = v_2_6;
                                                    }
                                                    else if (_ != null && _[0].TypeSync == "v_1_2_24" && _[0].Info != null && _[0].Info != string.Empty && _[0].Info != v_1_2)
                                                    {
                                                        Update = true;
                                                        Info = v_1_2;
                                                    }
                                                }
                                            }
                                        }

                                        if (Add || Update)
                                        {
                                            // Both inserts and updates reset Status to None and
                                            // Count to 0, which makes the row eligible again and
                                            // gives it a fresh budget of five attempts.
                                            Syncer _syncer = new Syncer()
                                            {
                                                IdSync = syncer.IdSync,
                                                VersionApsCode = syncer.VersionApsCode,
                                                VersionApsCodeMin = syncer.VersionApsCodeMin,
                                                Que = syncer.Que,
                                                TypeSync = syncer.TypeSync,
                                                VersionAps = syncer.VersionAps,
                                                Status = (int)Defaults.StatusRun.None,
                                                Count = 0,
                                                Info = Info
                                            };

                                            if (Add)
                                            {
                                                DalUser.GetDbUser.InsertSyncer(_syncer);
                                            }
                                            else if (Update)
                                            {
                                                // Carries the existing primary key over so the
                                                // update overwrites that row instead of adding a
                                                // second one for the same IdSync.
                                                _syncer.Id = _[0].Id;
                                                DalUser.GetDbUser.UpdateSyncer(_syncer);
                                                
                                                // Records that an existing ledger row was corrected,
                                                // logging its previous IdSync, TypeSync, Count and
                                                // query before the reset.
                                                Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Syncer, _[0].TypeSync, Defaults.ActionSubType.UpdateCorrected, "[IdSync=" + _[0].IdSync + ";TypeSync=" + _[0].TypeSync + ";Count=" + _[0].Count, _[0].Que, "Updateڂjucp;shto;i");
                                            }
                                        }

                                        if (Add || Update)
                                        {
                                            // Re-reads the row so the eligibility check below sees
                                            // the stored Id, Status 0 and Count 0 rather than the
                                            // stale values.
                                            _ = DalUser.GetDbUser.GetSyncersFiltered(syncer.IdSync);
                                        }

                                        // The lock covers the eligibility check, the query and the
                                        // Status/Count write, so code taking the same DbChangeLock
                                        // cannot interleave with them and a row cannot be run
                                        // twice concurrently.
                                        lock (global::Data.MaintenanceTask.DbChangeLock)
                                        if (_ != null && _.Count > 0 && _[0].Status == (int)Defaults.StatusRun.None && _[0].Count < 5)
                                        {
                                            int Q = 0;
                                            
                                            // TypeSync selects the target database. If no branch
                                            // matches, Q stays 0 and the attempt is recorded as a
                                            // failure like any other.
                                            if (_[0].TypeSync == "v_2_6_4")
                                            {
                                                // A result above zero is treated as success and also
                                                // records a settings marker for this database; zero
                                                // or less leaves the marker alone.
                                                Q = QuranDatabase.GetInstance().ExecuteCommand(_[0].Que);

                                                if (Q > 0)
                                                {
                                                    VelraVan.Code.Utilities.SetSettings("v_26_shutItem", Defaults.Oq);
                                                }
                                            }
                                            else if (_[0].TypeSync == "v_1_2_24")
                                            {
                                                Q = TranslationDatabase.GetInstance().ExecuteCommand(_[0].Que);

                                                if (Q > 0)
                                                {
                                                    VelraVan.Code.Utilities.SetSettings("v_12_shutItem", Defaults.Or);
                                                }
                                            }
                                            else if (_[0].TypeSync == "v_2_6_4")
                                            {
                                                Q = MainHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);

                                                if (Q > 0)
                                                {
                                                    VelraVan.Code.Utilities.SetSettings("v_26_titlesItem", Defaults.Os);
                                                }
                                            }
                                            else if (_[0].TypeSync == "SDBMQ")
                                            {
                                                // SDBMQ queries run against the user database
                                                // itself, the same store that holds the ledger.
                                                Q = DalUser.GetDbUser.ExecuteSql(_[0].Que);
                                            }
                                            else if (_[0].TypeSync == "STS")
                                            {
                                                Q = MoreDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                            }

                                            // Every attempt is logged with its result and the
                                            // Count it had before this attempt, whether it
                                            // succeeded or not.
                                            Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Syncer, _[0].TypeSync, Defaults.ActionSubType.Update, "[IdSync=" + _[0].IdSync + ";TypeSync=" + _[0].TypeSync + ";Q=" + Q +";Count=" + _[0].Count, _[0].Que, null, null, null, null, null, null);

                                            // Example: a row at Count 4 that fails is stored with
                                            // Count 5 and is never picked up again, because
                                            // eligibility needs Count below 5.
                                            int Count = _[0].Count + 1;

                                            // Success marks the row done with Status 1, so later
                                            // passes skip it even if Count is still below 5.
                                            if (Q > 0)
                                            {
                                                // Single quotes in IdSync are doubled so the value
                                                // stays inside the quoted SQL string literal.
                                                DalUser.GetDbUser.ExecuteSql("UPDATE [Syncer] SET [Status] = 1, [Count] = " + Count.ToString() + " WHERE [IdSync] = '" + _[0].IdSync?.Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                // Failure keeps Status at None and stamps the
                                                // attempt time, so the row will be retried on a
                                                // later pass until its Count reaches 5.
                                                DalUser.GetDbUser.ExecuteSql("UPDATE [Syncer] SET [DateTime] = datetime(), [Count] = " + Count.ToString() + " WHERE [IdSync] = '" + _[0].IdSync?.Replace("'", "''") + "'");
                                            }

                                        }

                                    }
                                }
                            }
                            catch (Exception exApp)
                            {
                                // Per-entry failures are only logged; Count is not bumped when the
                                // exception comes before the bookkeeping update, so such an
                                // attempt does not use up a retry.
                                Code.Utilities.WriteLog(exApp, VelraVan.Code.Utilities.GetCurrentMethod(null));
                            }

                        }
                    }
                }
            }
            catch (Exception ext1)
            {
                // Catches failures of the fetch or of the loop setup; nothing is retried within
                // this call.
                Code.Utilities.WriteLog(ext1, VelraVan.Code.Utilities.GetCurrentMethod(null));
            }
        }

        /// <summary>
        /// Hadith counterpart of the general sync pass. It uses its own ledger table and, instead
        /// of an app-version gate, a version range per entry checked against the installed version
        /// of the target hadith database.
        /// </summary>
        private async void SyncHadithQueries()
        {
            try
            {
                List<SyncerHadiths> a = await QuranServiceApp.GetSyncerHadithsAsync(AppInfo.Pkg, AppInfo.AppVersionCode);
                if (a != null)
                {
                    if (a.Count() > 0)
                    {
                        // These version settings are read once per pass, before the loop, and
                        // every entry is checked against the same snapshot.
                        string v_2_6 = VelraVan.Code.Utilities.GetSettings("v_2_6_4", Defaults.Os);
                        string SDBMC = VelraVan.Code.Utilities.GetSettings("SDBMCItem", StringTable.GetString64());
                        string SDBMR = VelraVan.Code.Utilities.GetSettings("SDBMRItem", StringTable.GetString64());
                        string SDBMY = VelraVan.Code.Utilities.GetSettings("SDBMYItem", StringTable.GetString64());
                        string SDBMM = VelraVan.Code.Utilities.GetSettings("SDBMMItem", StringTable.GetString64());
                        string BT = VelraVan.Code.Utilities.GetSettings("BTItem", StringTable.GetString64());
                        string TE = VelraVan.Code.Utilities.GetSettings("TEItem", StringTable.GetString64());
                        string TR = VelraVan.Code.Utilities.GetSettings("TRItem", StringTable.GetString64());
                        string TM = VelraVan.Code.Utilities.GetSettings("TMItem", StringTable.GetString64());
                        string TS = VelraVan.Code.Utilities.GetSettings("TSItem", StringTable.GetString64());
                        string TZ = VelraVan.Code.Utilities.GetSettings("TZItem", StringTable.GetString64());

                        foreach (var app in a)
                        {
                            SyncerHadiths syncer = app;
                            try
                            {
                                // Same install filter as in the general pass: an empty IdFiers
                                // matches all, otherwise a substring test on this install's
                                // IdFier.
                                if (String.IsNullOrEmpty(syncer.IdFiers) || syncer.IdFiers.Contains(AppInfo.IdFier))
                                {
                                    // Ledger rows here are looked up by IdSync in the hadith
                                    // ledger; only the first result is used.
                                    List<SyncerHadiths> _ = DalUser.GetDbUser.GetSyncerHadithsByName(syncer.IdSync);

                                    bool Add = false;
                                    bool Update = false;

                                    if (_ == null || _.Count == 0)
                                    {
                                        Add = true;
                                    }
                                    else if (_ != null)
                                    {
                                        // Unlike the general pass, a change in Ver also triggers a
                                        // rewrite, so the server can force a rerun of an unchanged
                                        // query by raising Ver.
                                        if (_[0].Que != syncer.Que || _[0].TypeSync != syncer.TypeSync || _[0].Ver != syncer.Ver)
                                        {
                                            Update = true;
                                        }
                                    }

                                    if (Add || Update)
                                    {
                                        // As in the general pass, the rewritten row starts at
                                        // Status None and Count 0. IsActive is copied from the
                                        // server entry, but the eligibility check below does not
                                        // read it.
                                        SyncerHadiths _syncer = new SyncerHadiths()
                                        {
                                            IdSync = syncer.IdSync,
                                            VersionHadithMin = syncer.VersionHadithMin,
                                            VersionHadithMax = syncer.VersionHadithMax,
                                            Ver = syncer.Ver,
                                            Que = syncer.Que,
                                            TypeSync = syncer.TypeSync,
                                            Status = (int)Defaults.StatusRun.None,
                                            Count = 0,
                                            IsActive = syncer.IsActive
                                        };

                                        if (Add)
                                        {
                                            DalUser.GetDbUser.InsertSyncerHadiths(_syncer);
                                        }
                                        else if (Update)
                                        {
                                            // Keeps the existing primary key so the update
                                            // replaces that ledger row in place.
                                            _syncer.Id = _[0].Id;
                                            DalUser.GetDbUser.UpdateSyncerHadiths(_syncer);

                                            Actions.SAction(Defaults.Screen.App, Defaults.ActionType.SyncerHadiths, _[0].TypeSync, Defaults.ActionSubType.UpdateCorrected, "[IdSync=" + _[0].IdSync + ";TypeSync=" + _[0].TypeSync + ";Count=" + _[0].Count, _[0].Que, "Updateڂjucp;shto;i");
                                        }

                                    }

                                    if (Add || Update)
                                    {
                                        // Re-reads the row so the check below works on the stored
                                        // state after the insert or update.
                                        _ = DalUser.GetDbUser.GetSyncerHadithsByName(syncer.IdSync);
                                    }

                                    // Same lock, eligibility rule and five-attempt budget as the
                                    // general pass, applied to the hadith ledger.
                                    lock (global::Data.MaintenanceTask.DbChangeLock)
                                    if (_ != null && _.Count > 0 && _[0].Status == (int)Defaults.StatusRun.None && _[0].Count < 5)
                                    {
                                        int Q = 0;

                                        // Each branch runs only when the installed version of its
                                        // database falls inside the entry's inclusive range,
                                        // compared as invariant-culture decimals. Example:
                                        // installed "2.5" with min 2 and max 3 runs the query;
                                        // installed "3.1" skips it, Q stays 0 and the attempt is
                                        // counted as a failure. A setting that does not parse as a
                                        // decimal throws into the per-entry catch before the
                                        // ledger row is touched.
                                        if (_[0].TypeSync == "v_2_6_4" && decimal.Parse(v_2_6, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(v_2_6, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = MainHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);

                                            if (Q > 0)
                                            {
                                                VelraVan.Code.Utilities.SetSettings("v_26_titlesItem", Defaults.Os);
                                            }
                                        }
                                        else if (_[0].TypeSync == "SDBMC" && decimal.Parse(SDBMC, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(SDBMC, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = ExtraHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "SDBMR" && decimal.Parse(SDBMR, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(SDBMR, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = ArabicHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "SDBMY" && decimal.Parse(SDBMY, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(SDBMY, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = EnglishHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "SDBMM" && decimal.Parse(SDBMM, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(SDBMM, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            // Some hadith databases are called through RunCommand
                                            // and others through ExecuteCommand; the result is
                                            // read the same way, where above zero means success.
                                            Q = HadithUrDatabase.GetInstance().RunCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "BT" && decimal.Parse(BT, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(BT, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = FrenchHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "TE" && decimal.Parse(TE, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(TE, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = BengaliHadithDatabase.GetInstance().ExecuteCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "TR" && decimal.Parse(TR, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(TR, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = HadithTrDatabase.GetInstance().RunCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "TS" && decimal.Parse(TS, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(TS, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = HadithTmDatabase.GetInstance().RunCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "TZ" && decimal.Parse(TZ, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(TZ, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = HadithRuDatabase.GetInstance().RunCommand(_[0].Que);
                                        }
                                        else if (_[0].TypeSync == "TM" && decimal.Parse(TM, CultureInfo.InvariantCulture) >= decimal.Parse(_[0].VersionHadithMin.ToString(), CultureInfo.InvariantCulture) &&
                                            decimal.Parse(TM, CultureInfo.InvariantCulture) <= decimal.Parse(_[0].VersionHadithMax.ToString(), CultureInfo.InvariantCulture))
                                        {
                                            Q = HadithIdDatabase.GetInstance().RunCommand(_[0].Que);
                                        }

                                        // Logged under the same Syncer action type as the general
                                        // pass, with the result and the Count before this attempt.
                                        Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Syncer, _[0].TypeSync, Defaults.ActionSubType.Update, "[IdSync=" + _[0].IdSync + ";TypeSync=" + _[0].TypeSync + ";Q=" + Q + ";Count=" + _[0].Count, _[0].Que, null, null, null, null, null, null);

                                        // Example: a row at Count 0 is stored with Count 1 after
                                        // this attempt, whatever its outcome.
                                        int Count = _[0].Count + 1;

                                        // On success the row is closed with Status 1; the hadith
                                        // ledger is written through ExecuteHadithSql rather than
                                        // ExecuteSql.
                                        if (Q > 0)
                                        {
                                            DalUser.GetDbUser.ExecuteHadithSql("UPDATE [SyncerHadiths] SET [Status] = 1, [Count] = " + Count.ToString() + " WHERE [IdSync] = '" + _[0].IdSync?.Replace("'", "''") + "'");
                                        }
                                        else
                                        {
                                            // On failure only the attempt time and Count change,
                                            // leaving the row eligible until Count reaches 5.
                                            DalUser.GetDbUser.ExecuteHadithSql("UPDATE [SyncerHadiths] SET [DateTime] = datetime(), [Count] = " + Count.ToString() + " WHERE [IdSync] = '" + _[0].IdSync?.Replace("'", "''") + "'");
                                        }

                                    }

                                }
                            }
                            catch (Exception exApp)
                            {
                                // An error in one entry, including a version parse failure, is
                                // logged and the rest of the list still gets processed.
                                Code.Utilities.WriteLog(exApp, VelraVan.Code.Utilities.GetCurrentMethod(null));
                            }

                        }
                    }
                }
            }
            catch (Exception ext2)
            {
                // Catches failures of the fetch or of reading the version settings; the pass
                // simply ends.
                Code.Utilities.WriteLog(ext2, VelraVan.Code.Utilities.GetCurrentMethod(null));
            }
        }

        /// <summary>
        /// Returns true only when the service reports a translation version newer than the
        /// installed one and mustLink is false, meaning an update is available but was not started
        /// here. With mustLink true it starts the restore and returns false; every other case,
        /// including errors, also returns false.
        /// </summary>
        public async Task<bool> ApplyFlagAsync(bool mustLink = false)
        {
            try
            {
                // While a translation restore is already in progress, no check is made, so a
                // second restore is never started from here.
                if (DbMaintenance.IsTranslationRestoreRunning)
                {
                    return false;
                }

                // The installed translation version is read from settings and is both sent to the
                // service and used as the baseline for the comparison.
                string dataOld = VelraVan.Code.Utilities.GetSettings("v_1_2_24", Defaults.Or);
                
                string[] data = await QuranServiceApp.GetTranslationVersionAsync(AppInfo.AppVersionCode, dataOld);
                // A null or empty answer means nothing to apply and leads to the final return
                // false.
                if (data != null && data.Count() > 0)
                {
                    // Both values are parsed as invariant-culture decimals, so "1.10" and "1.1"
                    // compare equal. Example: installed "1.5" and a reported "1.6" count as newer,
                    // while "1.5" or lower does nothing. Text that does not parse throws and lands
                    // in the catch.
                    if (decimal.Parse(data[0], CultureInfo.InvariantCulture) > decimal.Parse(dataOld, CultureInfo.InvariantCulture))
                    {
                        // Logs the offered update with the installed version and the mustLink flag
                        // before any restore is attempted.
                        Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, "InformationWebNotif", Defaults.ActionSubType.RestoreWeb, data.ToString(), Defaults.Or, dataOld, mustLink.ToString(), null, null, null, null, null);

                        if (mustLink)
                        {
                            // Uses three entries of the service answer, passing data[2] before
                            // data[1]; an answer with fewer than three entries throws into the
                            // catch. The restore is started without await, and the method then
                            // falls through to return false.
                            global::Data.DbMaintenance.RestoreTranslationDbAsync(Defaults.Screen.App, data[0], data[2], data[1]);
                        }
                        else
                        {
                            // Returning true lets the caller decide how to act on the newer
                            // version.
                            return true;
                        }
                    }
                }
            }
            catch (Exception exNotif3)
            {
                // Failures are logged together with the app's live state, and the method falls
                // through to return false.
                Code.Utilities.WriteLog(exNotif3, VelraVan.Code.Utilities.GetCurrentMethod(null), VelraVan.Code.Utilities.GetLiveState());
            }

            // Reached when a restore is running, when no newer version is offered, after a restore
            // has been started, or after an error.
            return false;
        }
    }
}
