// Small members of pages and effects that their files use and none holds.
using System;
using Xamarin.Forms;

namespace NorraTro.Peace.Effects
{
    // the themes the switch effects know ("DARK" is the default of CurrentTheme)
    internal enum ThemeType
    {
        DARK,
        LIGHT
    }
}

namespace NorraTro.Peace.UI
{
    public partial class HijriCalendar
    {
        private sealed partial class CellBuilder
        {
            // the views the cells are built among (template, list, section, stacks, scroll, page)
            internal object[] Values;
        }
    }

    public partial class QiblaDirection
    {
        // the readout row's button: start reading the compass again
        private void OnResumeRequested(object sender, EventArgs e)
        {
            try
            {
                StartCompass();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
