/*
 * Holds one chapter row for sqlite-net, with plain get/set pairs over the stored columns and
 * members marked SQLite.Ignore that are computed on each read. The ChapterList getters build
 * display lines by joining string-table fragments with the chapter number, title, collection name,
 * book number and NumberOfHadith. Each line then goes through Utilities.RemoveBlockedHtmlTags, and
 * any exception gives an empty string. The font size and visibility getters forward the current
 * values from Defaults, so they follow settings changes rather than row data. TitleOt falls back
 * to the English title when no other-language title is set.
 */
using System.Globalization;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class Chapters
    {
        /// <summary>
        /// Backing fields for the stored columns; the properties below read and write them without
        /// checks, so any value, including null, is accepted.
        /// </summary>
        private int chapterId;
        private int collectionId;
        private int bookId;
        private string collection;
        private string bookNumber;
        private string chaptersId;

        /// <summary>
        /// Numbers are kept as strings; only some list lines convert them with
        /// Utilities.ToArabicDigitAlphabats, and the others join them as stored.
        /// </summary>
        private string numberEn;
        private string numberAr;
        private string titleEn;
        private string titleAr;

        private string introEn;
        private string endingEn;
        private string introAr;
        private string endingAr;

        /// <summary>
        /// Builds the English list line: an opening fragment, NumberEn, a separator, TitleEn, then
        /// the collection name in title case with BookNumber and the NumberOfHadith count, each
        /// wrapped in string-table fragments. Null text fields join as empty in C#, but a null
        /// Collection makes ToTitleCase throw, and the catch turns that into an empty string.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListEn
        {
            get
            {
                try
                {
                    // ToTitleCase uses the current culture; for example "book of faith" becomes
                    // "Book Of Faith", while a word written fully in capitals is left unchanged.
                    return Utilities.RemoveBlockedHtmlTags(Localization.StringTable.GetString168() + NumberEn + Localization.StringTable.StringAt1110() + TitleEn + Localization.StringTable.StringAt1111() + CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Collection) + Localization.StringTable.GetString28() + BookNumber + Localization.StringTable.GetString169() + Localization.StringTable.StringAt1111() + NumberOfHadith + Localization.StringTable.GetString169());
                }
                catch
                {
                    // A failure while building or cleaning the text returns an empty line instead
                    // of passing the exception to the caller.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same layout as ChapterListEn, but it uses TitleOt, which falls back to TitleEn. The
        /// collection name is first translated by UI.HadithsList.GetCollectionTranslation for
        /// Defaults.HadithLanguage and then title-cased, and NumberEn is still used for the number.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListOt
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Localization.StringTable.GetString168() + NumberEn + Localization.StringTable.StringAt1110() + TitleOt + Localization.StringTable.StringAt1111() + CultureInfo.CurrentCulture.TextInfo.ToTitleCase(UI.HadithsList.GetCollectionTranslation(Defaults.HadithLanguage, Collection)) + Localization.StringTable.GetString28() + BookNumber + Localization.StringTable.GetString169() + Localization.StringTable.StringAt1111() + NumberOfHadith + Localization.StringTable.GetString169());
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Arabic variant: NumberAr, BookNumber and NumberOfHadith go through
        /// Utilities.ToArabicDigitAlphabats, Defaults.HyphenArabic is placed before TitleAr, and
        /// CollectionAr is inserted as is, with no title-casing.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListAr
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Localization.StringTable.GetString168() + Utilities.ToArabicDigitAlphabats(NumberAr) + Localization.StringTable.StringAt1110() + Defaults.HyphenArabic + TitleAr + Localization.StringTable.StringAt1111() + CollectionAr + Localization.StringTable.GetString28() + Utilities.ToArabicDigitAlphabats(BookNumber) + Localization.StringTable.GetString169() + Localization.StringTable.StringAt1111() + Utilities.ToArabicDigitAlphabats(NumberOfHadith) + Localization.StringTable.GetString169());
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Uses the Arabic layout with Defaults.HyphenArabic, TitleUr and CollectionAr, but keeps
        /// NumberEn, BookNumber and NumberOfHadith in their stored digits.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListUr
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Localization.StringTable.GetString168() + NumberEn + Localization.StringTable.StringAt1110() + Defaults.HyphenArabic + TitleUr + Localization.StringTable.StringAt1111() + CollectionAr + Localization.StringTable.GetString28() + BookNumber + Localization.StringTable.GetString169() + Localization.StringTable.StringAt1111() + NumberOfHadith + Localization.StringTable.GetString169());
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Shorter line for sharing: a prefix looked up through Utilities.GetResourceLng, a
        /// separator and NumberAr in converted digits. The second separator and TitleAr are
        /// appended only when TitleAr is non-empty, so a chapter without an Arabic title ends right
        /// after its number.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListArShare
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(Localization.StringTable.StringAt1115(), Localization.StringTable.GetString18()) + Localization.StringTable.StringAt1113() + Utilities.ToArabicDigitAlphabats(NumberAr) + (!string.IsNullOrEmpty(TitleAr) ? Localization.StringTable.GetString28() + TitleAr : string.Empty));
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Share line with its own resource prefix; it keeps NumberAr unconverted and appends
        /// TitleUr only when TitleUr is non-empty.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListUrShare
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Utilities.GetResourceLng(Localization.StringTable.StringAt1116(), Localization.StringTable.GetString18()) + Localization.StringTable.StringAt1113() + NumberAr + (!string.IsNullOrEmpty(TitleUr) ? Localization.StringTable.GetString28() + TitleUr : string.Empty));
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same as ChapterListAr except that the title comes from TitleArClean, whose getter strips
        /// blocked tags before the whole line is stripped again.
        /// </summary>
        [SQLite.Ignore]
        public string ChapterListArClean
        {
            get
            {
                try
                {
                    return Utilities.RemoveBlockedHtmlTags(Localization.StringTable.GetString168() + Utilities.ToArabicDigitAlphabats(NumberAr) + Localization.StringTable.StringAt1110() + Defaults.HyphenArabic + TitleArClean + Localization.StringTable.StringAt1111() + CollectionAr + Localization.StringTable.GetString28() + Utilities.ToArabicDigitAlphabats(BookNumber) + Localization.StringTable.GetString169() + Localization.StringTable.StringAt1111() + Utilities.ToArabicDigitAlphabats(NumberOfHadith) + Localization.StringTable.GetString169());
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// CollectionAr, AppearingDone, NumberOfHadith and the properties ending in Arabic have no
        /// Ignore attribute, so sqlite-net maps them as columns like the fields above.
        /// </summary>
        private string collectionAr;
        public string CollectionAr
        {
            get => collectionAr;
            set => collectionAr = value;
        }

        private bool appearingDone;
        public bool AppearingDone
        {
            get => appearingDone;
            set => appearingDone = value;
        }

        /// <summary>
        /// The count is kept as text; the list lines insert it as stored, or with converted digits
        /// in the Arabic lines.
        /// </summary>
        private string numberOfHadith;
        public string NumberOfHadith
        {
            get => numberOfHadith;
            set => numberOfHadith = value;
        }

        private string bookNumberArabic;
        public string BookNumberArabic
        {
            get => bookNumberArabic;
            set => bookNumberArabic = value;
        }

        private string numberArArabic;
        public string NumberArArabic
        {
            get => numberArArabic;
            set => numberArArabic = value;
        }

        private string numberEnArabic;
        public string NumberEnArabic
        {
            get => numberEnArabic;
            set => numberEnArabic = value;
        }

        /// <summary>
        /// The setter stores the raw text and the getter strips blocked tags on every read, so the
        /// field itself can still hold tagged content.
        /// </summary>
        private string titleArClean;
        public string TitleArClean
        {
            get => Utilities.RemoveBlockedHtmlTags(titleArClean);
            set => titleArClean = value;
        }

        private string titleUr;
        public string TitleUr
        {
            get => titleUr;
            set => titleUr = value;
        }

        private int isActive;
        public int IsActive
        {
            get => isActive;
            set => isActive = value;
        }

        /// <summary>
        /// Returns titleOt when it has text, otherwise titleEn; an empty string counts as missing,
        /// so such rows show the English title.
        /// </summary>
        private string titleOt;
        public string TitleOt
        {
            get
            {
                if (!string.IsNullOrEmpty(titleOt))
                {
                    return titleOt;
                }
                return titleEn;
            }
            set => titleOt = value;
        }

        /// <summary>
        /// This getter and the font size and visibility getters below read Defaults on each call,
        /// so every row reports the current setting rather than a stored value.
        /// </summary>
        [SQLite.Ignore]
        public double FontSizeOt
        {
            get
            {
                return Defaults.FontSizeHadithInfoFont;
            }
        }

        [SQLite.Ignore]
        public double FontSizeEn
        {
            get
            {
                return Defaults.FontSizeHadithInfoFontEn;
            }
        }

        [SQLite.Ignore]
        public double FontSizeAr
        {
            get
            {
                return Defaults.FontSizeHadithInfoFontAr;
            }
        }

        [SQLite.Ignore]
        public double FontSizeUr
        {
            get
            {
                return Defaults.FontSizeHadithInfoFontUr;
            }
        }

        [SQLite.Ignore]
        public bool HadithLanguageVisibleEn
        {
            get
            {
                return Defaults.HadithLanguageVisibleEn;
            }
        }

        [SQLite.Ignore]
        public bool HadithLanguageVisibleAr
        {
            get
            {
                return Defaults.HadithLanguageVisibleAr;
            }
        }

        [SQLite.Ignore]
        public bool HadithLanguageVisibleUr
        {
            get
            {
                return Defaults.HadithLanguageVisibleUr;
            }
        }

        /// <summary>
        /// Visible only when Defaults allows the other language and, if the available-only setting
        /// is on, titleOt itself is non-empty. It tests the raw field, not TitleOt: with
        /// available-only on and titleOt empty the title is hidden, even though TitleOt would
        /// return the English text.
        /// </summary>
        [SQLite.Ignore]
        public bool HadithLanguageVisibleOt
        {
            get
            {
                return Defaults.HadithLanguageVisibleOt && (
                    (!HadithLanguageVisibleOtAvailableOnly)
                    || (HadithLanguageVisibleOtAvailableOnly && !string.IsNullOrEmpty(titleOt))
                    );
            }
        }

        [SQLite.Ignore]
        public bool HadithLanguageVisibleOtAvailableOnly
        {
            get
            {
                return Defaults.HadithLanguageVisibleOtAvailableOnly;
            }
        }

        /// <summary>
        /// Settable flag kept only in memory because of the Ignore attribute; it has no effect on
        /// HadithLanguageVisibleOt.
        /// </summary>
        private bool chapterVisibilityOt;
        [SQLite.Ignore]
        public bool ChapterVisibilityOt
        {
            get => chapterVisibilityOt;
            set => chapterVisibilityOt = value;
        }

        /// <summary>
        /// The database assigns ChapterId on insert through AutoIncrement; the string ChaptersId
        /// below is a separate field.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ChapterId
        {
            get => chapterId;
            set => chapterId = value;
        }

        public int CollectionId
        {
            get => collectionId;
            set => collectionId = value;
        }

        public int BookId
        {
            get => bookId;
            set => bookId = value;
        }

        public string Collection
        {
            get => collection;
            set => collection = value;
        }

        public string BookNumber
        {
            get => bookNumber;
            set => bookNumber = value;
        }

        public string ChaptersId
        {
            get => chaptersId;
            set => chaptersId = value;
        }


        public string NumberEn
        {
            get => numberEn;
            set => numberEn = value;
        }

        public string NumberAr
        {
            get => numberAr;
            set => numberAr = value;
        }

        public string TitleEn
        {
            get => titleEn;
            set => titleEn = value;
        }

        public string TitleAr
        {
            get => titleAr;
            set => titleAr = value;
        }

        public string IntroEn
        {
            get => introEn;
            set => introEn = value;
        }

        public string EndingEn
        {
            get => endingEn;
            set => endingEn = value;
        }

        public string IntroAr
        {
            get => introAr;
            set => introAr = value;
        }

        public string EndingAr
        {
            get => endingAr;
            set => endingAr = value;
        }


    }
}
