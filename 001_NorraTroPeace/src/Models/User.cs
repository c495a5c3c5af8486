using System;
using SQLite;

namespace NorraTro.Peace.Models
{
    // A bookmark of an ayah, juz or hadith, or a bookmark folder (table Bookmark of NorraTro.Peace.User.db).
    [Table("Bookmark")]
    public class Bookmark
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string FolderName { get; set; }
        public string FolderNameAr { get; set; }
        public int FolderSeq { get; set; }
        public int IsSystem { get; set; }
        public int SurahId { get; set; }
        public int AyatId { get; set; }
        public int AyatIdId { get; set; }
        public int JuzId { get; set; }
        public int IsJuz { get; set; }
        public int CollectionId { get; set; }
        public int BookId { get; set; }
        public int ChapterId { get; set; }
        public int HadithId { get; set; }
        public string Collection { get; set; }
        public string BookNumber { get; set; }
        public string ChapterNumber { get; set; }
        public string HadithNumber { get; set; }
        public string Note { get; set; }
        public string NoteAr { get; set; }
        public string Info { get; set; }
        public string Remarks { get; set; }
        public string IdFier { get; set; }
        public long CreatedOn { get; set; } = DateTime.Now.Ticks;
        public long CreatedOnUtc { get; set; } = DateTime.UtcNow.Ticks;
        [Ignore]
        public bool GroupVisibility { get; set; }
        [Ignore]
        public bool AppearingDone { get; set; }
    }

    // A tasbeeh counter (table Tasbeeh of NorraTro.Peace.User.db).
    [Table("Tasbeeh")]
    public class Tasbeeh
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Ignore]
        public string Info { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public int TextIsRTL { get; set; }
        public int DescriptionIsRTL { get; set; }
        public long CountsCurrent { get; set; }
        public long CountsCycle { get; set; }
        public long CountsTarget { get; set; } = 33;
        public long CountsTotal { get; set; }
        public long CountsLife { get; set; }
        public int Increment { get; set; } = 1;
        public int Speed { get; set; } = 1;
        public int SortOrder { get; set; }
        [Column("Available")] // the list reads Available; a delete clears IsActive
        public int IsActive { get; set; } = 1;
        public int IsFavourite { get; set; }
        public int IsSystem { get; set; }
        public long CreatedOnUtc { get; set; } = DateTime.UtcNow.Ticks;
        public long ModifiedOnUtc { get; set; } = DateTime.UtcNow.Ticks;
        [Ignore]
        public int IsAutoRunning { get; set; }
        [Ignore]
        public double CountsGuage { get { return CountsTarget > 0 ? (CountsCurrent % (CountsTarget + 1)) * 100.0 / CountsTarget : 0; } }
        [Ignore]
        public string ImgFavourite { get { return IsFavourite == 1 ? "favourite_on.png" : "favourite_off.png"; } }

        public Tasbeeh Clone()
        {
            return (Tasbeeh)MemberwiseClone();
        }
    }

    // A surah of a reciter, queued, downloaded or favourite (table AudioQueue of NorraTro.Peace.User.db).
    [Table("AudioQueue")]
    public class AudioQueue
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int SurahId { get; set; }
        public string SurahName { get; set; }
        public string SurahNameEn { get; set; }
        public string ReciterKey { get; set; }
        public string ReciterEn { get; set; }
        public string ReciterAr { get; set; }
        public int IsExternal { get; set; }
        public int IsQueue { get; set; }
        public int IsDown { get; set; }
        public int IsOffline { get; set; }
        public int IsPlaying { get; set; }
        public int IsProcess { get; set; }
        public int IsFavourite { get; set; }
        public long IsQueueNewUtc { get; set; }
        public long Size { get; set; }
        public string SurahInfo { get; set; }
        public string SurahInfoVer { get; set; }
        [Ignore]
        public string SurahN { get { return SurahId.ToString("000"); } }
        [Ignore]
        public string SurahIdAr { get { return ArabicDigits.Of(SurahId); } }
        [Ignore]
        public int SurahIndex { get { return SurahId; } }
        [Ignore]
        public string Display { get { return SurahId + ". " + SurahNameEn; } }
        [Ignore]
        public string DisplayAr { get { return SurahName; } }
        [Ignore]
        public string DisplaySurah { get { return SurahId + ". " + SurahNameEn + " " + SurahName; } }
        [Ignore]
        public string ImgFavourite { get { return IsFavourite == 1 ? "favourite_on.png" : "favourite_off.png"; } }
        // the row's size line: a downloaded file's size in MB (the Audio page's row template binds it)
        [Ignore]
        public string SizeDisplay { get { return IsDown == 1 && Size > 0 ? Math.Round(Size / 1048576m, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + " MB" : string.Empty; } }
        // the row's detail line (its Arabic name) shows when the row has one
        [Ignore]
        public bool IsDetailVisible { get { return !string.IsNullOrEmpty(SurahName); } }
        [Ignore]
        public bool RefreshFavourite { get; set; }
        [Ignore]
        public bool AppearingDone { get; set; }
    }

    // A user action kept for the server (table Action of NorraTro.Peace.User.db).
    [Table("Action")]
    public class Action
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UScreen { get; set; }
        public string UType { get; set; }
        public string UTypeVal { get; set; }
        public string USubType { get; set; }
        public string USubTypeVal { get; set; }
        public string Remarks { get; set; }
        public string Info { get; set; }
        public string InfoEx { get; set; }
        public string RemarksEx { get; set; }
        public string Dsc { get; set; }
        public string DscEx { get; set; }
        public string Comnt { get; set; }
        public string ComntEx { get; set; }
        public string Owner { get; set; }
        public int IsOn { get; set; }
        public long CreatedOnUtc { get; set; } = DateTime.UtcNow.Ticks;

        public Action() { }

        public Action(string uScreen, string uType, string uTypeVal, string uSubType, string uSubTypeVal, string remarks, string info, string infoEx, string remarksEx, string dsc, string dscEx, string comnt, string comntEx)
        {
            UScreen = uScreen; UType = uType; UTypeVal = uTypeVal; USubType = uSubType; USubTypeVal = uSubTypeVal; Remarks = remarks;
            Info = info; InfoEx = infoEx; RemarksEx = remarksEx; Dsc = dsc; DscEx = dscEx; Comnt = comnt; ComntEx = comntEx;
        }
    }

    // A sync order from the server for the Quran databases (table Syncer of NorraTro.Peace.User.db).
    [Table("Syncer")]
    public class Syncer
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string IdSync { get; set; }
        public string TypeSync { get; set; }
        public string Que { get; set; }
        public string Info { get; set; }
        public string Ver { get; set; }
        public string IdFiers { get; set; }
        public string VersionAps { get; set; }
        public int VersionApsCode { get; set; }
        public int VersionApsCodeMin { get; set; }
        public decimal VersionHadithMin { get; set; }
        public decimal VersionHadithMax { get; set; }
        public int Status { get; set; }
        public int Count { get; set; }
        public int IsActive { get; set; } = 1;
        public string DateTime { get; set; } // when a run last changed nothing (App.SyncDatabaseQueries, SyncHadithQueries)
    }

    // A sync order from the server for the hadith databases (table SyncerHadiths of NorraTro.Peace.User.db).
    [Table("SyncerHadiths")]
    public class SyncerHadiths : Syncer
    {
    }

    // A pending data upgrade kept across a user database restore (table Upgrader of NorraTro.Peace.User.db).
    [Table("Upgrader")]
    public class Upgrader
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string TypeUpgrade { get; set; }
        public string Info { get; set; }
        public long CreatedOnUtc { get; set; } = DateTime.UtcNow.Ticks;
    }
}
