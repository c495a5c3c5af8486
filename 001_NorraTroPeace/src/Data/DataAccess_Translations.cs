/*
 * Wraps a second SQLite database holding translators and translations, using the same lazy
 * singleton pattern as MoreDatabase but its own file name and ActionType. The favourite and
 * popular flags pick one of four fixed queries for translator lists. The translation lookups
 * splice a caller-supplied SQL fragment into the query; if that query throws, they log the error
 * and rerun once without the fragment. The remaining methods run commands, run a query whose
 * result is discarded, fetch id lists, and insert or update rows.
 */
using System;
using System.Collections.Generic;
using SQLite;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Models;
using Localization;

namespace Data
{
    internal class TranslationDatabase
    {
        /// <summary>
        /// Stays null when no path is given or when opening throws.
        /// </summary>
        private SQLiteConnection connection;
        internal static TranslationDatabase Instance;

        // Private constructor prevents class instantiation
        private TranslationDatabase(string dbFilename)
        {
            try
            {
                if (dbFilename is null)
                {
                    connection = null;

                    return;
                }

                connection = new SQLiteConnection(dbFilename, storeDateTimeAsTicks: true);
            }
            catch
            {

            }
        }

        internal static TranslationDatabase GetInstance()
        {
            if (Instance == null)
            {
                string dbFilenema = DbName.NorraTro_Peace_Translation_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());

                var info = DependencyService.Get<IFaces>().GetDBFilePath(dbFilenema, ActionType.Translation, true);

                Instance = new TranslationDatabase(info.Item1);
            }

            return Instance;
        }

        internal static void SetInstance(TranslationDatabase _connection)
        {
            Instance = new TranslationDatabase(null);
            Instance = _connection;
        }

        internal List<Translators> GetTranslators(bool _isFavourite, bool _isPopular)
        {
            var sql = StringTable.Xi();

            // On two bools the non-short-circuit & still acts as a logical and. Both flags
            // together take precedence over either one alone, so (true, false) selects the
            // favourite query and (false, false) keeps the default.
            if (_isFavourite & _isPopular)
            {
                sql = StringTable.XJ();
            }
            else if (_isPopular)
            {
                sql = StringTable.Xj();
            }
            else if (_isFavourite)
            {
                sql = StringTable.XK();
            }

            return connection.Query<Translators>(sql);
        }

        internal List<Translations> GetTranslations(int _TranslatorID, string _sql)
        {
            var sql = StringTable.Xk() + _sql + StringTable.XL();
            try
            {

                // _TranslatorID binds to the query's parameter, while _sql is spliced into the
                // text as it is.
                return connection.Query<Translations>(sql, _TranslatorID);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Xl()));
            }

            // Strips the fragment and retries once, and this second query is not guarded. _sql
            // must be non-empty here, because string.Replace throws ArgumentException on an empty
            // oldValue.
            sql = sql.Replace(_sql, string.Empty);

            return connection.Query<Translations>(sql, _TranslatorID);
        }

        internal List<Translations> GetTranslationsByKey(int _TranslatorID, string _sql)
        {
            // Works like GetTranslations, but appends a different fixed suffix.
            var sql = StringTable.Xk() + _sql + StringTable.XM();
            try
            {

                return connection.Query<Translations>(sql, _TranslatorID);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Xm()));
            }

            sql = sql.Replace(_sql, string.Empty);

            return connection.Query<Translations>(sql, _TranslatorID);
        }

        internal List<Translations> GetTranslationsByPair(string _surah, string _ayah)
        {
            // _surah and _ayah go into the query text as given, without binding.
            var sql = StringTable.XN() + _surah + StringTable.Xn() + _ayah + StringTable.XO();

            return connection.Query<Translations>(sql);
        }

        internal List<Translators> GetAllTranslators()
        {
            var sql = StringTable.Xo();

            return connection.Query<Translators>(sql);
        }

        internal void InsertPersist(Persist _persist)
        {
            // sqlite-net Insert adds the row to the table that the Persist type maps to.
            connection.Insert(_persist);
        }

        internal int ExecuteCommand(string _sql)
        {
            int results = 0;
            try
            {

                results = connection.Execute(_sql);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.WP()));
            }
            return results;
        }

        internal void PreloadInfo()
        {
            try
            {
                var sql = StringTable.Wp();
                // Discards the result and ignores errors, like MoreDatabase.PreloadInfo.
                var list = connection.Query<Info>(sql);
            }
            catch
            {
            }
        }

        internal List<int> GetIdList(string _UniversalType)
        {
            var sql = StringTable.WQ() + _UniversalType + StringTable.Wq();

            return connection.QueryScalars<int>(sql);
        }

        internal int InsertTranslator(Translators _translator)
        {
            // Returns the row count that sqlite-net Insert reports.
            return connection.Insert(_translator);
        }

        internal int UpdateTranslator(Translators _translator)
        {
            // Returns the number of rows updated; 0 means no row had a matching primary key.
            return connection.Update(_translator);
        }
    }
}
