/*
 * Represents one hadith as a SQLite row: its collection, book and chapter identifiers, numbers,
 * grading and texts in several languages. The stored text properties keep raw values in private
 * fields and filter them through Utilities.RemoveBlockedHtmlTags on every read. The Ignore-marked
 * properties are computed at read time for display. They join string-table pieces and resource
 * labels with the stored numbers and titles, and take font sizes and language visibility from
 * Defaults, so each read reflects the current settings. A few plain flags and display strings hold
 * per-item state that is not a table column.
 */
using System.Globalization;
using System.Linq;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;
using TimeZoneConverter;
using Xamarin.Forms;
using L = Localization.StringTable;

namespace NorraTro.Peace.Models
{
    /// <summary>
    /// Only properties without SQLite.Ignore map to columns; every Info, FontSize and visibility
    /// property is derived on each get and never stored.
    /// </summary>
    public class Hadiths
    {

        /// <summary>
        /// The SQLite library assigns this key on insert because of AutoIncrement, so a new
        /// instance needs no value set here.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int HadithId { get; set; }
        public int CollectionId { get; set; }
        public int BookId { get; set; }
        public int ChapterId { get; set; }
        public string ChaptersId { get; set; }

        public string Collection { get; set; }
        public string CollectionAr { get; set; }

        public string BookNumber { get; set; }
        public string BookNumberArabic { get; set; }
        public string HadithNumber { get; set; }
        public string HadithNumberArabic { get; set; }
        public string HadithNumberInBook { get; set; }
        public string HadithNumberInBookArabic { get; set; }
        public string HadithUrnEn { get; set; }
        public string HadithUrnAr { get; set; }
        public string HadithGradedEn { get; set; }
        public string HadithGradedEnEx { get; set; }
        public string HadithGradedByEn { get; set; }
        public string HadithGradedAr { get; set; }
        public string HadithGradedArEx { get; set; }
        public string HadithGradedByAr { get; set; }

        /// <summary>
        /// These backing fields keep the text exactly as assigned; only the getters filter it. The
        /// Urdu fallbacks below test HadithTextUr_ directly, so they see the raw value rather than
        /// the filtered one.
        /// </summary>
        string HadithTextEn_;
        string HadithTextAr_;
        string HadithTextOt_;
        string HadithTextArClean_;
        string HadithTextUr_;

        /// <summary>
        /// The filter runs on every get, so reading a text property several times repeats the work
        /// on the raw field.
        /// </summary>
        public string HadithTextEn { get { return Utilities.RemoveBlockedHtmlTags(HadithTextEn_); } set { HadithTextEn_ = value; } }
        public string HadithTextAr { get { return Utilities.RemoveBlockedHtmlTags(HadithTextAr_); } set { HadithTextAr_ = value; } }
        public string HadithTextOt { get { return Utilities.RemoveBlockedHtmlTags(HadithTextOt_); } set { HadithTextOt_ = value; } }
        public string HadithTextArClean { get { return Utilities.RemoveBlockedHtmlTags(HadithTextArClean_); } set { HadithTextArClean_ = value; } }
        public string HadithTextUr { get { return Utilities.RemoveBlockedHtmlTags(HadithTextUr_); } set { HadithTextUr_ = value; } }

        public string ChapterNumberEn { get; set; }
        public string ChapterNumberAr { get; set; }

        public string ChapterTitleEn { get; set; }
        public string ChapterTitleAr { get; set; }
        public string ChapterTitleUr { get; set; }
        public string ChapterTitleOt { get; set; }

        public string BookTitleEn { get; set; }
        public string BookTitleAr { get; set; }
        public string BookTitleUr { get; set; }
        public string BookTitleOt { get; set; }

        public string HadithHukum { get; set; }
        public string HadithWazahat { get; set; }
        public string HadithTakhreej { get; set; }
        public int IsActive { get; set; }

