/*
 * Holds a key, a value, a display string and an Extra string that only its property sets.
 * DisplayAr passes Display through Utilities.ToArabicDigit on every read, with nothing cached.
 */
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class KeyValueDisplay
    {
        public KeyValueDisplay()
        {
        }

        public KeyValueDisplay(string key, string value, string display)
        {
            this.Key = key;
            this.Value = value;
            this.Display = display;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Display { get; set; }

        public string DisplayAr
        {
            get
            {
                return Utilities.ToArabicDigit(this.Display);
            }
        }

        public string Extra { get; set; }
    }
}
