/*
 * Xamarin.Forms page code-behind that loads its compiled XAML, sets an automation id built from
 * localized strings, and applies the tab icon and title. Appearing is logged on entry and exit
 * around restyling a separator layout, and a label's width is tracked across resizes; exceptions
 * in both handlers are logged, not rethrown.
 */
using System;
using Localization;
using eT = NorraTro.Peace.Code.Utilities;
using ca = NorraTro.Peace.Code.Defaults.Screen;
using WCU = VelraVan.Code.Utilities;
using EL = NorraTro.Peace.Code.Defaults.EnmLevels;


namespace NorraTro.Peace.UI
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BookmarksLoader
        : BasePage
    {
        /// <summary>
        /// Last width kept from the size-change handler; it starts at 0, so the first comparison is
        /// against zero.
        /// </summary>
        double previousWidth;

        public BookmarksLoader()
        {
            InitializeComponent();
            eT.SetPageAutomationId(this, $"{eT.GetResourceLng(StringTable.MF(), StringTable.GetString18())}{StringTable.aHw()}");
            eT.ApplyTabIconAndTitle(this);
        }

        protected override void OnAppearing()
        {
            try
            {
                eT.LogLevelScreen(EL.AppearingIn, ca.BookmarksLoader);
                base.OnAppearing();
                // stkSeparator comes from the XAML loaded by InitializeComponent in the
                // constructor.
                eT.ApplyStackLayoutBackground(stkSeparator);
                eT.LogLevelScreen(EL.AppearingOut, ca.BookmarksLoader);
            }
            catch(Exception ex)
            {
                // The exception is swallowed, so a failure leaves the page shown without the
                // separator styling or exit log entry.
                eT.WriteLog(ex: ex, method: WCU.GetCurrentMethod(StringTable.GetString1()),
                            person: null, remarks: null, professional: null);
            }
        }

        private void Label_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                var (changed, width, _) = eT.A(sender, previousWidth);

                // Stored only when the first tuple element is true, so unchanged sizes keep the
                // earlier value.
                if(changed) previousWidth = width;
            }
            catch(Exception ex)
            {
                eT.WriteLog(ex: ex, method: WCU.GetCurrentMethod(StringTable.xx()), person: null,
                            remarks: null, professional: null);
            }
        }
    }
}
