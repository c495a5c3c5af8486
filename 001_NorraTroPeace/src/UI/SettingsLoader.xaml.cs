/*
 * Code-behind for a settings page that loads its XAML, labels itself for automation and tab
 * display, and tracks a console area's height as the page resizes. The appearing and resize
 * handlers log any exception and carry on instead of rethrowing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using VelraVan.Code;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class SettingsLoader
    {
        /// <summary>
        /// Height last accepted from Utilities.SizeChanged; it starts at 0 and is passed back into
        /// each call.
        /// </summary>
        double consoleHeight = 0;

        public SettingsLoader()
        {
            InitializeComponent();
            // The automation id is the localized settings label with the client version appended.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Dic.Lng_Settings, Localization.StringTable.GetString18()) + StApp.CLIENT_VERSION);
            Utilities.ApplyTabIconAndTitle(this);
        }

        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.SettingsLoader);

                base.OnAppearing();
                Utilities.ApplyStackLayoutBackground(stlConsoleLog);

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.SettingsLoader);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            try
            {
                var resolution = Utilities.SizeChanged(sender, consoleHeight);

                // When the flag is false, the previous height is kept.
                if (resolution.Item1)
                {
                    consoleHeight = resolution.Item2;
                }

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
