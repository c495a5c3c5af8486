/*
 * A Xamarin.Forms page that sets its automation id from localized strings and applies its tab icon
 * and title when built. On each appearance it logs entry and exit around applying a stack layout
 * background. When the label's size changes, it adjusts the font size and remembers the width.
 * Both handlers write exceptions to the log instead of letting them propagate.
 */
using System;
using peace = NorraTro.Peace;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorraTro.Peace.Code;

namespace NorraTro.Peace.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AudioLoader : BasePage
	{
        /// <summary>
        /// Width recorded at the last font change and passed back to SetLabelFontSize for
        /// comparison; starts at zero.
        /// </summary>
        private double lastLabelWidth;
        public AudioLoader()
		{
			InitializeComponent ();
            Code.Utilities.SetPageAutomationId(this, Code.Utilities.GetResourceLng(Localization.StringTable.Mc(), Localization.StringTable.GetString18()) + Localization.StringTable.aHw());
            Code.Utilities.ApplyTabIconAndTitle(this);
        }

        protected override void OnAppearing()
        {
            try
            {
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingIn, Code.Defaults.Screen.AudioLoader);
                base.OnAppearing();

                Code.Utilities.ApplyStackLayoutBackground(tw);
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingOut, Code.Defaults.Screen.AudioLoader);
            }
            catch (Exception eX)
            {
                Code.Utilities.WriteLog(eX, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString1()), null, null, null, true, false);
            }
        }

        void OnLabelSizeChanged(object sender, EventArgs e)
        {
            try
            {
                (bool vcChanged, double _width, string _msg) = Code.Utilities.SetLabelFontSize(sender, lastLabelWidth);

                // Stored only when the helper reports a change, so later size events compare
                // against the width of the last actual change.
                if (vcChanged) lastLabelWidth = _width;
            }
            catch (Exception eX)
            {
                Code.Utilities.WriteLog(eX, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.xx()), null, null, null, true, false);
            }
        }
    }
}
