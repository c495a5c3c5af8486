/*
 * Fills the page's shared hadith-language list and copies language texts from it onto the hadiths
 * being shown, and also handles the section tab taps and builds each hadith's display caption.
 * LoadHadiths queries the main hadith database into HadithLanguages. It then overlays non-empty
 * texts from the Arabic, English, Urdu and app-language databases onto that list, and counts
 * translated hadiths per book and collection in HadithPositions and ChapterPositions.
 * IsLanguageAvailable then calls ApplyLanguageFilter once per requested language. That copies the
 * merged texts onto CurrentHadiths and may swap in or filter CurrentHadiths, using HadithCacheAlt,
 * IsNavigatingBack and SearchNegativeOutcome as state carried between calls. ApplyLanguageFilter
 * copies nothing until HadithLanguages and CurrentHadiths are both non-null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using Device = Xamarin.Forms.Device;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {

        /// <summary>
        /// Each language source is merged by HadithId into the first HadithLanguages row with that
        /// id, and a source value replaces the existing one only when it is non-empty. Arabic and
        /// English go in first, then Urdu, then the app's primary language, so later sources
        /// override earlier ones only in fields they share. Any exception is logged and swallowed,
        /// so callers always get control back with whatever was merged before the failure.
        /// </summary>
        private void LoadHadiths(bool reload, bool mergeLanguages, bool includeArEn, bool includeUr, bool includePrimaryLang)
        {
            try
            {
                // Every true call here has a matching false call in the finally block, so the pair
                // runs even when a query or merge throws.
                ToggleChaptersPanel(true);
                ToggleCollectionsPanel(true);
                // A null list and an empty list both force a fresh query, so passing reload false
                // still reloads when nothing has been loaded yet.
                if (reload || HadithLanguages == null || HadithLanguages.Count == 0)
                {
                    // IsListLoaded is cleared before the requery begins.
                    IsListLoaded = false;
                    // Only the first tuple element is used and is passed as the first query
                    // argument.
                    string collectionNames = GetCollectionNames(false).Item1;
                    HadithLanguages = MainHadithDatabase.GetInstance().QueryHadithsLang(collectionNames, StringTable.GetString18(), StringTable.GetString18(), StringTable.GetString18());
                    AttachBookAndChapterToLanguages(HadithLanguages);
                    // Forcing the merge means a freshly queried list always gets its language
                    // texts, even when the caller passed mergeLanguages false.
                    mergeLanguages = true;
                }

                if (mergeLanguages && HadithLanguages != null)
                {
                    // A lookup returns an empty sequence for an id that is not present rather than
                    // throwing, so hadiths the source databases have but the main list lacks are
                    // skipped by the Count > 0 checks below.
                    var hadithsLangList = HadithLanguages.ToLookup(x => x.HadithId);
                    if (hadithsLangList != null)
                    {
                        List<HadithsLang> hadithsLangToUse = null;
                        // One flag gates both the Arabic and the English database.
                        if (includeArEn)
                        {
                            if (ArabicHadithDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = ArabicHadithDatabase.GetInstance().GetHadithsLangSorted(true);
                                if (hadithsLangToUse != null)
                                {
                                    foreach (var item in hadithsLangToUse)
                                    {
                                        // Only element [0] is updated, so if HadithLanguages holds
                                        // two rows with the same HadithId, the later one keeps its
                                        // own texts. ToLookup keeps the original order, so "first"
                                        // means first in HadithLanguages.
                                        var hadithsLangForThisHadithId = hadithsLangList[item.HadithId].ToList();
                                        if (hadithsLangForThisHadithId != null && hadithsLangForThisHadithId.Count > 0)
                                        {
                                            // Skipping empty values stops a source row that lacks
                                            // a field from erasing text already present in the
                                            // main row.
                                            if (!string.IsNullOrEmpty(item.HadithTextArClean))
                                            {
                                                hadithsLangForThisHadithId[0].HadithTextArClean = item.HadithTextArClean;
                                            }
                                            if (!string.IsNullOrEmpty(item.HadithGradedArEx))
                                            {
                                                hadithsLangForThisHadithId[0].HadithGradedArEx = item.HadithGradedArEx;
                                            }
                                        }
                                    }
                                }
                            }

                            // English runs after Arabic but writes only English fields, so the two
                            // passes do not overwrite each other.
                            if (EnglishHadithDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = EnglishHadithDatabase.GetInstance().GetHadithsLangSorted(true);
                                if (hadithsLangToUse != null)
                                {
                                    foreach (var item in hadithsLangToUse)
                                    {
                                        var hadithsLangForThisHadithId = hadithsLangList[item.HadithId].ToList();
                                        if (hadithsLangForThisHadithId != null && hadithsLangForThisHadithId.Count > 0)
                                        {
                                            if (!string.IsNullOrEmpty(item.HadithTextEn))
                                            {
                                                hadithsLangForThisHadithId[0].HadithTextEn = item.HadithTextEn;
                                            }
                                            if (!string.IsNullOrEmpty(item.HadithGradedByEn))
                                            {
                                                hadithsLangForThisHadithId[0].HadithGradedByEn = item.HadithGradedByEn;
                                            }
                                            if (!string.IsNullOrEmpty(item.HadithGradedEn))
                                            {
                                                hadithsLangForThisHadithId[0].HadithGradedEn = item.HadithGradedEn;
                                            }
                                            if (!string.IsNullOrEmpty(item.HadithGradedEnEx))
                                            {
                                                hadithsLangForThisHadithId[0].HadithGradedEnEx = item.HadithGradedEnEx;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The setting is read as a string with bool.FalseString as the default, so
                        // a missing setting leaves Urdu off. A stored value that Convert.ToBoolean
                        // cannot parse throws, and the catch block then skips the Urdu and
                        // primary-language merges.
                        if (includeUr && Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings("ShowUrduHadith", bool.FalseString)) && HadithUrDatabase.GetInstance() != null)
                        {
                            // Urdu rows come from GetLanguagesFiltered rather than the sorted
                            // getter used for Arabic and English.
                            hadithsLangToUse = HadithUrDatabase.GetInstance().GetLanguagesFiltered(true);
                            if (hadithsLangToUse != null)
                            {
                                foreach (var item in hadithsLangToUse)
                                {
                                    var hadithsLangForThisHadithId = hadithsLangList[item.HadithId].ToList();
                                    if (hadithsLangForThisHadithId != null && hadithsLangForThisHadithId.Count > 0)
                                    {
                                        if (!string.IsNullOrEmpty(item.HadithTextUr))
                                        {
                                            hadithsLangForThisHadithId[0].HadithTextUr = item.HadithTextUr;
                                        }
                                        if (!string.IsNullOrEmpty(item.HadithWazahat))
                                        {
                                            hadithsLangForThisHadithId[0].HadithWazahat = item.HadithWazahat;
                                        }
                                        if (!string.IsNullOrEmpty(item.HadithHukum))
                                        {
                                            hadithsLangForThisHadithId[0].HadithHukum = item.HadithHukum;
                                        }
                                        if (!string.IsNullOrEmpty(item.HadithTakhreej))
                                        {
                                            hadithsLangForThisHadithId[0].HadithTakhreej = item.HadithTakhreej;
                                        }
                                    }
                                }
                            }
                        }
                        // The position maps are rebuilt only in this branch. When it is skipped,
                        // they keep whatever they held from an earlier call.
                        if (includePrimaryLang && Defaults.CurrentAppLangPrimary != Languages.Ot)
                        {
                            HadithPositions = new ConcurrentDictionary<int, int>();
                            ChapterPositions = new ConcurrentDictionary<int, int>();
                            hadithsLangToUse = null; // only the app language's own database replaces the other language's texts
                            // At most one database is chosen. If the language matches none of
                            // these cases or its instance is null, hadithsLangToUse stays null,
                            // nothing below runs, and the old HadithTextOt values and the new
                            // empty position maps are left as they are.
                            if (Defaults.CurrentAppLangPrimary == Languages.Fr && FrenchHadithDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = FrenchHadithDatabase.GetInstance().GetHadithsLangSorted(true);
                            }
                            else if (Defaults.CurrentAppLangPrimary == Languages.Bd && BengaliHadithDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = BengaliHadithDatabase.GetInstance().GetHadithsLangSorted(true);
                            }
                            else if (Defaults.CurrentAppLangPrimary == Languages.Tr && HadithTrDatabase.GetInstance() != null)
                            {
                                // Turkish, Tm, Indonesian and Russian use GetLanguagesIfOpen
                                // instead of the sorted getter.
                                hadithsLangToUse = HadithTrDatabase.GetInstance().GetLanguagesIfOpen();
                            }
                            else if (Defaults.CurrentAppLangPrimary == Languages.Tm && HadithTmDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = HadithTmDatabase.GetInstance().GetLanguagesIfOpen();
                            }
                            else if (Defaults.CurrentAppLangPrimary == Languages.Id && HadithIdDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = HadithIdDatabase.GetInstance().GetLanguagesIfOpen();
                            }
                            else if (Defaults.CurrentAppLangPrimary == Languages.Ru && HadithRuDatabase.GetInstance() != null)
                            {
                                hadithsLangToUse = HadithRuDatabase.GetInstance().GetLanguagesIfOpen();
                            }
                            if (hadithsLangToUse != null && hadithsLangList != null)
                            {
                                string txtToShow = null;
                                // HadithTextOt is cleared on every row first, so a hadith missing
                                // from the new language source does not keep text from a
                                // previously selected language.
                                foreach (var item in HadithLanguages)
                                {
                                    if (!string.IsNullOrEmpty(item.HadithTextOt))
                                    {
                                        item.HadithTextOt = null;
                                    }
                                }
                                foreach (var item in hadithsLangToUse)
                                {
                                    var hadithsLangForThisHadithId = hadithsLangList[item.HadithId].ToList();
                                    if (hadithsLangForThisHadithId != null && hadithsLangForThisHadithId.Count > 0)
                                    {
                                        // The field chosen here always matches the database picked
                                        // above, because both chains test the same
                                        // CurrentAppLangPrimary value.
                                        if (Defaults.CurrentAppLangPrimary == Languages.Fr)
                                        {
                                            txtToShow = item.HadithTextFr;
                                        }
                                        else if (Defaults.CurrentAppLangPrimary == Languages.Bd)
                                        {
                                            txtToShow = item.HadithTextBd;
                                        }
                                        else if (Defaults.CurrentAppLangPrimary == Languages.Tr)
                                        {
                                            txtToShow = item.HadithTextTr;
                                        }
                                        else if (Defaults.CurrentAppLangPrimary == Languages.Tm)
                                        {
                                            txtToShow = item.HadithTextTm;
                                        }
                                        else if (Defaults.CurrentAppLangPrimary == Languages.Id)
                                        {
                                            txtToShow = item.HadithTextId;
                                        }
                                        else if (Defaults.CurrentAppLangPrimary == Languages.Ru)
                                        {
                                            txtToShow = item.HadithTextRu;
                                        }
                                        // The value is assigned even when null or empty, leaving
                                        // that row without app-language text.
                                        hadithsLangForThisHadithId[0].HadithTextOt = txtToShow;
                                        if (!string.IsNullOrEmpty(txtToShow))
                                        {
                                            // The first translated hadith seen for a BookId stores
                                            // 0 and each later one adds 1. For example, three
                                            // translated hadiths in book 4 leave
                                            // HadithPositions[4] at 2. ChapterPositions is counted
                                            // the same way but keyed by CollectionId.
                                            if (!HadithPositions.TryAdd(hadithsLangForThisHadithId[0].BookId, 0))
                                            {
                                                HadithPositions[hadithsLangForThisHadithId[0].BookId] = HadithPositions[hadithsLangForThisHadithId[0].BookId] + 1;
                                            }
                                            if (!ChapterPositions.TryAdd(hadithsLangForThisHadithId[0].CollectionId, 0))
                                            {
                                                ChapterPositions[hadithsLangForThisHadithId[0].CollectionId] = ChapterPositions[hadithsLangForThisHadithId[0].CollectionId] + 1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the current method's name and not rethrown.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
            finally
            {
                ToggleChaptersPanel(false);
                ToggleCollectionsPanel(false);
            }
        }

        /// <summary>
        /// Returns true when at least one ApplyLanguageFilter call reports shown. Every requested
        /// language is applied, because none of these checks stops after an earlier success. The
        /// includeAr flag covers both Arabic and English.
        /// </summary>
        private bool IsLanguageAvailable(bool includeAr, bool includeUr, bool includeAppLang)
        {
            bool anyAvailable = false;
            try
            {
                if (includeAr)
                {
                    // ApplyLanguageFilter reports true only when it restores the cached list or
                    // applies the search filter, not merely because texts were copied. A false
                    // result therefore does not mean nothing was copied.
                    if (ApplyLanguageFilter(Defaults.Languages.Ar))
                    {
                        anyAvailable = true;
                    }

                    if (ApplyLanguageFilter(Defaults.Languages.En))
                    {
                        anyAvailable = true;
                    }
                }

                if (includeUr && ApplyLanguageFilter(Defaults.Languages.Ur))
                {
                    anyAvailable = true;
                }
                
                // If the app language is Arabic, English or Urdu, that call takes the matching
                // branch in ApplyLanguageFilter; any other value is treated as the other-language
                // text.
                if (includeAppLang && ApplyLanguageFilter(Defaults.CurrentAppLangPrimary))
                {
                    anyAvailable = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }

            return anyAvailable;
        }


        /// <summary>
        /// Copies one language's fields from HadithLanguages onto each item in CurrentHadiths,
        /// again writing only non-empty values and only from the first row per HadithId. Around the
        /// copy it may restore or filter CurrentHadiths. The result is true only when
        /// CurrentHadiths was replaced by one of those two paths.
        /// </summary>
        private bool ApplyLanguageFilter(string otherLang)
        {
            bool shown = false;

            try
            {
                if (HadithLanguages != null && CurrentHadiths != null)
                {
                    // This is the return from a filtered view. The full list saved in
                    // HadithCacheAlt is restored, and IsNavigatingBack is cleared so the restore
                    // happens once. The copy below then runs on the restored list.
                    if (IsNavigatingBack && !SearchNegativeOutcome && HadithCacheAlt != null)
                    {
                        IsNavigatingBack = false;
                        CurrentHadiths = new ObservableCollection<Hadiths>(HadithCacheAlt);
                        shown = true;
                    }

                    // The lookup is rebuilt on every call, so it reflects any merge LoadHadiths
                    // has done since the last call.
                    var hadithsLangList = HadithLanguages.ToLookup(x => x.HadithId);

                    if (hadithsLangList != null)
                    {
                        foreach (var item in CurrentHadiths)
                        {
                            var hadithsLangForThisHadithId = hadithsLangList[item.HadithId].ToList();

                            if (hadithsLangForThisHadithId != null && hadithsLangForThisHadithId.Count > 0)
                            {
                                // otherLang is compared with the language constants as plain
                                // strings. Any value that is not Arabic, English or Urdu falls
                                // through to the other-language branch.
                                if (otherLang == Defaults.Languages.Ar)
                                {
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithTextArClean))
                                    {
                                        item.HadithTextArClean = hadithsLangForThisHadithId[0].HadithTextArClean;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithGradedArEx))
                                    {
                                        item.HadithGradedArEx = hadithsLangForThisHadithId[0].HadithGradedArEx;
                                    }
                                }
                                else if (otherLang == Defaults.Languages.En)
                                {
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithTextEn))
                                    {
                                        item.HadithTextEn = hadithsLangForThisHadithId[0].HadithTextEn;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithGradedByEn))
                                    {
                                        item.HadithGradedByEn = hadithsLangForThisHadithId[0].HadithGradedByEn;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithGradedEn))
                                    {
                                        item.HadithGradedEn = hadithsLangForThisHadithId[0].HadithGradedEn;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithGradedEnEx))
                                    {
                                        item.HadithGradedEnEx = hadithsLangForThisHadithId[0].HadithGradedEnEx;
                                    }
                                }
                                else if (otherLang == Defaults.Languages.Ur)
                                {
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithTextUr))
                                    {
                                        item.HadithTextUr = hadithsLangForThisHadithId[0].HadithTextUr;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithTakhreej))
                                    {
                                        item.HadithTakhreej = hadithsLangForThisHadithId[0].HadithTakhreej;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithHukum))
                                    {
                                        item.HadithHukum = hadithsLangForThisHadithId[0].HadithHukum;
                                    }
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithWazahat))
                                    {
                                        item.HadithWazahat = hadithsLangForThisHadithId[0].HadithWazahat;
                                    }
                                }
                                else
                                {
                                    // Only HadithTextOt is copied for other languages; no grading
                                    // or commentary fields are copied.
                                    if (!string.IsNullOrEmpty(hadithsLangForThisHadithId[0].HadithTextOt))
                                    {
                                        item.HadithTextOt = hadithsLangForThisHadithId[0].HadithTextOt;
                                    }
                                }
                            }
                        }
                    }
                    // The filter applies only to languages other than Arabic, English and Urdu,
                    // and only when that option and SearchNegativeOutcome are both set. Setting
                    // IsNavigatingBack arms the restore at the top of a later call.
                    if (Defaults.optionThree3 && SearchNegativeOutcome && otherLang != Defaults.Languages.Ar && otherLang != Defaults.Languages.En && otherLang != Defaults.Languages.Ur)
                    {
                        IsNavigatingBack = true;
                        if (CurrentHadiths != null)
                        {
                            // The cache is filled only when empty, so repeated filtering keeps the
                            // first unfiltered list rather than an already narrowed one.
                            if (HadithCacheAlt == null || HadithCacheAlt.Count == 0)
                            {
                                HadithCacheAlt = new ObservableCollection<Hadiths>(CurrentHadiths);
                            }
                        }

                        // Hadiths flagged by the other-language search are preferred. If none are
                        // flagged, the list falls back to hadiths with no Arabic, English or Urdu
                        // text. For example, with ten hadiths, none flagged and three lacking all
                        // three texts, three remain.
                        var hadithsTemp = new ObservableCollection<Hadiths>(CurrentHadiths.Where(x => x.HadithSearchTextOt == true));
                        if (hadithsTemp.Count > 0)
                        {
                            CurrentHadiths = hadithsTemp;
                        }
                        else
                        {
                            CurrentHadiths = new ObservableCollection<Hadiths>(CurrentHadiths.Where(x => string.IsNullOrEmpty(x.HadithTextAr) && string.IsNullOrEmpty(x.HadithTextEn) && string.IsNullOrEmpty(x.HadithTextUr)));
                        }
                        
                        // This is reported as shown even when the fallback leaves CurrentHadiths
                        // empty.
                        shown = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }

            return shown;
        }

        /// <summary>
        /// This switches to the Books section only while IsBusy is true; otherwise the tap does
        /// nothing. Across these handlers, the single true argument sits first for Collections,
        /// second for Books, third for Chapters and fourth for Hadiths.
        /// </summary>
        private void OnBooksTapped(object sender, EventArgs e)
        {
            try
            {
                if (IsBusy == true)
                {
                    CurrentSection = HadithSections.Books;
                    SetPanelVisibility(false, true, false, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        private void OnCollectionsTapped(object sender, EventArgs e)
        {
            try
            {
                // A collections tap opens the Chapters section instead when IsRefreshing and
                // keepBookChapters are both set.
                if (IsRefreshing == true && keepBookChapters)
                {
                    CurrentSection = HadithSections.Chapters;
                    SetPanelVisibility(false, false, true, false);
                }
                else
                {
                    CurrentSection = HadithSections.Collections;
                    SetPanelVisibility(true, false, false, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }

        private void OnHadithsTapped(object sender, EventArgs e)
        {
            try
            {
                // The Hadiths section opens only when the chapter list is already shown.
                if (IsChapterListShown == true)
                {
                    CurrentSection = HadithSections.Hadiths;
                    SetPanelVisibility(false, false, false, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
        }
        /// <summary>
        /// Sets x.Display by joining the info lines of each enabled language in the order Arabic,
        /// English, Urdu, other. A segment ends with a newline only when a later language's flag is
        /// also on, so the last segment normally has no trailing newline. Errors are swallowed,
        /// leaving Display as far as it got.
        /// </summary>
        private void BuildDisplayText(Hadiths x)
        {
            try
            {
                // This branch needs all three option flags to be false, so with no extra language
                // the Arabic book line gets no trailing newline.
                if ((Defaults.EnabledOptionOne2 || Utilities.IsAr()) && Defaults.optionThree1 == false && Defaults.optionThree2 == false && Defaults.optionThree3 == false)
                {
                    x.Display = (!string.IsNullOrEmpty(x.InfoHadithAr) ? x.InfoHadithAr + Environment.NewLine : string.Empty) + (!string.IsNullOrEmpty(x.InfoBookAr) ? x.InfoBookAr : string.Empty);
                    // In this branch DisplayAr receives the English info lines. Every other branch
                    // leaves DisplayAr unchanged.
                    x.DisplayAr = (!string.IsNullOrEmpty(x.InfoHadithEn) ? x.InfoHadithEn + Environment.NewLine : string.Empty) + (!string.IsNullOrEmpty(x.InfoBookEn) ? x.InfoBookEn : string.Empty);
                }
                else
                {
                    // The Arabic book line ends with a newline here because a later language
                    // segment may follow. When no flag is set, Display also ends with that
                    // newline.
                    x.Display = (!string.IsNullOrEmpty(x.InfoHadithAr) ? x.InfoHadithAr + Environment.NewLine : string.Empty) + (!string.IsNullOrEmpty(x.InfoBookAr) ? x.InfoBookAr + Environment.NewLine : string.Empty);
                }

                if (Defaults.optionThree1 && Defaults.optionThree2 == false && Defaults.optionThree3 == false)
                {
                    // English is the last segment here, so the book line has no trailing newline.
                    x.Display = (x.Display ?? string.Empty) + (!string.IsNullOrEmpty(x.InfoHadithEn) ? x.InfoHadithEn + Environment.NewLine : string.Empty) + (!string.IsNullOrEmpty(x.InfoBookEn) ? x.InfoBookEn : string.Empty);
                }
                else if (Defaults.optionThree1)
                {
                    x.Display = (x.Display ?? string.Empty) + (!string.IsNullOrEmpty(x.InfoHadithEn) ? x.InfoHadithEn + Environment.NewLine : string.Empty) + (!string.IsNullOrEmpty(x.InfoBookEn) ? x.InfoBookEn + Environment.NewLine : string.Empty);
                }
                if (Defaults.optionThree2 && Defaults.optionThree3 == false)
                {
                    // InfoHadithUr is used only when Display is still empty. Otherwise only
                    // InfoBookUr is appended. For example, with Display "A\nB\n", InfoHadithUr
                    // "U1" and InfoBookUr "U2", the result is "A\nB\nU2".
                    x.Display = (string.IsNullOrEmpty(x.Display) ? (string.IsNullOrEmpty(x.InfoHadithUr) ? string.Empty : x.InfoHadithUr + Environment.NewLine) : x.Display) + (!string.IsNullOrEmpty(x.InfoBookUr) ? x.InfoBookUr : string.Empty);
                }
                else if (Defaults.optionThree2)
                {
                    // When the other-language segment follows, the Urdu book line gets a trailing
                    // newline.
                    x.Display = (string.IsNullOrEmpty(x.Display) ? (string.IsNullOrEmpty(x.InfoHadithUr) ? string.Empty : x.InfoHadithUr + Environment.NewLine) : x.Display) + (!string.IsNullOrEmpty(x.InfoBookUr) ? x.InfoBookUr + Environment.NewLine : string.Empty);
                }
                if (Defaults.optionThree3)
                {
                    // The other-language segment always comes last, and a null InfoBookOt adds
                    // nothing.
                    x.Display = (x.Display ?? string.Empty) + (!string.IsNullOrEmpty(x.InfoHadithOt) ? x.InfoHadithOt + Environment.NewLine : string.Empty) + (x.InfoBookOt ?? string.Empty);
                }
            }
            catch
            {
            }
        }
    }
}
