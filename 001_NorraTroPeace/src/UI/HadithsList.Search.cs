/*
 * Event handlers and helpers for the hadith list page: adding a bookmark from a context menu,
 * building share text from the enabled language blocks, hiding menus and panels, and turning the
 * search box text into a list of column names plus a select query. Which columns and query
 * fragments are used depends on the four display settings (English, Arabic, Urdu, others), each
 * paired with a matching feature flag check in Utilities. Search submit handlers log an action
 * first, then change panel visibility, while the filter submit handlers hand the reload off to a
 * thread-pool task. The handlers share page state through IsSearchPending, IsHadithDetailOpen,
 * DefaultPageSize and IsChapterFilterActive. OnPendingSearchTextChanged sets IsHadithDetailOpen,
 * and ResetSearch clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        #region CLASS EVENTS
        /// <summary>
        /// Context menu handler that bookmarks the hadith carried in the menu item's
        /// CommandParameter. It first looks up bookmarks at the same collection, book, chapter and
        /// hadith position and inserts only when none exist, so tapping twice shows the
        /// already-added toast instead of adding a duplicate. If CommandParameter is not a Hadiths,
        /// the `as` cast gives null, the first property access throws, and the exception is only
        /// logged.
        /// </summary>
        internal void OnBookmarkMenuClicked(object x, EventArgs y)
        {
            try
            {
                Hadiths hadiths = ((MenuItem)x).CommandParameter as Hadiths;

                bool isBookmarked = false;

                // The lookup uses the full four-part position, so the same hadith number in
                // another collection or chapter counts as a different bookmark.
                List<Bookmark> bookmarks = DalUser.GetDbUser.GetBookmarksByPosition(hadiths.CollectionId, hadiths.BookId, hadiths.ChapterId, hadiths.HadithId);

                // A null result and an empty list both count as not bookmarked.
                if (bookmarks != null && bookmarks.Count > 0)
                {
                    isBookmarked = true;
                }

                // The action is logged before any insert and records the state before the tap, as
                // the text "True" or "False" from bool.ToString.
                Actions.SAction(Screen.HadithList, ActionType.Hadith, hadiths.HadithNumber, ActionSubType.Bookmark, isBookmarked.ToString(), hadiths.InfoHadithEn);

                if (!isBookmarked)
                {
                    // Both local and UTC tick counts are stored, and the folder sequence comes
                    // from a helper that takes the hadiths folder name and the value 2.
                    Bookmark bookmark = new Bookmark
                    {
                        Category = EnmBookmarkCategories.Hadith.ToString(),
                        Type = EnmBookmarkTypes.Hadith.ToString(),
                        IdFier = VelraVan.Code.AppInfo.IdFier,
                        FolderName = EnmBookmarkFolders.Hadiths,
                        FolderNameAr = EnmBookmarkFolders.HadithsAr,
                        FolderSeq = Utilities.GetBookmarkFolderSeq(EnmBookmarkFolders.Hadiths, 2),
                        CollectionId = hadiths.CollectionId,
                        HadithNumber = hadiths.HadithNumber,
                        BookId = hadiths.BookId,
                        ChapterId = hadiths.ChapterId,
                        HadithId = hadiths.HadithId,
                        Collection = hadiths.Collection,
                        BookNumber = hadiths.BookNumber,
                        ChapterNumber = hadiths.ChapterNumberEn,
                        CreatedOn = DateTime.Now.Ticks,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };

                    DalUser.GetDbUser.InsertBookmark(bookmark);

                    // This shared flag on Bookmarks is raised only on the path where a new
                    // bookmark was actually inserted.
                    Bookmarks.ScrollToTopPending = true;

                    // The localized format string gets the hadith number as argument 0 and a line
                    // break as argument 1.
                    VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(Strings.BookmarkAdded, Strings.Common), hadiths.HadithNumber, Environment.NewLine), EnmToastLength.Long);
                }
                else
                {
                    // Only the hadith number is passed here, so this format string uses a single
                    // placeholder.
                    VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(Strings.BookmarkAlreadyAdded, Strings.Common), hadiths.HadithNumber), EnmToastLength.Long);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds plain share text in a fixed block order: Arabic, English, Urdu, then others. Each
        /// block needs both its display setting and its feature flag, and every piece passes
        /// through RemoveBlockedHtmlText. The English, Urdu and others blocks each start with a
        /// line break, even when no earlier block was written. With only English enabled, for
        /// example, the text begins with an empty line, followed by the hadith text, hadith info
        /// and book info lines. If an exception occurs, whatever was appended so far is returned.
        /// </summary>
        private string BuildShareText(Hadiths item)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Convert.ToBoolean parses the stored setting text ("True"/"False"). Any other
                // text throws a FormatException, which ends the method with partial text.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT)) && Utilities.IsSecondaryFlagEnabled())
                {
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.HadithTextAr) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithAr) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoBookAr) + Environment.NewLine);
                    // The optional chapter line is gated on the chapter title, but the text
                    // appended is the chapter info field. The same pattern repeats in every
                    // language block.
                    if (!string.IsNullOrEmpty(item.ChapterTitleAr))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoChapterAr) + Environment.NewLine);
                    }
                }

                // The English setting is read with the same default constant as the Arabic
                // setting.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT)) && Utilities.IsPrimaryFlagEnabled())
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.HadithTextEn) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithEn) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoBookEn) + Environment.NewLine);
                    if (!string.IsNullOrEmpty(item.ChapterTitleEn))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoChapterEn) + Environment.NewLine);
                    }
                }

                // The Urdu block is the only one with extra optional lines. Hukum comes right
                // after the hadith info and before the book line, and takhreej and wazahat come
                // last. Each optional line is gated on its raw field while its Info counterpart is
                // appended.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT)) && Utilities.IsTertiaryFlagEnabled())
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.HadithTextUr) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithUr) + Environment.NewLine);
                    if (!string.IsNullOrEmpty(item.HadithHukum))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithHukum) + Environment.NewLine);
                    }
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoBookUr) + Environment.NewLine);
                    if (!string.IsNullOrEmpty(item.ChapterTitleUr))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoChapterUr) + Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(item.HadithTakhreej))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithTakhreej) + Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(item.HadithWazahat))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithWazahat) + Environment.NewLine);
                    }
                }

                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT)) && Utilities.IsQuaternaryFlagEnabled())
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.HadithTextOt) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoHadithOt) + Environment.NewLine);
                    sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoBookOt) + Environment.NewLine);
                    if (!string.IsNullOrEmpty(item.ChapterTitleOt))
                    {
                        sb.Append(Utilities.RemoveBlockedHtmlText(item.InfoChapterOt) + Environment.NewLine);
                    }
                }

                // The suffix is added only when at least one block produced text, so with every
                // block disabled the result is an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine + Strings.SuffixShareHadithText());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Closes the last open context menu through the platform service on Android only, then
        /// hides the reset, previous and share-text buttons on every platform.
        /// </summary>
        private void HideContextMenus(object x, EventArgs y)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }

                ResetButton.IsVisible = false;
                PrevButton.IsVisible = false;
                ShareTextButton.IsVisible = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Closes the info panel. The hide action is logged only when DefaultPageSize is zero or
        /// more, and DefaultPageSize is then set to -1. A second call in a row therefore hides the
        /// panel again without logging twice.
        /// </summary>
        private void HideInfoPanel(object x, EventArgs y)
        {
            try
            {
                if (DefaultPageSize >= 0)
                {
                    // GetCollectionNames(false) is called twice, once for each tuple item, with
                    // Item2 passed before Item1.
                    Actions.SAction(Screen.HadithList, ActionType.Info, DefaultPageSize.ToString(), ActionSubType.Hide, Strings.ActionHideInfo(), null, GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetIp());
                }

                DefaultPageSize = -1;

                ContentArea.IsVisible = false;

                // Closing the panel also turns off the chapter filter.
                IsChapterFilterActive = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Starts a filter refresh when the hadith entry holds non-whitespace text. RefreshFilters
        /// runs on a thread-pool thread and is not awaited, so it must marshal its own UI updates,
        /// and its exceptions are not caught by this try block. A null Text makes Trim throw, and
        /// that exception is logged.
        /// </summary>
        private void RunSearchOnSubmit(object x, EventArgs y)
        {
            try
            {
                if (HadithEntry.Text.Trim().Length > 0)
                {
                    Task.Run(() => RefreshFilters());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns the column names to search and a select query built by concatenating the search
        /// text (counter) between constant query fragments. It starts from a default covering all
        /// four hadith translation columns, then one of twelve branches overrides both values when
        /// the display settings match an exact combination of one or two languages, with or without
        /// others, and the needed flags are on. Combinations not listed (all four on,
        /// English+Arabic+Urdu, others alone, none) or missing flags keep the default. For example,
        /// English on with the other three off and the primary flag on gives fields [EN] and query
        /// SELECT_RECORD + counter + ORDERBY_ASC.
        /// </summary>
        private (string[], string) BuildHadithFilter(string counter)
        {
            string[] dbFields = new string[] { };
            string selectQuery = string.Empty;
            try
            {
                dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_EN, Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI };
                // The null test guards only this default query. The branches below concatenate
                // counter directly, and C# treats a null operand in string concatenation as an
                // empty string.
                selectQuery = counter != null ? Constants.TABLE_HADITHS_SELECT_RECORD + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR1 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR2 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.ORDERBY_ASC : string.Empty;

                bool isdisplayarabic = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT));
                bool isdisplayenglish = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT));
                bool isdisplayurdu = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT));
                // The "ottoman" local holds the others setting. Every branch that requires it
                // appends the TR column and the ORB fragment.
                bool isdisplayottoman = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT));

                // The conditions are mutually exclusive because each one fixes all four settings,
                // so order in the chain decides nothing beyond skipping later checks.
                if (isdisplayenglish && !isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_EN };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && !isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_EN, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsSecondaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && !isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsTertiaryFlagEnabled())
                {
                    // Urdu always brings both Urdu columns, matching the UR base fragment followed
                    // by OR3.
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_UR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && !isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_UR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsSecondaryFlagEnabled())
                {
                    // When Arabic and English are both on, Arabic comes first in both the columns
                    // and the query (AR base, then ORD), unlike the English-first default.
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_EN };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORD + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsSecondaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_EN, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORD + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && !isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled())
                {
                    // English with Urdu reuses the OR2 and OR3 fragments from the default query on
                    // the English base.
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_EN, Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR2 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && !isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_EN, Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR2 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR2 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_HADITH_TRANSLATION_AR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR, Constants.DB_COLUMN_HADITH_TRANSLATION_UR_SHERWANI, Constants.DB_COLUMN_HADITH_TRANSLATION_TR };
                    selectQuery = Constants.TABLE_HADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR2 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_OR3 + counter + Constants.TABLE_HADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
            }
            catch (Exception ex)
            {
                // On an exception the tuple holds whatever was assigned before the failure,
                // possibly the default values.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return (dbFields, selectQuery);
        }

        /// <summary>
        /// Same scheme as BuildHadithFilter, but over the chapter-hadith columns. There are three
        /// default columns, a single Urdu column, the OT column with ORB for others, and ORC to
        /// join Urdu onto another language. The English-only test is a separate if before the
        /// else-if chain. Since the second test requires others on while the first requires it off,
        /// and every later test fixes a different combination, at most one assignment takes effect.
        /// </summary>
        private (string[], string) BuildBookFilter(string counter)
        {
            string[] dbFields = new string[] { };
            string selectQuery = string.Empty;
            try
            {
                dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR };
                // As in the hadith filter, a null counter empties only this default query.
                selectQuery = counter != null ? Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_OR1 + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_OR2 + counter + Constants.ORDERBY_ASC : string.Empty;

                bool isdisplayarabic = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT));
                bool isdisplayenglish = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT));
                bool isdisplayurdu = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT));
                bool isdisplayottoman = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT));

                if (isdisplayenglish && !isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD + counter + Constants.ORDERBY_ASC;
                }

                // This English-plus-others test starts the else-if chain. The English-only if
                // above it does not take part in the chain.
                if (isdisplayenglish && !isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsSecondaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && !isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsTertiaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_UR + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && !isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_UR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && isdisplayarabic && !isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsSecondaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORD + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && isdisplayarabic && !isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsSecondaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORD + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && !isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled())
                {
                    // Urdu joins through ORC here, where the hadith filter used OR2 and OR3,
                    // because the chapter table has one Urdu column.
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORC + counter + Constants.ORDERBY_ASC;
                }
                else if (isdisplayenglish && !isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsPrimaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_EN, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORC + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && isdisplayurdu && !isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORC + counter + Constants.ORDERBY_ASC;
                }
                else if (!isdisplayenglish && isdisplayarabic && isdisplayurdu && isdisplayottoman && Utilities.IsSecondaryFlagEnabled() && Utilities.IsTertiaryFlagEnabled() && Utilities.IsQuaternaryFlagEnabled())
                {
                    dbFields = new string[] { Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_AR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_UR, Constants.DB_COLUMN_CHAPTERHADITH_TRANSLATION_OT };
                    selectQuery = Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_AR + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORC + counter + Constants.TABLE_CHAPTERHADITHS_SELECT_RECORD_ORB + counter + Constants.ORDERBY_ASC;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return (dbFields, selectQuery);
        }

        /// <summary>
        /// Returns a text snapshot of the page state for action logging. It joins labelled values
        /// for IsSearchPending, two switch states chosen by search type, CurrentLanguage, and the
        /// raw stored text of all four display settings. The Hadith type reads LanguageSwitch and
        /// ThemeSwitch, Book reads AutoPlaySwitch and NightModeSwitch, and Chapter reads FontSwitch
        /// and ReadSwitch. Chapter also uses different labels for the search and English parts. Any
        /// other type, or an exception, returns an empty string.
        /// </summary>
        private string BuildSearchStateString(EnmSearchType type)
        {
            try
            {
                if (type == EnmSearchType.Hadith)
                {
                    // The settings are appended as stored strings, not converted to bool, so the
                    // log shows whatever text the setting holds.
                    return Strings.SearchOptionPage() + IsSearchPending.ToString() + Strings.SearchOptionResultType() + LanguageSwitch.IsToggled.ToString() + Strings.SearchOptionResultPages() + ThemeSwitch.IsToggled.ToString() + Strings.SearchOptionSearch() + CurrentLanguage + Strings.SearchOptionDisplayByEnglish() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByOthers() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT) + Strings.SearchOptionDisplayByArabic() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByUrdu() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT);
                }
                else if (type == EnmSearchType.Book)
                {
                    return Strings.SearchOptionPage() + IsSearchPending.ToString() + Strings.SearchOptionResultType() + AutoPlaySwitch.IsToggled.ToString() + Strings.SearchOptionResultPages() + NightModeSwitch.IsToggled.ToString() + Strings.SearchOptionSearch() + CurrentLanguage + Strings.SearchOptionDisplayByEnglish() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByOthers() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT) + Strings.SearchOptionDisplayByArabic() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByUrdu() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT);
                }
                else if (type == EnmSearchType.Chapter)
                {
                    return Strings.SearchOptionPage() + IsSearchPending.ToString() + Strings.SearchOptionResultType() + FontSwitch.IsToggled.ToString() + Strings.SearchOptionResultPages() + ReadSwitch.IsToggled.ToString() + Localization.StringTable.GetString94() + CurrentLanguage + Strings.SearchOptionChapterDisplayByEnglish() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYENGLISH, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByOthers() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYOTHERS, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT) + Strings.SearchOptionDisplayByArabic() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYARABIC, Constants.SETTING_ISDISPLAYARABIC_DEFAULT) + Strings.SearchOptionDisplayByUrdu() + VelraVan.Code.Utilities.GetSettings(Constants.SETTING_ISDISPLAYURDU, Constants.SETTING_ISDISPLAYOTHERS_DEFAULT);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return string.Empty;
        }

        /// <summary>
        /// Submits a hadith search. It first logs the search with the state snapshot, description,
        /// collection names, IP, and the chosen column names joined with the pipe separator. Only
        /// Item1 of BuildHadithFilter is used here, so the query it builds is discarded. Logging
        /// comes before the panel changes, so the snapshot reflects the page before ApplyListState
        /// runs. The page then closes the collections and books panels and applies the list state.
        /// </summary>
        private void OnSearchSubmitted(object x, EventArgs y)
        {
            try
            {
                Actions.SAction(Screen.HadithList, ActionType.Search, HadithEntry.Text, ActionSubType.Hadith, Strings.YES(), this.BuildSearchStateString(EnmSearchType.Hadith), BuildActionDescription(), GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.GetIp(), string.Join(Strings.StringPipeSeparator(), BuildHadithFilter(HadithEntry.Text).Item1));

                ToggleCollectionsPanel(false);

                ToggleBooksPanel(false);

                ApplyListState(true, true);

                // A count of zero or one resets the search and goes back to the first panel.
                if (ChaptersList.TotalItemCountLvc <= 1)
                {
                    ResetSearch();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Posts ClearHadithSearch to the UI thread and returns at once, before the clear runs.
        /// This makes it callable from a thread-pool thread such as those started with Task.Run.
        /// </summary>
        private void RefreshOnMainThread2()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => ClearHadithSearch());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Shows the info stack and settings button once the entry has non-whitespace text. Nothing
        /// here hides them again when the text is cleared.
        /// </summary>
        private void OnSearchTextShowClear(object x, TextChangedEventArgs y)
        {
            try
            {
                if (HadithEntry.Text.Trim().Length > 0)
                {
                    InfoStack.IsVisible = true;
                    SettingsButton.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Leaves the pending search. The detail flag, pending flag and info label are reset only
        /// when IsHadithDetailOpen is set, but the first panel is shown again in every case.
        /// </summary>
        private void ResetSearch()
        {
            try
            {
                if (IsHadithDetailOpen)
                {
                    IsHadithDetailOpen = false;
                    IsSearchPending = false;
                    InfoLabel.IsVisible = false;
                }

                this.SetPanelVisibility(true, false, false, false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Moves text typed into SearchEntry over to HadithEntry, shows the fourth panel, and marks
        /// the detail view open so ResetSearch can undo it. Clearing SearchEntry raises this
        /// handler again with empty text, and the length check makes that second call a no-op.
        /// </summary>
        private void OnPendingSearchTextChanged(object x, TextChangedEventArgs y)
        {
            try
            {
                if (SearchEntry.Text.Trim().Length > 0)
                {
                    this.SetPanelVisibility(false, false, false, true);
                    HadithEntry.Text = SearchEntry.Text;
                    SearchEntry.Text = string.Empty;
                    HadithEntry.Focus();
                    // The cursor is placed past the copied text, at its length plus one.
                    HadithEntry.CursorPosition = HadithEntry.Text.Length + 1;
                    IsHadithDetailOpen = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Starts reloading the hadiths on a thread-pool thread when the book entry holds
        /// non-whitespace text. As with RunSearchOnSubmit, the task is not awaited, so errors
        /// inside ReloadHadiths are not caught here.
        /// </summary>
        private void OnFilterSubmitted(object x, EventArgs y)
        {
            try
            {
                if (BookEntry.Text.Trim().Length > 0)
                {
                    Task.Run(() => ReloadHadiths());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion CLASS EVENTS
    }
}
