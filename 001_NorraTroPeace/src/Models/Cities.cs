/*
 * Holds one city record: ids that link it to a country, names, coordinates as doubles, time zone
 * names with three offsets as doubles, a country code, two integer values Lat and Lng, and an
 * integer IsActive. Every property is a plain get/set pair over its field with no checks or
 * attributes, so nulls and any numeric range are accepted.
 */
using System;

namespace NorraTro.Peace.Models
{
    public class Cities
    {
        private int cityId;
        private int countryId;

        private string countryName;
        private string cityName;

        /// <summary>
        /// Longitude and Latitude are doubles kept apart from the integer Lat and Lng fields;
        /// setting one pair does not update the other.
        /// </summary>
        private double longitude;
        private double latitude;
        private string timeZone;
        private string timeZonewin;
        /// <summary>
        /// The three offsets are stored side by side with nothing relating them here; each is
        /// returned exactly as set.
        /// </summary>
        private double timeZoneOffset;
        private double timeZoneOffsetGmt;
        private double timeZoneOffsetDst;
        private string countryCode;

        private int lat;
        private int lng;

        /// <summary>
        /// IsActive is an int rather than a bool, so any integer value can be stored.
        /// </summary>
        private int isActive;

        public int CityId
        {
            get => cityId;
            set => cityId = value;
        }

        public int CountryId
        {
            get => countryId;
            set => countryId = value;
        }

        public string CountryName
        {
            get => countryName;
            set => countryName = value;
        }

        public string CityName
        {
            get => cityName;
            set => cityName = value;
        }

        public double Longitude
        {
            get => longitude;
            set => longitude = value;
        }

        public double Latitude
        {
            get => latitude;
            set => latitude = value;
        }

        public string TimeZone
        {
            get => timeZone;
            set => timeZone = value;
        }

        public string TimeZoneWin
        {
            get => timeZonewin;
            set => timeZonewin = value;
        }

        public double TimeZoneOffset
        {
            get => timeZoneOffset;
            set => timeZoneOffset = value;
        }

        public double TimeZoneOffsetGmt
        {
            get => timeZoneOffsetGmt;
            set => timeZoneOffsetGmt = value;
        }

        public double TimeZoneOffsetDst
        {
            get => timeZoneOffsetDst;
            set => timeZoneOffsetDst = value;
        }

        public string CountryCode
        {
            get => countryCode;
            set => countryCode = value;
        }

        public int Lat
        {
            get => lat;
            set => lat = value;
        }

        public int Lng
        {
            get => lng;
            set => lng = value;
        }

        public int IsActive
        {
            get => isActive;
            set => isActive = value;
        }
    }
}
