using System;
using SQLite;

namespace NorraTro.Peace.Models
{
    // An azkaar item (table Azkaars of NorraTro.Peace.More.db).
    [Table("Azkaars")]
    public class Azkaars
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int AzkaarId { get; set; }
        public string Category { get; set; }
        public int OrderNo { get; set; }
        public string HeaderAr { get; set; }
        public string HeaderEn { get; set; }
        public string HeaderUr { get; set; }
        public string TextAr { get; set; }
        public string TextEn { get; set; }
        public string TextUr { get; set; }
        public string TextTr { get; set; }
        public string FooterAr { get; set; }
        public string FooterEn { get; set; }
        public string FooterUr { get; set; }
        public string Reference { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        public string Reference3 { get; set; }
        public string LinkReference { get; set; }
        public int LinkReferenceIsActive { get; set; }
        public long Counts { get; set; }
        public long CountsLife { get; set; }
        public long CountsPlay { get; set; }
        public long CountsReset { get; set; }
        public string AudioPath { get; set; }
        public string AudioPathLocal { get; set; }
        public string FileNames { get; set; }
        public string FileSizes { get; set; }
        public int IsDown { get; set; }
        public int IsFavourite { get; set; }
        public int IsActive { get; set; } = 1;
        public int IsHTML { get; set; }
        public int IsRTL { get; set; }
        public string Language { get; set; }
        public int TranslatorId { get; set; }
        public string TranslatorKey { get; set; }
        public string TranslatorEn { get; set; }
        public string TranslatorAr { get; set; }
        public string TranslatorShort { get; set; }
        public string TranslatorVer { get; set; }
        public string Ver { get; set; }
        public string VerAudio { get; set; }
        public string AzkaarDate { get; set; }
        public long CreatedOn { get; set; }
        public long ModifiedOn { get; set; }
        public long ModifiedOnUtc { get; set; }
        [Ignore]
        public bool IsExpended { get; set; } = true; // the page starts expanded (Azkaar.isExpanded)
        [Ignore]
        public int IsAudioPlaying { get; set; }
        [Ignore]
        public int OrderNoDisplay { get; set; }
        [Ignore]
        public string OrderNoBind { get { return (OrderNoDisplay > 0 ? OrderNoDisplay : OrderNo).ToString(); } }
        [Ignore]
        public string CountsBind { get { return Counts > 0 ? Counts.ToString() : string.Empty; } }
        [Ignore]
        public string ReferenceBind { get { return string.Join(Environment.NewLine, new[] { Reference, Reference1, Reference2, Reference3 }).Trim(); } }
        [Ignore]
        public string ImgAudio { get { return IsAudioPlaying == 1 ? "audio_pause.png" : "audio_play.png"; } }
        [Ignore]
        public string ImgAudioEvening { get { return ImgAudio; } }
        [Ignore]
        public string ImgFavourite { get { return IsFavourite == 1 ? "favourite_on.png" : "favourite_off.png"; } }
        [Ignore]
        public double WidthHeightAudio { get { return string.IsNullOrEmpty(AudioPath) ? 0 : 30; } }
        [Ignore]
        public bool AppearingDone { get; set; }

        public Azkaars Clone()
        {
            return (Azkaars)MemberwiseClone();
        }
    }

