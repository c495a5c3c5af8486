/*
 * Shows a popup form for creating or editing one tasbeeh record and hands the outcome back through
 * an awaitable task. The constructor stores the record id and heading, and each OnAppearing call
 * rebuilds the result source, sets the title and, for an existing id, fills the controls from
 * DalUser. The save handler updates or inserts the record, completes PopupClosedTask with a
 * "Saved" entry on success, and closes the popup. Cancel and the back button close it without
 * setting a result, while the count entries accept only text that parses as an int.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Defaults_Peace = NorraTro.Peace.Code.Defaults;
using Utilities_Peace = NorraTro.Peace.Code.Utilities;
using System.Collections.Generic;
using NorraTro.Peace.Models;
using UI_Peace = NorraTro.Peace.UI;
using NorraTro.Peace.Data;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasbeehEdit : PopupPage
    {
        /// <summary>
        /// Replaced on every appearance, so each showing gets a fresh task; it is completed only by
        /// a successful save.
        /// </summary>
        private TaskCompletionSource<KeyValueDisplay> popupResultSource;

        /// <summary>
        /// Before the popup first appears the source is still null, so a caller reading this early
        /// gets an already-completed task holding an empty KeyValueDisplay, not the task a later
        /// save will complete.
        /// </summary>
        public Task<KeyValueDisplay> PopupClosedTask
        {
            get
            {
                if (popupResultSource != null)
                    return popupResultSource.Task;
                // Return a completed empty result if the task wasn't set
                return Task.FromResult(new KeyValueDisplay());
            }
        }

        /// <summary>
        /// -1 marks a new record: it skips loading and makes the save handler insert rather than
        /// update.
        /// </summary>
        private int tasbeehId = -1;
        /// <summary>
        /// Default translated heading, used as the title only when the parameterless constructor is
        /// used.
        /// </summary>
        private string heading = "New Tasbeeh".ReturnTranslatedPhrase();

        /// <summary>
        /// Any id other than -1 is treated as an existing record to load on appearing and to update
        /// on save.
        /// </summary>
        public TasbeehEdit(int tasbeehId, string tasbeehHeading)
        {
            InitializeComponent();
            try
            {
                heading = tasbeehHeading;
                this.tasbeehId = tasbeehId;
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        /// <summary>
        /// Keeps the -1 id and default heading, so the form opens blank and saves as an insert.
        /// </summary>
        public TasbeehEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialisation runs here rather than in the constructor, so the controls are reloaded
        /// from the database and the result source replaced each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities_Peace.LogLevelScreen(Defaults_Peace.EnmLevels.AppearingIn, Defaults_Peace.Screen.TasbeehEdit);
                base.OnAppearing();
                InitializePopup();
                Utilities_Peace.LogLevelScreen(Defaults_Peace.EnmLevels.AppearingOut, Defaults_Peace.Screen.TasbeehEdit);
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void InitializePopup()
        {
            try
            {
                popupResultSource = new TaskCompletionSource<KeyValueDisplay>();
                UI_Peace.Quran.SAction(Defaults_Peace.Screen.ReciterPopup, false, Defaults_Peace.ActionSubType.Enter);

                titleLabel.Text = heading;

                // When IsAr returns true, the whole content layout is hidden and only the title
                // stays visible.
                if (Utilities_Peace.IsAr())
                {
                    contentLayout.IsVisible = false;
                }

                // New records keep the XAML defaults for every control.
                if (tasbeehId != -1)
                {
                    LoadTasbeeh();
                }
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        /// <summary>
        /// Set the text of all controls from the Database
        /// </summary>
        private void LoadTasbeeh()
        {
            try
            {
                // The id check is repeated so this method stays correct if called from elsewhere.
                if (tasbeehId != -1)
                {
                    // If the lookup returns null, the next line throws; the catch logs it and any
                    // controls not yet set keep their current values.
                    Tasbeeh aTasbeeh = DalUser.GetDbUser.GetTasbeehById(tasbeehId);

                    textEditor.Text = aTasbeeh.Text;
                    descriptionEditor.Text = aTasbeeh.Description;

                    // Numbers are shown as plain ToString text and are passed back as strings when
                    // saving.
                    targetEntry.Text = aTasbeeh.CountsTarget.ToString();
                    currentCountEntry.Text = aTasbeeh.CountsCurrent.ToString();
                    totalCountEntry.Text = aTasbeeh.CountsTotal.ToString();
                    incrementEntry.Text = aTasbeeh.Increment.ToString();

                    // The flags are stored as ints; only exactly 1 turns a switch on, so any other
                    // value reads as off.
                    favouriteSwitch.IsToggled = aTasbeeh.IsFavourite == 1 ? true : false;
                    textRtlSwitch.IsToggled = aTasbeeh.TextIsRTL == 1 ? true : false;
                    descriptionRtlSwitch.IsToggled = aTasbeeh.DescriptionIsRTL == 1 ? true : false;

                    // Editor directions are set from the loaded flags here so the text shows in
                    // the correct direction as soon as the form opens.
                    textEditor.FlowDirection = textRtlSwitch.IsToggled ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                    descriptionEditor.FlowDirection = descriptionRtlSwitch.IsToggled ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

                }
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        /// <summary>
        /// Closes without setting a result.
        /// </summary>
        private void OnCancelClicked(object sender, EventArgs e)
        {
            try
            {
                CloseAsync();
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        /// <summary>
        /// Saves the form. An existing id goes through SaveTasbeeh, whose returned list is not
        /// used, and counts as success once that call returns without throwing; a new record goes
        /// through InsertTasbeeh.
        /// </summary>
        private async void OnCancelClickedAsync(object sender, EventArgs e)
        {
            try
            {
                bool success = false;
                if (tasbeehId != -1)
                {
                    List<Tasbeeh> aList = await DalUser.GetDbUser.SaveTasbeeh(tasbeehId, textEditor.Text, descriptionEditor.Text, favouriteSwitch.IsToggled ? 1 : 0,
                                                    textRtlSwitch.IsToggled ? 1 : 0, descriptionRtlSwitch.IsToggled ? 1 : 0, targetEntry.Text, currentCountEntry.Text, totalCountEntry.Text,
                                                    incrementEntry.Text);
                    success = true;
                }
                else
                {
                    // Only a positive returned id counts as success; 0 or a negative id falls
                    // through to the alert.
                    int id = await DalUser.GetDbUser.InsertTasbeeh(textEditor.Text, descriptionEditor.Text, favouriteSwitch.IsToggled ? 1 : 0,
                                                    textRtlSwitch.IsToggled ? 1 : 0, descriptionRtlSwitch.IsToggled ? 1 : 0, targetEntry.Text, currentCountEntry.Text, totalCountEntry.Text,
                                                    incrementEntry.Text);

                    if (id > 0)
                    {
                        success = true;
                    }
                }

                if (success)
                {
                    // Callers awaiting PopupClosedTask receive Key "Saved" with Value "True" on
                    // success.
                    KeyValueDisplay aKeyValue = new KeyValueDisplay() { Key = "Saved", Value = "True" };
                    popupResultSource.SetResult(aKeyValue);

                    // The result is set before closing so a caller awaiting the task sees it as
                    // the popup goes away.
                    CloseAsync();
                }
                else
                {
                    // On failure the popup stays open with its entered values, so the user can try
                    // again.
                    await DisplayAlert("Oops".ReturnTranslatedPhrase(), "Could not save reminder. Please try again shortly".ReturnTranslatedPhrase(), "OK".ReturnTranslatedPhrase());
                }
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
            }
        }

        /// <summary>
        /// Closes the popup itself and returns true so the platform treats the back press as
        /// handled instead of applying its default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            {
                try
                {
                    CloseAsync();
                }
                catch (Exception ex)
                {
                    Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));
                }
            }

            return true;
        }

        /// <summary>
        /// An empty entry is allowed. Otherwise text that Int32.TryParse rejects is reverted, e.g.
        /// old "12" and new "12a" puts back "12", and so does "2147483648", which is past
        /// int.MaxValue. Setting Text raises this handler again with "12", which parses and is left
        /// alone.
        /// </summary>
        private void OnCountTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(e.NewTextValue))
                {
                    int temp;
                    if (!Int32.TryParse(e.NewTextValue, out temp))
                    {
                        ((Entry)sender).Text = e.OldTextValue;
                    }
                }
            }
            catch
            {
                // silently fail
            }
        }

        /// <summary>
        /// Flips the description editor horizontally if RTL is required
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDescriptionDirectionToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // Applies the switch immediately so the editor's direction follows each toggle
                // while editing.
                descriptionEditor.FlowDirection = e.Value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));

            }
        }

        /// <summary>
        /// Flips the text editor horizontally if RTL is required
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextDirectionToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                textEditor.FlowDirection = e.Value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
            catch (Exception ex)
            {
                Utilities_Peace.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName));

            }
        }
    }
}
