using SQLite;

namespace NorraTro.Peace.Models
{
    // One ayah of the Quran with its place marks (table Ayat of NorraTro.Peace.db); translations are joined in by the queries.
    [Table("Ayat")]
    public class Ayat
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int SurahId { get; set; }
        public int AyatId { get; set; }
        public int AyahIdSurah { get; set; }
        public int JuzId { get; set; }
        public int PageNo { get; set; }
        public int HizbQuarterNo { get; set; }
        public int RukuNoJuz { get; set; }
        public int RukuNoSurah { get; set; }
        public int SajdaNo { get; set; }
        public int IsRuku { get; set; }
        public int IsPageEnd { get; set; }
        public int IsHizbQuarterEnd { get; set; }
        public int IsJuzStart { get; set; }
        public int IsJuzEnd { get; set; }
        public int IsSurahStart { get; set; }
        public int IsSurahEnd { get; set; }
        public int PauseMarkType { get; set; }
        public string AyatText { get; set; }
        public string AyatTextClean { get; set; }
        public string AyatTextSimple { get; set; }
        public string AyatTextSimpleEnhanced { get; set; }
        public string AyatStart { get; set; }
        public string Translation1 { get; set; }
        public string Translation2 { get; set; }
        public string Translation3 { get; set; }
        public string Translation4 { get; set; }
        public string Translation5 { get; set; }
        [Ignore]
        public string Display { get; set; }
        [Ignore]
        public string DisplayAr { get; set; }
        [Ignore]
        public string AyatIdArabic { get; set; }
        [Ignore]
        public string SajdaDisplay { get { return SajdaNo > 0 ? SajdaNo.ToString() : string.Empty; } }
        [Ignore]
        public bool IsAnimate { get; set; }
        [Ignore]
        public bool AppearingDone { get; set; }
    }

    // One surah (table Surah of NorraTro.Peace.db).
    [Table("Surah")]
    public class Surah
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int SurahId { get; set; }
        public string SurahName { get; set; }
        public string SurahNameEn { get; set; }
        public int SurahOrder { get; set; }
        public int Ayats { get; set; }
        public int Rukus { get; set; }
        public int IsMadani { get; set; }
        public int JuzId { get; set; }
        public int PageNo { get; set; }
        public int SajdaNo { get; set; }
        public string AlternateAr { get; set; }
        public string AlternateEn { get; set; }
        public string MeaningEn { get; set; }
        public string MeaningEnEx { get; set; }
        public string Info { get; set; }
        public string Remarks { get; set; }
        public int AyatId { get; set; }
        public string AyatStart { get; set; }
        public string AyatTextClean { get; set; }
        public int IsJuzStart { get; set; }
        public int IsParaStart { get; set; }
        public int IsSurahStart { get; set; }
        // the pickers' line of a surah ("number - name - English name") and its first ayah, until a page sets its own
        private string display, displayEx;
        [Ignore]
        public string Display { get { return display ?? SurahId + " - " + SurahName + " - " + SurahNameEn; } set { display = value; } }
        [Ignore]
        public string DisplayAr { get; set; }
        [Ignore]
        public string DisplayEx { get { return displayEx ?? AyatTextClean ?? string.Empty; } set { displayEx = value; } }
        [Ignore]
        public string DisplayEx1 { get; set; }
        [Ignore]
        public string DisplayEx2 { get; set; }
        [Ignore]
        public string SajdaDisplay { get { return SajdaNo > 0 ? SajdaNo.ToString() : string.Empty; } }
        [Ignore]
        public string SurahIdAr { get { return ArabicDigits.Of(SurahId); } }
        [Ignore]
        public bool AppearingDone { get; set; }

        public override string ToString()
        {
            return SurahId + " " + SurahNameEn;
        }
    }

    // A translation line of an ayah (table Translations of NorraTro.Peace.Translation.db).
    [Table("Translations")]
    public class Translations
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int SurahId { get; set; }
        public int AyatId { get; set; }
        public int AyatIdId { get; set; }
        public int AyahIdSurah { get; set; }
        public string AyatTextClean { get; set; }
        public string Translation1 { get; set; }
        public string Translation2 { get; set; }
        public string Translation3 { get; set; }
        public string Translation4 { get; set; }
        public string Translation5 { get; set; }
        [Ignore]
        public bool AppearingDone { get; set; }
    }

    internal static class ArabicDigits
    {
        // The number written with Arabic-Indic digits.
        internal static string Of(int number)
        {
            char[] digits = number.ToString().ToCharArray();
            for (int i = 0; i < digits.Length; i++)
            {
                if (digits[i] >= '0' && digits[i] <= '9')
                    digits[i] = (char)('\u0660' + (digits[i] - '0'));
            }
            return new string(digits);
        }
    }
}
