/*
 * Represents one collection record for sqlite-net, keyed by an auto-increment CollectionId, with
 * names, titles, short intros, integer flags, totals held as text and several name fields per
 * language. Members marked Ignore are computed: InfoTitle chooses titles by text direction, and
 * the font size and visibility getters read Defaults on every call. AppearingDone and the
 * CollectionLang properties have no Ignore attribute, so they are mapped as columns too.
 */
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class Collections
    {
        private int collectionId;
        private string collectionAr;
        private string collection;
        /// <summary>
        /// HasBooks and HasChapters are stored as integers, with no range enforced here.
        /// </summary>
        private int hasBooks;
        private int hasChapters;
        /// <summary>
        /// Totals are strings, so this class shows them as stored and never parses or sums them.
        /// </summary>
        private string totalHadith;
        private string totalAvailableHadith;
        private string titleEn;
        private string titleAr;
        private string shortIntroEn;
        private string shortIntroAr;
        private int isActive;

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int CollectionId
        {
            get => collectionId;
            set => collectionId = value;
        }

        public string Collection
        {
            get => collection;
            set => collection = value;
        }
        public int HasBooks
        {
            get => hasBooks;
            set => hasBooks = value;
        }
        public int HasChapters
        {
            get => hasChapters;
            set => hasChapters = value;
        }
        public string TotalHadith
        {
            get => totalHadith;
            set => totalHadith = value;
        }

        public string TotalAvailableHadith
        {
            get => totalAvailableHadith;
            set => totalAvailableHadith = value;
        }

        public string TitleEn { get => titleEn; set => titleEn = value; }
        public string TitleAr { get => titleAr; set => titleAr = value; }
        public string ShortIntroEn { get => shortIntroEn; set => shortIntroEn = value; }
        public string ShortIntroAr { get => shortIntroAr; set => shortIntroAr = value; }
        public int IsActive { get => isActive; set => isActive = value; }

        public string CollectionAr { get => collectionAr; set => collectionAr = value; }

        private bool appearingDone;
        public bool AppearingDone
        {
            get => appearingDone;
            set => appearingDone = value;
        }

        /// <summary>
        /// The conditional operator binds more loosely than the concatenation, so in right-to-left
        /// mode only TitleAr is returned. Otherwise the result is TitleEn, a string-table separator
        /// and TitleAr; for example, "A" and "B" give "A", the separator, then "B". Null titles
        /// join as empty.
        /// </summary>
        [SQLite.Ignore]
        public string InfoTitle
        {
            get
            {
                try
                {
                    return Utilities.IsRtl() ? TitleAr : TitleEn + Localization.StringTable.GetString28() + TitleAr;
                }
                catch
                {
                    return string.Empty;
                }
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

        /// <summary>
        /// Same as HadithLanguageVisibleEn, except that it returns false whenever Utilities.IsRtl()
        /// returns true.
        /// </summary>
        [SQLite.Ignore]
        public bool HadithLanguageVisibleEnRTL
        {
            get
            {
                if (Utilities.IsRtl())
                {
                    return false;
                }
                return Defaults.HadithLanguageVisibleEn;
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

        /// <summary>
        /// Flag kept only in memory, excluded from the table by Ignore.
        /// </summary>
        private bool collectionVisibilityOt;
        [SQLite.Ignore]
        public bool CollectionVisibilityOt
        {
            get => collectionVisibilityOt;
            set => collectionVisibilityOt = value;
        }

        /// <summary>
        /// Name fields per language, stored as plain text with no fallback; an unset one reads as
        /// null.
        /// </summary>
        private string collectionLangFr;
        public string CollectionLangFr
        {
            get => collectionLangFr;
            set => collectionLangFr = value;
        }
        private string collectionLangTr;
        public string CollectionLangTr
        {
            get => collectionLangTr;
            set => collectionLangTr = value;
        }

        private string collectionLangTm;
        public string CollectionLangTm
        {
            get => collectionLangTm;
            set => collectionLangTm = value;
        }

        private string collectionLangId;
        public string CollectionLangId
        {
            get => collectionLangId;
            set => collectionLangId = value;
        }
        private string collectionLangBd;
        public string CollectionLangBd
        {
            get => collectionLangBd;
            set => collectionLangBd = value;
        }
        private string collectionLangRu;
        public string CollectionLangRu
        {
            get => collectionLangRu;
            set => collectionLangRu = value;
        }
    }
}
