/*
 * Reads and writes Azkaars rows through the shared connection, using either raw SQL from the
 * string table or sqlite-net LINQ over the Azkaars table. The active and category lookups keep
 * rows with IsActive == 1 and sort them by ascending OrderNo. Inserts and updates pass the object
 * straight to the connection.
 */
using System.Collections.Generic;
using System.Linq;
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
        #region Azkaars

        internal List<Azkaars> GetAzkaars()
        {
            string sql = StringTable.XG();
            return connection.Query<Azkaars>(sql);
        }

        internal List<Azkaars> GetAzkaarsByMode(bool isMorning)
        {
            try
            {
                var sql = StringTable.Xg();
                // Morning mode swaps in a different query; otherwise the default assigned above
                // runs.
                if (isMorning)
                {
                    sql = StringTable.XH();
                }
                return connection.Query<Azkaars>(sql);
            }
            catch
            {
            }

            // If the query fails, the caller gets a one-element list holding a default Azkaars,
            // not an empty list.
            return new List<Azkaars> { new Azkaars() };
        }


        internal List<Azkaars> GetAzkaarsOrdered()
        {
            try
            {
                return connection.Table<Azkaars>().OrderBy(x => x.OrderNo).ToList();
            }
            catch
            {
            }

            // Unlike GetAzkaarsByMode, a failure here yields null.
            return null;
        }

        internal List<Azkaars> GetActiveAzkaars()
        {
            return connection.Table<Azkaars>().Where(x => x.IsActive == 1)
                .OrderBy(x => x.OrderNo)
                .ToList();
        }

        internal List<Azkaars> GetAzkaarsByCategory(string _category)
        {
            // A category equal to this string table entry selects active favourites from every
            // category instead of matching Category.
            if (_category == StringTable.Op())
            {
                return connection.Table<Azkaars>().Where(x => x.IsActive == 1 && x.IsFavourite == 1)
                     .OrderBy(x => x.OrderNo)
                     .ToList();
            }

            return connection.Table<Azkaars>().Where(x => x.IsActive == 1 && x.Category == _category)
                .OrderBy(x => x.OrderNo)
                .ToList();
        }

        internal List<Azkaars> GetAzkaarsInRange()
        {
            // The query text is built by concatenating around the Defaults.qw value.
            var sql = StringTable.Xh() + NorraTro.Peace.Code.Defaults.qw.ToString() + StringTable.XI();
            return connection.Query<Azkaars>(sql);
        }
        internal Azkaars GetAzkaarById(int _azkaarId)
        {
            return connection.Table<Azkaars>()
              .Where(x => x.AzkaarId == _azkaarId)
              .FirstOrDefault();
        }
        internal void InsertAzkaar(Azkaars _azkaar)
        {
            connection.Insert(_azkaar);
        }

        internal void UpdateAzkaar(Azkaars _azkaar)
        {
            connection.Update(_azkaar);
        }

        #endregion Azkaars
    }
}
