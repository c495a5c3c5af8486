/*
 * A Xamarin.Forms page whose constructor sets its automation id and tab details, and which on each
 * appearance logs entry, passes the header stack to ApplyStackLayoutBackground, reads the
 * AzkaarFromHadith setting for the current language and checks the matching radio button, then
 * logs exit. A size-change handler keeps the last measured header width in a field.
 */
using System;
using NorraTro.Peace.Code;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AzkaarLoader : BasePage
    {
        /// <summary>
        /// Last width returned by SetHeaderBackgroundText; it starts at 0 and is fed back on each
        /// size change.
        /// </summary>
        private double width = 0;
        public AzkaarLoader()
        {
            InitializeComponent();   
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Localization.StringTable.MH(), Localization.StringTable.GetString18()) + Localization.StringTable.aHw());
            Utilities.ApplyTabIconAndTitle(this);
        }
        protected override void OnAppearing()
        {
            try
            {
                #region Control loader
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.AzkaarLoader);
                base.OnAppearing();
                Utilities.ApplyStackLayoutBackground(stkHeader);
                string azkaarFromHadith = VelraVan.Code.Utilities.GetSettings(Utilities.GetLanguage(), Defaults.ChoiceTitleKey.AzkaarFromHadith);
                // The setting value is compared with each radio button's ClassId, so stored values
                // must equal those ids; a null or unmatched value checks nothing.
                LoadSfRdlRadioGrp(rdlRadioGrp, azkaarFromHadith);
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.AzkaarLoader);
                #endregion
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Utilities.GetLanguage()));
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            try
            {
                var (success, measuredWidth, message) = Utilities.SetHeaderBackgroundText(sender, width);
                // A failed measurement keeps the previous width, so the next call still gets the
                // last good value.
                if (success) { width = measuredWidth; }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Utilities.GetLanguage()));
            }
        }
        private void LoadSfRdlRadioGrp(Syncfusion.XForms.Buttons.SfRadioGroup rdlRadioGrp, string txt)
        {
            try
            {
                foreach (Element child in rdlRadioGrp.GetChildren())
                {
                    // Children that are not SfRadioButton are skipped, and the break means only
                    // the first button with a matching ClassId is checked, even if ids repeat.
                    if (child is Syncfusion.XForms.Buttons.SfRadioButton rdl && rdl.ClassId == txt)
                    {
                        rdl.IsChecked = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Utilities.GetLanguage()));
            }
        }
    }
}
