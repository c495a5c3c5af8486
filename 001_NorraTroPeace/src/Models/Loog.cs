/*
 * A sqlite-net row for one Loog entry. The seven-argument constructor fills the identity and
 * version fields from AppInfo, Constants and Utilities, stamps both local and UTC creation ticks,
 * and starts the count at 1. The empty constructor is what sqlite-net uses to build rows it reads
 * back.
 */
using System;
using SQLite;
using VelraVan.Code;

namespace NorraTro.Peace.Models
{
    public class Loog
    {
        /// <summary>
        /// Stays 0 until sqlite-net assigns the key when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = 0;
        public string ShortId { get; set; }
        public string IdDi { get; set; }
        public string IdFier { get; set; }
        public string StartId { get; set; }
        public string VersionAps { get; set; }
        public string LoogType { get; set; }
        public string LoogText { get; set; }
        public string LoogDescription { get; set; }
        public int LoogCount { get; set; } = 0;
        public long LoogLastOnUtc { get; set; } = 0;
        public string Remarks { get; set; }
        public string Info { get; set; }
        public int Done { get; set; } = 0;
        public long CreatedOn { get; set; } = 0;
        public long CreatedOnUtc { get; set; } = 0;
        public string ApsType { get; set; }
        public int IsCont { get; set; } = 0;
        /// <summary>
        /// Ignore keeps IsDirty out of the table, so it lives only in memory; IsSleep below has no
        /// such attribute and is stored as a column.
        /// </summary>
        [Ignore]
        public bool IsDirty { get; set; } = false;
        public string InfoEx { get; set; }
        public string RemarksEx { get; set; }
        public bool IsSleep { get; set; } = false;

        public Loog() { }

        public Loog(string loogType, string loogText, string loogDescription, string remarks, string info, string infoEx, string remarksEx)
        {
            ApsType = Constants.AppType;
            ShortId = Utilities.GetShortId();
            IdDi = AppInfo.IdDi;
            IdFier = AppInfo.IdFier;
            StartId = Utilities.GetStartId();
            VersionAps = AppInfo.AppVersionName;
            CreatedOn = DateTime.Now.Ticks;
            CreatedOnUtc = DateTime.UtcNow.Ticks;
            LoogType = loogType;
            LoogText = loogText;
            LoogDescription = loogDescription;
            Remarks = remarks;
            Done = 0;
            // LoogLastOnUtc is not set here and stays at 0.
            LoogCount = 1;
            IsCont = Utilities.IsLive;
            Info = info;
            InfoEx = infoEx; RemarksEx = remarksEx;
            IsSleep = Constants.DefaultIsSleep;
        }
    }
}
