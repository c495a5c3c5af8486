/*
 * Loads hadith collections and books from the hadith databases, keeps a per-language table of
 * collection names, and handles taps on collection, book and chapter rows. LoadCollections refills
 * CollectionCache under LoadLock and rebuilds CachedLists through BuildCollectionTranslations, so
 * the static GetCollectionTranslation lookup only finds names after a load. The tap handlers set
 * the level flags (IsBookFilterActive, IsBookLevel, IsChapterLevel) and CurrentListInfo, then load
 * books or content on background tasks; chapters load their hadiths inline. OnBackButtonPressed
 * reads those same flags to pick which panel to step back to. Many queries choose between two data
 * paths by the first item of Utilities.GetVersionBlockStatus().
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Forms;
using Utilities = NorraTro.Peace.Code.Utilities;
using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        #region Remaining Header

        #region Events

        #region Selected Tabs

        /// <summary>
        /// Runs two database queries in turn. For each one, the version block status decides
        /// whether the comma-joined collection names are passed in, or a value read from stored
        /// settings.
        /// </summary>
        private void SavePreferences()
        {
            try
            {
                // GetCollectionNames(false) does not rebuild the name lists. The text reflects
                // whatever the last GetCollectionNames(true) call stored, or an empty string if
                // that call never ran.
                string outText = GetCollectionNames(false).Item1;
                if (Utilities.GetVersionBlockStatus().Item1)
                {
                    ExtraHadithDatabase.GetInstance().GetHadithsByBook(outText);
                }
                else
                {
                    // Defaults.FilterEn is used when nothing has been stored under FilterEnKey.
                    string filterEn = CommonUtilities.GetSettings(CommonConstants.FilterEnKey, Defaults.FilterEn);
                    ExtraHadithDatabase.GetInstance().GetHadithsByCollection(filterEn);
                }
                if (Utilities.GetVersionBlockStatus().Item1)
                {
                    ExtraHadithDatabase.GetInstance().GetHadithsByChapter(outText);
                }
                else
                {
                    // Defaults.StatusType is used when nothing has been stored under
                    // StatusTypeKey.
                    string statusText = CommonUtilities.GetSettings(CommonConstants.StatusTypeKey, Defaults.StatusType);
                    ExtraHadithDatabase.GetInstance().GetHadithsBySection(statusText);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        #endregion Selected Tabs

        #region Data load
        /// <summary>
        /// Rebuilds CachedLists from CollectionCache. Each Collection value is mapped to a
        /// TextSlots holding nine display names in a fixed slot order, and GetCollectionTranslation
        /// reads them back in that same order.
        /// </summary>
        private void BuildCollectionTranslations()
        {
            try
            {
                // LoadCollections already holds LoadLock when it calls this. A C# lock is
                // re-entrant on the same thread, so the nested acquire does not block.
                lock (LoadLock)
                {
                    if (CollectionCache != null)
                    {
                        // Cleared before refilling so that names from a previous load do not
                        // survive a reload.
                        CachedLists.Clear();
                        foreach (Collections item in CollectionCache)
                        {
                            TextSlots slots = new TextSlots();
                            // The primary and tertiary slots both take CollectionAr, so the Ar and
                            // Ur lookups return the same text.
                            slots.SetPrimary(item.CollectionAr);
                            slots.SetSecondary(item.Collection);
                            slots.SetTertiary(item.CollectionAr);
                            // Any missing language name falls back to Collection. For example, a
                            // collection whose CollectionLangFr is null returns its Collection
                            // text for French.
                            slots.SetQuaternary(item.CollectionLangFr ?? item.Collection);
                            slots.SetQuinary(item.CollectionLangTr ?? item.Collection);
                            slots.SetSenary(item.CollectionLangTm ?? item.Collection);
                            slots.SetSeptenary(item.CollectionLangId ?? item.Collection);
                            slots.SetOctonary(item.CollectionLangBd ?? item.Collection);
                            slots.SetNonary(item.CollectionLangRu ?? item.Collection);
                            // TryAdd keeps the first entry when two collections share a Collection
                            // value, and later duplicates are dropped silently.
                            CachedLists.TryAdd(item.Collection, slots);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Maps a Collection key to its display name for the language code in langDetail, by
        /// comparing it against each Defaults.Languages value in turn. An empty key, a key not yet
        /// cached, a language matching none of the nine codes, or an exception all return en
        /// unchanged. A null en returns an empty string.
        /// </summary>
        internal static string GetCollectionTranslation(string langDetail, string en)
        {
            try
            {
                // The CachedLists null check covers calls made before any collection load has run.
                if (!string.IsNullOrEmpty(en) && CachedLists != null && CachedLists.ContainsKey(en))
                {
                    if (langDetail == Defaults.Languages.Ar)
                    {
                        return CachedLists[en].GetPrimary();
                    }
                    else if (langDetail == Defaults.Languages.En)
                    {
                        return CachedLists[en].GetSecondary();
                    }
                    else if (langDetail == Defaults.Languages.Ur)
                    {
                        return CachedLists[en].GetTertiary();
                    }
                    else if (langDetail == Defaults.Languages.Fr)
                    {
                        return CachedLists[en].GetQuaternary();
                    }
                    else if (langDetail == Defaults.Languages.Tr)
                    {
                        return CachedLists[en].GetQuinary();
                    }
                    else if (langDetail == Defaults.Languages.Tm)
                    {
                        return CachedLists[en].GetSenary();
                    }
                    else if (langDetail == Defaults.Languages.Id)
                    {
                        return CachedLists[en].GetSeptenary();
                    }
                    else if (langDetail == Defaults.Languages.Bd)
                    {
                        return CachedLists[en].GetOctonary();
                    }
                    else if (langDetail == Defaults.Languages.Ru)
                    {
                        return CachedLists[en].GetNonary();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            // Reached both when no language branch returned and after a logged exception.
            return en ?? string.Empty;
        }
        /// <summary>
        /// Load collections
        /// </summary>
        /// <param name="isNeedToLoad"></param>
        private void LoadCollections(bool isNeedToLoad, bool isReLoad)
        {
            try
            {
                // Records whether a reload happened, so the list is rebound on the UI only in that
                // case.
                bool isDataLoaded = false;
                lock (LoadLock)
                {
                    // Reloads when forced, or when the cache is null or empty. Otherwise the
                    // existing cache stays as it is and nothing is rebound.
                    if (isNeedToLoad || CollectionCache == null || CollectionCache.Count == 0)
                    {
                        // A reload returns navigation to collection level: all level flags off and
                        // CurrentCollectionId back to the -1 sentinel that OnBackButtonPressed
                        // checks.
                        isDataLoaded = true;
                        IsBookFilterActive = false;
                        IsBookLevel = false;
                        IsChapterLevel = false;
                        CurrentCollectionId = -1;
                        // ExtraHadithDatabase is preferred, and MainHadithDatabase is used only
                        // when its GetInstance returns null.
                        if (ExtraHadithDatabase.GetInstance() != null)
                        {
                            CollectionCache = new ObservableCollection<Collections>(ExtraHadithDatabase.GetInstance().GetActiveCollections());
                        }
                        else
                        {
                            CollectionCache = new ObservableCollection<Collections>(MainHadithDatabase.GetInstance().GetActiveCollections());
                        }
                        // Translations are rebuilt while LoadLock is still held, so CachedLists
                        // always matches the cache just loaded.
                        BuildCollectionTranslations();
                    }
                }
                if (isDataLoaded)
                {
                    // Xamarin.Forms views must be changed on the main thread, so binding is posted
                    // there after the lock is released.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lvCollections.BindingContext = this;
                        lvCollections.ItemsSource = CollectionCache;
                        if (CollectionCache != null && CollectionCache.Count > 0)
                        {
                            // Guarded by the count check because First() throws on an empty
                            // collection.
                            lvCollections.ScrollTo(CollectionCache.First(), ScrollToPosition.Start, true);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Load books from given collection   
        /// </summary>
        /// <param name="isNeedToLoad"></param>
        /// <param name="parsedText"></param>
        /// <param name="sortType"></param>
        private void LoadBooks(bool isNeedToLoad, int parsedText = -1, int sortType = -1)
        {
            try
            {
                // Loads only when forced or when books is null or empty. SyncLastDeviceState nulls
                // books when the version block status flips, which forces the next call to reload.
                if (isNeedToLoad || books == null || books.Count == 0)
                {
                    // BookIndex is reset to -1 so that no book counts as selected after the list
                    // changes.
                    BookIndex = -1;
                    // Starts from the comma-joined collection names. A parsedText other than -1
                    // replaces them with its number as text; for example, parsedText 3 gives "3".
                    string defaultStatus = GetCollectionNames(false).Item1;
                    if (parsedText != -1)
                    {
                        defaultStatus = parsedText.ToString();
                    }
                    // With the version block status true, books are searched by that text and the
                    // stored order setting. Otherwise they come from the stored FilterEn
                    // collection setting.
                    if (Utilities.GetVersionBlockStatus().Item1)
                    {
                        string statusText = CommonUtilities.GetSettings(CommonConstants.OrderKey, Defaults.Order);
                        books = new ObservableCollection<Books>(ExtraHadithDatabase.GetInstance().SearchBooks(defaultStatus, statusText));
                    }
                    else
                    {
                        string statusText = CommonUtilities.GetSettings(CommonConstants.FilterEnKey, Defaults.FilterEn);
                        books = new ObservableCollection<Books>(ExtraHadithDatabase.GetInstance().GetBooksByCollection(statusText));
                    }

                    // Binding is posted to the main thread and happens only when a reload took
                    // place.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lvBooks.BindingContext = this;
                        lvBooks.ItemsSource = books;
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Execute background task 
        /// </summary>
        private void RunPendingPreload()
        {
            try
            {
                // IsListLoaded works as a one-shot flag. It is cleared before the task starts, so
                // repeated calls start ShowFilteredHadiths at most once until something sets the
                // flag again.
                if (IsListLoaded)
                {
                    IsListLoaded = false;
                    // Not awaited: ShowFilteredHadiths runs on the thread pool while the caller
                    // continues.
                    Task.Run(() =>
                    {
                        ShowFilteredHadiths();
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Builds Defaults.QuoteOfTheDay random numbers joined by QText.Comma. Random.Next has an
        /// exclusive upper bound, so with MaxResults 10 each value falls in 1–9, and duplicates can
        /// occur. If MaxResults is below 1, Next throws; the exception is logged and QText.Qura is
        /// returned.
        /// </summary>
        private string GenerateRandomHadithNumbers()
        {
            string text = QText.Qura;
            try
            {
                Random rnd = new Random();
                int[] myNumbers = new int[Defaults.QuoteOfTheDay];
                for (int i = 0; i < myNumbers.Length; i++)
                {
                    myNumbers[i] = rnd.Next(1, MaxResults);
                }
                text = string.Join(QText.Comma, myNumbers.ToArray());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            return text;
        }

        #endregion Data load

        #region Text changes

        #region List view count

        /// <summary>
        /// Keep the last scroll offset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScrolled(object sender, EventArgs e)
        {
            // The first tuple item tells whether the second item holds a usable offset.
            // ScrollOffset changes only when it does.
            try
            {
                (bool, double, string) scrollResult = Utilities.CopyProperties(sender, ScrollOffset);
                if (scrollResult.Item1)
                {
                    ScrollOffset = scrollResult.Item2;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Collection names and count
        /// </summary>
        private (string, string, int) GetCollectionNames(bool isRequired)
        {
            // With isRequired true, the count and both name lists are rebuilt from
            // CollectionCache; with false, the stored values are returned as they are. The tuple
            // is (Collection values joined, CollectionAr values joined, count). For a cache
            // holding A and B, Item1 is A, comma, B and Item3 is 2.
            try
            {
                if (isRequired)
                {
                    // With a null cache, the lists keep their previous contents. They start empty,
                    // so the joins give an empty string.
                    if (CollectionCache != null)
                    {
                        CollectionCount = CollectionCache.Count;
                        // CollectionArabicNames is filled with Collection values and
                        // CollectionNames with CollectionAr values. Item1 and Item2 of the result
                        // follow this order.
                        CollectionArabicNames = (from collection in CollectionCache select collection.Collection).ToList<string>();
                        CollectionNames = (from collection in CollectionCache select collection.CollectionAr).ToList<string>();
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            return (string.Join(QText.Comma, CollectionArabicNames), string.Join(QText.Comma, CollectionNames), CollectionCount);
        }


        #endregion

        #region Events

        /// <summary>
        /// Collection selected from list view event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollectionTapped(object sender, EventArgs e)
        {

            // Taps are ignored while IsSelectionBusy is set. This check happens before the try
            // block.
            if (IsSelectionBusy)
            {
                return;
            }
            try
            {
                // Only a ViewCell with a binding context is handled. Any other sender does
                // nothing.
                if (sender is ViewCell item)
                {
                    if (item.BindingContext != null)
                    {
                        // Moves to book level: the book filter is on, and the book and chapter
                        // levels are off.
                        IsBookFilterActive = true;
                        IsBookLevel = false;
                        IsChapterLevel = false;
                        Collections collection = item.BindingContext as Collections;
                        // SetCollectionTitle finds the collection by its CollectionAr text.
                        SetCollectionTitle(collection.CollectionAr);
                        BookLabel.Text = string.Concat(Utilities.GetResourceLng(CommonConstants.CollectionKey), QText.Colon, collection?.CollectionAr);
                        // Book and chapter labels and the CurrentListInfo fields are cleared so
                        // that the previous selection does not remain on screen.
                        BookLabel2.Text = string.Empty;
                        ChapterLabel.Text = string.Empty;
                        CurrentListInfo.ChaptersId = string.Empty;
                        CurrentListInfo.ChapterTitle = string.Empty;
                        CurrentListInfo.CollectionAr = collection.CollectionAr;
                        CurrentListInfo.BookNumber = string.Empty;
                        CurrentListInfo.BookTitle = string.Empty;
                        // CurrentCollectionId is set before the background load starts, so back
                        // navigation already sees a collection as selected.
                        CurrentCollectionId = collection.CollectionId;
                        // ShowCollectionBooks runs on the thread pool, and the tap handler returns
                        // immediately.
                        Task.Run(() =>
                        {
                            ShowCollectionBooks(collection, false);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Book selected from list view event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBookTapped(object sender, EventArgs e)
        {
            try
            {
                if (sender is ViewCell item)
                {
                    if (item.BindingContext != null)
                    {
                        // Book level on and chapter level off. IsBookFilterActive is left
                        // unchanged from the collection tap.
                        IsBookLevel = true;
                        IsChapterLevel = false;
                        Books book = item.BindingContext as Books;
                        if (book != null)
                        {
                            // BookIndex and BookNumber are stored before the background load.
                            // OnChapterTapped later passes BookIndex to ShowHadithIds.
                            BookIndex = book.BookId;
                            BookNumber = book.BookNumber;

                            Task.Run(() =>
                            {
                                ShowBookContent(book, false);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Animate the action button when no hadiths are loaded
        /// </summary>
        private void PulseButtonIfEmpty()
        {
            try
            {
                // Only when no hadiths are loaded. The animation call is not awaited, so
                // RunPendingPreload starts while the animation is still running.
                if (CurrentHadiths == null || CurrentHadiths.Count == 0)
                {
                    Utilities.AnimateImageButtonAsync(ActionButton, 50, 6);
                    RunPendingPreload();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fetch collection name based on selection
        /// </summary>
        /// <param name="parsedText"></param>
        private void SetCollectionTitle(string parsedText)
        {
            try
            {
                // With a loaded cache, the title comes from the first collection whose
                // CollectionAr matches, using TitleAr and falling back to CollectionAr when
                // TitleAr is empty. If no collection matches, the title stays unchanged. Without a
                // cache, parsedText is used directly.
                if (CollectionCache != null && CollectionCache.Count > 0)
                {
                    Collections col = (from type in CollectionCache where type.CollectionAr == parsedText select type).FirstOrDefault();
                    if (col != null)
                    {
                        CollectionTitle = string.IsNullOrEmpty(col.TitleAr) ? col.CollectionAr : col.TitleAr;
                        CurrentListInfo.CollectionTitleAr = CollectionTitle;
                    }
                }
                else
                {
                    CollectionTitle = parsedText;
                    CurrentListInfo.CollectionTitleAr = parsedText;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        #endregion

        /// <summary>
        /// Textual details
        /// </summary>
        private string BuildActionDescription()
        {
            try
            {
                // Joins the label constants with the collection count, header texts, the ID labels
                // filled by ShowHadithIds, and BookFilter, which OnChapterTapped sets to the
                // hadith count. An exception yields an empty string.
                return string.Concat(
                            CommonConstants.A_Sections,
                            CollectionCount.ToString(),
                            CommonConstants.A_Collection,
                            HeaderTitle,
                            CommonConstants.A_Space, BookIdLabel.Text,
                            CommonConstants.A_Ch_Collection,
                            HeaderSubtitle,
                            CommonConstants.A_Space, ChapterIdLabel.Text,
                            CommonConstants.A_Ch_Details,
                            BookFilter + CommonConstants.A_Space + DetailLabel.Text,
                            CommonConstants.A_Space);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            return string.Empty;
        }
        /// <summary>
        /// Title selected from list view event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChapterTapped(object sender, EventArgs e)
        {
            try
            {
                if (sender is ViewCell item)
                {
                    if (item.BindingContext != null)
                    {
                        // Any pending preload starts before the chapter state changes.
                        RunPendingPreload();
                        IsChapterLevel = true;
                        Chapters chapter = item.BindingContext as Chapters;
                        SetCollectionTitle(chapter.CollectionAr);
                        // The text is cut at the first CommonConstants.CollonKey only when the key
                        // appears after the first character. For example, "12", key, "3" gives
                        // "12". If the key is absent (IndexOf -1) or at index 0, the text is kept
                        // whole.
                        string chapterNumber = chapter.ChaptersId;
                        if (chapterNumber.IndexOf(CommonConstants.CollonKey) > 0)
                        {
                            chapterNumber = chapterNumber.Substring(0, chapterNumber.IndexOf(CommonConstants.CollonKey));
                        }
                        ChapterLabel.Text = string.Concat(Utilities.GetResourceLng(CommonConstants.ChapterKey), QText.Colon, chapterNumber);
                        BookLabel.Text = string.Concat(Utilities.GetResourceLng(CommonConstants.CollectionKey), QText.Colon, chapter.CollectionAr);
                        BookLabel2.Text = string.Concat(Utilities.GetResourceLng(CommonConstants.BookKey), QText.Colon, chapter.BookNumber);
                        CurrentListInfo.ChaptersId = chapterNumber;
                        // ChapterTitle and BookTitle both take the chapter's TitleEn.
                        CurrentListInfo.ChapterTitle = chapter.TitleEn;
                        CurrentListInfo.CollectionAr = chapter.CollectionAr;
                        CurrentListInfo.BookNumber = chapter.BookNumber;
                        CurrentListInfo.BookTitle = chapter.TitleEn;
                        // ChapterIndex is passed to ShowHadithIds below. ChapterFilter keeps the
                        // chapter's NumberEn.
                        ChapterIndex = chapter.ChapterId;
                        ChapterFilter = chapter.NumberEn;

                        // With the version block status true, hadiths load by chapter id.
                        // Otherwise they load by the stored FilterStatic setting.
                        if (Utilities.GetVersionBlockStatus().Item1)
                        {
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().GetHadithsById(chapter.ChapterId));
                        }
                        else
                        {
                            string statusText = CommonUtilities.GetSettings(CommonConstants.FilterStaticKey, Defaults.FilterStatic);
                            CurrentHadiths = new ObservableCollection<Hadiths>(MainHadithDatabase.GetInstance().GetHadithsByChapter(statusText));
                        }
                        // Book and chapter data are attached to the hadiths before the list is
                        // bound to ChaptersList.
                        AttachBookAndChapterToHadiths(CurrentHadiths);
                        IsLanguageAvailable(true, true, true);
                        // Clears the alternate hadith list so that an older result is not reused
                        // next to the new one.
                        HadithCacheAlt = null;
                        ChaptersList.ItemsSource = CurrentHadiths;

                        IsChapterListShown = true;

                        // Data available or not
                        if (CurrentHadiths == null || CurrentHadiths.Count == 0)
                        {
                            // With no hadiths, the action button pulses and the chapters panel
                            // reopens instead of showing an empty list.
                            PulseButtonIfEmpty();
                            OpenChapters(CommonConstants.ChapterKey);
                        }
                        else
                        {
                            // With hadiths present, the section switches to Hadiths and the count
                            // is shown.
                            CurrentSection = Defaults.HadithSections.Hadiths;
                            if (CurrentHadiths != null)
                            {
                                if (CurrentHadiths.Count > 0)
                                {
                                    // Scrolls to the top only when there is something to scroll
                                    // to.
                                    ChaptersList.ScrollToTopDirectLvc();
                                }
                                SetPanelVisibility(false, false, false, true);
                                // The count text also goes into BookFilter, which
                                // BuildActionDescription includes.
                                DescriptionLabel.Text = CurrentHadiths.Count.ToString();
                                BookFilter = DescriptionLabel.Text;
                            }

                            ShowHadithIds(CurrentCollectionId, BookIndex, ChapterIndex, CommonConstants.HadithIdsKey);
                            // Records the chapter tap through Actions.SAction.
                            // GetCollectionNames(false) is called twice to pass the joined
                            // CollectionAr names (Item2) and the joined Collection names (Item1).
                            Actions.SAction(Defaults.Screen.HadithList, Defaults.ActionType.Chapter, chapter.NumberEn, Defaults.ActionSubType.Tapped, null, chapter.ChapterListEn, BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetPublicIpAddress());
                        }
                        // Runs on both the empty and the non-empty path.
                        ApplyListState(false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        #endregion Text changes

        #region UI Common events

        /// <summary>
        /// Back button event
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The checks run in order. The first match changes the view and returns true, which
            // consumes the back press. If none match, the base behaviour applies.
            try
            {
                // An open chapter filter panel closes before any level navigation happens.
                if (IsChapterFilterActive)
                {
                    HideInfoPanel(null, null);
                    return true;
                }
                // Checks at chapter level come before checks at book level. Within each level,
                // cases with a pending search come before the plain step back.
                if (IsChapterLevel && AutoScrollSwitch.IsToggled && IsSearchPending && !Defaults.IsChapterToggleOff)
                {
                    SetPanelVisibility(false, false, false, true);
                    IsSearchPending = false;
                    return true;
                }
                else if (IsChapterLevel && IsSearchPending)
                {
                    SetPanelVisibility(false, false, true, false);
                    IsSearchPending = false;
                    return true;
                }
                else if (IsChapterLevel && AutoScrollSwitch.IsToggled && !Defaults.IsChapterToggleOff)
                {
                    OpenChapters(CommonConstants.BackKey);
                    BookFrame2.IsVisible = false;
                    return true;
                }
                else if (IsBookLevel && IsSearchPending && AutoScrollSwitch.IsToggled && !Defaults.IsChapterToggleOff)
                {
                    SetPanelVisibility(false, false, true, false);
                    IsSearchPending = false;
                    return true;
                }
                else if (IsBookLevel && IsSearchPending)
                {
                    SetPanelVisibility(false, true, false, false);
                    IsSearchPending = false;
                    return true;
                }
                else if (IsBookLevel || IsSearchPending && CurrentCollectionId != -1)
                {
                    OpenBook(CommonConstants.BackKey);
                    ChapterFrame.IsVisible = false;
                    if (IsSearchPending)
                    {
                        IsSearchPending = false;
                    }
                    return true;
                }
                else if (IsBookFilterActive || IsHadithDetailOpen)
                {
                    OpenCollection(CommonConstants.BackKey);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            return base.OnBackButtonPressed();
        }
        #endregion
        #endregion Events
        #endregion Remaining Header
    }
}
