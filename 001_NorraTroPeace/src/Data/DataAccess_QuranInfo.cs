/*
 * Adds general helpers to MoreDatabase: a query whose result is discarded, a raw command runner
 * and an id-list query.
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
    internal partial class MoreDatabase
    {
        #region QuranInfo QList
        internal void PreloadInfo()
        {
            try
            {
                var sql = StringTable.Wp();
                // The result is discarded and any exception is ignored.
                var list = connection.Query<Info>(sql);
            }
            catch
            {
            }
        }

        internal int ExecuteCommand(string _sql)
        {
            int results = 0;
            try
            {

                // Execute returns the number of affected rows; on an exception the error is logged
                // and 0 is returned.
                results = connection.Execute(_sql);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.WP()));
            }
            return results;
        }

        internal List<int> GetIdList(string _UniversalType)
        {
            // _UniversalType is spliced into the text, not bound; QueryScalars returns each row's
            // first column as an int.
            var sql = StringTable.WQ() + _UniversalType + StringTable.Wq();

            return connection.QueryScalars<int>(sql);
        }
        #endregion QuranInfo QList
    }
}
