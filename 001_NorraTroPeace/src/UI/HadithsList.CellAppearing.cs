/*
 * Configures list cells on the hadith browsing page for books, collections and chapters. Each
 * appearing handler sets row visibility, label visibility, font sizes and, for books and chapters,
 * search-term highlighting. It does this only while the bound item's AppearingDone is false, then
 * sets the flag so later appearances skip the work. RefreshLists clears that flag on the page's
 * lists and adds then removes a throwaway item in each one. Calling it before cells are shown
 * again makes the handlers redo their setup with the current flag settings, font defaults and
 * search text.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Syncfusion.Data.Extensions;
using VelraVan.Code;
using System.Threading;
using Xamarin.Essentials;
using System.Timers;
using Rg.Plugins.Popup.Pages;
using ICSharpCode.SharpZipLib.Zip;
using Timer = System.Threading.Timer;
using Newtonsoft.Json;
using TimeZoneConverter;
using Syncfusion.Data;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json.Linq;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        /// <summary>
        /// Works through up to seven lists in a fixed order: four main lists, then three search
        /// lists. For each non-empty one it clears AppearingDone on every item and does an
        /// Add/Remove pair with a fresh item whose id is 999999. Null or empty lists are skipped
        /// entirely.
        /// </summary>
        private void RefreshLists()
        {
            // One try covers every list. An exception, such as an entry's Text being null when
            // Trim is called, stops the lists after it from being reset, and is only logged.
            try
            {
                if (books != null && books.Count > 0)
                {
                    // Only items still marked done are written, so items whose handler never
                    // completed keep their false flag untouched.
                    foreach (Books item in books)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    // With reference equality, Remove takes out the same object just added, so the
                    // contents end as they began. The pair's lasting effect is whatever the
                    // collection does on add and remove, such as raising change notifications if
                    // it reports them.
                    Books emptyItem = new Books() { BookId = 999999 };
                    books.Add(emptyItem);
                    books.Remove(emptyItem);
                }

                if (chapters != null && chapters.Count > 0)
                {
                    foreach (Chapters item in chapters)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Chapters emptyItem = new Chapters() { ChapterId = 999999 };
                    chapters.Add(emptyItem);
                    chapters.Remove(emptyItem);
                }

                if (CurrentHadiths != null && CurrentHadiths.Count > 0)
                {
                    foreach (Hadiths item in CurrentHadiths)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Hadiths emptyItem = new Hadiths() { HadithId = 999999 };
                    CurrentHadiths.Add(emptyItem);
                    CurrentHadiths.Remove(emptyItem);
                }

                if (CollectionCache != null && CollectionCache.Count > 0)
                {
                    foreach (Collections item in CollectionCache)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Collections emptyItem = new Collections() { CollectionId = 999999 };
                    CollectionCache.Add(emptyItem);
                    CollectionCache.Remove(emptyItem);
                }

                // The book search list is tied to ChapterEntry's text, the same condition
                // OnBookAppearing uses for haveSearchText. The search lists are only reset while
                // their entry has non-blank text.
                if (ChapterEntry.Text.Trim().Length > 0 && SearchBooks2 != null && SearchBooks2.Count > 0)
                {
                    foreach (Books item in SearchBooks2)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Books emptyItem = new Books() { BookId = 999999 };
                    SearchBooks2.Add(emptyItem);
                    SearchBooks2.Remove(emptyItem);
                }

                // The chapter search list is tied to BookEntry's text, matching the haveSearchText
                // test in OnChapterAppearing.
                if (BookEntry.Text.Trim().Length > 0 && SearchChapters != null && SearchChapters.Count > 0)
                {
                    foreach (Chapters item in SearchChapters)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Chapters emptyItem = new Chapters() { ChapterId = 999999 };
                    SearchChapters.Add(emptyItem);
                    SearchChapters.Remove(emptyItem);
                }

                if (HadithEntry.Text.Trim().Length > 0 && SearchHadiths2 != null && SearchHadiths2.Count > 0)
                {
                    foreach (Hadiths item in SearchHadiths2)
                    {
                        if (item.AppearingDone)
                        {
                            item.AppearingDone = false;
                        }
                    }

                    Hadiths emptyItem = new Hadiths() { HadithId = 999999 };
                    SearchHadiths2.Add(emptyItem);
                    SearchHadiths2.Remove(emptyItem);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the current method's name and not rethrown, so a failed
                // refresh leaves the page running.
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles a book cell appearing: it finds named rows and labels inside the cell, sets
        /// their visibility from the three global flags and the item's language flag, applies fixed
        /// font sizes, and highlights search words when a book search is active.
        /// </summary>
        private void OnBookAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell layout_HadithDetails = sender as ViewCell;
                // Cells that are not ViewCells, or have no binding context yet, are ignored. So
                // are contexts that are not Books, in the check below.
                if (layout_HadithDetails != null && layout_HadithDetails.BindingContext != null)
                {
                    Books obj = layout_HadithDetails.BindingContext as Books;
                    // AppearingDone makes the setup run once per item until RefreshLists clears
                    // it, even though the list may raise Appearing many times while scrolling.
                    if (obj != null && !obj.AppearingDone)
                    {
                        // Each row call receives the inverse of a flag. For example, with the
                        // primary flag on and the secondary flag off, the transliteration row gets
                        // false and the translation row gets true.
                        Code.Utilities.SetRowOrStackVisibility(layout_HadithDetails, "layout_transliterationview", !Code.Utilities.IsPrimaryFlagEnabled());
                        Code.Utilities.SetRowOrStackVisibility(layout_HadithDetails, "layout_translationview", !Code.Utilities.IsSecondaryFlagEnabled());
                        Code.Utilities.SetRowOrStackVisibility(layout_HadithDetails, "layout_gradeview", !Code.Utilities.IsTertiaryFlagEnabled());
                        // The language row depends on the item's own HadithLanguageVisibleOt
                        // rather than a global flag, so it can differ from cell to cell.
                        Code.Utilities.SetRowOrStackVisibility(layout_HadithDetails, "layout_languageview", !obj.HadithLanguageVisibleOt);

                        // Computed once per cell with the same test RefreshLists uses for
                        // SearchBooks2, so highlighting appears only while that search has both
                        // text and results.
                        bool haveSearchText = (ChapterEntry.Text.Trim().Length > 0 && SearchBooks2 != null && SearchBooks2.Count > 0);

                        Label lb_ar = layout_HadithDetails.FindByName("txt_bookname_ar") as Label;
                        if (lb_ar != null)
                        {
                            if (haveSearchText)
                            {
                                // The entry text is split again for each label; the true arguments
                                // and the null fourth argument are passed unchanged to the utility
                                // calls.
                                Code.Utilities.HighlightSearchTerms(lb_ar, Code.Utilities.SplitSearchWords(ChapterEntry.Text, true), true, null);
                            }

                            // Each property is compared first so it is only assigned when it
                            // differs. The label shows when the primary flag is on, the opposite
                            // of the value given to the transliteration row above.
                            if (lb_ar.IsVisible != Code.Utilities.IsPrimaryFlagEnabled())
                            {
                                lb_ar.IsVisible = Code.Utilities.IsPrimaryFlagEnabled();
                            }

                            if (lb_ar.FontSize != Defaults.TitleAr1)
                            {
                                lb_ar.FontSize = Defaults.TitleAr1;
                            }
                        }

                        Label lb_cleanar = layout_HadithDetails.FindByName("txt_bookclean_ar") as Label;
                        if (lb_cleanar != null)
                        {
                            if (haveSearchText)
                            {
                                // Only the clean Arabic label passes a fourth argument, the item's
                                // BookListArClean; the other labels pass null.
                                Code.Utilities.HighlightSearchTerms(lb_cleanar, Code.Utilities.SplitSearchWords(ChapterEntry.Text, true), true, obj.BookListArClean);
                            }

                            if (lb_cleanar.IsVisible != Code.Utilities.IsSecondaryFlagEnabled())
                            {
                                lb_cleanar.IsVisible = Code.Utilities.IsSecondaryFlagEnabled();
                            }

                            if (lb_cleanar.FontSize != Defaults.TitleAr2)
                            {
                                lb_cleanar.FontSize = Defaults.TitleAr2;
                            }
                        }

                        Label lb = layout_HadithDetails.FindByName("txt_bookname") as Label;
                        if (lb != null)
                        {
                            if (haveSearchText)
                            {
                                Code.Utilities.HighlightSearchTerms(lb, Code.Utilities.SplitSearchWords(ChapterEntry.Text, true), true, null);
                            }

                            if (lb.IsVisible != Code.Utilities.IsTertiaryFlagEnabled())
                            {
                                lb.IsVisible = Code.Utilities.IsTertiaryFlagEnabled();
                            }

                            if (lb.FontSize != Defaults.Title)
                            {
                                lb.FontSize = Defaults.Title;
                            }
                        }

                        Label lb2 = layout_HadithDetails.FindByName("txt_booktitle") as Label;
                        if (lb2 != null)
                        {
                            if (haveSearchText)
                            {
                                Code.Utilities.HighlightSearchTerms(lb2, Code.Utilities.SplitSearchWords(ChapterEntry.Text, true), true, null);
                            }

                            // The title label follows the same per-item language flag as the
                            // language row, but without negation.
                            if (lb2.IsVisible != obj.HadithLanguageVisibleOt)
                            {
                                lb2.IsVisible = obj.HadithLanguageVisibleOt;
                            }

                            if (lb2.FontSize != Defaults.SubTitle)
                            {
                                lb2.FontSize = Defaults.SubTitle;
                            }
                        }

                        // Set last, so if any step above throws, the flag stays false and the next
                        // appearance of the cell retries the whole setup.
                        obj.AppearingDone = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles a collection cell appearing. It sets one row's visibility and two Arabic label
        /// font sizes, with no search highlighting or label visibility changes.
        /// </summary>
        private void OnCollectionAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell layout_CollectionDetails = sender as ViewCell;
                if (layout_CollectionDetails != null && layout_CollectionDetails.BindingContext != null)
                {
                    Collections obj = layout_CollectionDetails.BindingContext as Collections;
                    if (obj != null && !obj.AppearingDone)
                    {
                        // The row call gets true only when both the primary and quaternary flags
                        // are off. For example, primary off and quaternary on gives false.
                        Code.Utilities.SetRowOrStackVisibility(layout_CollectionDetails, "layout_languageview", !Code.Utilities.IsPrimaryFlagEnabled() && !Code.Utilities.IsQuaternaryFlagEnabled());

                        Label lb_ar = layout_CollectionDetails.FindByName("txt_collection_name_ar") as Label;
                        // Missing labels are skipped; the font size is assigned only when it
                        // differs from the default.
                        if (lb_ar != null && lb_ar.FontSize != Defaults.TitleAr1)
                        {
                            lb_ar.FontSize = Defaults.TitleAr1;
                        }

                        Label lb_cleanar = layout_CollectionDetails.FindByName("txt_collection_clean_ar") as Label;
                        if (lb_cleanar != null && lb_cleanar.FontSize != Defaults.TitleAr2)
                        {
                            lb_cleanar.FontSize = Defaults.TitleAr2;
                        }

                        // Marks the collection done, so later appearances skip this setup until
                        // RefreshLists clears the flag.
                        obj.AppearingDone = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles a chapter cell appearing, in the same steps as OnBookAppearing but with chapter
        /// label names, BookEntry as the search text and SearchChapters as the result list.
        /// </summary>
        private void OnChapterAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell layout_ChapterDetails = sender as ViewCell;
                if (layout_ChapterDetails != null && layout_ChapterDetails.BindingContext != null)
                {
                    Chapters obj = layout_ChapterDetails.BindingContext as Chapters;
                    if (obj != null && !obj.AppearingDone)
                    {
                        Code.Utilities.SetRowOrStackVisibility(layout_ChapterDetails, "layout_transliterationview", !Code.Utilities.IsPrimaryFlagEnabled());
                        Code.Utilities.SetRowOrStackVisibility(layout_ChapterDetails, "layout_translationview", !Code.Utilities.IsSecondaryFlagEnabled());
                        Code.Utilities.SetRowOrStackVisibility(layout_ChapterDetails, "layout_gradeview", !Code.Utilities.IsTertiaryFlagEnabled());
                        Code.Utilities.SetRowOrStackVisibility(layout_ChapterDetails, "layout_languageview", !obj.HadithLanguageVisibleOt);

                        // Uses the same test RefreshLists applies to SearchChapters, so both agree
                        // on when a chapter search is active.
                        bool haveSearchText = (BookEntry.Text.Trim().Length > 0 && SearchChapters != null && SearchChapters.Count > 0);

                        Label lb_ar = layout_ChapterDetails.FindByName("txt_chaptername_ar") as Label;
                        if (lb_ar != null)
                        {
                            if (haveSearchText)
                            {
                                Code.Utilities.HighlightSearchTerms(lb_ar, Code.Utilities.SplitSearchWords(BookEntry.Text, true), true, null);
                            }

                            if (lb_ar.IsVisible != Code.Utilities.IsPrimaryFlagEnabled())
                            {
                                lb_ar.IsVisible = Code.Utilities.IsPrimaryFlagEnabled();
                            }

                            if (lb_ar.FontSize != Defaults.TitleAr1)
                            {
                                lb_ar.FontSize = Defaults.TitleAr1;
                            }
                        }

                        Label lb_cleanar = layout_ChapterDetails.FindByName("txt_chapterclean_ar") as Label;
                        if (lb_cleanar != null)
                        {
                            if (haveSearchText)
                            {
                                // The clean Arabic chapter label passes the item's
                                // ChapterListArClean as the fourth argument, matching the use of
                                // BookListArClean for books.
                                Code.Utilities.HighlightSearchTerms(lb_cleanar, Code.Utilities.SplitSearchWords(BookEntry.Text, true), true, obj.ChapterListArClean);
                            }

                            if (lb_cleanar.IsVisible != Code.Utilities.IsSecondaryFlagEnabled())
                            {
                                lb_cleanar.IsVisible = Code.Utilities.IsSecondaryFlagEnabled();
                            }

                            if (lb_cleanar.FontSize != Defaults.TitleAr2)
                            {
                                lb_cleanar.FontSize = Defaults.TitleAr2;
                            }
                        }

                        Label lb = layout_ChapterDetails.FindByName("txt_chaptername") as Label;
                        if (lb != null)
                        {
                            if (haveSearchText)
                            {
                                Code.Utilities.HighlightSearchTerms(lb, Code.Utilities.SplitSearchWords(BookEntry.Text, true), true, null);
                            }

                            if (lb.IsVisible != Code.Utilities.IsTertiaryFlagEnabled())
                            {
                                lb.IsVisible = Code.Utilities.IsTertiaryFlagEnabled();
                            }

                            if (lb.FontSize != Defaults.Title)
                            {
                                lb.FontSize = Defaults.Title;
                            }
                        }

                        Label lb2 = layout_ChapterDetails.FindByName("txt_chaptertitle") as Label;
                        if (lb2 != null)
                        {
                            if (haveSearchText)
                            {
                                Code.Utilities.HighlightSearchTerms(lb2, Code.Utilities.SplitSearchWords(BookEntry.Text, true), true, null);
                            }

                            if (lb2.IsVisible != obj.HadithLanguageVisibleOt)
                            {
                                lb2.IsVisible = obj.HadithLanguageVisibleOt;
                            }

                            if (lb2.FontSize != Defaults.SubTitle)
                            {
                                lb2.FontSize = Defaults.SubTitle;
                            }
                        }

                        // Set only after every label is handled, so an exception midway leaves the
                        // chapter to be set up again on its next appearance.
                        obj.AppearingDone = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