        /// <summary>
        /// Yields the in-book number only when it is non-empty and differs from HadithNumber,
        /// wrapped between two string-table pieces. For example, HadithNumber "12" with
        /// HadithNumberInBook "12" gives empty, while "3" gives "3" wrapped. Any exception also
        /// gives empty.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithNumberInBook { get { try { return !string.IsNullOrEmpty(HadithNumberInBook) && HadithNumberInBook != HadithNumber ? L.StringAt1106() + HadithNumberInBook + L.GetString165() : string.Empty; } catch { } return string.Empty; } }
        /// <summary>
        /// Applies the same rule to the Arabic-form numbers, comparing with HadithNumberArabic
        /// rather than HadithNumber.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithNumberInBookArabic { get { try { return !string.IsNullOrEmpty(HadithNumberInBookArabic) && HadithNumberInBookArabic != HadithNumberArabic ? L.StringAt1106() + HadithNumberInBookArabic + L.GetString165() : string.Empty; } catch { } return string.Empty; } }
        /// <summary>
        /// The label resource key is built from a string-table prefix plus the selected locale
        /// language in title case, so the key changes with the locale. The grading segment appears
        /// only when HadithGradedEn is non-empty, and the grader only when HadithGradedByEn is
        /// non-empty. The whole line is filtered, and failure gives empty. The English grading
        /// fields are used here as well.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithOt { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1130() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Defaults.SelectedLocaleLang), L.GetString18()) + L.StringAt1113() + HadithNumber + InfoHadithNumberInBook + (!string.IsNullOrEmpty(HadithGradedEn) ? L.GetString28() + Utilities.GetResourceLng(L.StringAt1131() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Defaults.SelectedLocaleLang), L.GetString18()) + L.StringAt1113() + HadithGradedEn : string.Empty) + (!string.IsNullOrEmpty(HadithGradedByEn) ? L.StringAt1106() + HadithGradedByEn + L.GetString165() : string.Empty)); } catch { return string.Empty; } } }
        [SQLite.Ignore] public string InfoHadithEn { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1132(), L.GetString18()) + L.StringAt1113() + HadithNumber + InfoHadithNumberInBook + (!string.IsNullOrEmpty(HadithGradedEn) ? L.GetString28() + Utilities.GetResourceLng(L.StringAt1133(), L.GetString18()) + L.StringAt1113() + HadithGradedEn : string.Empty) + (!string.IsNullOrEmpty(HadithGradedByEn) ? L.StringAt1106() + HadithGradedByEn + L.GetString165() : string.Empty)); } catch { return string.Empty; } } }
        /// <summary>
        /// Converts HadithNumber through ToArabicDigitAlphabats but appends the already-Arabic
        /// in-book number. It uses the Arabic grading fields.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithAr { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1134(), L.GetString18()) + L.StringAt1113() + Utilities.ToArabicDigitAlphabats(HadithNumber) + InfoHadithNumberInBookArabic + (!string.IsNullOrEmpty(HadithGradedAr) ? L.GetString28() + Utilities.GetResourceLng(L.StringAt1135(), L.GetString18()) + L.StringAt1113() + HadithGradedAr : string.Empty) + (!string.IsNullOrEmpty(HadithGradedByAr) ? L.StringAt1106() + HadithGradedByAr + L.GetString165() : string.Empty)); } catch { return string.Empty; } } }
        /// <summary>
        /// Returns InfoHadithAr only when the raw Urdu text is null or empty and the secondary flag
        /// is off. Otherwise it builds an Urdu line with the number and in-book suffix and no
        /// grading segment.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithUr { get { try { return string.IsNullOrEmpty(HadithTextUr_) && !Utilities.IsSecondaryFlagEnabled() ? InfoHadithAr : Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1136(), L.GetString18()) + L.StringAt1113() + HadithNumber + InfoHadithNumberInBook); } catch { return string.Empty; } } }
        /// <summary>
        /// string.Concat over a one-element array equals that element, so the result is empty
        /// whenever HadithHukum is empty.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithHukum { get { try { return Utilities.RemoveBlockedHtmlTags(string.Concat(new string[] { !string.IsNullOrEmpty(HadithHukum) ? Utilities.GetResourceLng(L.StringAt1137(), L.GetString18()) + L.StringAt1113() + HadithHukum : string.Empty })); } catch { return string.Empty; } } }
        [SQLite.Ignore] public string InfoHadithTakhreej { get { try { return Utilities.RemoveBlockedHtmlTags(string.Concat(new string[] { !string.IsNullOrEmpty(HadithTakhreej) ? Utilities.GetResourceLng(L.StringAt1138(), L.GetString18()) + L.StringAt1113() + HadithTakhreej : string.Empty })); } catch { return string.Empty; } } }
        /// <summary>
        /// Unlike Hukum and Takhreej, this segment starts with the GetString28 separator, so it can
        /// follow other text directly.
        /// </summary>
        [SQLite.Ignore] public string InfoHadithWazahat { get { try { return Utilities.RemoveBlockedHtmlTags(string.Concat(new string[] { !string.IsNullOrEmpty(HadithWazahat) ? L.GetString28() + Utilities.GetResourceLng(L.StringAt1139(), L.GetString18()) + L.StringAt1113() + HadithWazahat : string.Empty })); } catch { return string.Empty; } } }

        /// <summary>
        /// The collection name goes through HadithsList.GetCollectionTranslation for the selected
        /// locale and is then title-cased with the current culture. A failure anywhere yields
        /// empty.
        /// </summary>
        [SQLite.Ignore] public string InfoBookOt { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1140() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Defaults.SelectedLocaleLang), L.GetString18()) + L.StringAt1113() + BookNumber + L.GetString28() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(HadithsList.GetCollectionTranslation(Defaults.SelectedLocaleLang, Collection)) + L.GetString28() + BookTitleOt); } catch { return string.Empty; } } }
        [SQLite.Ignore] public string InfoBookEn { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1141(), L.GetString18()) + L.StringAt1113() + BookNumber + L.GetString28() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Collection) + L.GetString28() + BookTitleEn); } catch { return string.Empty; } } }
        /// <summary>
        /// Only BookNumber is digit-converted; CollectionAr and BookTitleAr are appended as stored.
        /// </summary>
        [SQLite.Ignore] public string InfoBookAr { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1112(), L.GetString18()) + L.StringAt1113() + Utilities.ToArabicDigitAlphabats(BookNumber) + L.GetString28() + CollectionAr + L.GetString28() + BookTitleAr); } catch { return string.Empty; } } }
        /// <summary>
        /// Uses the same fallback rule as InfoHadithUr. The Urdu line pairs the unconverted
        /// BookNumber with CollectionAr and BookTitleUr.
        /// </summary>
        [SQLite.Ignore] public string InfoBookUr { get { try { return string.IsNullOrEmpty(HadithTextUr_) && !Utilities.IsSecondaryFlagEnabled() ? InfoBookAr : Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1114(), L.GetString18()) + L.StringAt1113() + BookNumber + L.GetString28() + CollectionAr + L.GetString28() + BookTitleUr); } catch { return string.Empty; } } }

        /// <summary>
        /// The Ot and En chapter lines both use ChapterNumberEn, and each appends its title, after
        /// the separator, only when that title is non-empty.
        /// </summary>
        [SQLite.Ignore] public string InfoChapterOt { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1142() + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Defaults.SelectedLocaleLang), L.GetString18()) + L.StringAt1113() + ChapterNumberEn + (!string.IsNullOrEmpty(ChapterTitleOt) ? L.GetString28() + ChapterTitleOt : string.Empty)); } catch { return string.Empty; } } }
        [SQLite.Ignore] public string InfoChapterEn { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1143(), L.GetString18()) + L.StringAt1113() + ChapterNumberEn + (!string.IsNullOrEmpty(ChapterTitleEn) ? L.GetString28() + ChapterTitleEn : string.Empty)); } catch { return string.Empty; } } }
        [SQLite.Ignore] public string InfoChapterAr { get { try { return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1115(), L.GetString18()) + L.StringAt1113() + Utilities.ToArabicDigitAlphabats(ChapterNumberAr) + (!string.IsNullOrEmpty(ChapterTitleAr) ? L.GetString28() + ChapterTitleAr : string.Empty)); } catch { return string.Empty; } } }
        /// <summary>
        /// After the same Urdu fallback test, this uses ChapterNumberAr without the digit
        /// conversion that InfoChapterAr applies.
        /// </summary>
        [SQLite.Ignore] public string InfoChapterUr { get { try { return string.IsNullOrEmpty(HadithTextUr_) && !Utilities.IsSecondaryFlagEnabled() ? InfoChapterAr : Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(L.StringAt1116(), L.GetString18()) + L.StringAt1113() + ChapterNumberAr + (!string.IsNullOrEmpty(ChapterTitleUr) ? L.GetString28() + ChapterTitleUr : string.Empty)); } catch { return string.Empty; } } }

        /// <summary>
        /// Font sizes are read from Defaults on each get, so every item reports the current global
        /// size and none keeps its own value.
        /// </summary>
        [SQLite.Ignore] public double FontSizeOt { get { return Defaults.FontSizeOt; } }

        [SQLite.Ignore] public double FontSizeEn { get { return Defaults.FontSizeEn; } }

        [SQLite.Ignore] public double FontSizeAr { get { return Defaults.FontSizeAr; } }

        [SQLite.Ignore] public double FontSizeUr { get { return Defaults.FontSizeUr; } }

        [SQLite.Ignore] public bool HadithLanguageVisibleEn { get { return Defaults.HadithLanguageVisibleEn; } }

        [SQLite.Ignore] public bool HadithLanguageVisibleAr { get { return Defaults.HadithLanguageVisibleAr; } }

        [SQLite.Ignore] public bool HadithLanguageVisibleUr { get { return Defaults.HadithLanguageVisibleUr; } }

        /// <summary>
        /// The item shows Ot text only when the global Ot switch is on and, if the available-only
        /// setting is on, the filtered HadithTextOt is non-empty. For example, with the switch on,
        /// available-only on and empty text, the result is false; with available-only off, it is
        /// true whatever the text.
        /// </summary>
        [SQLite.Ignore] public bool HadithLanguageVisibleOt { get { return Defaults.HadithLanguageVisibleOt && (!HadithLanguageVisibleOtAvailableOnly || (HadithLanguageVisibleOtAvailableOnly && !string.IsNullOrEmpty(HadithTextOt))); } }
        /// <summary>
        /// Depends only on this item's filtered Ot text and ignores every visibility setting.
        /// </summary>
        [SQLite.Ignore] public bool HadithSearchTextOt { get { return !string.IsNullOrEmpty(HadithTextOt); } }

        /// <summary>
        /// True when at least one language would be shown for this item. Ot uses the per-item rule
        /// above, while Ar, Ur and En use the global settings.
        /// </summary>
        [SQLite.Ignore] public bool HadithLanguageVisibleOtIncludeArEnUr { get { return HadithLanguageVisibleOt || Defaults.HadithLanguageVisibleAr || Defaults.HadithLanguageVisibleUr || Defaults.HadithLanguageVisibleEn; } }

        [SQLite.Ignore] public bool HadithLanguageVisibleOtAvailableOnly { get { return Defaults.HadithLanguageVisibleOtAvailableOnly; } }

        /// <summary>
        /// AppearingDone, UpdateRequired, Display and DisplayAr are plain per-instance values kept
        /// out of the table. Their meaning comes from the code that sets and reads them.
        /// </summary>
        bool AppearingDone_;
        [SQLite.Ignore] public bool AppearingDone { get { return AppearingDone_; } set { AppearingDone_ = value; } }

        bool UpdateRequired_;
        [SQLite.Ignore] public bool UpdateRequired { get { return UpdateRequired_; } set { UpdateRequired_ = value; } }

        /// <summary>
        /// Display and DisplayAr are returned exactly as assigned, with no tag filtering, unlike
        /// the text properties.
        /// </summary>
        string Display_;
        [SQLite.Ignore] public string Display { get { return Display_; } set { Display_ = value; } }

        string DisplayAr_;
        [SQLite.Ignore] public string DisplayAr { get { return DisplayAr_; } set { DisplayAr_ = value; } }

    }
}
