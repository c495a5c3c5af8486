/*
 * Reads and writes reciters, their size rows and audio surah rows through the shared MoreDatabase
 * connection. The first three methods run raw queries from the string table. The rest use
 * sqlite-net LINQ over the Reciters, ReciterSizes and AudioSurah tables, and isPopular switches
 * them to play-count ordering. The insert and update methods hand the object directly to the
 * connection.
 */
using System;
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
        #region Reciters

        internal List<Reciters> GetReciters()
        {
            string sql = StringTable.XE();
            var sqlQuery = connection.Query<Reciters>(sql);

            return sqlQuery;
        }

        internal List<ReciterSizes> GetReciterSizes()
        {
            string sql = StringTable.Xe();
            var sqlQuery = connection.Query<ReciterSizes>(sql);

            return sqlQuery;
        }

        internal List<ReciterSizes> GetReciterSizesFiltered()
        {
            // The query text is concatenated around Defaults.qw, as in GetAzkaarsInRange.
            string sql = StringTable.XF() + NorraTro.Peace.Code.Defaults.qw.ToString() + StringTable.Xf();
            var sqlQuery = connection.Query<ReciterSizes>(sql);

            return sqlQuery;
        }
        #endregion Reciters

        #region Records
        internal List<AudioSurah> GetAudioSurahs()
        {
            return connection.Table<AudioSurah>().ToList();
        }

        internal List<Reciters> GetAllReciters()
        {
            return connection.Table<Reciters>().ToList();
        }

        internal List<Reciters> GetActiveReciters(bool isPopular)
        {
            // Popular order puts the highest CountsPlay first and breaks ties by ascending
            // OrderNo. For example, rows with plays/OrderNo 9/3, 9/1 and 12/5 come back as 12/5,
            // then 9/1, then 9/3.
            if (isPopular)
            {
                return connection.Table<Reciters>().Where(x => x.IsActive == 1)
                    .OrderByDescending(x => x.CountsPlay)
                    .ThenBy(x => x.OrderNo)
                    .ToList();
            }

            return connection.Table<Reciters>().Where(x => x.IsActive == 1)
                .OrderBy(x => x.OrderNo)
                .ToList();
        }

        internal List<ReciterSizes> GetReciterSizesByPlays(bool isPopular)
        {
            if (isPopular)
            {
                return connection.Table<ReciterSizes>()
                    .OrderByDescending(x => x.CountsPlay)
                    .ToList();
            }

            // Without isPopular no ordering is applied, so rows come back in whatever order the
            // table yields.
            return connection.Table<ReciterSizes>().ToList();
        }

        internal Reciters FindReciterByKey(string reciterkey)
        {
            // Both sides are lowercased, so the key match ignores case.
            return connection.Table<Reciters>()
                .Where(x => x.ReciterKey.ToLower() == reciterkey.ToLower())
                .FirstOrDefault();
        }

        internal Reciters GetReciterById(int _reciterid)
        {
            return connection.Table<Reciters>()
                .Where(x => x.ReciterId == _reciterid)
                .FirstOrDefault();
        }

        internal void UpdateReciter(Reciters bibleList)
        {
            // sqlite-net Update finds the row to change by the model's primary key.
            connection.Update(bibleList);
        }

        internal void InsertReciter(Reciters reciter)
        {
            connection.Insert(reciter);
        }

        internal void InsertReciterSize(ReciterSizes _reciterSize)
        {
            connection.Insert(_reciterSize);
        }

        internal void UpdateReciterSize(ReciterSizes _reciterSize)
        {
            connection.Update(_reciterSize);
        }

        #endregion Records
    }
}
