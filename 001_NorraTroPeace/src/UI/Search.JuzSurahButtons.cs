/*
 * Binds the Search page's named XAML controls to fields, opens the ayat list as a modal page, and
 * handles the picker buttons for the juz/ruku and juz/surah/ayat selections. Each picker handler
 * loads rows from the QuranDatabase instance and gives every row a Display string. It then shows a
 * SearchPopup, awaits its PopupClosedTask, and updates labels and buttons from the chosen
 * KeyValueDisplay. Handlers share state through the settings store (GetSettings/RemoveSettings
 * keys), the ayatResults field and the label texts, whose placeholder text blocks the ruku and
 * ayat pickers. BindControls has to run before any handler, because the handlers read the fields
 * it sets.
 */
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using VelraVan.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class Search : BasePage
    {
        #region Functions

        /// <summary>
        /// Loads the page's XAML at runtime, then fills each control field by looking up its name,
        /// which comes from StringTable. A name that matches no element in the loaded tree leaves
        /// its field null, and the first handler that uses that field throws into its catch block.
        /// </summary>
        private void BindControls()
        {
            // This must come before the lookups, because FindByName searches the element tree this
            // call builds.
            this.LoadFromXaml(typeof(Search));
            rootLayout = this.FindByName<AbsoluteLayout>(StringTable.RootLayoutName());
            contentStack = this.FindByName<StackLayoutCustom>(StringTable.ContentStackName());
            loadingIndicator = this.FindByName<ActivityIndicator>(StringTable.GetString580());
            scrollView = this.FindByName<ScrollView>(StringTable.ScrollViewName());
            collapsedPanel = this.FindByName<StackLayout>(StringTable.CollapsedPanelName());
            bodyStack = this.FindByName<StackLayout>(StringTable.BodyStackName());
            surahNumberLabel = this.FindByName<Label>(StringTable.SurahNumberLabelName());
            ayahNumberLabel = this.FindByName<Label>(StringTable.AyahNumberLabelName());
            ayahNumberButton = this.FindByName<ImageButtonCustom>(StringTable.AyahNumberButtonName());
            juzLabel = this.FindByName<Label>(StringTable.JuzLabelName());
            ayahNameLabel = this.FindByName<Label>(StringTable.AyahNameLabelName());
            ayatLabel = this.FindByName<Label>(StringTable.AyatLabelName());
            juzNumberButton = this.FindByName<ImageButtonCustom>(StringTable.JuzNumberButtonName());
            juzRukuLabel = this.FindByName<Label>(StringTable.JuzRukuLabelName());
            rukuNumberLabel = this.FindByName<Label>(StringTable.RukuNumberLabelName());
            rukuNumberButton = this.FindByName<ImageButtonCustom>(StringTable.RukuNumberButtonName());
            sajdaLabel = this.FindByName<Label>(StringTable.SajdaLabelName());
            pageNumberLabel = this.FindByName<Label>(StringTable.PageNumberLabelName());
            pageNumberButton = this.FindByName<ImageButtonCustom>(StringTable.PageNumberButtonName());
            sajdaNumberLabel = this.FindByName<Label>(StringTable.SajdaNumberLabelName());
            sajdaNumberButton = this.FindByName<ImageButtonCustom>(StringTable.SajdaNumberButtonName());
            pageLabel = this.FindByName<Label>(StringTable.PageLabelName());
            pageButton = this.FindByName<ImageButtonCustom>(StringTable.PageButtonName());
            headerImage = this.FindByName<Image>(StringTable.HeaderImageName());
            choicesStack = this.FindByName<StackLayout>(StringTable.ChoicesStackName());
            choicesGroup = this.FindByName<ChoicesGroup>(StringTable.ChoicesGroupName());
            searchEntry = this.FindByName<Entry>(StringTable.SearchEntryName());
            clearButton = this.FindByName<ImageButtonCustom>(StringTable.ClearButtonName());
            filterStack = this.FindByName<StackLayout>(StringTable.FilterStackName());
            descriptionLabel = this.FindByName<LabelDescriptionNormal>(StringTable.DescriptionLabelName());
            exactMatchSwitch = this.FindByName<Switch>(StringTable.ExactMatchSwitchName());
            normalizeSwitch = this.FindByName<Switch>(StringTable.NormalizeSwitchName());
            summaryLabel = this.FindByName<LabelDescriptionNormal>(StringTable.SummaryLabelName());
            resultsList = this.FindByName<ListViewCustom>(StringTable.ResultsListName());
        }

        /// <summary>
        /// Pushes an AyatList modal page for the Search screen with the given surah, translation
        /// flag, juz and ruku. The page is pushed on the UI thread, and this method returns without
        /// waiting for navigation to finish.
        /// </summary>
        private void OpenAyat(int surahId, bool hasTranslation, int juzId, int rukuId)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // isBusy and the loading indicator are reset only after the push succeeds. If
                    // PushModalAsync throws, control jumps to the catch, so isBusy and the
                    // indicator keep their current state.
                    await Navigation.PushModalAsync(new AyatList(NorraTro.Peace.Code.Defaults.Screen.Search,
                        surahId,
                        hasTranslation,
                        juzId,
                        rukuId));

                    isBusy = false;
                    loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                }
                catch (Exception ex)
                {
                    // The lambda is async void, so any exception has to be caught and logged here,
                    // or it would surface on the UI thread.
                    NorraTro.Peace.Code.Utilities.WriteLog(ex,
                        VelraVan.Code.Utilities.GetCurrentMethod(StringTable.OpenAyatMethodName()),
                        StringTable.OpenAyatLogText(),
                        null, null, true);
                }
            });
        }

        #endregion
        #region Events

        /// <summary>
        /// Juz picker for the juz/ruku section. Choosing a juz resets any earlier ruku choice, and
        /// BtnJuzSurahRuku_Clicked relies on that.
        /// </summary>
        private async void BtnJuzSurahJuz_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var datasource = QuranDatabase.GetInstance().GetJuzCatalog();
                // A null or empty catalog shows no popup and changes nothing.
                if (datasource != null && datasource.Count > 0)
                {
                    foreach(var o in datasource)
                    {
                        // The RTL layout leaves out JuzNameEn; otherwise both forms match. Each
                        // Display is: juz id, separator, name(s), a line break, ayat id,
                        // separator, surah id, separator, preview words, end marker.
                        if (NorraTro.Peace.Code.Utilities.IsRtl())
                        {
                            // Split with an empty char array splits on whitespace. Empty entries
                            // from repeated spaces are kept and count toward Take. Example: if
                            // PreviewWordCount were 5 and the cleaned text had 12 words with
                            // single spaces, only the first 5 are joined.
                            o.Display = o.JuzId + StringTable.GetString28() + o.JuzName + Environment.NewLine + o.AyatId +
                                StringTable.GetString166() + o.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(),
                                o.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split(System.Array.Empty<char>()).Take(Defaults.PreviewWordCount)) + StringTable.DisplayEnd();
                        }
                        else
                        {
                            o.Display = o.JuzId + StringTable.GetString28() + o.JuzName + StringTable.GetString28() + o.JuzNameEn + Environment.NewLine + o.AyatId +
                                StringTable.GetString166() + o.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(),
                                o.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split(System.Array.Empty<char>()).Take(Defaults.PreviewWordCount)) + StringTable.DisplayEnd();
                        }
                    }

                    // Search type JuzRukuJuz tells the popup which selection this is. The title
                    // text comes from the resource lookup.
                    var popUp = new Controls.SearchPopup(datasource,
                            NorraTro.Peace.Code.Defaults.EnmSearchType.JuzRukuJuz,
                            NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectJuzTitleKey(), StringTable.GetString18()), NorraTro.Peace.Code.Defaults.Screen.Search);
                    await NorraTro.Peace.Code.Utilities.PushPopupAsync(popUp);
                    KeyValueDisplay resultObj = NorraTro.Peace.Code.Utilities.OrDefaultKeyValue(await popUp.PopupClosedTask);
                    // A cancelled or empty choice (null result or empty Value) leaves the labels
                    // and settings untouched.
                    if (resultObj != null && !string.IsNullOrEmpty(resultObj.Value))
                    {
                        // The label shows the chosen Value, not its Display text.
                        juzRukuLabel.Text = resultObj.Value;
                        juzNumberButton.IsEnabled = true;
                        // Removing the stored ruku and resetting its label to the prompt drops a
                        // ruku that belonged to the previously chosen juz.
                        VelraVan.Code.Utilities.RemoveSettings(StringTable.RukuSettingKey());

                        rukuNumberLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectRukuKey(), StringTable.GetString18());
                    }
                    // This only drops the local reference; the popup itself was already awaited to
                    // completion.
                    popUp = null;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex,
                    VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6328()), null, null, null, true);
            }
        }

        /// <summary>
        /// Ruku picker for the juz chosen above.
        /// </summary>
        private async void BtnJuzSurahRuku_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Returns at once while the juz label still contains the placeholder text, meaning
                // no juz has been chosen yet.
                if (juzRukuLabel.Text.Contains(NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.PlaceholderKey(), StringTable.GetString18()))) { return; }
                // The id is read from the settings store under the juz/ruku key. A value that
                // Convert.ToInt32 cannot parse throws and ends in the outer catch.
                int surahId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.JuzRukuSettingKey()));

                // The result is kept in the shared ayatResults field, so each ruku or ayat lookup
                // replaces what the previous one stored.
                ayatResults = QuranDatabase.GetInstance().GetAyatsByTag(surahId);
                if (ayatResults != null && ayatResults.Count > 0)
                {
                    foreach (var dr in ayatResults)
                    {

                        // A row that throws is skipped silently and keeps its earlier Display and
                        // ids, while the loop moves on to the next row.
                        try
                        {
                            // The preview comes from the first ayat of that ruku. Unlike the juz
                            // list, no text is removed before splitting.
                            Ayat ayat = QuranDatabase.GetInstance().GetFirstAyatInSpan(dr.RukuNoJuz, surahId);
                            if (ayat != null)
                            {
                                dr.Display = dr.RukuNoJuz + StringTable.GetString28() + string.Join(StringTable.GetString142(),
                                    ayat.AyatTextClean.Split(System.Array.Empty<char>()).Take(Defaults.PreviewWordCount)) + StringTable.DisplayEnd();
                            }
                            else
                            {
                                // With no ayat found, the row still shows its ruku number so it
                                // stays selectable.
                                dr.Display = dr.RukuNoJuz.ToString();
                            }
                            // Both ids are set to the ruku number, so a chosen row carries the
                            // ruku number rather than an ayat id.
                            dr.AyatId = dr.RukuNoJuz;
                            dr.Id = dr.RukuNoJuz;
                        }
                        catch
                        { }
                    }

                    var popUp = new Controls.SearchPopup(ayatResults,
                            NorraTro.Peace.Code.Defaults.EnmSearchType.JuzRukuRuku,
                            NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectRukuTitleKey(), StringTable.GetString18()), NorraTro.Peace.Code.Defaults.Screen.Search);
                    await NorraTro.Peace.Code.Utilities.PushPopupAsync(popUp);
                    KeyValueDisplay resultObj = NorraTro.Peace.Code.Utilities.OrDefaultKeyValue(await popUp.PopupClosedTask);
                    // The ruku check and label use Display, whereas the juz picker uses Value.
                    if (resultObj != null && !string.IsNullOrEmpty(resultObj.Display))
                    {
                        rukuNumberLabel.Text = resultObj.Display;
                        rukuNumberButton.IsEnabled = true;
                    }
                    popUp = null;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex,
                    VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6329()), null, null, null, true);
            }
        }

        /// <summary>
        /// Ayat picker for the juz/surah section. It returns early while the surah label still
        /// contains the placeholder text.
        /// </summary>
        private async void BtnJuzSurahAyat_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                if (ayahNameLabel.Text.Contains(NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.PlaceholderKey(), StringTable.GetString18()))) { return; }
                // Both juz and surah ids come from the settings store. A value that
                // Convert.ToInt32 cannot parse throws and is logged by the catch below.
                int juzId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.JuzSettingKey()));
                int surahId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.SurahSettingKey()));

                // Replaces the shared ayatResults with the ayats in this juz/surah span. Each
                // row's Display is its ayat id, a separator, its AyatStart text and the end
                // marker.
                ayatResults = QuranDatabase.GetInstance().GetAyatsInSpan(juzId, surahId);
                if (ayatResults != null && ayatResults.Count > 0)
                {
                    foreach(var dr in ayatResults)
                    {
                        dr.Display = dr.AyatId + StringTable.GetString28() + dr.AyatStart + StringTable.DisplayEnd();
                    }

                    var popUp = new Controls.SearchPopup(ayatResults,
                            NorraTro.Peace.Code.Defaults.EnmSearchType.JuzSurahAyat,
                            NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectAyatTitleKey(), StringTable.GetString18()), NorraTro.Peace.Code.Defaults.Screen.Search);
                    await NorraTro.Peace.Code.Utilities.PushPopupAsync(popUp);
                    KeyValueDisplay resultObj = NorraTro.Peace.Code.Utilities.OrDefaultKeyValue(await popUp.PopupClosedTask);
                    // A null result or empty Display leaves the ayat label unchanged.
                    if (resultObj != null && !string.IsNullOrEmpty(resultObj.Display))
                    {
                        ayatLabel.Text = resultObj.Display;
                        juzNumberButton.IsEnabled = true;
                    }
                    popUp = null;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex,
                    VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6330()), null, null, null, true);
            }
        }

        /// <summary>
        /// Juz picker for the juz/surah/ayat section. It builds the same Display strings as
        /// BtnJuzSurahJuz_Clicked but opens the popup with type JuzSurahJuz.
        /// </summary>
        private async void BtnJuzSurahJuzClear_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var datasource = QuranDatabase.GetInstance().GetJuzCatalog();
                if (datasource != null && datasource.Count > 0)
                {
                    foreach(var o in datasource)
                    {
                        // The same RTL rule applies as in the other juz picker: RTL drops
                        // JuzNameEn, and the whitespace split keeps empty entries when counting
                        // preview words.
                        if (NorraTro.Peace.Code.Utilities.IsRtl())
                        {
                            o.Display = o.JuzId + StringTable.GetString28() + o.JuzName + Environment.NewLine + o.AyatId +
                                StringTable.GetString166() + o.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(),
                                o.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split(System.Array.Empty<char>()).Take(Defaults.PreviewWordCount)) + StringTable.DisplayEnd();
                        }
                        else
                        {
                            o.Display = o.JuzId + StringTable.GetString28() + o.JuzName + StringTable.GetString28() + o.JuzNameEn + Environment.NewLine + o.AyatId +
                                StringTable.GetString166() + o.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(),
                                o.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split(System.Array.Empty<char>()).Take(Defaults.PreviewWordCount)) + StringTable.DisplayEnd();
                        }
                    }

                    var popUp = new Controls.SearchPopup(datasource,
                            NorraTro.Peace.Code.Defaults.EnmSearchType.JuzSurahJuz,
                            NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectJuzTitleKey(), StringTable.GetString18()), NorraTro.Peace.Code.Defaults.Screen.Search);
                    if (popUp != null)
                    {
                        await NorraTro.Peace.Code.Utilities.PushPopupAsync(popUp);
                        KeyValueDisplay resultObj = NorraTro.Peace.Code.Utilities.OrDefaultKeyValue(await popUp.PopupClosedTask);
                        // A chosen juz clears the stored surah and ayat and resets both labels to
                        // their prompts, because they may not belong to the new juz.
                        if (resultObj != null && !string.IsNullOrEmpty(resultObj.Value))
                        {
                            juzLabel.Text = resultObj.Value;
                            VelraVan.Code.Utilities.RemoveSettings(StringTable.SurahSettingKey());
                            ayahNameLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectSurahKey(), StringTable.GetString18());
                            VelraVan.Code.Utilities.RemoveSettings(StringTable.AyatSettingKey());
                            ayatLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng(StringTable.SelectAyatKey(), StringTable.GetString18());
                        }
                        popUp = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading, showing or reading the popup ends here and is logged
                // under this method's name, leaving the current selections as they were.
                NorraTro.Peace.Code.Utilities.WriteLog(ex,
                    VelraVan.Code.Utilities.GetCurrentMethod(StringTable.JuzClearMethodName()), null, null, null, true);
            }
        }

        #endregion
    }
}
