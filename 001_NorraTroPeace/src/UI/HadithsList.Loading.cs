// HadithsList members that its partial files call and none holds: opening a collection's books and a book's chapters,
// the main-thread steps that bind the loaded lists (their bodies are the closures in HadithsList.Closures.cs),
// the reload entries the menu handlers call, and the share/copy text keys of the context menus.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList
    {
        // AppResources keys of the copy and share texts
        private static class Resource
        {
            internal const string HADITH_COPIED_CLIPBOARD = "HadithCopiedToClipboard";
            internal const string CHAPTER_COPIED_CLIPBOARD = "ChapterCopiedToClipboard";
            internal const string BOOK_X_COPIED_CLIPBOARD = "BookCopiedToClipboard";
            internal const string HADITH = "Hadith";
            internal const string CHAPTER = "Chapter";
            internal const string BOOK = "Book";
            internal const string FROM_TITLE = "From";
        }

        // a search in the other language found nothing: the list falls back to the hadiths without Arabic/English/Urdu text
        private bool SearchNegativeOutcome;

        // the books of a collection (run off the main thread), shown in the books list
        private void ShowCollectionBooks(Collections collection, bool fromFilter)
        {
            try
            {
                if (collection == null) return;
                CurrentCollectionId = collection.CollectionId;
                var list = ExtraHadithDatabase.GetInstance().GetBooksByCollectionId(collection.CollectionId);
                books = new ObservableCollection<Books>(fromFilter && HadithPositions.Count > 0 ? list.Where(b => HadithPositions.ContainsKey(b.BookId)) : list);
                BookIndex = -1;
                ShowBooksOnMainThread(true);
                Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.Collection, collection.Collection, Defaults.ActionSubType.Tapped, collection.CollectionId.ToString());
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // the chapters of a book (run off the main thread), shown in the chapters list
        private void ShowBookContent(Books book, bool fromFilter)
        {
            try
            {
                if (book == null) return;
                BookIndex = book.BookId;
                BookNumber = book.BookNumber;
                VelraVan.Code.Utilities.SetSettings(Localization.StringTable.BookGuidKey(), book.BookNumber ?? string.Empty);
                var list = ExtraHadithDatabase.GetInstance().GetChaptersByBookId(book.BookId);
                chapters = new ObservableCollection<Chapters>(fromFilter && ChapterPositions.Count > 0 ? list.Where(c => ChapterPositions.ContainsKey(c.ChapterId)) : list);
                ChapterIndex = -1;
                ShowCollectionsOnMainThread(true);
                Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.OpenBook, book.BookNumber, Defaults.ActionSubType.Tapped, book.BookId.ToString());
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void ApplyChaptersResults(bool shouldBindChapters)
        {
            new CollectionsListUpdater { Owner = this, ShouldBindChapters = shouldBindChapters }.ApplyChaptersResults();
        }

        private void ApplyBooksResults(bool shouldBindBooks)
        {
            new BooksListUpdater { Owner = this, ShouldBindBooks = shouldBindBooks }.ApplyBooksResults();
        }

        // binds CurrentHadiths to the hadiths list on the main thread
        private void ApplyListState(bool shouldReload, bool shouldScroll)
        {
            var state = new ListStateClosure { Owner = this, ShouldReload = shouldReload, ShouldScroll = shouldScroll };
            Device.BeginInvokeOnMainThread(state.ApplyHadithsResults);
        }

        private static Task CheckForUpdatesAsync(string currentVersion)
        {
            return new CheckForUpdatesClosure { CurrentVersion = currentVersion }.CheckForUpdatesAsync();
        }

        private void RefreshListView(ListViewCustom list, object item)
        {
            if (list == null || item == null) return;
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    list.ScrollTo(item, ScrollToPosition.Start, false);
                    SetPanelVisibility(false, false, false, true);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            });
        }

        // after RefreshBooksAsync loaded the chapters: show them, at the chapter asked for
        private void ShowChapterList(int gotoChapterId)
        {
            ApplyChaptersResults(true);
            if (gotoChapterId != -1 && chapters != null)
            {
                var chapter = chapters.FirstOrDefault(x => x.ChapterId == gotoChapterId);
                if (chapter != null)
                    CollectionsList.ScrollTo(chapter, ScrollToPosition.Start, false);
            }
        }

        // after GetHadiths loaded the hadiths: show them, at the hadith asked for
        private void ShowHadithList(int selectedHadithId, string collectionId)
        {
            ShowLoadingIndicator(false);
            new ListStateClosure { Owner = this, ShouldReload = true, ShouldScroll = selectedHadithId == -1 }.ApplyHadithsResults();
            if (selectedHadithId != -1 && CurrentHadiths != null)
            {
                var hadith = CurrentHadiths.FirstOrDefault(x => x.HadithId == selectedHadithId);
                if (hadith != null)
                {
                    ChaptersList.ScrollTo(hadith, ScrollToPosition.Start, false);
                    SetPanelVisibility(false, false, false, true);
                }
            }
        }

        // the hadiths of a collection from a bookmark, at the bookmarked hadith
        private void LoadHadithsAsync(bool reload, int collectionId, int gotoStart, bool fromSearch, int gotoHadithId)
        {
            if (collectionId != -1)
                CurrentCollectionId = collectionId;
            GetHadiths(reload, gotoStart, gotoHadithId, gotoHadithId);
        }

        // the words typed in the hadith entry searched in the background (RunSearchOnSubmit -> RefreshFilters)
        private void LoadHadithsAsync() => SearchHadithsInBackground();

        // the bookmark the page was opened for; a book's: its collection's books first (GoToBookmark's LoadBooks fills only lvBooks)
        private void LoadHadithsAsync2()
        {
            if (CurrentBookmark.Type == Defaults.EnmBookmarkTypes.Book.ToString() && (books == null || !books.Any(b => b.BookId == CurrentBookmark.BookId)))
                ShowCollectionBooks(MainHadithDatabase.GetInstance().FindCollectionById(CurrentBookmark.CollectionId), false);
            GoToBookmark();
        }

        // the chapters list again
        private void LoadHadithsAsync3() => RefreshBooksAsync(true);

        // the hadith languages popup, which nothing else opens: its switches choose the texts the hadith cells show;
        // when it closes with a change, the hadiths are bound again so each cell applies them
        private async void OpenLanguagePopup(object sender, EventArgs e)
        {
            try
            {
                ReturnFromLanguagePopup = true;
                var popup = new HadithLanguagePopup();
                await Code.Utilities.PushPopupAsync(popup);
                await popup.PopupClosedTask;
                UpdateListsVisibility();
                if (CurrentHadiths != null)
                    ApplyListState(true, false);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // the hadiths list read again from the database
        private void RefreshDataAsync()
        {
            HadithCacheAlt = null;
            GetHadiths(true);
        }
    }
}
