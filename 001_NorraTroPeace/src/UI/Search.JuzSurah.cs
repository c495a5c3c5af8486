using Data;
using Localization;
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Models;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    // The juz-surah-ayah row's surah choice: the surahs of the juz picked. Its body stood in src/UI/Search.SurahButtons.cs
    // as a second BtnJuzSurahRuku_Clicked (the one kept in src/UI/Search.JuzSurahButtons.cs picks a ruku of a juz).
    public partial class Search
    {
        private async void BtnJuzSurahSurah_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!juzLabel.Text.Contains(Utilities.GetResourceLng(LangKeys.Header_SelectSurah)))
                {
                    int JuzId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Constants.SETTINGS_KEY_CACHED_SEARCH_JUZ_SURAH_RUKU_JUZ_ID));

                    List<Surah> oSurah = QuranDatabase.GetInstance().FindSurahs(JuzId);
                    if (oSurah != null && oSurah.Count > 0)
                    {
                        SearchPopup oSearchPopup = new SearchPopup(oSurah, EnmSearchType.JuzSurahSurah, Utilities.GetResourceLng(LangKeys.Tab_Surah), Screen.Search);
                        await Utilities.PushPopupAsync(oSearchPopup);

                        KeyValueDisplay oKeyValuePair = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
                        if (oKeyValuePair != null && !string.IsNullOrEmpty(oKeyValuePair.Value))
                        {
                            ayahNameLabel.Text = oKeyValuePair.Value;

                            VelraVan.Code.Utilities.RemoveSettings(Constants.SETTINGS_KEY_IS_JUZ_SURAH_RUKU_RUKU_PICKER_RESUMED);
                            ayatLabel.Text = Utilities.GetResourceLng(LangKeys.Tooltip_Play);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6332()), null);
            }
        }
    }
}
