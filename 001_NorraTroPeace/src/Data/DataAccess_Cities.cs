/*
 * Looks up countries and cities through the shared connection. Most methods run a raw query from
 * the string table and bind their arguments as positional parameters, so the values are not
 * spliced into the text. The id and name lookups use LINQ over the Cities table and return the
 * first match or null.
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
        #region Country

        internal List<Countries> GetCountries()
        {
            string sql = StringTable.XB();

            return connection.Query<Countries>(sql);
        }

        #endregion Country

        #region City

        internal List<Cities> GetCities()
        {
            string sql = StringTable.Xb();
            var sqlQuery = connection.Query<Cities>(sql);

            return sqlQuery;
        }

        internal List<Cities> GetNearbyCities(double latitude, double longitude)
        {
            string sql = StringTable.XC();
            // latitude and longitude bind to the query's placeholders in that order, so swapping
            // them changes which rows match.
            var sqlQuery = connection.Query<Cities>(sql, latitude, longitude);

            return sqlQuery;
        }

        internal List<Cities> GetCitiesInBounds(double latitude, double longitude)
        {
            string sql = StringTable.Xc();
            var sqlQuery = connection.Query<Cities>(sql, latitude, longitude);

            return sqlQuery;
        }

        internal List<Cities> GetCitiesByCountry(int countryId)
        {
            string sql = StringTable.XD();
            var sqlQuery = connection.Query<Cities>(sql, countryId);

            return sqlQuery;
        }

        internal List<Cities> GetCitiesByCountryName(string countryName)
        {
            string sql = StringTable.Xd();
            var sqlQuery = connection.Query<Cities>(sql, countryName);

            return sqlQuery;
        }

        internal Cities GetCityById(int cityId)
        {
            // FirstOrDefault gives null when no city has this id.
            return connection.Table<Cities>().Where(x => x.CityId == cityId).FirstOrDefault();
        }

        internal Cities GetCityByCountryAndName(string countryid, string cityid)
        {
            // countryid is compared with CountryName and cityid with CityName, and both must match
            // exactly.
            return connection.Table<Cities>().Where(x => x.CountryName == countryid && x.CityName == cityid).FirstOrDefault();
        }
        #endregion City
    }
}
