/*
 * Decides the app's start page the first time this splash page appears in the process. On that
 * first appearance, it checks the DayStatus setting: if the setting is still false, it sets it
 * true and shows the Intro page; otherwise it shows the Quran page. Both pages are pushed modally.
 * Exceptions are logged, not rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using Syncfusion.SfListView.XForms;
using Xamarin.Essentials;
using Syncfusion.SfGauge.XForms;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfProgressBar.XForms;
using Plugin.DeviceInfo;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using Xamarin.Forms.Internals;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Loading : ContentPage
    {
        /// <summary>
        /// Static, so every Loading instance shares it; once set, later appearances skip navigation
        /// until the process restarts.
        /// </summary>
        private static bool FirstOpen;

        public Loading()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingIn, Code.Defaults.Screen.Loading);
                base.OnAppearing();

                if (!FirstOpen)
                {
                    // Set before navigating, so a failure inside LoadDefaultPage is not retried on
                    // the next appearance.
                    FirstOpen = true;

                    LoadDefaultPage();
                }

                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingOut, Code.Defaults.Screen.Loading);

            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        void LoadDefaultPage()
        {
            try
            {
                Quran.SAction(Code.Defaults.Screen.Loading, true, Code.Defaults.ActionSubType.Enter);

                // A missing setting falls back to FalseByte, so a fresh install takes the Intro
                // branch.
                if (VelraVan.Code.Utilities.GetSettings(Defaults.Settings.DayStatus, VelraVan.Code.Defaults.FalseByte) == VelraVan.Code.Defaults.FalseByte)
                {
                    // Stored before the push, so Intro is shown only once across launches.
                    VelraVan.Code.Utilities.SetSettings(Defaults.Settings.DayStatus, VelraVan.Code.Defaults.TrueByte);

                    // The push is not awaited, so an exception it raises after its first await
                    // will not reach this catch.
                    Navigation.PushModalAsync(new Intro(), true);
                }
                else
                {
                    Navigation.PushModalAsync(new Quran(), true);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
