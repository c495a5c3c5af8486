/*
 * A Xamarin.Forms page whose constructor builds its XAML, sets an automation id from localized
 * strings and applies its tab icon and title. When the page appears, it styles the progress
 * layout's background between an entry log and an exit log. A label's size-changed handler keeps a
 * bar height across events. Both handlers log exceptions instead of rethrowing them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasbeehLoader : BasePage
    {
        #region Variables
        /// <summary>
        /// Starts at 0 and is passed back into every size-changed call, so each call sees the last
        /// accepted height.
        /// </summary>
        private double _barHeight;
        #endregion Variables

        #region TasbeehLoader
        public TasbeehLoader()
        {
            InitializeComponent();

            // The id is the localized lookup result with a second string appended.
            SetPageAutomationId(this, GetResourceLng(Localization.StringTable.Mi(), Localization.StringTable.GetString18()) + Localization.StringTable.aHw());
            ApplyTabIconAndTitle(this);
        }
        #endregion TasbeehLoader



        #region Events
        protected override void OnAppearing()
        {
            try
            {
                LogLevelScreen(EnmLevels.AppearingIn, Screen.TasbeehLoader);
                base.OnAppearing();

                ApplyStackLayoutBackground(StkLayTasbeehLoaderProgress);
                LogLevelScreen(EnmLevels.AppearingOut, Screen.TasbeehLoader);
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }

        private void LblTasbeehLoaderProgressHeightZero_OnSizeChanged(object sender, EventArgs e)
        {
            try
            {
                var result = GetHeightZero(sender, _barHeight);
                // When Item1 is false, the earlier height is kept.
                if (result.Item1)
                {
                    _barHeight = result.Item2;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, GetCurrentMethod());
            }
        }
        #endregion Events
    }
}
