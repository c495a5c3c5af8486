// Settings.OnChoiceTapped of the first commit's Settings.2.xaml.cs, kept under a name of its own: it saves the time format
// chosen in scTimeFormat (the script and font choices have the other OnChoiceTapped, in Peace.App_UIWindows).
using System;
using Xamarin.Forms;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        private void OnTimeFormatChoiceTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                NorraTro.Peace.Models.Choices _choice = e.Item as NorraTro.Peace.Models.Choices;
                if (_choice.CategoryKey == NorraTro.Peace.Code.Defaults.ChoiceCategory.TimeFormat)
                {
                    string prev = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.TimeFormatSettingKey(), NorraTro.Peace.Code.Defaults.EnmTimeFormats.HH12.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.TimeFormatSettingKey(), _choice.TitleKey);

                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, null, Defaults.ActionSubType.PrayerTimeFormat, _choice.TitleKey, prev);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5431()));
            }
        }
    }
}
