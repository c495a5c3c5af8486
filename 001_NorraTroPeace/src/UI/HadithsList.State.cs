/*
 * Shared state and actions for the hadith list page. Static fields hold the bookmark, filter,
 * level, detail and search flags and a cache of text lists, so every instance of the page sees the
 * same values. Short handlers pass UI actions to the load and refresh methods. Three search
 * routines each bind a result list to a view, log the search, and show a localized count or a
 * no-result message. The version check gathers update and app-version results, then applies them
 * on the main thread.
 */
using Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HadithsList : BasePage
    {
        private static bool SkipNextLoad = false;
        internal static bool ForceReload = false;
        private static List<HadithsLang> HadithLanguages = null;
        /// <summary>
        /// Keyed by string; being concurrent, it can be read and written from background loads and
        /// the UI thread without extra locking.
        /// </summary>
        private static ConcurrentDictionary<string, TextSlots> CachedLists =
            new ConcurrentDictionary<string, TextSlots>();
        internal static bool IsBookmarkLoaded = false;
        internal static Bookmark CurrentBookmark = null;
        internal static bool IsChapterFilterActive = false;
        internal static bool IsBookFilterActive = false;
        internal static bool IsBookLevel = false;
        internal static bool IsChapterLevel = false;
        private static HadithCurrentListInfo CurrentListInfo = new HadithCurrentListInfo();
        internal static bool IsHadithDetailOpen = false;
        internal static bool IsSearchPending = false;

        /// <summary>
        /// Starts at UtcNow shifted by the gap between the two offsets, treated as minutes: site
        /// 180 and local 60 give AddMinutes(-120), two hours before UtcNow.
        /// </summary>
        internal static DateTime LastRefreshTime =
            DateTime.UtcNow.AddMinutes(-(Defaults.SiteDefaultTimeZoneOffset - Defaults.LocalTimeZoneOffset));

        private static bool IsPageReady = false;
        /// <summary>
        /// Being static, one lock object is shared by every instance of the page.
        /// </summary>
        private static readonly object LoadLock = new object();
        internal static bool IsListLoaded = false;

        void ResetHadithView()
        {
            // Same call as ShowFilteredHadiths except the first argument is false here.
            LoadHadiths(false, false, true, true, true);
        }

        void CollapseFilters()
        {
            CheckAutoRefresh();
        }

        void OpenBookmark()
        {
            // Needs CurrentBookmark to be set first, or this throws; -1 goes in the third position
            // while the bookmark's collection and hadith ids pick the target.
            LoadHadithsAsync(true, CurrentBookmark.CollectionId,
                -1, false, CurrentBookmark.HadithId);
        }

        void ShowSearchControls(object sender)
        {
            // Any exception is swallowed, so a failure partway leaves the earlier assignments in
            // place and nothing is logged.
            try
            {
                IsSelectionBusy = true;
                ClearButton.IsVisible = true;
                ResetButton.IsVisible = true;
                PrevButton.IsVisible = true;
                ShareTextButton.IsVisible = true;
            }
            catch (Exception)
            { }
        }

        void HideSearchControls(object sender)
        {
            // Mirrors ShowSearchControls: clears the busy flag and hides the same four buttons,
            // also swallowing errors.
            try
            {
                IsSelectionBusy = false;
                ClearButton.IsVisible = false;
                ResetButton.IsVisible = false;
                PrevButton.IsVisible = false;
                ShareTextButton.IsVisible = false;
            }
            catch (Exception)
            { }
        }

        void ShowFilteredHadiths()
        {
            LoadHadiths(true, false, true, true, true);
        }

        void RefreshFilters()
        {
            LoadHadithsAsync();
        }

        bool MatchesCollection(HadithsLang hadithLang)
        {
            // CurrentCollectionId is converted on every call, so the match is by integer value
            // against the item's CollectionId.
            return hadithLang.CollectionId ==
                Convert.ToInt32(CurrentCollectionId);
        }

        void SearchHadiths()
        {
            try
            {
                // The hadith search results are bound to ChaptersList, and the section is switched
                // to Hadiths.
                ChaptersList.ItemsSource =
                    SearchHadiths2;
                IsChapterListShown = true;
                
                CurrentSection = HadithSections.Hadiths;

                // Count stays 0 when the results are null or empty, so the no-result branch below
                // covers both.
                int count = 0;
                if (SearchHadiths2 != null &&
                    SearchHadiths2.Count > 0)
                { count = SearchHadiths2.Count; }

                // Logs the search with the entry text, result count, search state and description,
                // and the collection names; GetCollectionNames(false) is called twice, once for
                // each tuple part. The filter's first part is joined with spaces.
                Actions.SAction(Screen.HadithList,
                        ActionType.Search,
                        HadithEntry.Text,
                        ActionSubType.Hadith,
                        count.ToString(),
                        BuildSearchStateString(EnmSearchType.Hadith),
                        BuildActionDescription(),
                        GetCollectionNames(false).Item2,
                        GetCollectionNames(false).Item1,
                        Utilities.GetTranslatedLangReqVersion(),
                        string.Join(" ",
                            BuildHadithFilter(HadithEntry.Text).Item1),
                        null, null);

                // With results the label reads two resource strings and the count, which becomes
                // Arabic digits in right-to-left layouts; with none it shows three resource lines
                // split by new lines.
                if (count > 0)
                {
                    InfoLabel2.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                        Utilities.GetResourceLng("LangSearch", "HadithsLayoutLang") + " " +
                    (Utilities.IsRtl() ? Utilities.ToArabicDigit(count.ToString())
                        : count.ToString());
                }
                else
                    InfoLabel2.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                    Utilities.GetResourceLng("XE", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("txtAllQuranLast", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("btnlCurSurah", "HadithsLayoutLang");

                InfoLabel2.IsVisible = true;
                // DescriptionLabel always gets plain digits, even in right-to-left layouts, and
                // BookFilter copies that text.
                DescriptionLabel.Text = count.ToString();
                BookFilter = DescriptionLabel.Text;
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc,
                    VelraVan.Code.Utilities.GetCurrentMethod("HadithList/ListViewLoadSearching"),
                    Code.Defaults.CurrentLibraryVersion);
            }
            finally
            {
                // Runs even if the search fails, so both panels always end up closed.
                ToggleCollectionsPanel(false);
                ToggleBooksPanel(false);
            }
        }

        void ClearHadithSearch()
        {
            try
            {
                // Clears the results and both entry boxes so the next search starts empty.
                SearchHadiths2 = null;
                HadithEntry.Text = string.Empty;
                SearchEntry.Text = string.Empty;

                InfoLabel2.IsVisible = false;

                // If CurrentHadiths is null, DescriptionLabel and BookFilter keep the last search
                // count.
                if (CurrentHadiths != null)
                {
                    DescriptionLabel.Text = CurrentHadiths.Count.ToString();
                    BookFilter = DescriptionLabel.Text;
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc,
                    VelraVan.Code.Utilities.GetCurrentMethod("HadithList/ReloadHadithsListAction"),
                    Code.Defaults.CurrentLibraryVersion);
            }
        }

        void ReloadHadiths()
        {
            RefreshDataAsync();
        }

        void SearchChapters2()
        {
            try
            {
                // Chapter results go to CollectionsList; unlike SearchHadiths there is no finally
                // block, so panels are left as they are.
                CollectionsList.ItemsSource =
                    SearchChapters;
                IsRefreshing = true;
                
                CurrentSection = HadithSections.Chapters;

                int count = 0;
                if (SearchChapters != null &&
                    SearchChapters.Count > 0)
                { count = SearchChapters.Count; }

                // Logs the BookEntry text with the Chapter subtype, and the filter comes from
                // BuildBookFilter.
                Actions.SAction(Screen.HadithList,
                        ActionType.Search,
                        BookEntry.Text,
                        ActionSubType.Chapter,
                        count.ToString(),
                        BuildSearchStateString(EnmSearchType.Chapter),
                        BuildActionDescription(),
                        GetCollectionNames(false).Item2,
                        GetCollectionNames(false).Item1,
                        Utilities.GetTranslatedLangReqVersion(),
                        string.Join(" ",
                            BuildBookFilter(BookEntry.Text).Item1),
                        null, null);

                if (count > 0)
                {
                    // Uses the same message pattern as the hadith search but writes to
                    // SecondaryDescription.
                    SecondaryDescription.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                        Utilities.GetResourceLng("LangSearch", "HadithsLayoutLang") + " " +
                    (Utilities.IsRtl() ? Utilities.ToArabicDigit(count.ToString())
                    : count.ToString());
                }
                else
                    SecondaryDescription.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                    Utilities.GetResourceLng("XE", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("txtAllQuranLast", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("btnlCurSurah", "HadithsLayoutLang");

                SecondaryDescription.IsVisible = true;
                DescriptionLabel.Text = count.ToString();
                // HeaderSubtitle takes the count text here, where the hadith search sets
                // BookFilter.
                HeaderSubtitle = DescriptionLabel.Text;
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc,
                    VelraVan.Code.Utilities.GetCurrentMethod("HadithList/ListViewLoadSearching"),
                    Code.Defaults.CurrentLibraryVersion);
            }
        }

        void ClearChapterSearch()
        {
            try
            {
                SearchChapters = null;
                BookEntry.Text = string.Empty;

                SecondaryDescription.IsVisible = false;

                // Without a loaded chapters list the labels keep the last search count.
                if (chapters != null)
                {
                    DescriptionLabel.Text = chapters.Count.ToString();
                    HeaderSubtitle = DescriptionLabel.Text;
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc,
                    VelraVan.Code.Utilities.GetCurrentMethod("HadithList/ReloadChaptersList"),
                    Code.Defaults.CurrentLibraryVersion);
            }
        }

        void ReloadChapters()
        {
            LoadHadithsAsync3();
        }

        void SearchBooks()
        {
            try
            {
                // Book results go to HadithsListView, and IsBusy is set.
                HadithsListView.ItemsSource =
                    SearchBooks2;
                IsBusy = true;
                
                CurrentSection = HadithSections.Books;

                int count = 0;
                if (SearchBooks2 != null &&
                    SearchBooks2.Count > 0)
                { count = SearchBooks2.Count; }

                // The text comes from ChapterEntry but is passed through BuildBookFilter, with the
                // Book subtype.
                Actions.SAction(Screen.HadithList,
                        ActionType.Search,
                        ChapterEntry.Text,
                        ActionSubType.Book,
                        count.ToString(),
                        BuildSearchStateString(EnmSearchType.Book),
                        BuildActionDescription(),
                        GetCollectionNames(false).Item2,
                        GetCollectionNames(false).Item1,
                        Utilities.GetTranslatedLangReqVersion(),
                        string.Join(" ",
                            BuildBookFilter(ChapterEntry.Text).Item1),
                        null, null);

                if (count > 0)
                {
                    NormalDescription.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                        Utilities.GetResourceLng("LangSearch", "HadithsLayoutLang") + " " +
                    (Utilities.IsRtl() ? Utilities.ToArabicDigit(count.ToString())
                    : count.ToString());
                }
                else
                    NormalDescription.Text = Utilities.GetResourceLng("itmSdk", "HadithsLayoutLang") + ": " +
                    Utilities.GetResourceLng("XE", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("txtAllQuranLast", "HadithsLayoutLang") + Environment.NewLine +
                    Utilities.GetResourceLng("btnlCurSurah", "HadithsLayoutLang");

                NormalDescription.IsVisible = true;
                DescriptionLabel.Text = count.ToString();
                // HeaderTitle takes the plain count text.
                HeaderTitle = DescriptionLabel.Text;
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc,
                    VelraVan.Code.Utilities.GetCurrentMethod("HadithList/ListViewLoadSearching"),
                    Code.Defaults.CurrentLibraryVersion);
            }
        }

        async Task CheckVersionAsync()
        {
            // Collects both flags in one object so they can be applied together on the main
            // thread.
            var visibility = new HeaderVisibilityClosure();
            visibility.Owner = this;

            // Version code stored in settings for the current OS; it is compared against the
            // needed-app result below.
            string sVersionCode =
                VelraVan.Code.Utilities.GetSettings(StgKeysGeneral.App_ShowUpdateMessageHadiths,
                Defaults.Os);

            visibility.ShowProgress =
                await DbMaintenance.CheckQuranUpdatesAsync(false, false);

            string[] sNeededApp = await QuranServiceApp
                .GetNeededApp(AppInfo.AppVersionCode, sVersionCode);

            // True only when the array has at least one entry and its first entry, read as an
            // invariant-culture decimal, is greater than the stored code: "2.5" against "2.4"
            // gives true. The decimals are parsed only after the first two checks pass; a
            // non-numeric value throws, and with no try here the error leaves the method.
            visibility.ShowEmptyState = sNeededApp != null && sNeededApp.Count() > 0
                    && decimal.Parse(sNeededApp[0], CultureInfo.InvariantCulture)
                        > decimal.Parse(sVersionCode, CultureInfo.InvariantCulture);

            // The awaits may resume off the UI thread, so the visibility update is queued on the
            // main thread and is not run inline.
            Device.BeginInvokeOnMainThread(visibility.UpdateVisibility);
        }
    }
}
