/*
 * Describes one Juz, both as a SQLite row and as a bindable list item in a Xamarin.Forms view. A
 * tap goes through OnClickedCommand to OnClicked, which passes the tapped item to
 * JuzList.currentInstance.OpenAyatForJuz when a current JuzList exists. Any exception there is
 * logged through Utilities.WriteLog rather than allowed to escape. Properties marked SQLite.Ignore
 * are computed for display and are not stored, and Display is built on first read and then cached.
 */
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;
using Xamarin.Forms;

namespace NorraTro.Peace.Models
{
    public class Juz
    {
        /// <summary>
        /// Returns a new Command on every read, so each binding that asks gets its own instance.
        /// The command parameter becomes the sender passed on to OnClicked.
        /// </summary>
        public Command OnClickedCommand
        {
            get
            {
                return new Command(s =>
                {
                    OnClicked(s);
                });
            }
        }

        public Command OnClickedLongCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnClickedLong();
                });
            }
        }

        private void OnClicked(object sender)
        {
            try
            {
                // If no JuzList is current when the tap arrives, the tap is dropped here rather
                // than the call throwing.
                if(JuzList.currentInstance != null)
                {
                    JuzList.currentInstance.OpenAyatForJuz(sender, false);
                }
            }
            catch(System.Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString1144()), null, null, null, true, false, null, null);
            }
        }

        private void OnClickedLong()
        {
        }

        [SQLite.PrimaryKeyAttribute]
        [SQLite.AutoIncrementAttribute]
        public int Id { get; set; }

        public int JuzId { get; set; }

        public string JuzName { get; set; }

        public string JuzNameEn { get; set; }

        public int Ayats { get; set; }

        public int Rukus { get; set; }

        public int SurahIdStart { get; set; }

        public int AyatIdStart { get; set; }

        public string Remarks { get; set; }

        public string AlternateAr { get; set; }

        public string AlternateEn { get; set; }

        public string MeaningEn { get; set; }

        public string MeaningEnEx { get; set; }

        public string Info { get; set; }

        public string Hizb1 { get; set; }

        public string Hizb2 { get; set; }

        [SQLite.Ignore]
        public string Display
        {
            get
            {
                // The result is cached in _Display. Because the test is null-or-empty, an empty
                // string assigned through the setter is rebuilt on the next read. Changes to
                // JuzId, JuzName or text direction after the first build do not show.
                if (string.IsNullOrEmpty(_Display))
                {
                    // In right-to-left mode the result is JuzId, the StringTable separator, then
                    // JuzName. Otherwise JuzNameEn is appended after a second separator, e.g. id 3
                    // gives 3, separator, JuzName, separator, JuzNameEn.
                    _Display = Utilities.IsRtl() ? this.JuzId + StringTable.GetString28() + this.JuzName : this.JuzId + StringTable.GetString28() + this.JuzName + StringTable.GetString28() + this.JuzNameEn;
                }
                return _Display;
            }
            set
            {
                _Display = value;
            }
        }

        [SQLite.Ignore]
        public string DisplayAr
        {
            get
            {
                // Converts the whole Display text, so reading this first also triggers and caches
                // the Display build.
                return Utilities.ToArabicDigit(this.Display);
            }
        }

        string _Display;

        [SQLite.Ignore]
        public string JuzIdAr
        {
            get
            {
                return Utilities.ToArabicDigit(JuzId.ToString());
            }
        }

        public int HizbQuarterNo { get; set; }

        public int HizbQuarterNoPart { get; set; }

        public int SurahId { get; set; }

        public int Hizb { get; set; }

        public string AyatTextClean { get; set; }

        public int IsJuzStart { get; set; }

        public int AyatId { get; set; }

        public bool AppearingDone { get; set; } = false;

        public int IsParaStart { get; set; }

        public string DisplayEx1 { get; set; }

        public string DisplayEx2 { get; set; }
    }
}