    // A Quran translation and who made it (table Translators of NorraTro.Peace.Translation.db).
    [Table("Translators")]
    public class Translators
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int TranslatorId { get; set; }
        public string TranslatorKey { get; set; }
        public string TranslatorEn { get; set; }
        public string TranslatorAr { get; set; }
        public string TranslatorShort { get; set; }
        public string TranslatorVer { get; set; }
        public string Language { get; set; }
        public int IsRTL { get; set; }
        public int IsHTML { get; set; }
        public int IsActive { get; set; } = 1;
        public int IsDown { get; set; }
        public int IsFavourite { get; set; }
        public int OrderNo { get; set; }
        public long CreatedOn { get; set; }
        public long ModifiedOn { get; set; }
        public long ModifiedOnUtc { get; set; }
    }

    // A reciter (table Reciters of NorraTro.Peace.More.db).
    [Table("Reciters")]
    public class Reciters
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ReciterId { get; set; }
        public string ReciterKey { get; set; }
        public string ReciterEn { get; set; }
        public string ReciterAr { get; set; }
        public string ReciterEnShort { get; set; }
        public string ReciterArShort { get; set; }
        public string RiwayatEn { get; set; }
        public string RiwayatAr { get; set; }
        public string Surahs { get; set; }
        public int IsExternal { get; set; }
        public int IsActive { get; set; } = 1;
        public int OrderNo { get; set; }
        public int CountsPlay { get; set; }
        [Ignore]
        public int CountsFile { get; set; }
        [Ignore]
        public string ReciterEnAr { get { return ReciterEn + " - " + ReciterAr; } }
        [Ignore]
        public string ReciterEnArNL { get { return ReciterEn + Environment.NewLine + ReciterAr; } }
        [Ignore]
        public string RiwayatEnAr { get { return RiwayatEn + " - " + RiwayatAr; } }
    }

    // A surah file of a reciter (table AudioSurah of NorraTro.Peace.More.db).
    [Table("AudioSurah")]
    public class AudioSurah
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ReciterKey { get; set; }
        public int SurahId { get; set; }
        public long Size { get; set; }
        public string Url { get; set; }
    }

    // A hadith book of a collection (table Books of the hadith databases).
    [Table("Books")]
    public class Books
    {
        [PrimaryKey, AutoIncrement]
        public int BookId { get; set; }
        public int CollectionId { get; set; }
        public string Collection { get; set; }
        public string BookNumber { get; set; }
        public string TitleEn { get; set; }
        public string TitleAr { get; set; }
        public string TitleUr { get; set; }
        public string TitleOt { get; set; }
        public string NumberEn { get; set; }
        public string NumberAr { get; set; }
        [Ignore]
        public string BookListEn { get { return NumberEn + ". " + TitleEn; } }
        [Ignore]
        public string BookListOt { get { return NumberEn + ". " + TitleOt; } }
        [Ignore]
        public string BookListAr { get { return NumberAr + ". " + TitleAr; } }
        [Ignore]
        public string BookListArClean { get { return TitleAr; } }
        [Ignore]
        public string BookListArShare { get { return NumberAr + " " + TitleAr; } }
        [Ignore]
        public string BookListUrShare { get { return NumberEn + " " + TitleUr; } }
        [Ignore]
        public bool BookVisibilityOt { get { return bookVisibilityOt ?? !string.IsNullOrEmpty(TitleOt); } set { bookVisibilityOt = value; } }
        private bool? bookVisibilityOt;
        [Ignore]
        public bool HadithLanguageVisibleOt { get { return NorraTro.Peace.Code.Defaults.HadithLanguageVisibleOt && (!NorraTro.Peace.Code.Defaults.HadithLanguageVisibleOtAvailableOnly || !string.IsNullOrEmpty(TitleOt)); } }
        [Ignore]
        public bool AppearingDone { get; set; }
    }

    // Result of a job: success and a description.
    public class Results : EventArgs
    {
        public bool Result { get; set; }
        public string ResultInfo { get; set; }

        public Results() { }

        public Results(bool result, string resultInfo)
        {
            Result = result;
            ResultInfo = resultInfo;
        }
    }

    // A message from the app's server to some installs (by app id, device, version...).
    public class ApsMsgs
    {
        public string Msg { get; set; }
        public string AppId { get; set; }
        public string Dn { get; set; }
        public string IdFier { get; set; }
        public string TimeZoneDN { get; set; }
        public string Version { get; set; }
        public string VersionAps { get; set; }
        public string VersionApsCode { get; set; }
        public int CheckGapHours { get; set; }
        public int CheckGapCounts { get; set; }

        public override string ToString()
        {
            return Msg;
        }
    }

    public class WifiInfo
    {
        public string Ssid { get; set; }
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
    }

    public class Apps
    {
        public string Name { get; set; }
        public string Pkg { get; set; }
    }
}
