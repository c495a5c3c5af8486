/*
 * A page that sets its automation id, tab icon and title when built, styles a separator layout
 * each time it appears, and keeps the last height accepted from a measuring label's size changes.
 */
using System;

using NorraTro.Peace.Code;

using Xamarin.Forms.Xaml;

using static NorraTro.Peace.Code.Defaults;

#nullable disable

namespace NorraTro.Peace.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HadithsLoader : BasePage
{
    #region Fields (1)

    /// <summary>
    /// Last accepted label height; starts at zero and is passed back into each size check.
    /// </summary>
    private double MeasuredHeight = 0;

    #endregion Fields

    #region Constructors (1)

    public HadithsLoader()
    {
        InitializeComponent();

        // The automation id joins a localized resource string with a further string-table value.
        Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Localization.StringTable.Mf(), Localization.StringTable.GetString18()) + Localization.StringTable.aHw());

        Utilities.ApplyTabIconAndTitle(this);
    }

    #endregion Constructors

    #region Methods (2)

    // Protected Methods (1) 

    protected override void OnAppearing()
    {
        try
        {
            // Entry and exit logs bracket the appearance work; a throw in between skips the exit
            // log and is logged instead of propagating.
            Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.HadithLoader);

            base.OnAppearing();

            Utilities.ApplyStackLayoutBackground(SeparatorLayout);

            Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.HadithLoader);
        }
        catch (Exception xx)
        {
            Utilities.WriteLog(xx, VelraVan.Code.Utilities.GetCurrentMethod());
        }
    }

    // Private Methods (1) 

    private void OnMeasureLabelSizeChanged(object sender, EventArgs e)
    {
        try
        {
            (bool, double, string) isReceived = Utilities.A(sender, MeasuredHeight);

            // Only a true first element replaces the stored height; otherwise the earlier value
            // stays.
            if (isReceived.Item1)
            {
                MeasuredHeight = isReceived.Item2;
            }
        }
        catch (Exception xx)
        {
            Utilities.WriteLog(xx, VelraVan.Code.Utilities.GetCurrentMethod());
        }
    }

    #endregion Methods
}
