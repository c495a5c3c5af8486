/*
 * Displays a themed loading page. The constructor loads the XAML and must run it before
 * ApplyTheme, because ApplyTheme writes to elements that InitializeComponent creates. ApplyTheme
 * runs again each time the page appears, so theme colours are read fresh on every display. Leaving
 * the page stops the activity indicator. Apart from the constructor and the base OnDisappearing
 * call, exceptions go to WriteLog and are not rethrown.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
using System;

namespace NorraTro.Peace.UI
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("UI\\SurahListLoader.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SurahListLoader : BasePage
    {
        public SurahListLoader()
        {
            this.InitializeComponent();
            // The automation id is the resource language string with PeaceResource.HashCode
            // appended.
            NorraTro.Peace.Code.Utilities.SetPageAutomationId((Xamarin.Forms.Page)this, NorraTro.Peace.Code.Utilities.GetResourceLng(PeaceResource.Culture, PeaceResource.Language) + PeaceResource.HashCode);
            NorraTro.Peace.Code.Utilities.ApplyTabIconAndTitle((Xamarin.Forms.Page)this);
            ApplyTheme();
        }

        protected override void OnAppearing()
        {
            try
            {
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingIn, Code.Defaults.Screen.SurahLoader);
                base.OnAppearing();
                // Runs on each appearance so a theme changed while the page was hidden is shown on
                // return.
                ApplyTheme();
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingOut, Code.Defaults.Screen.SurahLoader);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(PeaceResource.OnAppearing));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                // Stops the spinner so it does not keep animating after the page is hidden.
                indicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(PeaceResource.OnDisappearing));
            }
        }

        /// <summary>
        /// Holds the last width accepted from A and starts at 0.
        /// </summary>
        private double _Width;
        private void StackLayout_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // A returns a pair: a flag, and a width that is stored only when the flag is true.
                var u = Code.Utilities.A(sender, _Width);
                if (u.Item1)
                {
                    _Width = u.Item2;
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(PeaceResource.StackLayoutSizeChanged));
            }
        }
        internal void ApplyTheme()
        {
            try
            {
                var rgb = Code.Utilities.GetThemeRgbTuple(true);
                // The three-argument FromArgb gives an opaque colour, used for both the content
                // area and the menu.
                var c = System.Drawing.Color.FromArgb(rgb.Item1, rgb.Item2, rgb.Item3);
                Content_SurahLoader.BackgroundColor = c;
                StackMenu.BackgroundColor = c;

                // The same contrast colour goes to all eight labels.
                var c1 = (System.Drawing.Color)Code.Utilities.GetContrastTextColor();
                iAyah_totalLoader.TextColor = c1;
                iAyah_total2Loader.TextColor = c1;
                iAyat_Loader.TextColor = c1;
                iAyat_2Loader.TextColor = c1;
                iSurahName_Loader.TextColor = c1;
                iSurah_name_2Loader.TextColor = c1;
                iHizb_Loader.TextColor = c1;
                iHizb_2Loader.TextColor = c1;

                // This layout's background comes from the shared helper rather than from the theme
                // colour above.
                Code.Utilities.ApplyStackLayoutBackground(sl_menuLoader);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(PeaceResource.DesignSkin));
            }
        }
    }
}
