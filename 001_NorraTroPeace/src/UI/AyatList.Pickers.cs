/*
 * Event handlers for the ayat screen that open search popups for picking an ayat in the current
 * juz, an ayat from a list keyed on the current ayat index, a juz or hizb quarter, or a page, plus
 * a context action that shares one ayat. Each picker follows the same path: it reads rows from the
 * QuranDatabase singleton, writes display text onto those row objects, pushes a SearchPopup, and
 * awaits PopupClosedTask. It then passes the result through OrDefaultKeyValue, records a Jump
 * action through Actions.SAction, and reloads the view with SetupPage. The handlers read shared
 * page state (CurrentJuzId, CurrentHizbQuarterId, AyatList.CurrentAyatIndex,
 * AyatList.BismillahHeaderShown) to build analytics text and to choose what to reload. Every
 * handler catches all exceptions and writes them to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NorraTro.Peace.Models;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using Data;
using Localization;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        /// <summary>
        /// The ayat comes from the tapped MenuItem's CommandParameter, so a parameter that is not
        /// an Ayat throws InvalidCastException, which lands in the catch below rather than escaping
        /// this async void handler.
        /// </summary>
        private async void CmdReciteTelawat_Clicked(object sender, EventArgs e)
        {
            try
            {
                var ayat = (Ayat)((MenuItem)sender).CommandParameter;

                await ProcessAyatAsync(ayat);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6092()));
            }
        }

        /// <summary>
        /// Returns true only when the ayat is non-null and both the analytics call and the share
        /// call finish; a null ayat or any exception gives false.
        /// </summary>
        private async Task<bool> ProcessAyatAsync(Ayat ayat)
        {
            try
            {
                if (ayat != null)
                {
                    // The action is recorded before sharing, so it is logged even if the share
                    // call then throws.
                    Actions.SAction(Screen.Ayat, ActionType.Share, StringTable.SurahLabel() + ayat.SurahId.ToString() + StringTable.AyatLabel() + ayat.AyatId.ToString(), ActionSubType.Share, BuildAnalyticsCounters(), Utilities.GetTimeStamp(), BuildAnalyticsSettings(), BuildRemarks());
                    // The share title joins the app name resource and the app title resource with
                    // a separator, and both lookups use the same fallback argument.
                    await VelraVan.Code.Utilities.ShareUri(BuildShareText(ayat), Utilities.GetResourceLng(StringTable.AppNameKey(), StringTable.GetString18()) + StringTable.GetString142() + Utilities.GetResourceLng(StringTable.AppTitleKey(), StringTable.GetString18()));

                    return true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ProcessAyatMethodName()));
            }

            return false;
        }

        private async void OnJuzAyatPickerClicked(object sender, EventArgs e)
        {
            try
            {
                // The returned Ayat objects are changed in place: their Display text is
                // overwritten below before they are handed to the popup.
                List<Ayat> ayats = QuranDatabase.GetInstance().GetRukuAyatsByJuz(CurrentJuzId);

                if (ayats != null && ayats.Count > 0)
                {
                    foreach (var ayat in ayats)
                    {
                        ayat.Display = ayat.AyatId.ToString() + StringTable.GetString28() + ayat.AyatStart + StringTable.DisplaySuffix();

                        // Rows that begin a surah get surah details appended to the label that was
                        // just built.
                        if (ayat.IsSurahStart == 1)
                        {
                            ayat.Display = Utilities.AppendSurahInfo(ayat.Display, ayat.SurahId);
                        }
                    }

                    var popup = new SearchPopup(ayats, EnmSearchType.AyatListAyat, Utilities.GetResourceLng(StringTable.AyatPickerTitleKey(), StringTable.GetString18()), Screen.Ayat, JuzDisplayName, null, null, false);

                    await Utilities.PushPopupAsync(popup);

                    // A popup closed without a choice yields null or an empty Value, and in that
                    // case nothing is logged or reloaded.
                    var selected = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);

                    if (selected != null && !string.IsNullOrEmpty(selected.Value))
                    {
                        Actions.SAction(Screen.Ayat, ActionType.Jump, StringTable.ActionValuePrefix() + AyatList.CurrentAyatIndex.ToString() + StringTable.GetText6093() + CurrentJuzId.ToString() + StringTable.ActionBismillahPrefix() + AyatList.BismillahHeaderShown.ToString() + StringTable.ActionDisplayPrefix() + selected.Display + StringTable.GetText6094() + selected.Value, ActionSubType.JuzAyat, BuildAnalyticsCounters(), Utilities.GetTimeStamp(), BuildAnalyticsSettings(), BuildRemarks());

                        // Value is parsed as an ayat index, and a non-numeric Value throws
                        // FormatException, which is caught below. The third argument is -1 where
                        // OnJuzPickerClicked passes a hizb quarter id.
                        SetupPage(CurrentJuzId, true, -1, false, Convert.ToInt32(selected.Value), true, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6095()));
            }
        }

        private async void OnSurahAyatPickerClicked(object sender, EventArgs e)
        {
            try
            {
                List<Ayat> ayats = QuranDatabase.GetInstance().GetAyatsByRevelation(AyatList.CurrentAyatIndex);

                if (ayats != null && ayats.Count > 0)
                {
                    // Starting at -1 makes the first row always receive juz details; after that
                    // only rows whose JuzId differs from the row before do. For example, rows with
                    // JuzId 3, 3, 4 mark only the first and the third.
                    int lastJuzId = -1;

                    foreach (var ayat in ayats)
                    {
                        ayat.Display = ayat.AyatId.ToString() + StringTable.GetString28() + ayat.AyatStart + StringTable.DisplaySuffix();

                        if (ayat.JuzId != lastJuzId)
                        {
                            lastJuzId = ayat.JuzId;
                            ayat.Display = Utilities.AppendJuzInfo(ayat.Display, ayat.JuzId);
                        }
                    }

                    var popup = new SearchPopup(ayats, EnmSearchType.AyatListAyat, Utilities.GetResourceLng(StringTable.AyatPickerTitleKey(), StringTable.GetString18()), Screen.Ayat, SurahDisplayName, null, null, false);

                    await Utilities.PushPopupAsync(popup);

                    var selected = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);

                    if (selected != null && !string.IsNullOrEmpty(selected.Value))
                    {
                        Actions.SAction(Screen.Ayat, ActionType.Jump, StringTable.ActionValuePrefix() + AyatList.CurrentAyatIndex.ToString() + StringTable.ActionBismillahPrefix() + AyatList.BismillahHeaderShown.ToString() + StringTable.ActionDisplayPrefix() + selected.Display + StringTable.GetText6094() + selected.Value, ActionSubType.SurahAyat, BuildAnalyticsCounters(), Utilities.GetTimeStamp(), BuildAnalyticsSettings(), BuildRemarks());

                        // AyatList.CurrentAyatIndex goes in the first argument with false in the
                        // second, where the juz ayat picker passes CurrentJuzId with true.
                        SetupPage(AyatList.CurrentAyatIndex, false, -1, false, Convert.ToInt32(selected.Value), true, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6096()));
            }
        }

        private async void OnJuzPickerClicked(object sender, EventArgs e)
        {
            try
            {
                List<Juz> juzList = QuranDatabase.GetInstance().GetJuzSorted();

                // Each row falls into one of three label cases. Para-start rows in right-to-left
                // layout leave out JuzNameEn, other para-start rows include it, and the remaining
                // rows describe a hizb quarter. DisplayEx2 is set only for para-start rows.
                foreach (var juz in juzList)
                {
                    if (juz.IsParaStart == 1 && Utilities.IsRtl())
                    {
                        // The preview removes one marker string from AyatTextClean, splits on
                        // whitespace, and keeps the first PreviewWordCount pieces. If
                        // PreviewWordCount is 5, a 12-word text shows its first 5 words. Split()
                        // keeps empty entries, so doubled spaces use up preview slots.
                        juz.DisplayEx1 = juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName + Environment.NewLine + juz.AyatId + StringTable.GetString166() + juz.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(), juz.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.PreviewWordCount)) + StringTable.DisplaySuffix();
                        juz.DisplayEx2 = juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName;
                    }
                    else if (juz.IsParaStart == 1)
                    {
                        juz.DisplayEx1 = juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName + StringTable.GetString28() + juz.JuzNameEn + Environment.NewLine + juz.AyatId + StringTable.GetString166() + juz.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(), juz.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.PreviewWordCount)) + StringTable.DisplaySuffix();
                        juz.DisplayEx2 = juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName + StringTable.GetString28() + juz.JuzNameEn;
                    }
                    else
                    {
                        juz.DisplayEx1 = Utilities.GetResourceLng(StringTable.HizbQuarterKey(), StringTable.GetString18()) + StringTable.GetString142() + juz.HizbQuarterNoPart + StringTable.GetString166() + juz.Hizb + Environment.NewLine + juz.AyatId + StringTable.GetString166() + juz.SurahId + StringTable.GetString28() + string.Join(StringTable.GetString142(), juz.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.PreviewWordCount)) + StringTable.DisplaySuffix();
                    }
                }

                var popup = new SearchPopup(juzList, EnmSearchType.AyatListJuzHizb, Utilities.GetResourceLng(StringTable.JuzPickerTitleKey(), StringTable.GetString18()), Screen.Ayat, null, null, null, true);

                await Utilities.PushPopupAsync(popup);

                var selected = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);

                // A selection needs both parts: Value holds the juz id and Key holds the hizb
                // quarter id.
                if (selected != null && !string.IsNullOrEmpty(selected.Value) && !string.IsNullOrEmpty(selected.Key))
                {
                    int juzId = Convert.ToInt32(selected.Value);
                    int hizbQuarterId = Convert.ToInt32(selected.Key);

                    // The reload is skipped only when the header is already shown and both the juz
                    // and the hizb quarter match the current ones, so picking the current position
                    // again does nothing.
                    if (!AyatList.BismillahHeaderShown || CurrentJuzId != juzId || CurrentHizbQuarterId != hizbQuarterId)
                    {
                        Actions.SAction(Screen.Ayat, ActionType.Jump, StringTable.ActionValuePrefix() + selected.Value + StringTable.ActionBismillahPrefix() + AyatList.BismillahHeaderShown.ToString() + StringTable.GetText6098() + selected.Key, ActionSubType.Juz, BuildAnalyticsCounters(), Utilities.GetTimeStamp(), BuildAnalyticsSettings(), BuildRemarks());

                        // The parsed Key goes in the hizb quarter position and -2 goes where the
                        // other pickers pass an ayat index or -1.
                        SetupPage(juzId, true, Convert.ToInt32(selected.Key), false, -2, true, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6099()));
            }
        }

        private async void OnPagePickerClicked(object sender, EventArgs e)
        {
            try
            {
                // Each returned row stands for one page and is labeled by its PageNo.
                List<Ayat> ayats = QuranDatabase.GetInstance().GetPageFirstAyats();

                if (ayats != null && ayats.Count > 0)
                {
                    foreach (var ayat in ayats)
                    {
                        ayat.Display = ayat.PageNo.ToString() + StringTable.GetString28() + string.Join(StringTable.GetString142(), ayat.AyatTextClean.Split().Take(Defaults.PreviewWordCount)) + StringTable.DisplaySuffix();

                        if (ayat.IsSurahStart == 1)
                        {
                            ayat.Display = Utilities.AppendSurahInfo(ayat.Display, ayat.SurahId);
                        }

                        // A row can receive both surah and juz details; surah details are appended
                        // first.
                        if (ayat.IsJuzStart == 1)
                        {
                            ayat.Display = Utilities.AppendJuzInfo(ayat.Display, ayat.JuzId);
                        }

                        // AyatId and Id are overwritten with the page number, so the popup rows
                        // and their selected Value carry page numbers, and these objects no longer
                        // hold their real ayat ids.
                        ayat.AyatId = ayat.PageNo;
                        ayat.Id = ayat.PageNo;
                    }

                    var popup = new SearchPopup(ayats, EnmSearchType.AyatListPage, Utilities.GetResourceLng(StringTable.PagePickerTitleKey(), StringTable.GetString18()), Screen.Ayat, null, null, null, false);

                    await Utilities.PushPopupAsync(popup);

                    var selected = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);

                    if (selected != null && !string.IsNullOrEmpty(selected.Value))
                    {
                        // Value is parsed as a page number here, not as an ayat index.
                        int pageNo = Convert.ToInt32(selected.Value);

                        // The lookup result replaces the list shown in the popup, and only its
                        // first row's JuzId and Id are used for SetupPage.
                        ayats = QuranDatabase.GetInstance().GetAyatsByJuz(pageNo);

                        // When the lookup returns no rows, the page is not reloaded, but the Jump
                        // action below is still recorded.
                        if (ayats != null && ayats.Count > 0)
                        {
                            SetupPage(ayats[0].JuzId, true, -1, false, ayats[0].Id, true, false, false);
                        }

                        Actions.SAction(Screen.Ayat, ActionType.Jump, StringTable.ActionValuePrefix() + AyatList.CurrentAyatIndex.ToString() + StringTable.ActionBismillahPrefix() + AyatList.BismillahHeaderShown.ToString() + StringTable.ActionDisplayPrefix() + selected.Display + StringTable.GetText6094() + selected.Value, ActionSubType.Page, BuildAnalyticsCounters(), Utilities.GetTimeStamp(), BuildAnalyticsSettings(), BuildRemarks());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6100()));
            }
        }
    }
}
