/*
 * Carries one hadith record: its ids, numbering, grading, text in several languages, book and
 * chapter titles, and collection names. An instance can be built empty, from the ids alone, from
 * ids plus numbering, from a long list of positional values, or from a Hadiths object handed to
 * Utilities.CopyProperties together with the new instance. Any property a constructor does not set
 * keeps its default, null for strings and zero for ints. Callers therefore must not assume any
 * given text field is filled.
 */
using System;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class HadithsLang
    {
        public HadithsLang()
        {
        }

        /// <summary>
        /// Sets only the three ids, so ChapterId stays zero and every string property stays null.
        /// </summary>
        public HadithsLang(int HadithId, int BookId, int CollectionId)
        {
            this.HadithId = HadithId;
            this.BookId = BookId;
            this.CollectionId = CollectionId;            
        }

        /// <summary>
        /// The argument HadithNumberArabicInBook is stored in HadithNumberInBookArabic, with the
        /// words in a different order.
        /// </summary>
        public HadithsLang(int HadithId, int BookId, int CollectionId, string HadithNumber, string HadithNumberArabic, string HadithNumberInBook, string HadithNumberArabicInBook)
        {
            this.HadithId = HadithId;
            this.BookId = BookId;
            this.CollectionId = CollectionId;
            this.HadithNumber = HadithNumber;
            this.HadithNumberArabic = HadithNumberArabic;
            this.HadithNumberInBook = HadithNumberInBook;
            this.HadithNumberInBookArabic = HadithNumberArabicInBook;
        }

        /// <summary>
        /// Many adjacent arguments are plain strings, so a swapped order still compiles but puts
        /// text into the wrong property. Book titles arrive En before Ar, while chapter titles
        /// arrive Ar before En. ChapterId, every hadith text except the Arabic one, and the
        /// extended grading fields are not set here.
        /// </summary>
        public HadithsLang(int hadithId, int bookId, int collectionId, string hadithNumber, string hadithNumberArabic, string hadithNumberInBook, string hadithNumberInBookArabic, string hadithGradedEn, string hadithGradedAr, string hadithGradedByEn, string hadithGradedByAr, string bookTitleEn, string bookTitleAr, string bookTitleUr, string bookTitleOt, string chapterTitleAr, string chapterTitleEn, string chapterTitleUr, string chapterTitleOt, string bookNumber, string chapterNumberEn, string chapterEnumberAr, string collection, string collectionAr, string hadithTextAr)
        {
            this.HadithId = hadithId;
            this.BookId = bookId;
            this.CollectionId = collectionId;
            this.HadithNumber = hadithNumber;
            this.HadithNumberArabic = hadithNumberArabic;
            this.HadithNumberInBook = hadithNumberInBook;
            this.HadithNumberInBookArabic = hadithNumberInBookArabic;
            this.HadithGradedEn = hadithGradedEn;
            this.HadithGradedAr = hadithGradedAr;
            this.HadithGradedByEn = hadithGradedByEn;
            this.HadithGradedByAr = hadithGradedByAr;
            this.BookTitleAr = bookTitleAr;
            this.BookTitleEn = bookTitleEn;
            this.BookTitleUr = bookTitleUr;
            this.BookTitleOt = bookTitleOt;
            this.ChapterTitleAr = chapterTitleAr;
            this.ChapterTitleEn = chapterTitleEn;
            this.ChapterTitleUr = chapterTitleUr;
            this.ChapterTitleOt = chapterTitleOt;
            this.BookNumber = bookNumber;
            this.ChapterNumberEn = chapterNumberEn;
            this.ChapterNumberAr = chapterEnumberAr;
            this.Collection = collection;
            this.CollectionAr = collectionAr;
            this.HadithTextAr = hadithTextAr;
        }

        public HadithsLang(Hadiths hadiths)
        {
            // Any exception from the copy is swallowed, so the constructor always returns.
            // Whatever the copy left in place stays, properties it did not reach keep their
            // defaults, and the caller gets no sign that anything failed.
            try
            {
                Utilities.CopyProperties(hadiths, this);
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        public int HadithId { get; set; }

        public int BookId { get; set; }

        public int ChapterId { get; set; }

        public int CollectionId { get; set; }

        public string HadithNumber { get; set; }

        public string HadithNumberArabic { get; set; }

        public string HadithNumberInBook { get; set; }

        public string HadithNumberInBookArabic { get; set; }

        public string HadithTextAr { get; set; }

        public string HadithTextArClean { get; set; }

        public string HadithGradedArEx { get; set; }

        public string HadithTextEn { get; set; }

        public string HadithGradedByEn { get; set; }

        public string HadithGradedEn { get; set; }

        public string HadithGradedByAr { get; set; }

        public string HadithGradedAr { get; set; }

        public string HadithGradedEnEx { get; set; }

        public string HadithTextUr { get; set; }

        public string HadithTakhreej { get; set; }

        public string HadithHukum { get; set; }

        public string HadithWazahat { get; set; }

        public string HadithTextOt { get; set; }

        public string HadithTextFr { get; set; }

        public string HadithTextBd { get; set; }

        public string HadithTextTr { get; set; }

        public string HadithTextTm { get; set; }

        public string HadithTextId { get; set; }

        public string HadithTextRu { get; set; }

        public string BookTitleAr { get; set; }

        public string BookTitleEn { get; set; }

        public string BookTitleUr { get; set; }

        public string BookTitleOt { get; set; }

        public string ChapterTitleAr { get; set; }

        public string ChapterTitleEn { get; set; }

        public string ChapterTitleUr { get; set; }

        public string ChapterTitleOt { get; set; }

        /// <summary>
        /// Set to false before any constructor body runs. None of the members here read or change
        /// it afterward.
        /// </summary>
        public bool AppearingDone { get; set; } = false;

        public string BookNumber { get; set; }

        public string ChapterNumberEn { get; set; }

        public string ChapterNumberAr { get; set; }

        public string Collection { get; set; }

        public string CollectionAr { get; set; }
    }
}
