/*
 * Click handlers on the search page that each let the user pick one item (surah, surah by ruku,
 * page, sajda, or an ayat of the chosen surah) from a popup list. Each handler loads rows from the
 * QuranDatabase singleton, rewrites their Display text into a short preview, opens a SearchPopup,
 * and awaits its PopupClosedTask for the choice. A non-empty choice is written into page labels,
 * and some handlers also enable a button and set isSearchActive. The page and sajda handlers store
 * their rows in the shared ayatResults field. The ayat handler relies on a surah having already
 * been picked and a cached surah id being in settings.
 */
using Data;
using Localization;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Models;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : BasePage
    {
        /// <summary>
        /// The handler is async void, so the whole body sits in a try and every exception is logged
        /// here instead of escaping to the UI event source.
        /// </summary>
        private async void BtnSurah_Clicked(object sender, EventArgs e)
        {
            try
            {
                List<Surah> oSurah = QuranDatabase.GetInstance().GetSurahsFromQuery();
                // The popup opens only when more than one surah comes back; an empty or one-item
                // list leaves the page unchanged.
                if (oSurah != null && oSurah.Count > 1)
                {
                    foreach (var item in oSurah)
                    {
                        // Display is changed in place: the old text, then a new line, then the
                        // first MAX_WORD_COUNT_AYAT_PREVIEW words of DisplayEx and an ellipsis. If
                        // the limit were 3, "a b c d" would give "a b c...". Split() with no
                        // arguments splits on whitespace, so back-to-back spaces make empty words
                        // that count toward the limit.
                        item.Display = $"{item.Display}{Environment.NewLine}{string.Join(VelraVan.Code.Constants.SPACE, item.DisplayEx.Split().Take(Defaults.MAX_WORD_COUNT_AYAT_PREVIEW))}...";
                    }

                    SearchPopup oSearchPopup = new SearchPopup(oSurah, EnmSearchType.Surah, Utilities.GetResourceLng(LangKeys.Tab_Surah), Screen.Search);
                    await Utilities.PushPopupAsync(oSearchPopup);

                    // The handler stops here until the popup closes, and resumes with whatever
                    // OrDefaultKeyValue makes of the popup's result.
                    KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                    // A null pair or an empty Value counts as a cancel, and no label or setting
                    // changes.
                    if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Value))
                    {
                        surahNumberLabel.Text = oKeyValuePair.Value;

                        // A new surah choice drops the stored resume flag for the surah picker,
                        // and the ayah label goes back to the play tooltip text.
                        VelraVan.Code.Utilities.RemoveSettings(Constants.SETTINGS_KEY_IS_SURAH_PICKER_RESUMED);
                        ayahNumberLabel.Text = Utilities.GetResourceLng(LangKeys.Tooltip_Play);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6335()), null);
            }
        }

        /// <summary>
        /// Loads and previews rows the same way as BtnSurah_Clicked, but opens the popup with
        /// EnmSearchType.SurahRuku.
        /// </summary>
        private async void BtnSurahRuku_Clicked(object sender, EventArgs e)
        {
            try
            {
                List<Surah> oSurah = QuranDatabase.GetInstance().GetSurahsFromQuery();
                if (oSurah != null && oSurah.Count > 1)
                {
                    foreach (var item in oSurah)
                    {
                        item.Display = $"{item.Display}{Environment.NewLine}{string.Join(VelraVan.Code.Constants.SPACE, item.DisplayEx.Split().Take(Defaults.MAX_WORD_COUNT_AYAT_PREVIEW))}...";
                    }

                    SearchPopup oSearchPopup = new SearchPopup(oSurah, EnmSearchType.SurahRuku, Utilities.GetResourceLng(LangKeys.Tab_Surah), Screen.Search);
                    await Utilities.PushPopupAsync(oSearchPopup);

                    KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                    if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Value))
                    {
                        // The choice goes into sajdaLabel, and pageNumberLabel is reset to the
                        // play tooltip text after the ruku picker's resume flag is removed.
                        sajdaLabel.Text = oKeyValuePair.Value;

                        VelraVan.Code.Utilities.RemoveSettings(Constants.SETTINGS_KEY_IS_RUKU_PICKER_RESUMED);
                        pageNumberLabel.Text = Utilities.GetResourceLng(LangKeys.Tooltip_Play);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6337()), null);
            }
        }

        private async void BtnPage_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The result is kept in the shared ayatResults field, replacing what any earlier
                // handler stored there.
                ayatResults = QuranDatabase.GetInstance().GetPageFirstAyats();
                if (ayatResults != null && ayatResults.Count > 0)
                {
                    foreach (var item in ayatResults)
                    {
                        item.Display = $"{item.PageNo}{StringTable.GetString28()}{string.Join(VelraVan.Code.Constants.SPACE, item.AyatTextClean.Split().Take(Defaults.MAX_WORD_COUNT_AYAT_PREVIEW))}...";
                        if (item.IsSurahStart == 1)
                        {
                            // Surah and juz start markers are checked separately, so one row can
                            // get both the surah and the juz info appended, in that order.
                            item.Display = Utilities.AppendSurahInfo(item.Display, item.SurahId);
                        }

                        if (item.IsJuzStart == 1)
                        {
                            item.Display = Utilities.AppendJuzInfo(item.Display, item.JuzId);
                        }

                        // Both identifiers are overwritten with the page number, so each row in
                        // the popup is identified by its page and not by its ayat.
                        item.AyatId = item.PageNo;
                        item.Id = item.PageNo;
                    }

                    SearchPopup oSearchPopup = new SearchPopup(ayatResults, EnmSearchType.Page, Utilities.GetResourceLng(LangKeys.Tab_Page), Screen.Search);
                    await Utilities.PushPopupAsync(oSearchPopup);

                    KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                    if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Value))
                    {
                        pageLabel.Text = oKeyValuePair.Value;
                        // A page choice turns on search mode and enables pageButton; cancelling
                        // leaves both unchanged.
                        isSearchActive = true;
                        pageButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6333()), null);
            }
        }

        private async void BtnSajda_Clicked(object sender, EventArgs e)
        {
            try
            {
                ayatResults = QuranDatabase.GetInstance().GetSajdaAyats();
                if (ayatResults != null && ayatResults.Count > 0)
                {
                    foreach (var item in ayatResults)
                    {
                        // The preview begins with the sajda number, and SajdaDisplay is then added
                        // on a second line.
                        item.Display = $"{item.SajdaNo}{StringTable.GetString28()}{string.Join(VelraVan.Code.Constants.SPACE, item.AyatTextClean.Split().Take(Defaults.MAX_WORD_COUNT_AYAT_PREVIEW))}...";
                        item.Display = $"{item.Display}{Environment.NewLine}{item.SajdaDisplay}";
                    }

                    SearchPopup oSearchPopup = new SearchPopup(ayatResults, EnmSearchType.Sajda, Utilities.GetResourceLng(LangKeys.Tab_Sajda), Screen.Search);
                    await Utilities.PushPopupAsync(oSearchPopup);

                    KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                    if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Value))
                    {
                        sajdaNumberLabel.Text = oKeyValuePair.Value;
                        isSearchActive = true;
                        sajdaNumberButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6334()), null);
            }
        }

        private async void BtnSurahAyat_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The label still shows the select-surah header until a surah has been chosen;
                // while it does, nothing happens.
                if (!surahNumberLabel.Text.Contains(Utilities.GetResourceLng(LangKeys.Header_SelectSurah)))
                {
                    // The surah id comes from the cached settings value, not from the label text.
                    int SurahId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Constants.SETTINGS_KEY_CACHED_SEARCH_SURAH_AYAT_SURAH_ID));

                    ayatResults = QuranDatabase.GetInstance().GetAyatsByRevelation(SurahId);
                    if (ayatResults != null && ayatResults.Count > 0)
                    {
                        foreach (var item in ayatResults)
                        {
                            // Each row reads as its ayat id followed by AyatStart and an ellipsis;
                            // no word limit is applied here.
                            item.Display = $"{item.AyatId}{StringTable.GetString28()}{item.AyatStart}...";
                        }

                        SearchPopup oSearchPopup = new SearchPopup(ayatResults, EnmSearchType.SurahAyat, Utilities.GetResourceLng(LangKeys.Tab_Ruku), Screen.Search);
                        if (oSearchPopup != null)
                        {
                            await Utilities.PushPopupAsync(oSearchPopup);

                            KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                            // Unlike the other handlers, this one checks and shows the pair's
                            // Display rather than its Value.
                            if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Display))
                            {
                                ayahNumberLabel.Text = oKeyValuePair.Display;
                                ayahNumberButton.IsEnabled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6336()), null);
            }
        }
    }
}
