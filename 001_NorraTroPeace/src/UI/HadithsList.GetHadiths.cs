/*
 * Jumps to a saved bookmark, runs two text searches, and loads the chapter and hadith lists for
 * the HadithsList page. Each method is async void and first awaits Defaults.DelayTaskMillisecond.
 * It then queries ExtraHadithDatabase or MainHadithDatabase, choosing the branch by
 * Utilities.GetVersionBlockStatus().Item1, and stores the results in shared collections: chapters,
 * CurrentHadiths, SearchBooks2 and SearchChapters. Display is handed to the main thread through
 * Device.BeginInvokeOnMainThread. Exceptions are logged, not rethrown, and callers cannot await
 * any of these methods.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        /// <summary>
        /// Uses CurrentBookmark once. Its Type string is compared with three enum names, and only
        /// the matching loaded list is searched. An action is recorded saying whether the item was
        /// found, and then the bookmark is cleared. If Type matches none of the three, nothing is
        /// searched but the labels are still reset. The finally block also nulls CurrentBookmark,
        /// so an exception midway leaves no pending bookmark either.
        /// </summary>
        async void GoToBookmark()
        {
            try
            {
                try
                {
                    if (CurrentBookmark != null)
                    {
                        // found stays false when the list is null or lacks the item, and that flag
                        // decides between scrolling now and reloading.
                        bool found = false;

                        if (CurrentBookmark.Type == Defaults.EnmBookmarkTypes.Book.ToString())
                        {
                            Books book = null;
                            if (books != null)
                            {
                                // Books are matched by BookId alone, and the first book with that
                                // id is used.
                                book = books.FirstOrDefault(x => x.BookId == CurrentBookmark.BookId);
                                if (book != null && books.IndexOf(book) != -1)
                                    found = true;
                            }

                            // When the book is not loaded, LoadBooks receives the bookmark's
                            // collection and book ids and no scroll happens here.
                            if (!found)
                                LoadBooks(true, CurrentBookmark.CollectionId, CurrentBookmark.BookId);

                            // The action is logged before any scroll, with found passed as text
                            // ("True" or "False"). GetCollectionNames(false) is evaluated twice,
                            // once for Item2 and once for Item1.
                            Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.OpenBook, CurrentBookmark.BookNumber, Defaults.ActionSubType.FromBookmark, CurrentBookmark.BookId.ToString(),
                                found.ToString(), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetLanguageCodes(), null, null, null);

                            if (found)
                            {
                                // Each branch passes true in a different slot of
                                // SetPanelVisibility: the second for books, the third for
                                // chapters, the fourth for hadiths.
                                HadithsListView.ScrollTo(books[books.IndexOf(book)], ScrollToPosition.Start, false);
                                SetPanelVisibility(false, true, false, false);
                            }
                        }
                        else if (CurrentBookmark.Type == Defaults.EnmBookmarkTypes.Chapter.ToString())
                        {
                            Chapters chapter = null;
                            if (chapters != null)
                            {
                                chapter = chapters.FirstOrDefault(x => x.ChapterId == CurrentBookmark.ChapterId);
                                if (chapter != null && chapters.IndexOf(chapter) != -1)
                                    found = true;
                            }

                            // RefreshBooksAsync(true, BookId, ChapterId) uses BookId as the
                            // collection id override and passes ChapterId on to ShowChapterList as
                            // gotoStart. Because the call is not awaited, the logging and label
                            // reset below run before the reload finishes.
                            if (!found)
                                RefreshBooksAsync(true, CurrentBookmark.BookId, CurrentBookmark.ChapterId);

                            Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.OpenChapter, CurrentBookmark.ChapterNumber, Defaults.ActionSubType.FromBookmark, CurrentBookmark.ChapterId.ToString(),
                                found.ToString(), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetLanguageCodes(), null, null, null);

                            if (found)
                            {
                                // Chapter hits scroll the CollectionsList view, and hadith hits
                                // below scroll ChaptersList.
                                CollectionsList.ScrollTo(chapters[chapters.IndexOf(chapter)], ScrollToPosition.Start, false);
                                SetPanelVisibility(false, false, true, false);
                            }
                        }
                        else if (CurrentBookmark.Type == Defaults.EnmBookmarkTypes.Hadith.ToString())
                        {
                            Hadiths hadith = null;
                            if (CurrentHadiths != null)
                            {
                                hadith = CurrentHadiths.FirstOrDefault(x => x.HadithId == CurrentBookmark.HadithId);
                                if (hadith != null && CurrentHadiths.IndexOf(hadith) != -1)
                                    found = true;
                            }

                            Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.OpenHadith, CurrentBookmark.HadithNumber, Defaults.ActionSubType.FromBookmark, CurrentBookmark.HadithId.ToString(),
                                found.ToString(), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetLanguageCodes(), null, null, null);

                            if (found)
                            {
                                ChaptersList.ScrollTo(CurrentHadiths[CurrentHadiths.IndexOf(hadith)], ScrollToPosition.Start, false);
                                SetPanelVisibility(false, false, false, true);
                            }
                            else
                            {
                                // Unlike the book and chapter branches, a missing hadith is
                                // handled by running OpenBookmark on a thread-pool task and
                                // awaiting it. CurrentBookmark is cleared only after this await,
                                // so OpenBookmark can still read it.
                                await Task.Run(OpenBookmark);
                            }
                        }

                        CurrentBookmark = null;
                        // BookLabel and the lowercased CollectionTitle go back to their localized
                        // titles, both falling back to GetString18, while the book and chapter
                        // labels are emptied.
                        BookLabel.Text = Utilities.GetResourceLng(StringTable.BooksTitleKey(), StringTable.GetString18());
                        CollectionTitle = Utilities.GetResourceLng(StringTable.CollectionsTitleKey(), StringTable.GetString18()).ToLower();
                        BookLabel2.Text = string.Empty;
                        ChapterLabel.Text = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // The method name comes from GetText6184 and is passed to the shared log
                    // writer.
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6184()), null, null, null, true, false, null, null);
                }
            }
            finally
            {
                CurrentBookmark = null;
            }
        }

        /// <summary>
        /// Builds a book-name query from ChapterEntry. The text is trimmed, lowercased and stripped
        /// of special characters. The query is assembled from StringTable fragments, the collection
        /// id and the search text twice, followed by markup from BuildBookFilter(searchText).Item1
        /// and a closing fragment. SearchBooks is posted to the main thread even when the status
        /// check is false, and in that case it sees the previous SearchBooks2.
        /// </summary>
        async void ToggleChapterSearch(object s, EventArgs a)
        {
            StringBuilder sbQuery = new StringBuilder();

            try
            {
                // Yielding here lets the event handler return before any querying starts.
                await Task.Delay(Defaults.DelayTaskMillisecond);

                if (Utilities.GetVersionBlockStatus().Item1)
                {
                    string collectionId = GetCollectionNames(false).Item1;
                    // A null ChapterEntry.Text makes Trim throw, and the catch block below logs
                    // that case.
                    string searchText = ChapterEntry.Text.Trim().ToLower();
                    searchText = VelraVan.Code.Utilities.RemoveSpecialCharactersAll(searchText, true);

                    sbQuery.Append(StringTable.GetText6185() + collectionId + StringTable.GetText6186() + searchText + StringTable.GetText6187() + searchText + StringTable.SearchConditionEnd());
                    sbQuery.Append(Utilities.BuildSearchMarkup(BuildBookFilter(searchText).Item1, searchText, true, NightModeSwitch.IsToggled));
                    sbQuery.Append(StringTable.GetString165());

                    if (AutoPlaySwitch.IsToggled)
                    {
                        string chapterTitle = BuildBookFilter(searchText).Item2;
                        // Replacing the builder, rather than appending to it, discards the markup
                        // section and uses BuildBookFilter(...).Item2 in its place.
                        sbQuery = new StringBuilder();
                        sbQuery.Append(StringTable.GetText6185() + collectionId + StringTable.GetText6186() + searchText + StringTable.GetText6187() + searchText + StringTable.SearchConditionEnd() + chapterTitle + StringTable.GetString165());
                    }

                    // The whole query string goes to GetBooksByName, and SearchBooks2 is replaced
                    // with a new collection on each run.
                    SearchBooks2 = new ObservableCollection<Books>(ExtraHadithDatabase.GetInstance().GetBooksByName(sbQuery.ToString()));
                }

                Device.BeginInvokeOnMainThread(SearchBooks);
            }
            catch (Exception ex)
            {
                // The failure record carries the raw ChapterEntry text rather than the cleaned
                // text. The query holds whatever was built before the exception, possibly empty,
                // and the Item1 filter values are joined by GetString153.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.SearchBooksMethod()), null, null, null, true, false, null, null);

                Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.Load, ChapterEntry.Text, Defaults.ActionSubType.Book, sbQuery.ToString(),
                    BuildSearchStateString(Defaults.EnmSearchType.Hadith), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetLanguageCodes(),
                    string.Join(StringTable.GetString153(), BuildBookFilter(ChapterEntry.Text).Item1), null, null);
            }
        }

        /// <summary>
        /// Mirrors ToggleChapterSearch, with these differences. It reads BookEntry and inserts the
        /// search text four times between the GetText6188 to GetText6191 fragments. ReadSwitch is
        /// passed to the markup builder and FontSwitch selects the Item2 variant. Results go to
        /// SearchChapters through GetChaptersByTitle, and SearchChapters2 then runs on the main
        /// thread.
        /// </summary>
        async void ToggleAdvancedSearch(object s, EventArgs a)
        {
            StringBuilder sbQuery = new StringBuilder();

            try
            {
                await Task.Delay(Defaults.DelayTaskMillisecond);

                if (Utilities.GetVersionBlockStatus().Item1)
                {
                    string collectionId = GetCollectionNames(false).Item1;
                    string searchText = BookEntry.Text.Trim().ToLower();
                    searchText = VelraVan.Code.Utilities.RemoveSpecialCharactersAll(searchText, true);

                    sbQuery.Append(StringTable.GetText6185() + collectionId + StringTable.GetText6188() + searchText + StringTable.GetText6189() + searchText + StringTable.GetText6190() + searchText + StringTable.GetText6191() + searchText + StringTable.SearchConditionEnd());
                    sbQuery.Append(Utilities.BuildSearchMarkup(BuildBookFilter(searchText).Item1, searchText, true, ReadSwitch.IsToggled));
                    sbQuery.Append(StringTable.GetString165());

                    if (FontSwitch.IsToggled)
                    {
                        string chapterTitle = BuildBookFilter(searchText).Item2;
                        sbQuery = new StringBuilder();
                        // The rebuilt query keeps the four search-text slots but swaps the markup
                        // for the chapter title from Item2.
                        sbQuery.Append(StringTable.GetText6185() + collectionId + StringTable.GetText6188() + searchText + StringTable.GetText6189() + searchText + StringTable.GetText6190() + searchText + StringTable.GetText6191() + searchText + StringTable.SearchConditionEnd() + chapterTitle + StringTable.GetString165());
                    }

                    SearchChapters = new ObservableCollection<Chapters>(ExtraHadithDatabase.GetInstance().GetChaptersByTitle(sbQuery.ToString()));
                }

                Device.BeginInvokeOnMainThread(SearchChapters2);
            }
            catch (Exception ex)
            {
                // The failure is logged under SearchChaptersMethod and recorded with
                // ActionSubType.Chapter and the raw BookEntry text.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.SearchChaptersMethod()), null, null, null, true, false, null, null);

                Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.Load, BookEntry.Text, Defaults.ActionSubType.Chapter, sbQuery.ToString(),
                    BuildSearchStateString(Defaults.EnmSearchType.Hadith), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetLanguageCodes(),
                    string.Join(StringTable.GetString153(), BuildBookFilter(BookEntry.Text).Item1), null, null);
            }
        }

        /// <summary>
        /// Reloads the shared chapters list, but only when isGetHighIndex is true or chapters is
        /// null or empty; otherwise it does nothing beyond the delay and hiding the indicator. A
        /// value other than -1 in isGetHighIndexValue overrides the collection id, and gotoStart is
        /// forwarded to ShowChapterList. For example, RefreshBooksAsync(true, 12, 40) searches with
        /// collectionId "12" and then calls ShowChapterList(40).
        /// </summary>
        async void RefreshBooksAsync(bool isGetHighIndex, int isGetHighIndexValue = -1, int gotoStart = -1)
        {
            try
            {
                await Task.Delay(Defaults.DelayTaskMillisecond);

                // The indicator is turned off first and switched on again only in the branch that
                // calls SearchChapters.
                ShowLoadingIndicator(false);
                string collectionId = GetCollectionNames(false).Item1;

                if (isGetHighIndex || chapters == null || chapters.Count == 0)
                {
                    // ChapterIndex is reset to -1 and RefreshOnMainThread runs before the new list
                    // is fetched.
                    ChapterIndex = -1;
                    RefreshOnMainThread();

                    if (isGetHighIndexValue != -1)
                    {
                        collectionId = isGetHighIndexValue.ToString();
                    }

                    if (Utilities.GetVersionBlockStatus().Item1)
                    {
                        ShowLoadingIndicator(true);

                        // The collection number and guid come from stored settings, falling back
                        // to the defaults when unset.
                        string collectionNo = VelraVan.Code.Utilities.GetSettings(StringTable.CollectionIdKey(), Defaults.DefaultCollectionId);
                        string collectionGuid = VelraVan.Code.Utilities.GetSettings(StringTable.CollectionGuidKey(), Defaults.DefaultCollectionGuid);

                        chapters = new ObservableCollection<Chapters>(ExtraHadithDatabase.GetInstance().SearchChapters(collectionId, collectionNo, collectionGuid));
                    }
                    else
                    {
                        // This branch ignores collectionId and its override entirely, and loads
                        // chapters by the book guid held in settings.
                        string bookGuid = VelraVan.Code.Utilities.GetSettings(StringTable.BookGuidKey(), Defaults.DefaultBookGuid);
                        chapters = new ObservableCollection<Chapters>(ExtraHadithDatabase.GetInstance().GetChaptersByBook(bookGuid));
                    }

                    // The lambda captures gotoStart so the list display can position itself once
                    // it runs on the main thread.
                    Device.BeginInvokeOnMainThread(() => ShowChapterList(gotoStart));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6181()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Reloads CurrentHadiths when isGetHighIndex is true or the list is null or empty. The
        /// query is chosen in priority order: gotoHadithId first, then gotoStart, then random
        /// numbers on first appearance, and finally the collection id. For example,
        /// GetHadiths(true, 5) calls GetHadithsByNumber(5, ...), while GetHadiths(true, 5, 9) calls
        /// QueryHadiths("9", ...) and ignores gotoStart.
        /// </summary>
        async void GetHadiths(bool isGetHighIndex, int gotoStart = -1, int gotoHadithId = -1, int selectedHadithId = -1)
        {
            try
            {
                await Task.Delay(Defaults.DelayTaskMillisecond);
                // Both panels are switched off up front and turned back on only in the status-true
                // branch.
                ToggleCollectionsPanel(false);
                ToggleBooksPanel(false);
                string collectionId = GetCollectionNames(false).Item1;

                if (isGetHighIndex || CurrentHadiths == null || CurrentHadiths.Count == 0)
                {
                    RefreshOnMainThread2();
                    if (Utilities.GetVersionBlockStatus().Item1)
                    {
                        ToggleCollectionsPanel(true);
                        ToggleBooksPanel(true);

                        string chapterId = VelraVan.Code.Utilities.GetSettings(StringTable.ChapterIdKey(), Defaults.DefaultChapterId);
                        string collectionGuid = VelraVan.Code.Utilities.GetSettings(StringTable.CollectionGuidKey(), Defaults.DefaultCollectionGuid);
                        string collectionNo = VelraVan.Code.Utilities.GetSettings(StringTable.CollectionIdKey(), Defaults.DefaultCollectionId);

                        if (gotoHadithId != -1)
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().QueryHadiths(gotoHadithId.ToString(), chapterId, collectionNo, collectionGuid));
                        else if (gotoStart != -1)
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().GetHadithsByNumber(gotoStart, chapterId, collectionNo, collectionGuid));
                        else if (IsFirstAppearance)
                        {
                            // The string from GenerateRandomHadithNumbers becomes the search text
                            // for SearchHadiths.
                            string searchText = GenerateRandomHadithNumbers();
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().SearchHadiths(searchText, chapterId, collectionNo, collectionGuid));
                        }
                        else
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().QueryHadiths(collectionId, chapterId, collectionNo, collectionGuid));

                        // Every loading branch passes its results through
                        // AttachBookAndChapterToHadiths before anything is shown.
                        AttachBookAndChapterToHadiths(CurrentHadiths);
                    }
                    else
                    {
                        string chapterGuid = VelraVan.Code.Utilities.GetSettings(StringTable.ChapterGuidKey(), Defaults.DefaultChapterGuid);

                        CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().GetHadithsByChapter(chapterGuid));
                        AttachBookAndChapterToHadiths(CurrentHadiths);
                    }

                    IsLanguageAvailable(true, true, true);
                    // ShowHadithList receives selectedHadithId and the collectionId read at the
                    // start of the method.
                    Device.BeginInvokeOnMainThread(() => ShowHadithList(selectedHadithId, collectionId));
                }
            }
            catch (Exception ex)
            {
                // The method name comes from GetText6182, and the exception is logged but not
                // rethrown.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6182()), null, null, null, true, false, null, null);
            }
        }
    }
}
