/*
 * Handles the taps, text changes and list events of the search page, a partial class whose
 * controls and fields are declared elsewhere. Two handlers read the last-read surah, ruku, juz and
 * ayat from stored settings and open the reader through OpenAyat. The text handler turns the entry
 * text, the chosen language and the switches into a filter string and an ordering string, queries
 * TranslationDatabase, and binds the results and a summary. List taps open the tapped ayat, and
 * each result cell highlights the search words once as it appears. The navigation handlers share
 * the isBusy flag, so a second tap is ignored while it is set, and every failure is logged with
 * sendEmail set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using Utilities = NorraTro.Peace.Code.Utilities;
using CommonUtilities = VelraVan.Code.Utilities;
using Setting = NorraTro.Peace.Data.Setting;

namespace NorraTro.Peace.UI
{
    public partial class Search
    {
        #region BUTTON

        /// <summary>
        /// Opens the reader at the first ayat of the last stored surah and ruku. This handler
        /// clears isBusy only on the refusal path and in the catch block; it does not clear it
        /// after OpenAyat.
        /// </summary>
        private void OnSurahRukuTapped(object sender, EventArgs e)
        {
            try
            {
                if (!isBusy)
                {
                    isBusy = true;

                    // Proceeds only when neither the sajda label nor the page-number label
                    // contains the localized share text. Otherwise it shows a toast and releases
                    // the flag, so the next tap is handled.
                    if (!sajdaLabel.Text.Contains(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_Share))
                            && !pageNumberLabel.Text.Contains(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_Share))
                            )
                    {
                        // A stored value that Convert.ToInt32 cannot convert throws here, which
                        // ends in the catch block and clears isBusy.
                        int SurahNumber = Convert.ToInt32(CommonUtilities.GetSettings(Setting.LastSurahQuran));
                        int Ruku = Convert.ToInt32(CommonUtilities.GetSettings(Setting.LastRukuQuran));

                        Actions.SAction(Screen.Search, ActionType.Search, SurahNumber.ToString(), ActionSubType.SurahRuku, Ruku.ToString(), languageSetting);

                        // Only the Id of the first ayat in the range is used as the target. An
                        // empty list makes ayats[0] throw, which ends in the catch block.
                        var ayats = QuranDatabase.GetInstance().GetAyatsInRange(SurahNumber, Ruku);
                        OpenAyat(SurahNumber, false, -1, ayats[0].Id);
                    }
                    else
                    {
                        CommonUtilities.ShowToast(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_NotAddedToFavorites), EnmToastLength.Long);
                        isBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                isBusy = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_btnRuku_Clicked), sendEmail: true);
            }
        }

        #region LBL TOUCH

        /// <summary>
        /// Opens the reader by juz. It passes the juz id with true, where the ruku handler passes a
        /// surah number with false, and it targets the stored ayat id.
        /// </summary>
        private void OnJuzTapped2(object sender, EventArgs e)
        {
            try
            {
                if (!isBusy)
                {
                    isBusy = true;

                    // All three labels must be free of the localized share text before the handler
                    // navigates.
                    if (!juzLabel.Text.Contains(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_Share))
                            && !ayahNameLabel.Text.Contains(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_Share))
                            && !ayatLabel.Text.Contains(Utilities.GetResourceLng(ApplicationText.AllText_ShareAction_Share))
                            )
                    {
                        int JuzId = Convert.ToInt32(CommonUtilities.GetSettings(Setting.LastJuzQuran));
                        int SurahNumber = Convert.ToInt32(CommonUtilities.GetSettings(Setting.LastSurahQuran));
                        int AyatId = Convert.ToInt32(CommonUtilities.GetSettings(Setting.LastAyatIdQuran));


                        // The stored surah number is only logged and is not passed to OpenAyat.
                        Actions.SAction(Screen.Search, ActionType.Search, JuzId.ToString(), ActionSubType.JuzSurahAyat, SurahNumber.ToString(), AyatId.ToString(), languageSetting);
                        OpenAyat(JuzId, true, -1, AyatId);
                    }
                    else
                    {
                        CommonUtilities.ShowToast(Utilities.GetResourceLng(ApplicationText.AllText_NotSelected), EnmToastLength.Long);
                        isBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                isBusy = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_lblJuz_Clicked), sendEmail: true);
            }
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            try
            {
                // The search needs at least two non-space characters. For example, "a" or " a "
                // falls to the else branch, which puts a prompt in the summary and also shows it
                // as a toast.
                if (searchEntry.Text.Trim().Length > 1)
                {
                    string searchTextLanguage = choicesGroup.GetSelected(ChoiceCategory.SearchTextType).TitleKey;

                    // The chosen language is saved before searching, so OnChoiceTapped later reads
                    // it as the previous value.
                    CommonUtilities.SetSettings(Setting.Search_Settings_TextType, searchTextLanguage);

                    string ShowFullSubText = CommonUtilities.GetSettings(Setting.ShowFullSubText, string.Empty).ToLower();


                    StringBuilder sbTran = new StringBuilder();
                    StringBuilder sbAyat = new StringBuilder();

                    // The query text is trimmed and lowercased before special characters are
                    // stripped. The filter is built from this cleaned copy, while highlighting and
                    // logging use the raw entry text.
                    string text = searchEntry.Text.Trim().ToLower();
                    text = CommonUtilities.RemoveSpecialCharactersAll(text, true);



                    List<Translations> trans;

                    if (searchTextLanguage == ChoiceTitleKey.Arabic)
                    {
                        if (exactMatchSwitch.IsToggled)
                        {
                            // With exact match on, the whole text becomes the Arabic value, for
                            // example {"Arabic":"text"}. Otherwise BuildSearchMarkup builds the
                            // filter for the single column named in CutWordOn, using the normalize
                            // switch.
                            sbTran.Append("{\"Arabic\":\"" + text + "\"}");
                        }
                        else
                        {
                            string[] CutWordOn = new string[1];
                            CutWordOn[0] = "Arabic";
                            sbTran.Append(Utilities.BuildSearchMarkup(CutWordOn, text, false, normalizeSwitch.IsToggled));
                        }

                        // Arabic results are ordered by juz id, surah id and ayat id, each
                        // descending.
                        sbAyat.Append("Surah.JuzId desc, Surat.SurahId desc, Ayat.Id desc");
                    }
                    else if (!Utilities.IsAppVersionListed(searchTextLanguage, ShowFullSubText))
                    {
                        if (exactMatchSwitch.IsToggled)
                        {
                            // For other languages, an exact match wraps the text in \b word
                            // boundaries under that language's key. For example, with English and
                            // the text "mercy" the filter is {"English":"\bmercy\b"}. A language
                            // for which IsAppVersionListed returns true enters neither branch, so
                            // both builders stay empty.
                            sbTran.Append("{\"" + searchTextLanguage + "\":\"\\b" + text + "\\b\"}");
                        }
                        else
                        {
                            string[] CutWordOn = new string[1];
                            CutWordOn[0] = searchTextLanguage;
                            sbTran.Append(Utilities.BuildSearchMarkup(CutWordOn, text, false, normalizeSwitch.IsToggled));
                        }

                        // The order begins with the language column, followed by its GetOrderBy
                        // suffix when that is not empty, and then the IIF term over ISF of the
                        // Arabic column and the language column.
                        if (Defaults.GetOrderBy(searchTextLanguage) != string.Empty)
                        {
                            sbAyat.Append(searchTextLanguage + "." + Defaults.GetOrderBy(searchTextLanguage) + ", IIF(ISF(Arabic,'IN,'Latin)-ISF(" + searchTextLanguage + ",'IN,'Latin)=1,0,1), ");
                        }
                        else
                        {
                            sbAyat.Append(searchTextLanguage + ", IIF(ISF(Arabic,'IN,'Latin)-ISF(" + searchTextLanguage + ",'IN,'Latin)=1,0,1), ");
                        }
                    }

                    Utilities.SaveLocaleSorting();

                    // The order string is passed first and the filter second. The returned list
                    // becomes the item source, and its count is both logged and shown in the
                    // summary.
                    trans = TranslationDatabase.GetInstance().GetTranslationsByPair(sbAyat.ToString(), sbTran.ToString());

                    // The log records the raw entry text, the result count, the settings summary
                    // from BuildSearchSettingsText, the language and the transliteration option.
                    Actions.SAction(Screen.Search, ActionType.Search, searchEntry.Text, ActionSubType.AyatText, trans.Count.ToString(), BuildSearchSettingsText(EnmSearchType.AyatOrTranslation), searchTextLanguage, Utilities.GetTransliterationOption(), null, null, null, null, null);

                    resultsList.ItemsSource = trans;
                    // The language name shown in the summary comes from ResourceLanguageOrDefault.
                    // For Arabic it is replaced by a dedicated resource string.
                    var searchLble = Defaults.ResourceLanguageOrDefault(searchTextLanguage);

                    if (searchTextLanguage == ChoiceTitleKey.Arabic)
                    {
                        searchLble = Utilities.GetResourceLng(ApplicationText.Search_label_search_text_Arabic);
                    }


                    // When there are matches, the list is shown with nested scrolling enabled.
                    // When there are none, the list is hidden and the summary gives retry and help
                    // text instead.
                    if (trans.Count > 0)
                    {
                        resultsList.IsVisible = true;

                        summaryLabel.Text = Utilities.GetResourceLng(ApplicationText.Search_lbl_result_found) + "::" + Environment.NewLine +
                                        Utilities.GetResourceLng(ApplicationText.Search_lbl_result_found_num) + " " + trans.Count.ToString() + " " + Utilities.GetResourceLng(ApplicationText.Search_lbl_result_found_ayat_found) + " " + searchLble + "." + Environment.NewLine +
                            Utilities.GetResourceLng(ApplicationText.Search_lbl_result_found_tap_here);

                        resultsList.EnableNestedListViewScroll();
                    }
                    else
                    {
                        summaryLabel.Text = Utilities.GetResourceLng(ApplicationText.Search_lbl_result_found) + "::" + Environment.NewLine +
                            Utilities.GetResourceLng(ApplicationText.Search_lbl_result_not_found) + " " + searchLble + "." +
                            Environment.NewLine + Environment.NewLine +
                            Utilities.GetResourceLng(ApplicationText.Search_lbl_result_not_found_try_again) + Environment.NewLine + Environment.NewLine +
                            Utilities.GetResourceLng(ApplicationText.Search_lbl_result_not_found_help) + Environment.NewLine +
                            Utilities.GetResourceLng(ApplicationText.Search_lbl_result_not_found_help_Custom);

                        resultsList.IsVisible = false;
                    }
                }
                else
                {
                    summaryLabel.Text = Utilities.GetResourceLng(ApplicationText.Search_lbl_search_text);
                    CommonUtilities.ShowToast(Utilities.GetResourceLng(ApplicationText.Search_lbl_search_text), EnmToastLength.Long);
                }

                // This runs after either branch and is not awaited, so the page scrolls back to
                // the choices while the handler returns.
                scrollView.ScrollToAsync(choicesStack, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                // If the first logging call throws, the second call logs that exception with the
                // nested detail and without the search text, so nothing escapes the handler.
                try
                {
                    Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_btnSearch_Clicked), ApplicationPara.Search_xaml_cs_MTD_btnSearch_Clicked_Details, searchEntry.Text, sendEmail: true);
                }
                catch (Exception ex2)
                {
                    Utilities.WriteLog(ex2, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_btnSearch_Clicked), ApplicationPara.Search_xaml_cs_MTD_btnSearch_Clicked_Nested, sendEmail: true);
                }
            }
        }
        /// <summary>
        /// Builds a one-line summary of the search settings for the action log. It joins label
        /// constants with the two switch states, languageSetting and the stored record and
        /// character counts. Any other search type, or an exception, yields an empty string.
        /// </summary>
        private string BuildSearchSettingsText(EnmSearchType enmSearch)
        {
            try
            {
                if (enmSearch == EnmSearchType.AyatOrTranslation)
                {
                    return ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction_Full
                        + exactMatchSwitch.IsToggled.ToString()
                        + ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction_MatchCase
                        + normalizeSwitch.IsToggled.ToString()
                        + ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction_SearchText
                        + languageSetting
                        + ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction_NumberofRecords
                        + CommonUtilities.GetSettings(Setting.Search_Settings_NumberofRecords, Defaults.NumberOfRecords)
                        + ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction_NumberofCharacters
                        + CommonUtilities.GetSettings(Setting.Search_Settings_NumberofCharacters, Defaults.NumberOfRecords);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_GetCustomizedAction), sendEmail: true);
            }

            return string.Empty;
        }
        #endregion

        #region LIST VIEW EVENT

        private void OnTranslationTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!isBusy)
                {
                    isBusy = true;

                    // The item is read from the ListView's SelectedItem and cast to Translations.
                    // A null or a different type throws, and the catch block then clears isBusy.
                    Translations SelectedArticleData = (Translations)((ListView)sender).SelectedItem;

                    Actions.SAction(Screen.Search, ActionType.Ayat, SelectedArticleData.SurahId.ToString(), ActionSubType.Tapped,
                                        SelectedArticleData.AyatId.ToString(), searchEntry.Text);

                    // Navigation uses SurahId and AyatIdId, while the log above records AyatId and
                    // the raw search text.
                    OpenAyat(SelectedArticleData.SurahId, false, -1, SelectedArticleData.AyatIdId);
                }
            }
            catch (Exception ex)
            {
                isBusy = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_lvTranslations_ItemTapped), sendEmail: true);
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Keeps the latest vertical offset in scrollOffset. Any error here is ignored.
                scrollOffset = e.ScrollY;
            }
            catch { }
        }
        private void OnChoiceTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The previous language is read first, defaulting to Arabic, before the new one
                // overwrites the setting, so both values can be logged.
                string oldTitle = CommonUtilities.GetSettings(Setting.Search_Settings_TextType, ChoiceTitleKey.Arabic);
                string newTitle = choicesGroup.GetSelected(ChoiceCategory.SearchTextType).TitleKey;

                CommonUtilities.SetSettings(Setting.Search_Settings_TextType, newTitle);

                Actions.SAction(Screen.Search, ActionType.Settings, searchEntry.Text, ActionSubType.Changed, newTitle, oldTitle);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_choicesGroupSearchBy_ItemTapped), sendEmail: true);
            }
        }

        private void OnHadithTapped(object sender, EventArgs e)
        {
            try
            {
                // Switches the tabbed parent to the child at TAB_POS_QURAN, after pushing this
                // page onto the stack from Quran.GetScreenStack. Nothing happens when the parent
                // is not a TabbedPage or the child-count check fails.
                TabbedPage mainPage = Parent as TabbedPage;

                if (mainPage != null && mainPage.Children.Count >= Defaults.TabIds.TAB_POS_QURAN)
                {
                    Quran.GetScreenStack().Push(this);

                    Actions.SAction(Screen.Search, ActionType.Tapped, subType: ActionSubType.GoHadith);
                    mainPage.CurrentPage = mainPage.Children[Defaults.TabIds.TAB_POS_QURAN];
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_Go2Hadith_Tapped), sendEmail: true);
            }
        }

        #endregion

        #region GRID VIEW

        private void OnItemAppearing(object sender, EventArgs e)
        {
            try
            {
                var grid = sender as ViewCell;
                if (grid != null && grid.BindingContext != null)
                {
                    Translations trans = grid.BindingContext as Translations;
                    // AppearingDone makes the styling below run once per result item. A cell
                    // scrolled back into view keeps its earlier highlighting without repeating the
                    // work.
                    if (trans != null && !trans.AppearingDone)
                    {
                        var tranLabel = grid.FindByName("lblTrans") as Label;
                        if (tranLabel != null)
                        {
                            if (searchEntry.Text.Trim().Length > 0)
                            {
                                // The words to highlight are split from the raw entry text, not
                                // from the cleaned query.
                                Utilities.HighlightSearchTerms(tranLabel, Utilities.SplitSearchWords(searchEntry.Text, true), true, null);
                            }

                            // Alignment and flow direction come from the label's ClassId, and each
                            // is assigned only when it differs from the current value.
                            if (tranLabel.HorizontalTextAlignment != Defaults.GetTextAlignment(tranLabel.ClassId))
                            {
                                tranLabel.HorizontalTextAlignment = Defaults.GetTextAlignment(tranLabel.ClassId);
                            }

                            if (Defaults.GetFlowDirection(tranLabel.ClassId) != null &&
                                tranLabel.FlowDirection != Defaults.GetFlowDirection(tranLabel.ClassId).Value)
                            {
                                tranLabel.FlowDirection = Defaults.GetFlowDirection(tranLabel.ClassId).Value;
                            }
                        }

                        // For Arabic results, the ayat-text label is made visible and highlighted
                        // against the item's AyatTextClean.
                        if (tranLabel.ClassId != null && tranLabel.ClassId == ChoiceTitleKey.Arabic)
                        {
                            var ayatTextLabel = grid.FindByName("lblAyatText") as Label;
                            if (ayatTextLabel != null && searchEntry.Text.Trim().Length > 0)
                            {
                                ayatTextLabel.IsVisible = true;
                                Utilities.HighlightSearchTerms(ayatTextLabel, Utilities.SplitSearchWords(searchEntry.Text, true), true, trans.AyatTextClean);
                            }
                        }

                        // The item is marked done even when no label was found, so it is not
                        // examined again.
                        trans.AppearingDone = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_grid_Appearing), sendEmail: true);
            }
        }

        #endregion

        private void OnToggleExpandTapped(object sender, EventArgs e)
        {
            try
            {
                bodyStack.IsVisible = !bodyStack.IsVisible;
                // The collapsed panel always takes the opposite of the body's new state. A visible
                // body becomes hidden and the panel shows, and the next tap reverses both.
                collapsedPanel.IsVisible = !bodyStack.IsVisible;

                // The log records the body's state after the toggle.
                Actions.SAction(Screen.Search, ActionType.Expand, bodyStack.IsVisible.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(ApplicationPara.Search_xaml_cs_MTD_ToggleCustSearch_Tapped), sendEmail: true);
            }
        }

        #endregion
    }
}
