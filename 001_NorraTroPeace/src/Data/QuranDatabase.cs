/*
 * Wraps a single SQLite-net connection to the content database and runs read queries over ayat,
 * surahs and juz, plus insert, raw-command and id-list helpers. GetInstance lazily creates one
 * shared instance from a path supplied by the platform's IFaces service, and every other method
 * works through that instance's connection. Most lookups pass named SQL text and positional
 * arguments to Query<T>, which binds them to the statement's placeholders in order. The search and
 * filter methods build their SQL by concatenating a base query, a join fragment taken from
 * settings or a default, the search text and an ordering suffix. If such a query throws, they log
 * it and retry once with the search text removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Utilities;
using static NorraTro.Peace.Code.Defaults;
using SQLite;
using VelraVan.Code;
using Localization;

namespace Data
{
    internal class QuranDatabase
    {
        /// <summary>
        /// Stays null when the constructor gets a null path or the SQLiteConnection constructor
        /// throws. Every query method then dereferences null and throws NullReferenceException.
        /// </summary>
        private SQLiteConnection connection;
        /// <summary>
        /// Shared instance returned by GetInstance. It is internal, so other code can also replace
        /// it directly or through SetInstance.
        /// </summary>
        internal static QuranDatabase instance;

        private QuranDatabase(string dbPath)
        {
            try
            {
                if (dbPath == null)
                {
                    connection = null;
                    return;
                }

                // Any exception from opening the connection is swallowed by the empty catch below,
                // so a failed open is not reported here and surfaces only at the first query.
                connection = new SQLiteConnection(dbPath);
            }
            catch { }
        }

        /// <summary>
        /// Creates the instance only when the static field is null, then keeps returning that same
        /// object. A later SetInstance changes what this returns.
        /// </summary>
        internal static QuranDatabase GetInstance()
        {
            if (instance == null)
            {
                // The file name comes from the enum member's name with one string-table piece
                // replaced by another, and the platform service turns it into a full path.
                string dbName = Defaults.DbName.NorraTro_Peace_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());
                instance = new QuranDatabase(
                    DependencyService.Get<IFaces>()
                    .GetDBFilePath(
                        dbName,
                        ActionType.DBContent).DbPath);
            }
            return instance;
        }

        /// <summary>
        /// After this call the shared instance is value, and GetInstance returns it until the field
        /// is replaced again.
        /// </summary>
        internal static void SetInstance(QuranDatabase value)
        {
            instance = new QuranDatabase(null); //this is because c# doesn't throw error if you close without closing but throws if you want to create new instance of db
            instance = value;
        }
        /// <summary>
        /// SQLite-net turns OrderBy/ThenBy into an ORDER BY, so ayat come sorted by SurahId and
        /// then by AyatId within each surah.
        /// </summary>
        internal List<Ayat> GetAllAyat()
        {
            return
                connection.
                Table<Ayat>().
                OrderBy(X => X.SurahId).
                ThenBy(X => X.AyatId).
                ToList();
        }
        internal List<Surah> GetAllSurahs()
        {
            return connection.Table<Surah>().ToList();
        }
        internal List<Surah> GetSurahsFromQuery()
        {
            string query = sqlGetSurahsAr;
            return connection.Query<Surah>(query);
        }
        internal List<Juz> GetAllJuz()
        {
            return connection.Table<Juz>().ToList();
        }
        internal List<Juz> GetJuzFromQuery()
        {
            string query = sqlGetJuzsAr;
            return connection.Query<Juz>(query);
        }
        internal List<Juz> GetJuzSorted()
        {
            string query = sqlGetJuzsArWithSurah;
            return connection.Query<Juz>(query);
        }
        internal List<Juz> GetJuzCatalog()
        {
            string query = sqlGetJuzsEn;
            return connection.Query<Juz>(query);
        }
        /// <summary>
        /// FirstOrDefault returns null when no row has this Id, so callers must handle a missing
        /// ayat.
        /// </summary>
        internal Ayat GetAyatById(int id)
        {
            return connection.Table<Ayat>().Where(X => X.Id == id).FirstOrDefault();
        }
        internal Ayat GetAyatBySurahAndNumber(int SurahId, int AyatId)
        {
            return
                connection.
                Table<Ayat>().
                Where(X => X.SurahId == SurahId && X.AyatId == AyatId).
                FirstOrDefault();
        }
        internal List<Surah> FindSurahs(int SurahId)
        {
            return connection.Query<Surah>(sqlGetSurahAr, SurahId);
        }
        internal List<Ayat> GetSajdaAyats()
        {
            return
                connection.
                Query<Ayat>(sqlGetSajdaAyats);
        }
        internal List<Ayat> GetAyatsOrdered()
        {
            string query = sqlGetSurahLastSeenAr;
            return connection.Query<Ayat>(query);
        }
        internal List<Ayat> GetAyatsBySurah(int SurahId)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatAr, SurahId);
        }
        /// <summary>
        /// Whatever its name says, the single int is bound to the query's one placeholder. The same
        /// holds for the other one-argument lookups below.
        /// </summary>
        internal List<Ayat> GetAyatsByJuz(int SurahId)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatArWithAllAyat0, SurahId);
        }
        internal List<Ayat> GetAyatsByPage(int SurahId)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatEn, SurahId);
        }
        internal List<Ayat> GetAyatsByHizb(int SurahId)
        {
            return
                connection.
                Query<Ayat>(StringTable.vY(), SurahId);
        }
        /// <summary>
        /// The two arguments are bound in order to the first and second placeholders of the chunk
        /// query.
        /// </summary>
        internal List<Ayat> GetAyatsInRange(int SurahId, int AyatIdStart)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatChunkAr, SurahId, AyatIdStart);
        }
        internal List<Ayat> GetAyatsInRangeAlt(int SurahId, int AyatIdStart)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatChunkEn, SurahId, AyatIdStart);
        }
        internal List<Ayat> GetAyatsByRevelation(int SurahId)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatByQuranTypeAr, SurahId);
        }
        internal List<Ayat> GetRukuAyatsByJuz(int JuzId)
        {
            return
                connection.
                Query<Ayat>(sqlGetRukuAyatsByJuz, JuzId);
        }
        internal List<Ayat> GetAyatsInSpan(int SurahId, int AyatIdStart)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatChunkArEn, SurahId, AyatIdStart);
        }
        internal List<Ayat> GetAyatsByMark(int SurahId)
        {
            return
                connection.
                Query<Ayat>(sqlGetAyatArFaQt, SurahId);
        }
        internal List<Ayat> GetAyatsByTag(int SurahId)
        {
            return
                connection.
                Query<Ayat>(StringTable.Wb(), SurahId);
        }
        /// <summary>
        /// The non-empty search text sits between two string-table pieces after the base query and
        /// join fragment. bAr picks the Arabic base or a string-table base, and both use the join
        /// from GetSearchFilterJoinAyat0. currentAyatId is the only bound parameter.
        /// </summary>
        internal List<Ayat> SearchAyatsPrimary(int currentAyatId, string searchString, bool bAr)
        {
            string query = sqlGetAyatByWordAr + GetSearchFilterJoinAyat0() + StringTable.Wc() + searchString + StringTable.WD();

            if (!bAr)
                query = StringTable.Wd() + GetSearchFilterJoinAyat0() + StringTable.WE() + searchString + StringTable.WD();

            try
            {
                return
                    connection.
                    Query<Ayat>(query, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            // Runs only when the first attempt threw. Replace strips every occurrence of
            // searchString from the whole query text. An exception on this second attempt is not
            // caught.
            query = query.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(query, currentAyatId);
        }
        /// <summary>
        /// Unlike SearchAyatsPrimary, the non-Arabic query is one string-table piece plus the
        /// search text, with no join fragment. The Arabic path uses GetSearchFilterJoin.
        /// </summary>
        internal List<Ayat> SearchAyatsSecondary(int currentAyatId, string searchString, bool bAr)
        {
            string query = StringTable.WF() + searchString + StringTable.WD();

            if (bAr)
                query = sqlGetAyatByWordAr + GetSearchFilterJoin() + StringTable.Wc() + searchString + StringTable.WD();

            try
            {
                return
                    connection.
                    Query<Ayat>(query, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            query = query.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(query, currentAyatId);
        }
        /// <summary>
        /// Same shape as SearchAyatsSecondary, but the Arabic path takes its join from
        /// GetSearchFilterJoinEn.
        /// </summary>
        internal List<Ayat> SearchAyatsTertiary(int currentAyatId, string searchString, bool bAr)
        {
            string query = StringTable.WG() + searchString + StringTable.WD();

            if (bAr)
                query = sqlGetAyatByWordAr + GetSearchFilterJoinEn() + StringTable.Wc() + searchString + StringTable.WD();

            try
            {
                return
                    connection.
                    Query<Ayat>(query, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            query = query.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(query, currentAyatId);
        }
        /// <summary>
        /// searchString is appended verbatim, with nothing wrapped around it here, so it must
        /// already be valid SQL for this position. bNext picks the suffix after the common ORDER BY
        /// part, for the results after or before currentAyatId.
        /// </summary>
        internal List<Ayat> FilterAyatsPrimary(bool bNext, int currentAyatId, string searchString, bool bAr = true)
        {
            string cuery = sqlGetAyatByWordAr;

            if (!bAr)
                cuery = sqlGetAyatByWordEn;

            cuery += GetSearchFilterJoin();

            cuery += searchString;

            cuery += sqlGetAyatByWord_Order;

            if (bNext)
                cuery += sqlGetAyatByWord_Order_Next;
            else
                cuery += sqlGetAyatByWord_Order_Prev;

            // Same logging and single retry without the search text as in the Search methods.
            try
            {
                return
                    connection.
                    Query<Ayat>(cuery, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            cuery = cuery.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(cuery, currentAyatId);
        }
        /// <summary>
        /// No join fragment is added on either path. The search text follows the base query
        /// directly.
        /// </summary>
        internal List<Ayat> FilterAyatsSecondary(bool bNext, int currentAyatId, string searchString, bool bAr = true)
        {
            string query = sqlGetAyatByWord_En_Latin ;

            if (bAr)
                query = sqlGetAyatByWordAr;

            query += searchString;

            query += sqlGetAyatByWord_Order;

            if (bNext)
                query += sqlGetAyatByWord_Order_Next;
            else
                query += sqlGetAyatByWord_Order_Prev;

            try
            {
                return
                    connection.
                    Query<Ayat>(query, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            query = query.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(query, currentAyatId);
        }
        /// <summary>
        /// Only the Arabic path adds the English-side join and the Wc piece. The non-Arabic path
        /// appends the search text straight after the English base query.
        /// </summary>
        internal List<Ayat> FilterAyatsTertiary(bool bNext, int currentAyatId, string searchString, bool bAr = true)
        {
            string query = sqlGetAyatByWordEn;

            if (bAr)
                query = sqlGetAyatByWordAr + GetSearchFilterJoinEn() + StringTable.Wc();

            query += searchString;

            query += sqlGetAyatByWord_Order;

            if (bNext)
                query += sqlGetAyatByWord_Order_Next;
            else
                query += sqlGetAyatByWord_Order_Prev;

            try
            {
                return
                    connection.
                    Query<Ayat>(query, currentAyatId);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            query = query.Replace(searchString, string.Empty);

            return
                connection.
                Query<Ayat>(query, currentAyatId);
        }

        internal List<Ayat> GetPageFirstAyats()
        {
            string query = sqlGetPageFirstAyats;

            return
                connection.
                Query<Ayat>(query);
        }

        /// <summary>
        /// Several rows may match, but only the first is returned, or null when none do.
        /// </summary>
        internal Ayat GetFirstAyat(int GroupId)
        {
            string query = sqlGetMySavedAyats_ByGroupId;

            return
                connection.
                Query<Ayat>(query, GroupId).
                FirstOrDefault();
        }
        internal Ayat GetFirstAyatAlt(int ayatId)
        {
            string query = sqlGetMySavedAyats_ByAyatId;

            return
                connection.
                Query<Ayat>(query, ayatId).
                FirstOrDefault();
        }
        internal Ayat GetFirstAyatInRange(int surahId, int ayatId)
        {
            string query = sqlGetMySavedAyats_ByAyatIdN;

            return
                connection.
                Query<Ayat>(query, surahId, ayatId).
                FirstOrDefault();
        }
        internal Ayat GetFirstAyatInSpan(int surahId, int ayatId)
        {
            string query = StringTable.WO();

            return
                connection.
                Query<Ayat>(query, surahId, ayatId).
                FirstOrDefault();
        }
        /// <summary>
        /// first and second fill the query's two placeholders in that order.
        /// </summary>
        internal List<Juz> GetJuzInRange(int first, int second)
        {
            string query = StringTable.Wo();

            return
                connection.
                Query<Juz>(query, first, second);
        }

        internal Surah GetSurahById(int SurahId)
        {
            return
                connection.
                Table<Surah>().
                Where(X => X.SurahId == SurahId).
                FirstOrDefault();
        }

        internal Juz GetJuzById(int juzId)
        {
            return
                connection.
                Table<Juz>().
                Where(X => X.JuzId == juzId).
                FirstOrDefault();
        }

        /// <summary>
        /// No try/catch here, so insert failures such as constraint errors reach the caller.
        /// </summary>
        internal void InsertRecord(Persist persist)
        {
            connection.Insert(persist);
        }

        /// <summary>
        /// Returns the affected-row count from Execute. On any exception it logs and returns 0, so
        /// callers cannot tell a failure from a statement that changed no rows.
        /// </summary>
        internal int ExecuteCommand(string sql)
        {
            try
            {
                return connection.Execute(sql); 
            }
            catch (Exception ex)
            {
                 WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return 0;
        }

        /// <summary>
        /// The result is discarded and every exception is swallowed, so the call reports nothing to
        /// its caller.
        /// </summary>
        internal void CheckInfoTable()
        {
            try
            {
                string query = sqlContinuationInfo;

                connection.Query<Info>(query);
            }
            catch { }
        }

        /// <summary>
        /// Only tokens that parse as int survive. For example, "3, x,7," splits into "3","
        /// x","7","" and trims to "3","x","7","". TryParse keeps "3" and "7", giving "3,7". A value
        /// too large for int, such as "99999999999", is dropped too. Null or an all-invalid string
        /// gives an empty list between the IN-list pieces.
        /// </summary>
        internal List<int> GetIntsForQuery(string ids)
        {
            string safeIds = string.Join(",", (ids ?? string.Empty).Split(',').Select(X => X.Trim()).Where(X => int.TryParse(X, out _)));

            string query = sqlGetAyatIdsDeletedFromRevision + safeIds + sqlGetAyatIdsDeletedFromRevision_INClose;

            // QueryScalars reads the first column of each row as an int.
            return
                connection.QueryScalars<int>(query);
        }

        /// <summary>
        /// A non-empty setting (default Qe) overrides the built-in Arabic join. Empty or throwing
        /// settings fall back to sqlGetAyatByWordSearchQuranTextAr. The setting is read twice, once
        /// to test and once to return.
        /// </summary>
        private string GetSearchFilterJoin()
        {
            try
            {
                if (VelraVan.Code.Utilities.GetSettings(SearchFilterJoinAr, Qe).Length > 0)
                    return VelraVan.Code.Utilities.GetSettings(SearchFilterJoinAr, Qe);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return sqlGetAyatByWordSearchQuranTextAr;
        }
        private string GetSearchFilterJoinAyat0()
        {
            try
            {
                // The setting key depends on the major version: 8 or below uses
                // SearchFilterJoinWithoutAyat0Ar, 9 or above uses the PrimaryMode key. Because the
                // ranges meet, every version reaches one check. For example, version 9 with an
                // empty PrimaryMode setting falls through to sqlGetAyatByWordWithoutAyat0Ar.
                if (AppInfo.VersionMajor <= 8 && VelraVan.Code.Utilities.GetSettings(SearchFilterJoinWithoutAyat0Ar, QG).Length > 0)
                    return VelraVan.Code.Utilities.GetSettings(SearchFilterJoinWithoutAyat0Ar, QG);

                if (AppInfo.VersionMajor >= 9 && VelraVan.Code.Utilities.GetSettings(SearchFilterJoinWithoutAyat0PrimaryModeAr, Qf).Length > 0)
                    return VelraVan.Code.Utilities.GetSettings(SearchFilterJoinWithoutAyat0PrimaryModeAr, Qf);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return sqlGetAyatByWordWithoutAyat0Ar;
        }
        /// <summary>
        /// Same override-or-default rule with the English key and default QF, falling back to
        /// sqlGetAyatByWordSearchQuranTextEn.
        /// </summary>
        private string GetSearchFilterJoinEn()
        {
            try
            {
                if (VelraVan.Code.Utilities.GetSettings(SearchFilterJoinEn, QF).Length > 0)
                    return VelraVan.Code.Utilities.GetSettings(SearchFilterJoinEn, QF);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return sqlGetAyatByWordSearchQuranTextEn;
        }


    }
}
