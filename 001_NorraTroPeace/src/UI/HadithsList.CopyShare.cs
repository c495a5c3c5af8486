/*
 * Runs a hadith text search off the calling event and handles the copy and share items of the
 * list's context menus. The search normalizes the entry text, splits it into words and filters
 * HadithLanguages with one HadithSearchFilter predicate. It then optionally narrows the matches to
 * the open collection, copies them into Hadiths objects and replaces SearchHadiths2. SearchHadiths
 * is then posted to the main thread. Each copy or share handler reads the tapped item from the
 * MenuItem's CommandParameter, builds its text and logs the action through Actions.SAction. It
 * then puts non-empty text on the clipboard with a toast, or opens the share sheet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using NorraTro.Peace.Code;
using NorraTro.Peace.Models;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HadithsList : BasePage
    {
        #region Search
        /// <summary>
        /// Being async void, no caller can await this or see its exceptions, so every failure is
        /// caught below, logged and reported through Actions.SAction.
        /// </summary>
        private async void SearchHadithsInBackground()
        {
            StringBuilder logBuilder = new StringBuilder();
            try
            {
                // Awaiting the delay hands control back to the caller before any filtering starts,
                // so the rest runs as a continuation.
                await Task.Delay(Defaults.DelayTaskMillisecond);

                // Both panels are toggled with true here and toggled back with false only in the
                // catch block.
                ToggleCollectionsPanel(true);
                ToggleBooksPanel(true);

                // The filtering runs only when Item1 of the version block status is true.
                // Otherwise SearchHadiths2 keeps its previous contents, but SearchHadiths is still
                // posted below.
                if (Utilities.GetVersionBlockStatus().Item1)
                {
                    HadithSearchFilter filter = new HadithSearchFilter();
                    GetCollectionNames(false);

                    // The query is trimmed and lower-cased, then stripped of special characters,
                    // before any matching.
                    filter.SearchText = HadithEntry.Text.Trim().ToLower();
                    filter.SearchText = VelraVan.Code.Utilities.RemoveSpecialCharactersAll(filter.SearchText, true);

                    List<HadithsLang> results = null;
                    // Splitting is on single spaces, so doubled spaces yield empty words. The
                    // stable sort puts shorter words first, for example "mercy of allah" becomes
                    // "of", "mercy", "allah".
                    filter.SearchWords = filter.SearchText.Split(' ').OrderBy(word => word.Length).ToList();

                    // Mode precedence is exact text when LanguageSwitch is on, else all words when
                    // ThemeSwitch is on, else any word. Within each mode, Urdu is tried first.
                    // Next comes another language with English hidden (the AfterArabic
                    // predicates), then another language shown with English, and English last.
                    if (LanguageSwitch.IsToggled)
                    {
                        // Exact text
                        if (Defaults.IsUrdu)
                            results = HadithLanguages.Where(filter.MatchesUrduText).ToList();
                        else if (!Defaults.ShowEnglish && Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                            results = HadithLanguages.Where(filter.MatchesOtherTextAfterArabic).ToList();
                        else if (Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                            results = HadithLanguages.Where(filter.MatchesOtherTextAfterEnglish).ToList();
                        else
                            results = HadithLanguages.Where(filter.MatchesEnglishText).ToList();
                    }
                    else if (ThemeSwitch.IsToggled)
                    {
                        // All words
                        if (Defaults.IsUrdu)
                            results = HadithLanguages.Where(filter.MatchesAllUrduWords).ToList();
                        else if (!Defaults.ShowEnglish && Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                            results = HadithLanguages.Where(filter.MatchesAllOtherWordsAfterArabic).ToList();
                        else if (Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                            results = HadithLanguages.Where(filter.MatchesAllOtherWords).ToList();
                        else
                            results = HadithLanguages.Where(filter.MatchesAllEnglishWords).ToList();
                    }
                    else if (Defaults.IsUrdu)
                    {
                        // Any word
                        results = HadithLanguages.Where(filter.MatchesAnyUrduWord).ToList();
                    }
                    else if (!Defaults.ShowEnglish && Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                    {
                        // Any-word mode picks this predicate when English is hidden and a
                        // non-English other language is shown.
                        results = HadithLanguages.Where(filter.MatchesAnyOtherWordAfterArabic).ToList();
                    }
                    else if (Defaults.ShowOtherLanguage && Defaults.CurrentLanguage != Defaults.Languages.English)
                    {
                        // Any-word mode picks this predicate when another non-English language is
                        // shown alongside English.
                        results = HadithLanguages.Where(filter.MatchesAnyOtherWord).ToList();
                    }
                    else
                    {
                        // This is the fallback predicate, used when neither Urdu nor a non-English
                        // other language applies.
                        results = HadithLanguages.Where(filter.MatchesAnyEnglishWord).ToList();
                    }

                    // Only within the open collection
                    if (IsSearchPending && CurrentCollectionId != -1)
                    {
                        // The collection restriction applies only while IsSearchPending is set and
                        // CurrentCollectionId is not -1, so -1 means no collection and the full
                        // result set is kept.
                        results = results.Where(MatchesCollection).ToList();
                    }

                    // Each matched HadithsLang is copied property by property into a new Hadiths,
                    // keeping the order of HadithLanguages.
                    List<Hadiths> hadiths = new List<Hadiths>();
                    foreach (HadithsLang hadithLang in results)
                    {
                        Hadiths hadith = new Hadiths();
                        Utilities.CopyProperties(hadithLang, hadith);
                        hadiths.Add(hadith);
                    }

                    // The observable collection is replaced with a new instance rather than
                    // updated in place.
                    SearchHadiths2 = new ObservableCollection<Hadiths>(hadiths);
                }

                // SearchHadiths is posted to the UI thread because this continuation may not run
                // on it.
                Device.BeginInvokeOnMainThread(SearchHadiths);
            }
            catch (Exception ex)
            {
                // On failure the panels are toggled back with false before the error is logged.
                ToggleCollectionsPanel(false);
                ToggleBooksPanel(false);

                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                // The failure report carries the raw entry text, the search state, the collection
                // names and connectivity info. It also carries the filter words joined with the
                // localized separator.
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Load,
                                HadithEntry.Text,
                                Defaults.ActionSubType.Hadith,
                                logBuilder.ToString(),
                                BuildSearchStateString(Defaults.EnmSearchType.Hadith),
                                BuildActionDescription(),
                                GetCollectionNames(false).Item2,
                                GetCollectionNames(false).Item1,
                                Utilities.GetConnectivityInfo(),
                                string.Join(Localization.StringTable.GetString153(), BuildHadithFilter(HadithEntry.Text).Item1));
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Copies one hadith's share text to the clipboard and confirms it with a toast that
        /// includes the hadith number.
        /// </summary>
        private async void CopyHadithSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both casts throw if the sender is not a MenuItem or its parameter is not a
                // Hadiths, and that exception is only logged.
                MenuItem menuCommand = (MenuItem)sender;
                Hadiths item = (Hadiths)menuCommand.CommandParameter;

                string shareText = BuildShareText(item);
                // The action is recorded before the length check, so an empty share text is still
                // logged.
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Hadith,
                                item.HadithNumber,
                                Defaults.ActionSubType.Clipboard,
                                shareText,
                                item.InfoHadithEn);

                // Empty text skips the clipboard write and the toast.
                if (shareText.Length > 0)
                {
                    await Clipboard.SetTextAsync(shareText.ToString());

                    // Toast: Hadith copied to the clipboard
                    string toast = string.Format(Utilities.GetResourceLng(Resource.HADITH_COPIED_CLIPBOARD), item.HadithNumber);
                    VelraVan.Code.Utilities.ShowToast(toast);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same flow as the hadith copy handler, but for a Chapters item, keyed by NumberEn and
        /// built by BuildChapterShareText.
        /// </summary>
        private async void CopyChapterSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuCommand = (MenuItem)sender;
                Chapters item = (Chapters)menuCommand.CommandParameter;

                string shareText = BuildChapterShareText(item);
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Chapter,
                                item.NumberEn,
                                Defaults.ActionSubType.Clipboard,
                                shareText,
                                item.ChapterListEn);

                // Nothing is copied and no toast appears when the chapter text is empty.
                if (shareText.Length > 0)
                {
                    await Clipboard.SetTextAsync(shareText.ToString());

                    // Toast: Chapter copied to the clipboard
                    string toast = string.Format(Utilities.GetResourceLng(Resource.CHAPTER_COPIED_CLIPBOARD), item.NumberEn);
                    VelraVan.Code.Utilities.ShowToast(toast);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same flow for a Books item, keyed by BookNumber and built by BuildBookShareText.
        /// </summary>
        private async void CopyBookSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuCommand = (MenuItem)sender;
                Books item = (Books)menuCommand.CommandParameter;

                string shareText = BuildBookShareText(item);
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Book,
                                item.BookNumber,
                                Defaults.ActionSubType.Clipboard,
                                shareText,
                                item.BookListEn);

                // Nothing is copied and no toast appears when the book text is empty.
                if (shareText.Length > 0)
                {
                    await Clipboard.SetTextAsync(shareText.ToString());

                    // Toast: Book X copied to the clipboard
                    string toast = string.Format(Utilities.GetResourceLng(Resource.BOOK_X_COPIED_CLIPBOARD), item.BookNumber);
                    VelraVan.Code.Utilities.ShowToast(toast);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Opens the share sheet with a hadith's share text, after logging the action with the
        /// Share subtype.
        /// </summary>
        private async void ShareHadithSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuCommand = (MenuItem)sender;
                Hadiths item = (Hadiths)menuCommand.CommandParameter;

                string shareText = BuildShareText(item);
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Hadith,
                                item.HadithNumber,
                                Defaults.ActionSubType.Share,
                                shareText,
                                item.InfoHadithEn);

                // ReturnFromLanguagePopup is set, and the share sheet opened, only when there is
                // text to share.
                if (shareText.Length > 0)
                {
                    ReturnFromLanguagePopup = true;
                    // The share title is the localized word for hadith, a space, and the localized
                    // from-title.
                    await VelraVan.Code.Utilities.ShareUri(shareText.ToString(), 
                                                          Utilities.GetResourceLng(Resource.HADITH) + " " + 
                                                          Utilities.GetResourceLng(Resource.FROM_TITLE));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Chapter counterpart of the hadith share handler, using BuildChapterShareText and the
        /// localized chapter title.
        /// </summary>
        private async void ShareChapterSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuCommand = (MenuItem)sender;
                Chapters item = (Chapters)menuCommand.CommandParameter;

                string shareText = BuildChapterShareText(item);
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Chapter,
                                item.NumberEn,
                                Defaults.ActionSubType.Share,
                                shareText,
                                item.ChapterListEn);

                if (shareText.Length > 0)
                {
                    // The flag is set before awaiting the share call, so it is already true while
                    // the share sheet is open.
                    ReturnFromLanguagePopup = true;
                    await VelraVan.Code.Utilities.ShareUri(shareText.ToString(),
                                                          Utilities.GetResourceLng(Resource.CHAPTER) + " " + 
                                                          Utilities.GetResourceLng(Resource.FROM_TITLE));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Book counterpart of the hadith share handler, using BuildBookShareText and the localized
        /// book title.
        /// </summary>
        private async void ShareBookSubmenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuCommand = (MenuItem)sender;
                Books item = (Books)menuCommand.CommandParameter;

                string shareText = BuildBookShareText(item);
                Actions.SAction(Defaults.Screen.HadithList,
                                Defaults.ActionType.Book,
                                item.BookNumber,
                                Defaults.ActionSubType.Share,
                                shareText,
                                item.BookListEn);

                if (shareText.Length > 0)
                {
                    // As in the other share handlers, the flag is set only when there is text to
                    // share.
                    ReturnFromLanguagePopup = true;
                    await VelraVan.Code.Utilities.ShareUri(shareText.ToString(),
                                                          Utilities.GetResourceLng(Resource.BOOK) + " " + 
                                                          Utilities.GetResourceLng(Resource.FROM_TITLE));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
    }
}
