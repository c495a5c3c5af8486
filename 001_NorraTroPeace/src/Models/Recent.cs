/*
 * A sqlite-net row holding an auto-increment Id; category, type and subtype value triples; surah,
 * ayat and juz numbers; flex fields; and tick timestamps. It also has read-only display properties
 * marked Ignore so that sqlite-net does not store them. The display getters format the stored
 * fields with StringTable patterns, using Defaults.CultureInfoAe when Utilities.IsRtl() is true
 * and CultureInfoEn otherwise. Each getter wraps its work in try/catch, so bad data yields an
 * empty string, or false for ShowBookmarker, instead of an exception.
 */
using System;
using SQLite;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class Recent
    {
        /// <summary>
        /// Stays 0 until sqlite-net assigns the key on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = 0;
        public string Category { get; set; }
        public string CategoryValue { get; set; }
        public string CategoryInfo { get; set; }
        public string Type { get; set; }
        public string TypeValue { get; set; }
        public string TypeInfo { get; set; }
        public string SubType { get; set; }
        public string SubTypeValue { get; set; }
        public string SubTypeInfo { get; set; }
        public int SurahId { get; set; } = 0;
        public int AyatId { get; set; } = 0;
        public int JuzId { get; set; } = 0;
        public int IsJuz { get; set; } = 0;
        public string Info { get; set; }
        public string Remarks { get; set; }
        public long CreatedOnUtc { get; set; } = 0;
        /// <summary>
        /// Holds DateTime ticks. The date getters build a DateTime from it, and because that value
        /// has Unspecified kind, ToLocalTime converts it as if it were UTC.
        /// </summary>
        public long DateUtc { get; set; } = 0;
        public int IsActive { get; set; }
        public string FlexField1 { get; set; }
        public string FlexField2 { get; set; }
        public int FlexField3 { get; set; } = 0;
        public int FlexField4 { get; set; } = 0;
        public string FlexField5 { get; set; }
        public string FlexField6 { get; set; }
        public string Configs { get; set; }
        public int FocusId { get; set; } = 0;
        public string BookmarkInfo { get; set; }
        /// <summary>
        /// Joins a StringTable prefix with the surah number, so a SurahId of 2 gives that prefix
        /// followed by 2.
        /// </summary>
        [Ignore]
        public string RecentDisplay { get { try { return Localization.StringTable.StringAt1156() + SurahId; } catch { return string.Empty; } } }
        /// <summary>
        /// Uses the StringAt1157 pattern. Ticks outside the DateTime range make the constructor
        /// throw, and the catch returns an empty string.
        /// </summary>
        [Ignore]
        public string DateUtcReadable
        {
            get
            {
                try
                {
                    if (NorraTro.Peace.Code.Utilities.IsRtl())
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(Localization.StringTable.StringAt1157(), Defaults.CultureInfoAe);
                    }
                    else
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(Localization.StringTable.StringAt1157(), Defaults.CultureInfoEn);
                    }
                }
                catch { return string.Empty; }
            }
        }
        [Ignore]
        public string DateUtcReadableDate
        {
            get
            {
                try
                {
                    if (NorraTro.Peace.Code.Utilities.IsRtl())
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(Localization.StringTable.StringAt1158(), Defaults.CultureInfoAe);
                    }
                    else
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(Localization.StringTable.StringAt1158(), Defaults.CultureInfoEn);
                    }
                }
                catch { return string.Empty; }
            }
        }
        /// <summary>
        /// Picks StringAt1160 over StringAt1159 only when Utilities.GetTimeFormat() reports HH12,
        /// then formats with the Ae or En culture according to IsRtl.
        /// </summary>
        [Ignore]
        public string DateUtcReadableTime
        {
            get
            {
                try
                {
                    string format = Localization.StringTable.StringAt1159();
                    if (NorraTro.Peace.Code.Utilities.GetTimeFormat() == Defaults.EnmTimeFormats.HH12)
                    {
                        format = Localization.StringTable.StringAt1160();
                    }
                    if (NorraTro.Peace.Code.Utilities.IsRtl())
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(format, Defaults.CultureInfoAe);
                    }
                    else
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(format, Defaults.CultureInfoEn);
                    }
                }
                catch { return string.Empty; }
            }
        }
        /// <summary>
        /// There are three outcomes. Without RTL, the HH12-dependent pattern is applied in the En
        /// culture. With RTL and a 24-hour setting, StringAt1166 is used. With RTL and HH12, that
        /// pattern is ignored and a StringAt1164 time gets one of two prefixes chosen by the hour.
        /// Every result is lowercased.
        /// </summary>
        [Ignore]
        public string Timing
        {
            get
            {
                try
                {
                    string format = Localization.StringTable.StringAt1161();
                    if (NorraTro.Peace.Code.Utilities.GetTimeFormat() == Defaults.EnmTimeFormats.HH12)
                    {
                        format = Localization.StringTable.StringAt1162();
                    }
                    if (NorraTro.Peace.Code.Utilities.IsRtl())
                    {
                        if (NorraTro.Peace.Code.Utilities.GetTimeFormat() == Defaults.EnmTimeFormats.HH12)
                        {
                            var ddt = new DateTime(DateUtc).ToLocalTime();
                            // Local hours 0 through 12 take StringAt1163 and hours 13 through 23
                            // take StringAt1165, so 12:30 gets the first prefix and 13:05 the
                            // second.
                            if (ddt.Hour <= 12)
                            {
                                return Localization.StringTable.StringAt1163() + Defaults.Separator + ddt.ToString(Localization.StringTable.StringAt1164(), Defaults.CultureInfoAe).ToLower();
                            }
                            return Localization.StringTable.StringAt1165() + Defaults.Separator + ddt.ToString(Localization.StringTable.StringAt1164(), Defaults.CultureInfoAe).ToLower();
                        }
                        return new DateTime(DateUtc).ToLocalTime().ToString(Localization.StringTable.StringAt1166(), Defaults.CultureInfoAe).ToLower();
                    }
                    else
                    {
                        return new DateTime(DateUtc).ToLocalTime().ToString(format, Defaults.CultureInfoEn).ToLower();
                    }
                }
                catch { return string.Empty; }
            }
        }
        /// <summary>
        /// SubTypeValue is parsed as an integer and passed to FormatTimeMinuteSeconds. An empty
        /// value gives an empty string, and text that is not a whole number makes Convert.ToInt32
        /// throw, which the catch also turns into an empty string.
        /// </summary>
        [Ignore]
        public string ListeningPosition { get { try { return string.IsNullOrEmpty(SubTypeValue) == false ? VelraVan.Code.Utilities.FormatTimeMinuteSeconds(Convert.ToInt32(SubTypeValue)) : string.Empty; } catch { return string.Empty; } } }
        [Ignore]
        public string AyatLabel
        {
            get
            {
                try
                {
                    // When TypeValue contains GetString65, it is split on '-' and its first two
                    // parts are compared after trimming. Equal parts pick StringAt1167, the same
                    // key used when this check fails, and unequal parts pick StringAt1168.
                    if (!string.IsNullOrEmpty(TypeValue) && TypeValue.Contains(Localization.StringTable.GetString65()))
                    {
                        // A value with no '-' yields a single part, so reading aa[1] throws and
                        // the catch returns an empty string.
                        var aa = TypeValue.Split('-');
                        if (aa[0].Trim() == aa[1].Trim())
                            return NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.StringAt1167(), Localization.StringTable.GetString18());
                        else
                            return NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.StringAt1168(), Localization.StringTable.GetString18());
                    }

                    return NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.StringAt1167(), Localization.StringTable.GetString18());
                }
                catch { return string.Empty; }
            }
        }
        /// <summary>
        /// True only when the Defaults flag is on, BookmarkInfo is non-empty, its lowercased form
        /// starts with GetString237, and the original text does not contain StringAt1169. Any
        /// exception falls through to false.
        /// </summary>
        [Ignore]
        public bool ShowBookmarker { get { try { return (Defaults.IsBookmarkerEnabled && string.IsNullOrEmpty(BookmarkInfo) == false && BookmarkInfo.ToLower().StartsWith(Localization.StringTable.GetString237()) && !BookmarkInfo.Contains(Localization.StringTable.StringAt1169())); } catch { } return false; } }

        public Recent() { }
    }
}
