/*
 * Plain holder that pairs a Gregorian date with its Hijri forms as strings, plus day values and a
 * flag marking today.
 */
namespace NorraTro.Peace.Models
{
    public class HijriGregorianData
    {
        public string GregorianDate { get; set; }

        public string HijriDate { get; set; }

        public string UmUlQuraDate { get; set; }

        public string HijriDateShort { get; set; }

        public string GregorianDay { get; set; }

        public bool IsToday { get; set; }

        public string HijriDay { get; set; }
    }
}
