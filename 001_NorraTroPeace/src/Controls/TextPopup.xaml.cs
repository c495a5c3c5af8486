/*
 * Shows a popup with a heading and an editable right-to-left text field, and lets callers await
 * its closing through PopupClosedTask. The constructor only stores the two strings; OnAppearing
 * fills the controls and creates the completion source. Both back paths remove the popup and then
 * complete that task with an empty KeyValueDisplay, so no edited text is handed back through it.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextPopup : PopupPage
    {
        /// <summary>
        /// Until UIInit has run the source is null, so a task read before the popup appears is
        /// already finished with an empty KeyValueDisplay; read it after the popup is shown.
        /// </summary>
        public Task<KeyValueDisplay> PopupClosedTask { get { return (poptaskCompletionSource != null) ? poptaskCompletionSource.Task : Task.FromResult(new KeyValueDisplay()); } }
        private TaskCompletionSource<KeyValueDisplay> poptaskCompletionSource;
        private string  txt = string.Empty;
        private string txtHeading = string.Empty;
        public TextPopup(string txt, string txtHeading)
        {
            InitializeComponent();
            try
            {
                this.txtHeading = txtHeading;
                this.txt = txt;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null);
            }
        }

        public TextPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.TextPopup);
                base.OnAppearing();
                UIInit();
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.TextPopup);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), VelraVanResource.Project_Version, null);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void UIInit()
        {
            try
            {
                // A new source is made on every appearance and replaces any earlier one, so a task
                // read before a later appearance belongs to the old source.
                poptaskCompletionSource = new TaskCompletionSource<KeyValueDisplay>();
                UI.Quran.SAction(NorraTro.Peace.Code.Defaults.Screen.TextPopup, false, NorraTro.Peace.Code.Defaults.ActionSubType.Enter);
                lblHeading.Text = txtHeading;
                txtEditor.Text = txt;
                txtEditor.Focus();
                txtEditor.FlowDirection = FlowDirection.RightToLeft;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                btnBackClicked();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
     
        protected override bool OnBackButtonPressed()
        {
            try
            {
                btnBackClicked();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            // Returning true stops the platform's default back handling; btnBackClicked does the
            // closing instead.
            return true;
        }

        /// <summary>
        /// Being async void, callers continue before the page has been removed, and they cannot
        /// catch its exceptions.
        /// </summary>
        private async void btnBackClicked()
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            // Runs even when removal threw, so awaiting callers are still released; TrySetResult
            // ignores any second completion.
            poptaskCompletionSource?.TrySetResult(new KeyValueDisplay());
        }

        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty text is accepted so the field can be cleared completely.
                if (string.IsNullOrEmpty(e.NewTextValue)) return;
                int val;
                // For example, "12a" fails parsing and the previous text is put back, while "42"
                // is kept.
                if (!int.TryParse(e.NewTextValue, out val))
                {
                    ((Entry)sender).Text = e.OldTextValue;
                    return;
                }
            }
            catch { }
        }
    }
}
