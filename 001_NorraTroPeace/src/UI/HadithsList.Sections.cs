/*
 * Handles the hadith list page's movement between the collection, book, chapter and hadith levels,
 * along with its two search boxes, two settings switches and the database refresh checks. Each
 * section tap handler calls an Open* method. That method resets the level flags and
 * CurrentListInfo fields for its depth, calls SetPanelVisibility to show one grid and record the
 * list key, and then logs the step through Actions.SAction. Search submits log the query and then
 * queue the result binding onto the UI thread, while reloads and version checks run on Task.Run.
 * The filter methods cut the book and collection lists down to ids found in the position maps, and
 * the Attach methods copy book and chapter numbers and titles from the extra hadith database onto
 * hadith items in place.
 */
using Data;
using Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;
namespace NorraTro.Peace.UI;
public partial class HadithsList:BasePage
{
    /// <summary>
    /// Logs a chapter search built from BookEntry's text, with the search-state and book-filter
    /// strings made for that text, and then schedules the chapter results to be bound. The log call
    /// runs first, so if it throws, the results are never shown and the exception is only logged.
    /// </summary>
    private void SearchChaptersOnSubmit(object sender, EventArgs e)
    {
        try
        {
            // The first item of the book filter is joined with Strs.char44 into one string for the
            // log; GetCollectionNames(false) is evaluated twice, once for each tuple item.
            Actions.SAction(Defaults.Screen.HadithList, ActionType.Search, BookEntry.Text, ActionSubType.Chapter,
            StringTable.GetString66(), BuildSearchStateString(EnmSearchType.Chapter),
            BuildActionDescription(), GetCollectionNames(false).Item2,
            GetCollectionNames(false).Item1, Utilities.Get_Calture(),
            string.Join(Strs.char44, BuildBookFilter(BookEntry.Text).Item1), null, null);

            ShowCollectionsOnMainThread(true);
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Schedules ClearChapterSearch on the UI thread and returns at once; the catch covers only the
    /// scheduling, not errors raised later inside ClearChapterSearch.
    /// </summary>
    private void RefreshOnMainThread()
    {
        try
        {
            Device.BeginInvokeOnMainThread(ClearChapterSearch);
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Queues ApplyChaptersResults onto the UI thread so the bound controls are touched only there;
    /// the flag is passed through unchanged.
    /// </summary>
    private void ShowCollectionsOnMainThread(bool shouldBindChapters)
    {
        try
        {
            Device.BeginInvokeOnMainThread(() => ApplyChaptersResults(shouldBindChapters));
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Shows HeaderStack and HomeButton only while BookEntry holds non-whitespace text; for
    /// example, "  " trims to length 0 and hides both. A null Text throws on Trim and ends in the
    /// catch, leaving the visibility as it was.
    /// </summary>
    private void UpdateClearButtonsVisibility(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (BookEntry.Text.Trim().Length > 0)
            {
                HeaderStack.IsVisible = true;
                HomeButton.IsVisible = true;
            }
            else
            {
                HeaderStack.IsVisible = false;
                HomeButton.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Starts ReloadChapters on the thread pool only when ChapterEntry has non-blank text; the task
    /// is not awaited, so this handler returns at once and failures inside the reload never reach
    /// this catch.
    /// </summary>
    private void StartBackgroundSearch(object sender, EventArgs e)
    {
        try
        {
            if (ChapterEntry.Text.Trim().Length > 0)
            {
                Task.Run(ReloadChapters);
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Works like the chapter submit, but logs a book search built from ChapterEntry's text and
    /// then schedules ApplyBooksResults on the UI thread.
    /// </summary>
    private void SearchBooksOnSubmit(object sender, EventArgs e)
    {
        try
        {
            Actions.SAction(Defaults.Screen.HadithList, ActionType.Search, ChapterEntry.Text, ActionSubType.Book,
            StringTable.GetString66(), BuildSearchStateString(EnmSearchType.Book),
            BuildActionDescription(), GetCollectionNames(false).Item2,
            GetCollectionNames(false).Item1, Utilities.Get_Calture(),
            string.Join(Strs.char44, BuildBookFilter(ChapterEntry.Text).Item1), null, null);
            ShowBooksOnMainThread(true);
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    private void ShowBooksOnMainThread(bool shouldBindBooks)
    {
        try
        {
            Device.BeginInvokeOnMainThread(() => ApplyBooksResults(shouldBindBooks));
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Follows the same rule as UpdateClearButtonsVisibility, driven by ChapterEntry and toggling
    /// ResultStack and CloseButton.
    /// </summary>
    private void UpdateSearchButtonsVisibility(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (ChapterEntry.Text.Trim().Length > 0)
            {
                ResultStack.IsVisible = true;
                CloseButton.IsVisible = true;
            }
            else
            {
                ResultStack.IsVisible = false;
                CloseButton.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Resets the page to the collections list, then sets the label and CurrentSection;
    /// OpenCollection catches its own exceptions, so these two lines still run when it fails
    /// partway.
    /// </summary>
    private void ShowCollectionsSection(object sender, System.EventArgs e)
    {
        try
        {
            OpenCollection("");
            BookLabel.Text = GetResourceLng(Msgs.mgsxCollections);
            CurrentSection = HadithSections.Collections;
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }

    /// <summary>
    /// Returns the page to the collections level by clearing every deeper-level flag, label and
    /// CurrentListInfo field before reloading, so no book or chapter from an earlier visit stays in
    /// the headers; audioState passes straight into the log.
    /// </summary>
    private void OpenCollection(string audioState)
    {
        try
        {
            IsHadithDetailOpen = false;
            IsSearchPending = false;
            InfoLabel.IsVisible = false;
            IsBookFilterActive = false;
            IsBookLevel = false;
            IsChapterLevel = false;
            BookLabel2.Text = string.Empty;
            ChapterLabel.Text = string.Empty;
            CurrentCollectionId = -1;
            // CollectionTitle is lower-cased here, and ToggleSearchBox later places it inside
            // InfoLabel.
            CollectionTitle = GetResourceLng(Msgs.msgxHadithCollections).ToLower();
            CurrentListInfo.ChaptersId = string.Empty;
            CurrentListInfo.ChapterTitle = string.Empty;
            CurrentListInfo.BookNumber = string.Empty;
            CurrentListInfo.BookTitle = string.Empty;
            LoadCollections(true, true);
            // Only the collections grid is shown, so SetPanelVisibility also sets CountLabel and
            // the list key to the collections list.
            SetPanelVisibility(true, false, false, false);
            // Every level id passed here is -1, matching the reset CurrentCollectionId, together
            // with the collection introduction text.
            ShowHadithIds(-1, -1, -1, _CollectionIntroduction);
            DescriptionLabel.Text = SortOrder;
            Actions.SAction(Defaults.Screen.HadithList, ActionType.Collection, CurrentCollectionId.ToString(),
            ActionSubType.Tapped, audioState, CurrentListInfo.CollectionAr, BuildActionDescription(),
            GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.Get_Calture(),
            null, null, null);
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Moves to the books level of the current collection and records Books as the section after
    /// the panel has been set.
    /// </summary>
    private void ShowBooksSection(object sender, System.EventArgs e)
    {
        try
        {
            OpenBook("");
            CurrentSection = HadithSections.Books;
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }

    /// <summary>
    /// Switches to the book list of CurrentCollectionId, keeping the collection and book values but
    /// clearing the chapter-level ones.
    /// </summary>
    private void OpenBook(string audioState)
    {
        try
        {
            // When every hadith was being shown, the books of the current collection are rebound
            // first, and the flag is cleared so this happens once per switch.
            if (ShowAllHadiths)
            {
                ShowAllHadiths = false;
                Collections tmpCollection = MainHadithDatabase.GetInstance().FindCollectionById(CurrentCollectionId);
                ShowCollectionBooks(tmpCollection, true);
            }
            IsBookFilterActive = true;
            IsBookLevel = false;
            IsChapterLevel = false;
            ChapterLabel.Text = string.Empty;
            CurrentListInfo.ChaptersId = string.Empty;
            CurrentListInfo.ChapterTitle = string.Empty;
            SetPanelVisibility(false, true, false, false);
            // Passes the current collection id but -1 for the book and chapter levels.
            ShowHadithIds(CurrentCollectionId, -1, -1, _HadithIntroduction);
            DescriptionLabel.Text = HeaderTitle;
            Actions.SAction(Defaults.Screen.HadithList, ActionType.Book, BookNumber, ActionSubType.Tapped,
            audioState, CurrentListInfo.BookTitle, BuildActionDescription(),
            GetCollectionNames(false).Item2, GetCollectionNames(false).Item1,
            Utilities.Get_Calture(), null, null, null);
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    private void ShowChaptersSection(object sender, System.EventArgs e)
    {
        try
        {
            OpenChapters("");
            CurrentSection = HadithSections.Chapters;
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }

    /// <summary>
    /// Shows the chapter list for BookIndex inside CurrentCollectionId; IsBookLevel true with
    /// IsChapterLevel false marks a book as chosen but no chapter yet. Unlike OpenBook, it leaves
    /// the chapter fields of CurrentListInfo untouched.
    /// </summary>
    private void OpenChapters(string audioState)
    {
        try
        {
            IsBookLevel = true;
            IsChapterLevel = false;
            SetPanelVisibility(false, false, true, false);
            ShowHadithIds(CurrentCollectionId, BookIndex, -1, _ChapterIntroduction);
            DescriptionLabel.Text = HeaderSubtitle;
            Actions.SAction(Defaults.Screen.HadithList, ActionType.Chapter, ChapterFilter,
            ActionSubType.Tapped, audioState, CurrentListInfo.ChapterTitle,
            BuildActionDescription(), GetCollectionNames(false).Item2,
            GetCollectionNames(false).Item1, Utilities.Get_Calture(), null, null, null);

        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Shows the four grids as flagged, with ShareButton tied to the hadith grid, and shows each
    /// breadcrumb frame only when its label has text. Callers here pass exactly one true flag. If
    /// several were true, the first in collections, books, chapters order would choose the count
    /// label and key, and all false selects the hadiths list. For example, (false, true, false,
    /// false) sets the books-list title and the BooksList key.
    /// </summary>
    private void SetPanelVisibility(bool collectionsVisible, bool booksVisible, bool chapterVisible, bool hadithVisible)
    {
        try
        {
            RootGrid.IsVisible = collectionsVisible;
            FilterGrid.IsVisible = booksVisible;
            ToolbarGrid.IsVisible = chapterVisible;
            BottomGrid.IsVisible = hadithVisible;
            ShareButton.IsVisible = hadithVisible;
            // Frame visibility follows label text, so the labels are cleared to string.Empty
            // rather than null; a null Text throws on Length.
            BookFrame.IsVisible = BookLabel.Text.Length > 0;
            ChapterFrame.IsVisible = BookLabel2.Text.Length > 0;
            BookFrame2.IsVisible = ChapterLabel.Text.Length > 0;
            if (collectionsVisible)
            {
                CountLabel.Text = GetResourceLng(Msgs.msgxCollectionsList);
                // The enum name is stored as the key; RefreshHeaderLabels later passes the same
                // string to GetResourceLng to rebuild CountLabel.
                CurrentListInfo.CurrentListKey = EnmHadithCurrentListKey.CollectionsList.ToString();
            }
            else if (booksVisible)
            {
                CountLabel.Text = GetResourceLng(Msgs.msgxBooksList);
                CurrentListInfo.CurrentListKey = EnmHadithCurrentListKey.BooksList.ToString();
            }
            else if (chapterVisible)
            {
                CountLabel.Text = GetResourceLng(Msgs.msgxChaptersList);
                CurrentListInfo.CurrentListKey = EnmHadithCurrentListKey.ChaptersList.ToString();
            }
            else
            {
                CountLabel.Text = GetResourceLng(Msgs.msgxHadithsList);
                CurrentListInfo.CurrentListKey = EnmHadithCurrentListKey.HadithsList.ToString();
            }
            if (BookLabel2.IsVisible)
            {
                BookLabel2.IsVisible = false;
                BookLabel2.IsVisible = true;
            }
            if (ChapterLabel.IsVisible)
            {
                ChapterLabel.IsVisible = false;
                ChapterLabel.IsVisible = true;
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Rebuilds header texts from CurrentListInfo, touching only labels whose source value is
    /// non-empty, so an empty field leaves the current text in place. Each breadcrumb is the
    /// localized level name, then Strs.str58, then the stored value.
    /// </summary>
    private void RefreshHeaderLabels()
    {
        try
        {
            if (!string.IsNullOrEmpty(CurrentListInfo.CurrentListKey))
            {
                CountLabel.Text = GetResourceLng(CurrentListInfo.CurrentListKey);
            }
            if (!string.IsNullOrEmpty(CurrentListInfo.ChaptersId))
            {
                ChapterLabel.Text = GetResourceLng(Msgs.mgsxChapters) + Strs.str58 + CurrentListInfo.ChaptersId;
            }

            if (!string.IsNullOrEmpty(CurrentListInfo.CollectionAr))
            {
                BookLabel.Text = GetResourceLng(Msgs.mgsxCollections) + Strs.str58 + CurrentListInfo.CollectionAr;
            }

            if (!string.IsNullOrEmpty(CurrentListInfo.BookNumber))
            {
                BookLabel2.Text = GetResourceLng(Msgs.mxgBook) + Strs.str58 + CurrentListInfo.BookNumber;
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Starts a background version check at most once per Defaults.HadithDbUpdateThreshold minutes,
    /// and only when no restore or Quran check is running and hadith DB checking is on. With a
    /// threshold of 30 and LastRefreshTime at 10:00 UTC, a call at 10:20 compares 10:00 with 09:50
    /// and does nothing. A call at 10:31 compares 10:00 with 10:01 and starts the check.
    /// </summary>
    private void CheckAutoRefresh()
    {
        bool flag = false;
        try
        {
            if ((!IsPageReady) && (!DbMaintenance.IsHadithRestoreRunning) && (!DbMaintenance.IsQuranCheckRunning)
                && Defaults.CheckHadithDB)
            {
                if (LastRefreshTime < DateTime.UtcNow.AddMinutes(-Defaults.HadithDbUpdateThreshold))
                {
                    flag = true;
                    // IsPageReady blocks re-entry only while the task is being launched; the
                    // finally block clears it whenever this call set it, so the guard does not
                    // last for the lifetime of CheckVersionAsync.
                    IsPageReady = true;
                    // The time is stamped before the task starts, so calls that arrive while the
                    // check runs already see the new time.
                    LastRefreshTime = DateTime.UtcNow;
                    Task.Run(CheckVersionAsync);
                }
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
        finally { if (flag) { IsPageReady = false; } }
    }

    /// <summary>
    /// Checks storage permission first and asks the user only when it is missing; NoteStack is
    /// hidden whatever the answer, and the database sync starts only once permission is held.
    /// </summary>
    private void RequestStoragePermission(object sender, EventArgs e)
    {
        try
        {
            var permission = DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);
            if (!permission)
            {
                HadithLanguagePopup.isLayoutDone = true;
                permission = Utilities.MyPermissions().RequestStoragePermission(ActionSubType.DBHadith, Defaults.Screen.HadithList);
            }
            NoteStack.IsVisible = false;
            if (permission)
            {
                ShowToast(GetResourceLng(Msgs.msgxWaitPage_Updating_Hadith_DB), VelraVan.Code.Enums.EnmToastLength.Long);
                SyncHadithDatabase(ActionSubType.DBHadith.ToString());
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Being static, this method can run without a page instance, so the LastRefreshTime it reads
    /// is static too. It logs the span from the last refresh to now, in Defaults.DateFormat5 joined
    /// by Strs.dash58, then starts CheckForUpdatesAsync without awaiting it.
    /// </summary>
    internal static void SyncHadithDatabase(string actionType)
    {
        try
        {
            // Both the stored value and the logged DBType fall back to Defaults.Os; the stored
            // value is what CheckForUpdatesAsync receives.
            string currentVersion = VelraVan.Code.Utilities.GetSettings(Constants.SettingsKey_LastDBType, Defaults.Os);
            string DBType = Defaults.Os;
            Actions.SAction(Defaults.Screen.Maintenance, ActionType.DBHadith, actionType, ActionSubType.Tapped,
            LastRefreshTime.ToString(Defaults.DateFormat5) + Strs.dash58
            + DateTime.UtcNow.ToString(Defaults.DateFormat5), DBType,
            currentVersion, null, null, null, null, null, null);
            _ = Task.Run(() => CheckForUpdatesAsync(currentVersion));
        }
        catch (Exception ex) { ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Toggles on IsSearchPending: the first tap opens the hadith panel with the search box
    /// focused, and a tap while the search is pending goes through OnBackButtonPressed instead.
    /// </summary>
    private void ToggleSearchBox(object sender, EventArgs e)
    {
        try
        {
            if (!IsSearchPending)
            {
                SetPanelVisibility(false, false, false, true);
                HadithEntry.Focus();
                HadithEntry.CursorPosition = HadithEntry.Text.Length + 1;
                IsHadithDetailOpen = true;
                IsSearchPending = true;
                InfoLabel.IsVisible = true;
                // InfoLabel joins the localized chapters word and the lower-cased CollectionTitle
                // between the Strs pieces, so it shows the title set most recently.
                InfoLabel.Text = Strs.str40 + GetResourceLng(Msgs.msgxChapters)
                    + Strs.str38 + CollectionTitle + Strs.dash41;
                ChaptersList.ScrollToTopDirectLvc();
            }
            else { OnBackButtonPressed(); }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Picks the list to scroll from CurrentSection; any other section, such as Collections,
    /// scrolls nothing.
    /// </summary>
    private void ScrollCurrentListToTop(object sender, EventArgs e)
    {
        try
        {
            if (CurrentSection == HadithSections.Hadiths) { ChaptersList.ScrollToTopDirectLvc(); }
            else if (CurrentSection == HadithSections.Books) { HadithsListView.ScrollToTopDirectLvc(); }
            else if (CurrentSection == HadithSections.Chapters) { CollectionsList.ScrollToTopDirectLvc(); }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Runs only when SkipNextLoad is true, so toggles made while it is false change nothing. The
    /// choice is logged, applied to the device through IFacesCommon and saved as "True" or "False"
    /// via bool.ToString; a toast appears only when the switch is turned off.
    /// </summary>
    private void OnKeepScreenOnToggled(object sender, ToggledEventArgs e)
    {
        try
        {
            if (SkipNextLoad)
            {
                Actions.SAction(Defaults.Screen.HadithList, ActionType.Settings, null,
                e.Value ? ActionSubType.On : ActionSubType.Off,
                null, null, null, null, null, null, null, null, null);
                DependencyService.Get<VelraVan.Code.IFacesCommon>().KeepScreenOn(e.Value);
                VelraVan.Code.Utilities.SetSettings(Constants.SettngsKeyKeepScreenOn, e.Value.ToString());
                string message = GetResourceLng(Msgs.msgEnableKeepScreen);

                if (e.Value) { message = GetResourceLng(Msgs.msgDisableKeepScreen); }
                if (!e.Value) { ShowToast(message, VelraVan.Code.Enums.EnmToastLength.Long); }
            }
        }
        catch (Exception ex) { ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Acts only when SkipNextLoad is true and book chapters are not missing. The old setting is
    /// read before the new one is saved, so the log carries both: switching off from a stored
    /// "True" logs "true" with "False". The book at BookIndex is then fetched again and its content
    /// rebuilt so the new filter applies at once; if no book is found, nothing is redrawn.
    /// </summary>
    private void OnChapterSwitchToggled(object sender, ToggledEventArgs e)
    {
        try
        {
            if (SkipNextLoad && !Defaults.IsBookChaptersMissing)
            {
                string isSwitch_Hadith_Keep_Screen = VelraVan.Code.Utilities.GetSettings(Constants.SettngsKey_Switch_ChapterFilter,
                DefaultSettings.Switch_ChapterFilter);
                Actions.SAction(Defaults.Screen.HadithList, ActionType.Settings, isSwitch_Hadith_Keep_Screen.ToLower(),
                ActionSubType.SwitchChapter, e.Value.ToString(), null, null,
                null, null, null, null, null, null);
                VelraVan.Code.Utilities.SetSettings(Constants.SettngsKey_Switch_ChapterFilter, e.Value.ToString());
                Books filterableBook = ExtraHadithDatabase.GetInstance().FindBookById(BookIndex);
                if (filterableBook != null)
                {
                    ShowBookContent(filterableBook, true);
                }

            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Runs only when chapters are missing, the app is initialised and both HadithPositions and
    /// books have entries. Each book's BookVisibilityOt records whether HadithPositions has its
    /// BookId, and books becomes a new collection of the visible ones. With ids 1, 2 and 3 and only
    /// key 2 present, books ends up holding just book 2; if none remain, collections are reloaded.
    /// </summary>
    private void FilterVisibleBooks()
    {
        try
        {
            if (Defaults.IsBookChaptersMissing && Defaults.IsInitialised &&
                HadithPositions.Count > 0 && books.Count > 0)
            {
                foreach (Books book in books)
                {
                    book.BookVisibilityOt = HadithPositions.ContainsKey(book.BookId);
                }
                // books is reassigned rather than changed in place, so anything still holding the
                // old instance keeps the old items.
                books = new ObservableCollection<Books>(books
                .Where(X => X.BookVisibilityOt));
                if (books == null || books.Count == 0)
                {
                    LoadCollections(true, true);
                }
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
    /// <summary>
    /// Returns true only when the cache was replaced by a non-empty filtered list; it returns false
    /// when the guard fails, when nothing matches, or on an exception. The work runs under
    /// LoadLock, so other code taking the same lock never sees CollectionCache swapped halfway.
    /// </summary>
    private bool FilterVisibleCollections()
    {
        bool hasCollections = false;
        try
        {
            lock (LoadLock)
            {
                if (Defaults.IsBookChaptersMissing && Defaults.IsInitialised &&
                    ChapterPositions.Count > 0 && CollectionCache.Count > 0)
                {
                    foreach (Collections collection in CollectionCache)
                    {
                        // Visibility is stamped on every cached collection, including those
                        // dropped next.
                        collection.CollectionVisibilityOt = ChapterPositions.ContainsKey(collection.CollectionId);
                    }
                    List<Collections> tmpCollectionsList =
                    [
                        .. CollectionCache.Where(X => X.CollectionVisibilityOt)
                    ];
                    if (tmpCollectionsList == null || tmpCollectionsList.Count == 0)
                    {
                        // With no match, the cache stays as it was and collections are reloaded
                        // while LoadLock is still held; Monitor locks are re-entrant, so a
                        // synchronous re-lock of LoadLock on this thread would not block.
                        LoadCollections(true, false);
                    }
                    else
                    {
                        CollectionCache = new(tmpCollectionsList);
                        hasCollections = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
        return hasCollections;
    }

    /// <summary>
    /// Fills the book number and titles, then the chapter numbers and titles, on each item by
    /// matching BookId and ChapterId against the books and chapters of the extra hadith database.
    /// The lookups group the items once, so each database row finds its items directly. A missing
    /// key yields an empty group, and items with no matching row keep their earlier values. If two
    /// rows share an id, the later row wins; for example, an item with BookId 7 takes the number
    /// and titles of book row 7.
    /// </summary>
    private void AttachBookAndChapterToLanguages(List<HadithsLang> exclude_Hadiths)
    {
        try
        {
            var exclude_Hadiths_GroupedByID = exclude_Hadiths.ToLookup(e => e.BookId);
            if (exclude_Hadiths_GroupedByID != null)
            {
                List<Books> chaptersList = null;
                if (ExtraHadithDatabase.GetInstance() != null)
                {
                    chaptersList = ExtraHadithDatabase.GetInstance().GetBooks();
                    if (chaptersList != null)
                        foreach (Books chapter in chaptersList)
                        {
                            var hadiths = exclude_Hadiths_GroupedByID[chapter.BookId].ToList();
                            if (hadiths != null && hadiths.Count > 0)
                            {
                                foreach (HadithsLang hlg in hadiths)
                                {
                                    hlg.BookNumber = chapter.BookNumber;
                                    hlg.BookTitleEn = chapter.TitleEn;
                                    hlg.BookTitleAr = chapter.TitleAr;
                                    hlg.BookTitleUr = chapter.TitleUr;
                                    hlg.BookTitleOt = chapter.TitleOt;
                                }
                            }
                        }
                }
                // The ChapterId pass runs whether or not the book pass found any rows, since a
                // null book list only skips its loop, but an exception in either pass ends the
                // method in the catch.
                var exclude_Hadiths_ByChapterId = exclude_Hadiths.ToLookup(e => e.ChapterId);
                List<Chapters> hadithsChapter = null;
                if (ExtraHadithDatabase.GetInstance() != null)
                {
                    hadithsChapter = ExtraHadithDatabase.GetInstance().GetChapters();
                    if (hadithsChapter != null)
                        foreach (var chapter in hadithsChapter)
                        {
                            var hadiths = exclude_Hadiths_ByChapterId[chapter.ChapterId].ToList();
                            if (hadiths != null && hadiths.Count > 0)
                            {
                                foreach (HadithsLang hlg in hadiths)
                                {
                                    hlg.ChapterNumberAr = chapter.NumberAr;
                                    hlg.ChapterNumberEn = chapter.NumberEn;
                                    hlg.ChapterTitleAr = chapter.TitleAr;
                                    hlg.ChapterTitleEn = chapter.TitleEn;
                                    hlg.ChapterTitleOt = chapter.TitleOt;
                                    hlg.ChapterTitleUr = chapter.TitleUr;
                                }
                            }
                        }
                }
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }

    /// <summary>
    /// Applies the same two-pass fill as AttachBookAndChapterToLanguages to Hadiths items. Only
    /// item properties change; the collection gains or loses no items here, so this method raises
    /// no collection-change event.
    /// </summary>
    private void AttachBookAndChapterToHadiths(ObservableCollection<Hadiths> exclude_Hadiths)
    {
        try
        {
            var exclude_Hadiths_GroupedByID = exclude_Hadiths.ToLookup(e => e.BookId);
            if (exclude_Hadiths_GroupedByID != null)
            {
                List<Books> filterableBooks = null;
                if (ExtraHadithDatabase.GetInstance() != null)
                {
                    filterableBooks = ExtraHadithDatabase.GetInstance().GetBooks();
                    if (filterableBooks != null)
                        foreach (Books book in filterableBooks)
                        {
                            var hadiths = exclude_Hadiths_GroupedByID[book.BookId].ToList();
                            if (hadiths != null && hadiths.Count > 0)
                            {
                                foreach (Hadiths hadith in hadiths)
                                {
                                    hadith.BookNumber = book.BookNumber;
                                    hadith.BookTitleEn = book.TitleEn;
                                    hadith.BookTitleAr = book.TitleAr;
                                    hadith.BookTitleUr = book.TitleUr;
                                    hadith.BookTitleOt = book.TitleOt;
                                }
                            }
                        }
                }
                var exclude_Hadiths_ByChapterId = exclude_Hadiths.ToLookup(e => e.ChapterId);
                List<Chapters> filterableChapters = null;
                if (ExtraHadithDatabase.GetInstance() != null)
                {
                    filterableChapters = ExtraHadithDatabase.GetInstance().GetChapters();
                    if (filterableChapters != null)
                        foreach (var chapter in filterableChapters)
                        {
                            var hadiths = exclude_Hadiths_ByChapterId[chapter.ChapterId].ToList();
                            if (hadiths != null && hadiths.Count > 0)
                            {
                                foreach (Hadiths tmpHadith in hadiths)
                                {
                                    tmpHadith.ChapterNumberAr = chapter.NumberAr;
                                    tmpHadith.ChapterNumberEn = chapter.NumberEn;
                                    tmpHadith.ChapterTitleAr = chapter.TitleAr;
                                    tmpHadith.ChapterTitleEn = chapter.TitleEn;
                                    tmpHadith.ChapterTitleOt = chapter.TitleOt;
                                    tmpHadith.ChapterTitleUr = chapter.TitleUr;
                                }
                            }
                        }
                }
            }
        }
        catch (Exception ex)
        {
            ex.WriteLog(GetCurrentMethod()); }
    }
}
