/*
 * Keeps one lazily opened SQLite connection for the partial MoreDatabase class, and the other
 * parts of the class run their queries through the connection field. GetInstance builds the
 * instance on its first call, using a file path that a platform service supplies. SetInstance
 * replaces the instance outright.
 */
using System;
using SQLite;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Models;
using Localization;

namespace Data
{
    internal partial class MoreDatabase
    {
        /// <summary>
        /// Stays null when no file name is given, or when opening throws, because the constructor
        /// swallows the exception.
        /// </summary>
        private SQLiteConnection connection;
        internal static MoreDatabase Instance;

        #region Constructors

        // Private constructor prevents class instantiation
        private MoreDatabase(string dbFilename)
        {
            try
            {
                if (dbFilename is null)
                {
                    connection = null;

                    return;
                }

                // storeDateTimeAsTicks makes sqlite-net store DateTime columns as tick counts
                // rather than text.
                connection = new SQLiteConnection(dbFilename, storeDateTimeAsTicks: true);
            }
            catch
            {

            }
        }

        internal static MoreDatabase GetInstance()
        {
            if (Instance == null)
            {
                string dbFilenema = DbName.NorraTro_Peace_More_db.ToString().Replace(StringTable.GetString90(), StringTable.GetString80());

                // Only Item1 of the returned tuple, the path, reaches the constructor.
                var info = DependencyService.Get<IFaces>().GetDBFilePath(dbFilenema, ActionType.DBMore, true);

                Instance = new MoreDatabase(info.Item1);
            }

            return Instance;
        }

        internal static void SetInstance(MoreDatabase _connection)
        {
            Instance = new MoreDatabase(null);
            Instance = _connection;
        }
        #endregion
    }
}
