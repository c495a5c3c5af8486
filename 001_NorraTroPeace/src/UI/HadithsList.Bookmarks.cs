/*
 * Handles events on the hadith list page. When a hadith cell first appears, it sets row, label and
 * font visibility from the primary, secondary and tertiary flags and from the item's own
 * HadithLanguageVisibleOt, and it highlights search words while a search is active. Taps on book
 * and chapter number frames scroll a list to the matching item and record an action. Bookmark menu
 * items insert a book- or chapter-level bookmark unless the position lookup already finds one, and
 * two builders assemble share text in several languages. Every method wraps its body in a try
 * block and logs any exception under a StringTable method-name key instead of letting it
 * propagate.
 */
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Localization;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        #region Events

        /// <summary>
        /// Runs each time a cell appears, but does its work only once per bound Hadiths item,
        /// because AppearingDone is set at the very end. An item whose setup throws part-way stays
        /// unmarked and is set up again on its next appearance. Senders that are not ViewCells, and
        /// cells without a bound Hadiths item, are ignored.
        /// </summary>
        private void OnHadithCellAppearing(object x, EventArgs y)
        {
            try
            {
                if ((x is ViewCell vc && vc.BindingContext != null))
                {
                    if ((vc.BindingContext is Hadiths hadiths && !hadiths.AppearingDone))
                    {
                        // Row visibility is set first, and each row receives the negation of its
                        // flag. The fallback block further down overrides two of these calls, so
                        // these calls must run before it.
                        SetRowOrStackVisibility(vc, StringTable.aSR(), !IsPrimaryFlagEnabled());
                        SetRowOrStackVisibility(vc, StringTable.aSr(), !IsSecondaryFlagEnabled());
                        SetRowOrStackVisibility(vc, StringTable.aSS(), !IsTertiaryFlagEnabled());
                        SetRowOrStackVisibility(vc, StringTable.aSs(), !hadiths.HadithLanguageVisibleOt);

                        var searchTerm = HadithEntry.Text;
                        // Highlighting needs both a non-empty trimmed entry and at least one
                        // result in SearchHadiths2. For example, an entry of "  " trims to length
                        // 0, so no label is highlighted even when SearchHadiths2 holds results.
                        var isSearch = searchTerm.Trim().Length > 0 && SearchHadiths2 != null && SearchHadiths2.Count > 0;
                        // Each label is fetched by name from the cell and may be absent, so every
                        // block checks the result before touching it.
                        var hadithTextEn = vc.FindByName(StringTable.aST()) as Label;
                        if (hadithTextEn != null)
                        {
                            if (isSearch)
                            {
                                // Search words are split again for each label, from the same input
                                // and with the same second argument every time.
                                HighlightSearchTerms(hadithTextEn, SplitSearchWords(searchTerm, true), true, null);
                            }
                            // The label follows the same flag whose negation went to its row
                            // above, and its font size is forced to the shared default value.
                            if (hadithTextEn.IsVisible != IsPrimaryFlagEnabled()) { hadithTextEn.IsVisible = IsPrimaryFlagEnabled(); }
                            if (hadithTextEn.FontSize != Defaults.Pa)
                            {
                                hadithTextEn.FontSize = Defaults.Pa;
                            }
                        }
                        var hadithTextAr = vc.FindByName(StringTable.aSt()) as Label;
                        if (hadithTextAr != null)
                        {
                            if (isSearch)
                            {
                                // Only this label passes a fourth argument, the item's
                                // HadithTextArClean, to the highlighter; every other highlight
                                // call passes null.
                                HighlightSearchTerms(hadithTextAr, SplitSearchWords(searchTerm, true), true, hadiths.HadithTextArClean);
                            }
                            if (hadithTextAr.IsVisible != IsSecondaryFlagEnabled()) { hadithTextAr.IsVisible = IsSecondaryFlagEnabled(); }
                            if (hadithTextAr.FontSize != Defaults.PC)
                            {
                                hadithTextAr.FontSize = Defaults.PC;
                            }
                        }
                        var hadithTextUr = vc.FindByName(StringTable.aSU()) as Label;
                        if (hadithTextUr != null)
                        {
                            if (isSearch)
                            {
                                HighlightSearchTerms(hadithTextUr, SplitSearchWords(searchTerm, true), true, null);
                            }
                            if (hadithTextUr.IsVisible != IsTertiaryFlagEnabled()) { hadithTextUr.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithTextUr.FontSize != Defaults.Pd)
                            {
                                hadithTextUr.FontSize = Defaults.Pd;
                            }
                        }
                        // fall back to arabic when urdu text is missing and urdu is selected without arabic
                        if (hadithTextUr is null || hadithTextUr.Text == null || hadithTextUr.Text.Length == 0)
                        {
                            // Trace with the tertiary flag on and the secondary flag off. The
                            // earlier calls passed false for the aSS row and true for the aSr row.
                            // Here aSS gets true, as it would with the tertiary flag off, and aSr
                            // gets false, as it would with the secondary flag on. hadithTextAr is
                            // then shown even though its own flag is off. With the tertiary flag
                            // off, aSS already received true, so nothing changes for it.
                            SetRowOrStackVisibility(vc, StringTable.aSS(), true);
                            if (IsTertiaryFlagEnabled() && !IsSecondaryFlagEnabled())
                            {
                                SetRowOrStackVisibility(vc, StringTable.aSr(), false);
                                if (hadithTextAr != null) { hadithTextAr.IsVisible = true; }
                            }
                        }

                        if ((vc.FindByName(StringTable.aSu()) is Label hadithRefUr))
                        {
                            if (hadithRefUr.IsVisible != IsTertiaryFlagEnabled()) { hadithRefUr.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithRefUr.FontSize != Defaults.Pd)
                            {
                                hadithRefUr.FontSize = Defaults.Pd;
                            }
                            // The empty-text check runs after the flag assignment, so an empty
                            // reference stays hidden even when the tertiary flag is on. Reversing
                            // the two steps would let the flag show it again.
                            if (hadithRefUr.Text == null || hadithRefUr.Text.Length == 0)
                            {
                                hadithRefUr.IsVisible = false;
                            }
                        }
                        if ((vc.FindByName(StringTable.aSV()) is Label hadithLanguageEn))
                        {
                            if (isSearch)
                            {
                                HighlightSearchTerms(hadithLanguageEn, SplitSearchWords(searchTerm, true), true, null);
                            }
                            // This label follows the item's own HadithLanguageVisibleOt rather
                            // than a page-wide flag, so its visibility can differ from row to row.
                            if (hadithLanguageEn.IsVisible != hadiths.HadithLanguageVisibleOt)
                            {
                                hadithLanguageEn.IsVisible = hadiths.HadithLanguageVisibleOt;
                            }
                            if (hadithLanguageEn.FontSize != Defaults.oZ)
                            {
                                hadithLanguageEn.FontSize = Defaults.oZ;
                            }
                        }
                        // Share labels are highlighted only during a search, but their visibility
                        // below is set whether or not a search is active. The aSv and aSX labels
                        // are looked up a second time there.
                        if (isSearch)
                        {
                            if ((vc.FindByName(StringTable.aSv()) is LabelDescriptionNormal hadithShareTextEn))
                            {
                                HighlightSearchTerms(hadithShareTextEn, SplitSearchWords(searchTerm, true), true, null);
                            }
                            if ((vc.FindByName(StringTable.aSW()) is LabelDescriptionNormal hadithShareTextAr))
                            {
                                HighlightSearchTerms(hadithShareTextAr, SplitSearchWords(searchTerm, true), true, null);
                            }
                            if ((vc.FindByName(StringTable.aSw()) is LabelDescriptionNormal hadithShareTextUr))
                            {
                                HighlightSearchTerms(hadithShareTextUr, SplitSearchWords(searchTerm, true), true, null);
                            }
                            if ((vc.FindByName(StringTable.aSX()) is LabelDescriptionNormal hadithShareLanguage))
                            {
                                HighlightSearchTerms(hadithShareLanguage, SplitSearchWords(searchTerm, true), true, null);
                            }
                        }

                        // Share labels follow the same grouping as the main text. The En labels
                        // track the primary flag, and the Ar labels track the secondary flag. The
                        // Ur labels and hadithShareRefLabel track the tertiary flag, and the two
                        // language labels track the item's HadithLanguageVisibleOt.
                        var hadithShareTextLabelEn = vc.FindByName(StringTable.aSv()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelEn != null && hadithShareTextLabelEn.IsVisible != IsPrimaryFlagEnabled()) { hadithShareTextLabelEn.IsVisible = IsPrimaryFlagEnabled(); }
                        var hadithShareTextLabelEnClean = vc.FindByName(StringTable.aSx()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelEnClean != null && hadithShareTextLabelEnClean.IsVisible != IsPrimaryFlagEnabled()) { hadithShareTextLabelEnClean.IsVisible = IsPrimaryFlagEnabled(); }
                        var hadithShareRefLabelEn = vc.FindByName(StringTable.aSY()) as LabelDescriptionNormal;
                        if (hadithShareRefLabelEn != null && hadithShareRefLabelEn.IsVisible != IsPrimaryFlagEnabled()) { hadithShareRefLabelEn.IsVisible = IsPrimaryFlagEnabled(); }

                        var hadithShareTextLabelAr = vc.FindByName(StringTable.aSW()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelAr != null && hadithShareTextLabelAr.IsVisible != IsSecondaryFlagEnabled()) { hadithShareTextLabelAr.IsVisible = IsSecondaryFlagEnabled(); }

                        var hadithShareTextLabelUr = vc.FindByName(StringTable.aSw()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelUr != null)
                        {
                            if (hadithShareTextLabelUr.IsVisible != IsTertiaryFlagEnabled()) { hadithShareTextLabelUr.IsVisible = IsTertiaryFlagEnabled(); }
                            // As with the reference label above, a share label tied to the
                            // tertiary flag is hidden when its text is null or empty, whatever the
                            // flag says.
                            if (hadithShareTextLabelUr.Text == null || hadithShareTextLabelUr.Text.Length == 0)
                            {
                                hadithShareTextLabelUr.IsVisible = false;
                            }
                        }
                        var hadithShareTextLabelArClean = vc.FindByName(StringTable.aSy()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelArClean != null && hadithShareTextLabelArClean.IsVisible != IsSecondaryFlagEnabled()) { hadithShareTextLabelArClean.IsVisible = IsSecondaryFlagEnabled(); }

                        var hadithShareRefLabel = vc.FindByName(StringTable.aSZ()) as LabelDescriptionNormal;
                        if (hadithShareRefLabel != null)
                        {
                            if (hadithShareRefLabel.IsVisible != IsTertiaryFlagEnabled()) { hadithShareRefLabel.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithShareRefLabel.Text == null || hadithShareRefLabel.Text.Length == 0)
                            {
                                hadithShareRefLabel.IsVisible = false;
                            }
                        }
                        var hadithShareRefLabelAr = vc.FindByName(StringTable.aSz()) as LabelDescriptionNormal;
                        if (hadithShareRefLabelAr != null && hadithShareRefLabelAr.IsVisible != IsSecondaryFlagEnabled()) { hadithShareRefLabelAr.IsVisible = IsSecondaryFlagEnabled(); }

                        var hadithShareRefLabelUr = vc.FindByName(StringTable.asA()) as LabelDescriptionNormal;
                        if (hadithShareRefLabelUr != null)
                        {
                            if (hadithShareRefLabelUr.IsVisible != IsTertiaryFlagEnabled()) { hadithShareRefLabelUr.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithShareRefLabelUr.Text == null || hadithShareRefLabelUr.Text.Length == 0)
                            {
                                hadithShareRefLabelUr.IsVisible = false;
                            }
                        }
                        var hadithShareTextLabelUrClean = vc.FindByName(StringTable.asa()) as LabelDescriptionNormal;
                        if (hadithShareTextLabelUrClean != null)
                        {
                            if (hadithShareTextLabelUrClean.IsVisible != IsTertiaryFlagEnabled()) { hadithShareTextLabelUrClean.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithShareTextLabelUrClean.Text == null || hadithShareTextLabelUrClean.Text.Length == 0)
                            {
                                hadithShareTextLabelUrClean.IsVisible = false;
                            }
                        }
                        var hadithShareRefLabelUrClean = vc.FindByName(StringTable.asB()) as LabelDescriptionNormal;
                        if (hadithShareRefLabelUrClean != null)
                        {
                            if (hadithShareRefLabelUrClean.IsVisible != IsTertiaryFlagEnabled()) { hadithShareRefLabelUrClean.IsVisible = IsTertiaryFlagEnabled(); }
                            if (hadithShareRefLabelUrClean.Text == null || hadithShareRefLabelUrClean.Text.Length == 0)
                            {
                                hadithShareRefLabelUrClean.IsVisible = false;
                            }
                        }

                        var hadithShareLanguageLabel = vc.FindByName(StringTable.aSX()) as LabelDescriptionNormal;
                        if (hadithShareLanguageLabel != null && hadithShareLanguageLabel.IsVisible != hadiths.HadithLanguageVisibleOt)
                        {
                            hadithShareLanguageLabel.IsVisible = hadiths.HadithLanguageVisibleOt;
                        }

                        var hadithShareLanguageLabelClean = vc.FindByName(StringTable.asb()) as LabelDescriptionNormal;
                        if (hadithShareLanguageLabelClean != null && hadithShareLanguageLabelClean.IsVisible != hadiths.HadithLanguageVisibleOt)
                        {
                            hadithShareLanguageLabelClean.IsVisible = hadiths.HadithLanguageVisibleOt;
                        }

                        // Because this line comes last, any exception above skips it, and the item
                        // is handled again the next time it appears.
                        hadiths.AppearingDone = true;
                    }
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.asC())); }
        }
        /// <summary>
        /// The tapped frame carries the book id as its automation name. That id is matched against
        /// BookId, the list scrolls to the book without animation, and the action records the
        /// book's BookNumber. If no book matches, nothing scrolls and the raw id string is recorded
        /// instead; for example, a name of "12" with no book 12 records "12". A name that
        /// Convert.ToInt32 cannot parse throws, and the catch block logs it.
        /// </summary>
        private void OnBookTapped2(object x, EventArgs y)
        {
            try
            {
                if ((x is FrameCustomNumberLight frame && frame.GetValue(AutomationProperties.NameProperty) != null && books != null))
                {
                    var i = Convert.ToInt32(frame.GetValue(AutomationProperties.NameProperty));
                    var b = books.FirstOrDefault(d => d.BookId == i);
                    var bookNumber = i.ToString();
                    if ((b != null))
                    {
                        var bIndex = books.IndexOf(b);
                        if (bIndex != -1)
                        {
                            HadithsListView.ScrollTo(books[bIndex], ScrollToPosition.Start, false);
                            bookNumber = books[bIndex].BookNumber;
                        }
                    }
                    // GetCollectionNames(false) is called twice, once for each tuple item, and
                    // Item2 is passed before Item1.
                    Actions.SAction(Screen.HadithList, ActionType.Book, bookNumber, ActionSubType.Tapped, StringTable.asc(), null, GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.E(), null, null, null, null);
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.asD())); }
        }
        /// <summary>
        /// Follows the same steps as the book tap handler, matching the automation name against
        /// ChapterId and falling back to the id string when no chapter matches. Unlike the book
        /// handler, it scrolls CollectionsList rather than HadithsListView, and it records the
        /// chapter's NumberEn.
        /// </summary>
        private void OnChapterTapped2(object x, EventArgs y)
        {
            try
            {
                if ((x is FrameCustomNumberLight frame && frame.GetValue(AutomationProperties.NameProperty) != null && chapters != null))
                {
                    var i = Convert.ToInt32(frame.GetValue(AutomationProperties.NameProperty));
                    var c = chapters.FirstOrDefault(d => d.ChapterId == i);
                    var chapterNumber = i.ToString();
                    if (c != null)
                    {
                        var cIndex = chapters.IndexOf(c);
                        if (cIndex != -1)
                        {
                            CollectionsList.ScrollTo(chapters[cIndex], ScrollToPosition.Start, false);
                            chapterNumber = chapters[cIndex].NumberEn;
                        }
                    }
                    Actions.SAction(Screen.HadithList, ActionType.Chapter, chapterNumber, ActionSubType.Tapped, StringTable.asc(), null, GetCollectionNames(false).Item2, GetCollectionNames(false).Item1, Utilities.E(), null, null, null, null);
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.asd())); }
        }
        /// <summary>
        /// The sender must be a MenuItem whose CommandParameter is a Books item; any other sender
        /// throws on the cast, and the exception is only logged. The position lookup uses -1 for
        /// chapter and hadith, the same values written into a new book bookmark. A second tap on
        /// the same book therefore finds the first record and shows the already-bookmarked toast
        /// instead of inserting again.
        /// </summary>
        internal void OnBookBookmarkClicked(object x, EventArgs y)
        {
            try
            {
                var s = (Models.Books)((MenuItem)x).CommandParameter;
                var bookmarked = false;
                var bm = DalUser.GetDbUser.GetBookmarksByPosition(s.CollectionId, s.BookId, -1, -1);
                if ((bm != null && bm.Count > 0))
                {
                    bookmarked = true;
                }
                // The action is recorded before the insert, so its value reflects the state at tap
                // time: "False" for a new bookmark and "True" for a repeat.
                Actions.SAction(Screen.HadithList, ActionType.Book, s.BookNumber, ActionSubType.Bookmark, bookmarked.ToString(), s.BookListEn, null, null, null, null, null, null, null);
                if (!bookmarked)
                {
                    // Both local and UTC tick counts are stored. FolderSeq comes from
                    // GetBookmarkFolderSeq called with the same folder name that is written to
                    // FolderName.
                    var bookmark = new Models.Bookmark
                    {
                        Category = EnmBookmarkCategories.Hadith.ToString(),
                        Type = EnmBookmarkTypes.Book.ToString(),
                        IdFier = VelraVan.Code.AppInfo.IdFier,
                        FolderName = EnmBookmarkFolders.aHf,
                        FolderNameAr = EnmBookmarkFolders.aHG,
                        FolderSeq = GetBookmarkFolderSeq(EnmBookmarkFolders.aHf, 2),
                        CollectionId = s.CollectionId,
                        BookId = s.BookId,
                        ChapterId = -1,
                        HadithId = -1,
                        Collection = s.Collection,
                        BookNumber = s.BookNumber,
                        CreatedOn = DateTime.Now.Ticks,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };
                    DalUser.GetDbUser.InsertBookmark(bookmark);
                    // The flag is raised only after an insert, so a repeat tap leaves
                    // ScrollToTopPending as it was.
                    Bookmarks.ScrollToTopPending = true;
                    // The message is formatted with the book number as {0} and a newline as {1};
                    // the repeat message receives only {0}.
                    ShowToast(string.Format(Utilities.GetResourceLng(StringTable.mt(), StringTable.GetString18()), bookmark.BookNumber, Environment.NewLine), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
                else
                {
                    ShowToast(string.Format(Utilities.GetResourceLng(StringTable.mj(), StringTable.GetString18()), s.BookNumber), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.asE())); }
        }
        /// <summary>
        /// Builds share text from BookListArShare, BookListEn, BookListUrShare and BookListOt, in
        /// that order, one line each. A line is added only when its setting converts to true and
        /// its matching flag is on. The default passed to GetSettings is GetString237 for the first
        /// two settings and GetString233 for the last two. For example, if only the BookListEn
        /// setting and the primary flag are true, the result is BookListEn, a newline, a blank
        /// line, then Strings.A().
        /// </summary>
        private string BuildBookShareText(Models.Books b)
        {
            var sb = new StringBuilder();
            try
            {
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString259(), StringTable.GetString237())) && IsSecondaryFlagEnabled())
                {
                    sb.Append(b.BookListArShare + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString258(), StringTable.GetString237())) && IsPrimaryFlagEnabled())
                {
                    sb.Append(b.BookListEn + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString260(), StringTable.GetString233())) && IsTertiaryFlagEnabled())
                {
                    sb.Append(b.BookListUrShare + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString261(), StringTable.GetString233())) && IsQuaternaryFlagEnabled())
                {
                    sb.Append(b.BookListOt + Environment.NewLine);
                }
                // The footer is added only when at least one line was appended, so an empty result
                // stays empty. The extra newline places the footer after a blank line.
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine + Strings.A());
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ase())); }
            // If a settings read or conversion throws, the exception is logged and the lines
            // appended before it are still returned.
            return sb.ToString();
        }
        /// <summary>
        /// Follows the same steps as the book bookmark handler. Here the lookup and the new record
        /// both use the chapter's ChapterId, with -1 only for the hadith. The chapter's NumberEn is
        /// stored as ChapterNumber and shown in both toasts.
        /// </summary>
        internal void OnChapterBookmarkClicked(object x, EventArgs y)
        {
            try
            {
                var s = (Models.Chapters)((MenuItem)x).CommandParameter;
                var bookmarked = false;
                var bm = DalUser.GetDbUser.GetBookmarksByPosition(s.CollectionId, s.BookId, s.ChapterId, -1);
                if ((bm != null && bm.Count > 0))
                {
                    bookmarked = true;
                }
                Actions.SAction(Screen.HadithList, ActionType.Chapter, s.NumberEn, ActionSubType.Bookmark, bookmarked.ToString(), s.ChapterListEn, null, null, null, null, null, null, null);
                if (!bookmarked)
                {
                    var bookmark = new Models.Bookmark
                    {
                        Category = EnmBookmarkCategories.Hadith.ToString(),
                        Type = EnmBookmarkTypes.Chapter.ToString(),
                        IdFier = VelraVan.Code.AppInfo.IdFier,
                        FolderName = EnmBookmarkFolders.aHf,
                        FolderNameAr = EnmBookmarkFolders.aHG,
                        FolderSeq = GetBookmarkFolderSeq(EnmBookmarkFolders.aHf, 2),
                        CollectionId = s.CollectionId,
                        BookId = s.BookId,
                        ChapterId = s.ChapterId,
                        HadithId = -1,
                        Collection = s.Collection,
                        BookNumber = s.BookNumber,
                        ChapterNumber = s.NumberEn,
                        CreatedOn = DateTime.Now.Ticks,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };
                    DalUser.GetDbUser.InsertBookmark(bookmark);
                    Bookmarks.ScrollToTopPending = true;
                    // {0} is the stored ChapterNumber, which holds the same NumberEn value that
                    // the repeat message formats.
                    ShowToast(string.Format(Utilities.GetResourceLng(StringTable.Ne(), StringTable.GetString18()), bookmark.ChapterNumber, Environment.NewLine), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
                else
                {
                    ShowToast(string.Format(Utilities.GetResourceLng(StringTable.Nb(), StringTable.GetString18()), s.NumberEn), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.asF())); }
        }
        /// <summary>
        /// Built the same way as BuildBookShareText, using ChapterListArShare, ChapterListEn,
        /// ChapterListUrShare and ChapterListOt under the same setting keys and flags. It also logs
        /// under the same StringTable.ase() key as the book builder.
        /// </summary>
        private string BuildChapterShareText(Models.Chapters c)
        {
            var sb = new StringBuilder();
            try
            {
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString259(), StringTable.GetString237())) && IsSecondaryFlagEnabled())
                {
                    sb.Append(c.ChapterListArShare + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString258(), StringTable.GetString237())) && IsPrimaryFlagEnabled())
                {
                    sb.Append(c.ChapterListEn + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString260(), StringTable.GetString233())) && IsTertiaryFlagEnabled())
                {
                    sb.Append(c.ChapterListUrShare + Environment.NewLine);
                }
                if (System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString261(), StringTable.GetString233())) && IsQuaternaryFlagEnabled())
                {
                    sb.Append(c.ChapterListOt + Environment.NewLine);
                }
                // As in the book builder, an empty result gets no footer, and an exception returns
                // whatever lines were appended before it.
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine + Strings.A());
                }
            }
            catch (Exception e) { Utilities.WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ase())); }
            return sb.ToString();
        }
        #endregion
    }
}
