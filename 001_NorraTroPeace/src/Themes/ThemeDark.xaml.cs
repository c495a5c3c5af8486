/*
 * Builds the dark theme's resource dictionary from its XAML and records Themer.Dark in the shared
 * Constants.AppThemer setting.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using VelraVan.Code;
using static VelraVan.Code.Enums;

using NorraTro.Peace.Controls;
using NorraTro.Peace.Code;

using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfGauge.XForms;
using Syncfusion.XForms.Themes;

namespace NorraTro.Peace.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeDark: ResourceDictionary
    {
        #region _
        public ThemeDark()
        {
            try
            {
                InitializeComponent();

                // Runs only after InitializeComponent returns, so a failed XAML load leaves
                // AppThemer at its previous value.
                Constants.AppThemer = Themer.Dark;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
