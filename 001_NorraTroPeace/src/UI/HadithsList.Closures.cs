/*
 * Small helper classes for the HadithsList page, each holding a few captured values and, except
 * ListViewHolder, exposing methods that can be passed as delegates or run later. DelegateCache and
 * HadithIdMatcher supply key selectors and predicates over collections, books and hadiths, and
 * HadithSearchFilter supplies search predicates. The navigation classes and the result appliers
 * act on the page through Owner, so Owner must be set before their methods run. Each result
 * applier binds a list, sets CurrentSection, and then, only if the list is non-empty, scrolls it
 * to the top and calls SetPanelVisibility with a single true flag whose position differs per list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList
    {
        private sealed partial class DelegateCache
        {
            internal string CollectionIdOf(Collections x) { return x.CollectionId.ToString(); }

            /// <summary>
            /// Takes the first two characters and lowercases them with the current culture, so
            /// "Abcdef" gives "ab"; a name shorter than two characters makes Substring throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            internal string CollectionShortName(Collections x) { return x.Collection.Substring(0, 2).ToLower(); }

            internal int TextLength(string x) { return x.Length; }

            internal bool IsBookVisible(Books x) { return x.BookVisibilityOt; }

            internal bool IsCollectionVisible(Collections x) { return x.CollectionVisibilityOt; }

            internal int BookIdOfLang(HadithsLang x) { return x.BookId; }

            internal int BookIdOf(Hadiths x) { return x.BookId; }

            internal int HadithIdOfLang(HadithsLang x) { return x.HadithId; }

            /// <summary>
            /// Returns the same value as HadithIdOfLang.
            /// </summary>
            internal int HadithIdOf(HadithsLang x) { return x.HadithId; }

            internal bool IsHadithLanguageVisible(Hadiths x) { return x.HadithLanguageVisibleOt; }

            /// <summary>
            /// Reads a different flag than IsHadithLanguageVisible, so the two predicates can
            /// disagree for the same hadith.
            /// </summary>
            internal bool IsHadithLanguageVisibleForAllLanguages(Hadiths x) { return x.HadithLanguageVisibleOtIncludeArEnUr; }
        }

        private sealed class OpenHadithListClosure
        {
            public HadithsList Owner;
            public string ListTitle;

            /// <summary>
            /// Because this is async void, nothing can await it, so the try/catch is the only place
            /// a navigation failure is seen; it is logged and not rethrown.
            /// </summary>
            internal async void OpenHadithList()
            {
                try
                {
                    // The last text argument is built by concatenating a cached string, the user
                    // agent and a cache key, and the three trailing false flags are passed
                    // unchanged.
                    await Code.Utilities.NavigateToScreenAsync(Owner.Navigation, Defaults.Screen.HadithList,
                        Code.Utilities.GetResourceLng(nameof(AppResources.Home), global::Localization.StringTable.GetString18()), ListTitle, true, true,
                        global::Localization.StringTable.CachedString28() + Code.Utilities.BuildUserAgent(true) + Code.Utilities.BuildCacheKey(false), false, false, false);

                    // Runs only after the awaited navigation completes; if navigation throws,
                    // search stays active and the chapters panel is left as it was.
                    Owner.SearchActive = false; Owner.ToggleChaptersPanel(false);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class HelpClosure
        {
            public HadithsList Owner;
            public string SettingsKey;
            public string SettingsTitle;

            /// <summary>
            /// Follows the same pattern as OpenHadithList, but opens the Settings screen with
            /// SettingsKey and SettingsTitle.
            /// </summary>
            internal async void OpenSettings()
            {
                try
                {
                    await Code.Utilities.NavigateToScreenAsync(Owner.Navigation, Defaults.Screen.Settings,
                        Code.Utilities.GetResourceLng(nameof(AppResources.Settings), global::Localization.StringTable.GetString18()), SettingsKey, true, true,
                        SettingsTitle, false, false, false);

                    Owner.SearchActive = false; Owner.ToggleChaptersPanel(false);
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class HadithSearchFilter
        {
            public string SearchText;
            public List<string> SearchWords;

            /// <summary>
            /// Each field is lowercased with the current culture but SearchText is not, so a match
            /// ignores case only when SearchText is already lowercase. A null or empty field never
            /// matches.
            /// </summary>
            private bool ContainsText(string field) { return !string.IsNullOrEmpty(field) && field.ToLower().Contains(SearchText); }

            /// <summary>
            /// The method group captures field.ToLower() once, when the delegate is created. With
            /// SearchWords ["a","b"], the field "A B" becomes "a b" and matches. An empty
            /// SearchWords makes All return true for any non-empty field.
            /// </summary>
            private bool ContainsAllWords(string field) { return !string.IsNullOrEmpty(field) && SearchWords.All(field.ToLower().Contains); }

            /// <summary>
            /// Any returns false when SearchWords is empty, so only the number fields can then
            /// produce a match.
            /// </summary>
            private bool ContainsAnyWord(string field) { return !string.IsNullOrEmpty(field) && SearchWords.Any(field.ToLower().Contains); }

            /// <summary>
            /// Matches by substring, so SearchText "12" also matches hadith number "112". Every
            /// public predicate checks this first, and the word-based variants still compare the
            /// whole SearchText here, not the individual words.
            /// </summary>
            private bool MatchesNumbers(HadithsLang x)
            {
                return ContainsText(x.HadithNumber) || ContainsText(x.HadithNumberArabic) ||
                       ContainsText(x.HadithNumberInBook) || ContainsText(x.HadithNumberInBookArabic);
            }

            /// <summary>
            /// Checks the numbers, then the clean Arabic, English and Urdu texts. The other
            /// variants differ only in which text fields are checked.
            /// </summary>
            internal bool MatchesUrduText(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsText(x.HadithTextArClean) || ContainsText(x.HadithTextEn) || ContainsText(x.HadithTextUr);
            }

            /// <summary>
            /// Checks the clean Arabic text and HadithTextOt, but not the English text.
            /// </summary>
            internal bool MatchesOtherTextAfterArabic(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsText(x.HadithTextArClean) || ContainsText(x.HadithTextOt);
            }

            internal bool MatchesOtherTextAfterEnglish(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsText(x.HadithTextArClean) || ContainsText(x.HadithTextEn) || ContainsText(x.HadithTextOt);
            }

            internal bool MatchesEnglishText(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsText(x.HadithTextArClean) || ContainsText(x.HadithTextEn);
            }

            internal bool MatchesAllUrduWords(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAllWords(x.HadithTextArClean) || ContainsAllWords(x.HadithTextEn) || ContainsAllWords(x.HadithTextUr);
            }

            internal bool MatchesAllOtherWordsAfterArabic(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAllWords(x.HadithTextArClean) || ContainsAllWords(x.HadithTextOt);
            }

            internal bool MatchesAllOtherWords(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAllWords(x.HadithTextArClean) || ContainsAllWords(x.HadithTextEn) || ContainsAllWords(x.HadithTextOt);
            }

            internal bool MatchesAllEnglishWords(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAllWords(x.HadithTextArClean) || ContainsAllWords(x.HadithTextEn);
            }

            internal bool MatchesAnyUrduWord(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAnyWord(x.HadithTextArClean) || ContainsAnyWord(x.HadithTextEn) || ContainsAnyWord(x.HadithTextUr);
            }

            internal bool MatchesAnyOtherWordAfterArabic(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAnyWord(x.HadithTextArClean) || ContainsAnyWord(x.HadithTextOt);
            }

            internal bool MatchesAnyOtherWord(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAnyWord(x.HadithTextArClean) || ContainsAnyWord(x.HadithTextEn) || ContainsAnyWord(x.HadithTextOt);
            }

            internal bool MatchesAnyEnglishWord(HadithsLang x)
            {
                return MatchesNumbers(x) || ContainsAnyWord(x.HadithTextArClean) || ContainsAnyWord(x.HadithTextEn);
            }
        }

        private sealed class ListStateClosure
        {
            public HadithsList Owner;
            public bool ShouldReload;
            public bool ShouldScroll;

            /// <summary>
            /// Calls RefreshOnMainThread2 first, whatever the flags are. The reload branch is
            /// skipped when CurrentHadiths is null, and the scroll branch also needs at least one
            /// item.
            /// </summary>
            internal void ApplyHadithsResults()
            {
                try
                {
                    Owner.RefreshOnMainThread2();

                    if (ShouldReload && (Owner.CurrentHadiths != null))
                    {
                        // Clears HadithCacheAlt before CurrentHadiths is bound to ChaptersList and
                        // the lists are refreshed.
                        Owner.HadithCacheAlt = null;
                        Owner.ChaptersList.ItemsSource = Owner.CurrentHadiths;
                        Owner.IsChapterListShown = true;
                        Owner.CurrentSection = Defaults.HadithSections.Hadiths;
                        Owner.RefreshLists();
                    }

                    if (ShouldScroll && (Owner.CurrentHadiths != null) && (Owner.CurrentHadiths.Count > 0))
                    {
                        Owner.ChaptersList.ScrollToTopDirectLvc();
                        // The fourth flag is the one set for hadith results.
                        Owner.SetPanelVisibility(false, false, false, true);
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class CollectionsListUpdater
        {
            public HadithsList Owner;
            public bool ShouldBindChapters;

            /// <summary>
            /// Hides the loading indicator before binding, so it is hidden even when
            /// ShouldBindChapters is false.
            /// </summary>
            internal void ApplyChaptersResults()
            {
                try
                {
                    Owner.RefreshOnMainThread();
                    Owner.ShowLoadingIndicator(false);

                    if (ShouldBindChapters)
                    {
                        // Binds chapters as it is, even when it is null, but the scroll step below
                        // needs a non-empty list.
                        Owner.CollectionsList.ItemsSource = Owner.chapters;
                        Owner.IsRefreshing = true;
                        Owner.CurrentSection = Defaults.HadithSections.Chapters;
                    }

                    if ((Owner.chapters != null) && (Owner.chapters.Count > 0))
                    {
                        Owner.CollectionsList.ScrollToTopDirectLvc();
                        // The third flag is the one set for chapter results.
                        Owner.SetPanelVisibility(false, false, true, false);
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class BooksListUpdater
        {
            public HadithsList Owner;
            public bool ShouldBindBooks;

            internal void ApplyBooksResults()
            {
                try
                {
                    // The chapter entry, the description visibility and SearchBooks2 are reset on
                    // every call, whatever ShouldBindBooks is.
                    Owner.ChapterEntry.Text = string.Empty;
                    Owner.NormalDescription.IsVisible = false;
                    Owner.SearchBooks2 = null;

                    if (ShouldBindBooks)
                    {
                        Owner.HadithsListView.ItemsSource = Owner.books;
                        Owner.IsBusy = true;
                        Owner.CurrentSection = Defaults.HadithSections.Books;
                    }

                    if ((Owner.books != null) && (Owner.CurrentSection == Defaults.HadithSections.Books))
                    {
                        // The count is shown only while the section is Books. For example, 40
                        // books set both DescriptionLabel and HeaderTitle to "40".
                        Owner.DescriptionLabel.Text = Owner.books.Count.ToString();
                        Owner.HeaderTitle = Owner.DescriptionLabel.Text;
                    }

                    if ((Owner.books != null) && (Owner.books.Count > 0))
                    {
                        Owner.HadithsListView.ScrollToTopDirectLvc();
                        // The second flag is the one set for book results.
                        Owner.SetPanelVisibility(false, true, false, false);
                    }
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class HeaderVisibilityClosure
        {
            public bool ShowProgress;
            public bool ShowEmptyState;
            public HadithsList Owner;

            internal void UpdateVisibility()
            {
                try
                {
                    // The note stack is visible when either flag is true and hidden only when both
                    // are false.
                    Owner.NoteStack.IsVisible = ShowProgress | ShowEmptyState;
                }
                catch (Exception ex)
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }
        }

        private sealed class CheckForUpdatesClosure
        {
            public string CurrentVersion;

            /// <summary>
            /// Runs two independent checks, each skipped when its own maintenance flag shows it is
            /// already running. A FormatException from decimal.Parse is not caught here, so it
            /// reaches the caller.
            /// </summary>
            internal async Task CheckForUpdatesAsync()
            {
                if (global::Data.DbMaintenance.IsHadithRestoreRunning == false)
                {
                    var _versions = await QuranServiceApp.A(VelraVan.Code.AppInfo.AppVersionCode, CurrentVersion);

                    // Versions are compared as invariant-culture decimals, so "1.5" against a
                    // CurrentVersion of "1.4" starts a restore. The restore call reads elements 0,
                    // 2 and 1 in that order, so a newer version needs at least three entries.
                    if ((_versions != null) && (_versions.Count() > 0) &&
                        (decimal.Parse(_versions[0], CultureInfo.InvariantCulture) > decimal.Parse(CurrentVersion, CultureInfo.InvariantCulture)))
                    { global::Data.DbMaintenance.RestoreHadithDbAsync(Defaults.Screen.HadithList, _versions[0], _versions[2], _versions[1]); }
                }

                if (global::Data.DbMaintenance.IsQuranCheckRunning == false)
                {
                    // IsListLoaded is set only when both calls return true. The second call is
                    // made only after the first one succeeds.
                    if (await global::Data.DbMaintenance.CheckQuranUpdatesAsync(false, false))
                    {
                        if (await global::Data.DbMaintenance.CheckQuranUpdatesAsync(true, false)) { HadithsList.IsListLoaded = true; }
                    }
                }
            }
        }

        private sealed class HadithIdMatcher
        {
            public int TargetHadithId;

            /// <summary>
            /// IsTargetHadith and IsTargetHadithInList apply the same equality test.
            /// </summary>
            internal bool IsTargetHadith(Hadiths x) { return x.HadithId == TargetHadithId; }

            internal bool IsTargetHadithInList(Hadiths x) { return x.HadithId == TargetHadithId; }
        }

        private sealed partial class ListViewHolder
        {
            public ListViewCustom ListView;
            public object ItemTag;
        }
    }
}
