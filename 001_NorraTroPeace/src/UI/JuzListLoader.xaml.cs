/*
 * Styles a header page of juz, hizb and verse labels from the current theme, once in the
 * constructor and again each time the page appears. A size-changed handler hands its stored value
 * to a shared helper and keeps the helper's result only when it signals success. Errors in
 * appearing, resizing and styling are written to the log and swallowed instead of propagating.
 */
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using VelraVan.Code;
using PanCardView.Enums;
using static NorraTro.Peace.Code.Defaults;
using Xamarin.Forms;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    /// <summary>
    /// Header bar showing the current juz, hizb and verse while a list loads
    /// </summary>
    public partial class JuzListLoader : BasePage
    {        
        /// <summary>
        /// Constructor
        /// </summary>
        public JuzListLoader()
        {
            InitializeComponent();
            // The automation id is a localized resource string with a second table string
            // appended.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Localization.StringTable.Mg(), Localization.StringTable.GetString18()) + Localization.StringTable.aHw());
            Utilities.ApplyTabIconAndTitle(this);

            // form style
            ApplyColors();
        }

        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.JuzLoader);
                // The two level-log calls bracket both the base appearance and the restyle, so
                // their entries mark the whole appearance.
                base.OnAppearing();
                ApplyColors();
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.JuzLoader);
            }
            catch (Exception Ex)
            {
                // The exception stops here, so the page stays up with whatever colors were already
                // applied.
                Utilities.WriteLog(Ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Holds the last value the helper accepted; it starts at 0 and is passed back in on every
        /// size change.
        /// </summary>
        double _JuzListLoader = 0;
        /// <summary>
        /// Handles size changes of the header labels
        /// </summary>
        private void JuzListLoader_OnSizeChanged(object sender, EventArgs e)
        {
            try
            {
                var _Result = Utilities.JuzListLoader_OnSizeChanged(sender, _JuzListLoader);
                // When Item1 is false, the stored value is left unchanged.
                if (_Result.Item1)
                {
                    _JuzListLoader = _Result.Item2;
                }
            }
            catch(Exception Ex)
            {
                Utilities.WriteLog(Ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Styles this form
        /// </summary>
        internal void ApplyColors()
        {
            try
            {
                // we give color in RGB the get it back 
                (int _R, int _G, int _B) colorBg = Utilities.GetThemeRgbTuple(true);
                // The three-argument FromArgb sets alpha to 255, so the background is always fully
                // opaque.
                var _Color_bg = System.Drawing.Color.FromArgb(colorBg._R, colorBg._G, colorBg._B);
                _grdParent.BackgroundColor = _Color_bg;

                // One contrast color is shared by all five labels, so they keep matching whatever
                // the background is.
                var colors = Utilities.GetContrastTextColor();

                lbl_Juz.TextColor = colors;
                lbl_Hezb.TextColor = colors;
                lbl_CurHizby.TextColor = colors;
                lbl_lbl_CurVers.TextColor = colors;
                lbl_CurVersNum.TextColor = colors;

                Utilities.ApplyStackLayoutBackground(stk_Parent);
            }
            catch (Exception Ex)
            {
                Utilities.WriteLog(Ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
