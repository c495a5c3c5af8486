/*
 * Lets the user pick a ruku of the current surah from a popup and shows the choice on the page. It
 * reads the stored surah id, loads that surah's marked records into the page field ayatResults,
 * labels each with its ruku number and the opening words of its first ayat, and awaits the popup's
 * close. A non-empty pick fills pageNumberLabel and enables pageNumberButton.
 */
using System;
using System.Linq;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : BasePage
    {
        
        private async void BtnSelectAyatClicked(object sender, EventArgs e)
        {
            try
            {
                // The click does nothing when the label already contains the localized Search
                // text.
                if(!sajdaLabel.Text.Contains(Utilities.GetResourceLng(AppResources.Search, language)))
                {
                    // If the stored setting cannot be converted to a number, this throws and the
                    // outer catch logs it, so no popup opens.
                    var surahId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(AppResources.SettingPrefix_Surah));
                    ayatResults = QuranDatabase.GetInstance().GetAyatsByMark(surahId);
                    if(ayatResults != null && ayatResults.Count > 0)
                    {
                        foreach (var item in ayatResults)
                        {
                            // Each item has its own try, so one failed lookup skips only that
                            // item's remaining assignments.
                            try
                            {
                                var ayat = QuranDatabase.GetInstance().GetFirstAyatInRange(item.RukuNoSurah, surahId);
                                // Split() with no arguments splits on whitespace. For ruku 3,
                                // Display becomes "3", then OrderPrefix, then the first
                                // DefaultClipWordsCount words joined by SpaceChar, then
                                // SpaceEllips.
                                if (ayat != null)
                                    item.Display = item.RukuNoSurah + AppResources.OrderPrefix + String.Join(AppResources.SpaceChar, ayat.AyatTextClean.Split().Take(Defaults.DefaultClipWordsCount)) + AppResources.SpaceEllips;
                                else
                                    item.Display = item.RukuNoSurah.ToString();
                                // Both ids take the ruku number, so a popup selection identifies a
                                // ruku rather than a single ayat.
                                item.AyatId = item.RukuNoSurah;
                                item.Id = item.RukuNoSurah;
                                item.SurahId = item.SurahId;
                            }
                            catch { }
                        }
                        var popup = new SearchPopup(ayatResults, Defaults.EnmSearchType.SurahRukuRuku, Utilities.GetResourceLng(AppResources.SurahName, language), Defaults.Screen.Search);


                        await Utilities.PushPopupAsync(popup);

                        // OrDefaultKeyValue may yield null, which the next check handles.
                        KeyValueDisplay item2 = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);

                        if (item2 != null && !string.IsNullOrEmpty(item2.Display))
                        {
                            pageNumberLabel.Text = item2.Display;
                            pageNumberButton.IsEnabled = true;
                        }
                        popup = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the current method's name and not rethrown, because
                // an async void handler has no caller to receive it.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(language));
            }
        }
    }
}
