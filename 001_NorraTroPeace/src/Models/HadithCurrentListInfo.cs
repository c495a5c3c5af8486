/*
 * Groups seven strings: a current-list key, a chapters id, the collection's Arabic name and Arabic
 * title, a book number and title, and a chapter title. All are plain get/set pairs with no checks
 * or sqlite-net attributes, so unset values read as null.
 */
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Models
{
    public class HadithCurrentListInfo
    {
        private string currentListKey;
        private string chaptersId;

        public string CurrentListKey
        {
            get => currentListKey;
            set => currentListKey = value;
        }

        public string ChaptersId 
        {
            get => chaptersId;
            set => chaptersId = value;
        }

        private string collectionAr;
        public string CollectionAr
        {
            get => collectionAr;
            set => collectionAr = value;
        }

        private string collectionTitleAr;
        public string CollectionTitleAr
        {
            get => collectionTitleAr;
            set => collectionTitleAr = value;
        }

        /// <summary>
        /// BookNumber is a string, matching the string BookNumber on Chapters.
        /// </summary>
        private string bookNumber;
        public string BookNumber
        {
            get => bookNumber;
            set => bookNumber = value;
        }

        private string bookTitle;
        public string BookTitle
        {
            get => bookTitle;
            set => bookTitle = value;
        }

        private string chapterTitle;
        public string ChapterTitle
        {
            get => chapterTitle;
            set => chapterTitle = value;
        }
    }
}
