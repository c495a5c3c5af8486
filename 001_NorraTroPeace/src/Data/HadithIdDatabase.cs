/*
 * Wraps one SQLite database file in a lazily created shared instance and runs commands, id and
 * language queries and record inserts on it. Instance opens the file only when the path from the
 * platform service exists, so callers can get null back. All statement text comes from the shared
 * string table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;

namespace Data
{
    internal partial class HadithIdDatabase
    {

        #region Constructor
        /// <summary>
        /// The second argument makes sqlite-net store DateTime values as ticks; a null path or a
        /// failed open leaves connection null, which later calls then meet.
        /// </summary>
        private HadithIdDatabase(string path)
        {
            try
            {
                if (path == null)
                {
                    connection = null;
                }
                else
                {
                    connection = new SQLiteConnection(path, true);
                }
            }
            catch
            {
            }

          
        }

        private SQLiteConnection connection;
        internal static HadithIdDatabase CurrentInstance;
        internal static HadithIdDatabase Instance
        {
            get
            {
                // Nothing is cached when the resolved file is missing, so null is returned and the
                // next access looks for the file again.
                if (CurrentInstance == null)
                {

                    string path = DbName.NorraTro_Peace_Hadith_id_db.ToString().Replace(Localization.StringTable.GetString90(), Localization.StringTable.GetString80());

                    (string fileName, bool dbFileExists) = DependencyService.Get<IFaces>().GetDBFilePath(path, ActionType.DBHadithId);

                    // check the file exists
                    if (File.Exists(fileName))
                    {
                        CurrentInstance = new HadithIdDatabase(fileName);
                    }
                    return CurrentInstance;
                }
                else
                {
                   return CurrentInstance;
                }
            }
            // Assigning null makes the next get resolve and open the file again.
            set
            {
                CurrentInstance = new HadithIdDatabase(null);
                CurrentInstance = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the number of rows changed; any failure, a null connection included, is logged
        /// and gives 0.
        /// </summary>
        internal int RunCommand(string sql)
        {
            try
            {
                return connection.Execute(sql);


            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.WP()));
            }
            return 0;
        }

        /// <summary>
        /// The Info rows are not kept, and any error, a null connection included, is ignored.
        /// </summary>
        internal void ReadInfo()
        {

            try
            {
                string query = Localization.StringTable.Wp();
                connection.Query<Info>(query);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The filter is inserted between two fixed fragments exactly as given; each row's first
        /// column is read as an int, and errors reach the caller.
        /// </summary>
        internal List<int> QueryIds(string filter)
        {
            string query = Localization.StringTable.WQ() + filter + Localization.StringTable.Wq();

            return connection.QueryScalars<int>(query);

        }
        /// <summary>
        /// Has no connection check, unlike GetLanguagesIfOpen, so an unopened database throws here.
        /// </summary>
        internal List<HadithsLang> GetLanguages()
        {
            string query = Localization.StringTable.wH();

            return connection.Query<HadithsLang>(query);

        }

        internal void SaveRecord(Persist record)
        {
            connection.Insert(record);
        }

        /// <summary>
        /// Gives null instead of throwing when no connection was opened, using a different query
        /// from GetLanguages.
        /// </summary>
        internal List<HadithsLang> GetLanguagesIfOpen()
        {
            if (connection != null)
            {
                string query = Localization.StringTable.wy();

                return connection.Query<HadithsLang>(query);
            }
            return null;
        }
        #endregion

    }
}
