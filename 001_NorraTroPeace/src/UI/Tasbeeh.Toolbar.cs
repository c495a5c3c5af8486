/*
 * Toolbar and per-row button handlers for the counter list page, which is one part of a partial
 * page class. Row handlers get their model by taking the tapped button's parent StackLayout and
 * reading its BindingContext. They usually confirm with DisplayAlert, record the action through
 * Code.Actions.SAction, apply the change, and call LoadItems to refresh the list. The auto-run
 * fields (isAutoRunning, autoRunningItem, autoTickCount, autoSpeed) are shared: ApplyIncrement and
 * UpdateGaugeValue read them, and the add, edit and favourite handlers stop auto-run before going
 * on. Helpers swallow exceptions silently, while handlers log them with Utilities.WriteLog.
 */
using System;
using Rg.Plugins.Popup.Pages;
using System.Collections.Concurrent;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfGauge.XForms;
using NorraTro.Peace.Models;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Controls;
using Localization;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
    public partial class Tasbeeh : BasePage
    {
        /// <summary>
        /// Static dictionaries keyed by an int id, so one set of entries is shared by every
        /// instance of this page.
        /// </summary>
        private static ConcurrentDictionary<int, Models.Tasbeeh> originalsById = new ConcurrentDictionary<int, Models.Tasbeeh>();
        private static ConcurrentDictionary<int, Models.Tasbeeh> changedItems = new ConcurrentDictionary<int, Models.Tasbeeh>();
        /// <summary>
        /// These statics keep their values across page instances, and forceReload is internal so
        /// other classes in the assembly can set it.
        /// </summary>
        private static int instanceCount = 0;
        internal static bool forceReload = false;

        /// <summary>
        /// Sets the flag and the button's visibility together so they stay in step; any exception
        /// is swallowed.
        /// </summary>
        private void ShowDoneButton(object sender)
        {
            try
            {
                isDoneButtonShown = true;
                closeMenuButton.IsVisible = true;
            }
            catch
            {
            }
        }

        private void HideDoneButton(object sender)
        {
            try
            {
                isDoneButtonShown = false;
                closeMenuButton.IsVisible = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing unless auto-run is active and an item is set; the increment itself goes
        /// through ApplyAction like a manual tap.
        /// </summary>
        private void ApplyIncrement()
        {
            try
            {
                if (isAutoRunning && autoRunningItem != null)
                {
                    ApplyAction(autoRunningItem, EnmActionMode.CountsIncrease);
                }
            }
            catch
            {
            }
        }

        //Gauge
        private void UpdateGaugeValue()
        {
            try
            {
                if (isAutoRunning && autoRunningItem != null)
                {
                    // The null-forgiving use of gaugeLayout means a failed lookup throws, and the
                    // empty catch then leaves the gauge unchanged.
                    StackLayout? gaugeLayout = autoRunningItem.FindByName(StringTable.Bct()) as StackLayout;
                    // The tick counter wraps after reaching autoSpeed, so the pointer cycles; with
                    // autoSpeed 4 the values go 25, 50, 75, 100, then 25 again.
                    if (autoTickCount >= autoSpeed)
                    {
                        autoTickCount = 0;
                    }
                    autoTickCount++;
                    ((RangePointer)((SfCircularGauge)gaugeLayout!.FindByName(StringTable.Bcy())).FindByName(StringTable.BDh())).Value =
                        Convert.ToInt32((double)autoTickCount / autoSpeed * 100d);
                }
            }
            catch
            {
            }
        }

        private async void ToolbarItemTipsClicked(object sender, EventArgs e)
        {
            try
            {
                // isInitialised guards against a second tap while navigation is still pending; it
                // is cleared after navigation and in the catch so later taps still work.
                if (isInitialised)
                {
                    return;
                }

                isInitialised = true;
                Code.Actions.SAction(Screen.Tasbeeh, ActionType.Help, null, ActionSubType.Show);

                string msg = $"{Defaults.pJ}{Utilities.BuildUserAgent(true)}";
                // When Utilities.IsAr() is true, the pj prefix replaces pJ; both are followed by
                // the same user-agent string.
                if (Utilities.IsAr())
                {
                    msg = $"{Defaults.pj}{Utilities.BuildUserAgent(true)}";
                }
                await Utilities.NavigateToScreenAsync(this.Navigation, Screen.Tasbeeh, Utilities.GetResourceLng(StringTable.PZ(), StringTable.GetString18()), msg, true, true, $"{StringTable.GetText6355()}{Utilities.BuildUserAgent(true)}", false, false, false);

                isInitialised = false;
            }
            catch (Exception ex)
            {
                isInitialised = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Yk()));
            }
        }

        private async void ToolbarItemTasbeehResetClicked(object sender, EventArgs e)
        {
            try
            {
                // The button's parent StackLayout is the row, and its BindingContext holds the
                // item for that row.
                StackLayout? itemLayout = (((ImageButtonCustom)sender).Parent as StackLayout)!;
                var item = (Models.Tasbeeh)itemLayout!.BindingContext;
                // A count of zero skips the prompt, the action record and the reset entirely.
                if (item.CountsCurrent > 0)
                {
                    bool answer = await DisplayAlert(Utilities.GetResourceLng(StringTable.NP(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.sG(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));
                    // The action is recorded whether or not the user confirmed, with the answer
                    // and the serialized item.
                    Code.Actions.SAction(Screen.Tasbeeh, ActionType.Reset, answer.ToString(), null, null, Utilities.SerializeTasbeeh(item));

                    if (answer)
                    {
                        ApplyAction(itemLayout, EnmActionMode.CountsReset);
                    }
                }

                itemLayout = null;
                item = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6123()));
            }
        }

        private async void ToolbarItemTasbeehAddClicked(object sender, EventArgs e)
        {
            try
            {
                // Auto-run is stopped before the popup opens so that ticks don't keep changing
                // counts while editing.
                if (isAutoRunning)
                {
                    StopAutoRun();
                }

                Code.Actions.SAction(Screen.Tasbeeh, ActionType.Add);

                #region EditClick

                // Passes -1 as the id, where the edit handler passes item.Id.
                TasbeehEdit? popupNewMalaika = new TasbeehEdit(-1, Utilities.GetResourceLng(StringTable.Lt(), StringTable.GetString18()));

                #endregion EditClick
                await Utilities.PushPopupAsync(popupNewMalaika);
                // Waits until the popup closes; only a result with a non-empty Key causes a
                // reload.
                KeyValueDisplay? newMalaika = Utilities.OrDefaultKeyValue(await popupNewMalaika.PopupClosedTask);

                if (newMalaika != null && !string.IsNullOrEmpty(newMalaika.Key))
                {
                    LoadItems();
                    if (tasbeehItems != null && tasbeehItems.Count > 0)
                    {
                        // After the reload, the list scrolls to the last entry without animation.
                        tasbeehList.ScrollTo(tasbeehItems[tasbeehItems.Count - 1], ScrollToPosition.Start, false);
                    }
                }

                popupNewMalaika = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6352()));
            }
        }

        private async void DeleteNameScopeClicked(object sender, EventArgs e)
        {
            try
            {
                // As in the reset handler, the row's model is read from the parent layout's
                // BindingContext.
                StackLayout? itemLayout = ((ImageButtonCustom)sender).Parent as StackLayout;
                Models.Tasbeeh? item = (Models.Tasbeeh)itemLayout!.BindingContext;
                bool answer = await DisplayAlert(Utilities.GetResourceLng(StringTable.Nm(), StringTable.GetString18()),
                                string.Format(Utilities.GetResourceLng(StringTable.nM(), StringTable.GetString18()), item.Text ?? string.Empty),
                                Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));
                // Recorded for both answers, before any change is made.
                Code.Actions.SAction(Screen.Tasbeeh, ActionType.Delete, answer.ToString(), null, null, Utilities.SerializeTasbeeh(item));

                if (answer)
                {
                    // Marks the row inactive with a fresh UTC tick timestamp and updates it
                    // through DalUser rather than removing it, then reloads the list.
                    item.ModifiedOnUtc = DateTime.UtcNow.Ticks;
                    item.IsActive = 0;
                    DalUser.GetDbUser.UpdateTasbeeh(item);
                    LoadItems();
                }

                item = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6075()));
            }
        }

        private async void EditNameScopeClicked(object sender, EventArgs e)
        {
            try
            {
                // Same as in the add handler: auto-run stops before the edit popup opens.
                if (isAutoRunning)
                {
                    StopAutoRun();
                }

                var item = (Models.Tasbeeh)(((ImageButtonCustom)sender).Parent as StackLayout)!.BindingContext;
                Code.Actions.SAction(Screen.Tasbeeh, ActionType.Edit, null, null, null, Utilities.SerializeTasbeeh(item));

                // Passes the existing item's id, where the add handler passes -1.
                TasbeehEdit? popupEditTasbeeh = new TasbeehEdit(item.Id, Utilities.GetResourceLng(StringTable.Ob(), StringTable.GetString18()));
                await Utilities.PushPopupAsync(popupEditTasbeeh);
                KeyValueDisplay? editedTasbeeh = Utilities.OrDefaultKeyValue(await popupEditTasbeeh.PopupClosedTask);

                if (editedTasbeeh != null && !string.IsNullOrEmpty(editedTasbeeh.Key))
                {
                    LoadItems();
                }

                popupEditTasbeeh = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6353()));
            }
        }

        private async void OnFavouriteClicked(object sender, EventArgs e)
        {
            try
            {
                // The setting is captured as a string before it is toggled, so the action record
                // can hold both the old and new values.
                string? previousSetting = IsSettingOn().ToString();
                bool answer = true;
                // Confirmation is asked only while auto-run is active; otherwise answer stays true
                // and the toggle goes ahead at once.
                if (isAutoRunning)
                {
                    answer = await DisplayAlert(Utilities.GetResourceLng(StringTable.Ns(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.NT(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));
                }

                if (answer)
                {
                    // StopAutoRun is called whenever the toggle proceeds, even when auto-run
                    // wasn't active.
                    StopAutoRun();
                    // Flips the setting between its two values based on its current state, then
                    // reloads and scrolls back to the first entry.
                    if (IsSettingOn())
                    {
                        VelraVan.Code.Utilities.SetSettings(StringTable.Bcq(), StringTable.lb());
                    }
                    else
                    {
                        VelraVan.Code.Utilities.SetSettings(StringTable.Bcq(), StringTable.Op());
                    }
                    LoadItems();
                    if (tasbeehItems != null && tasbeehItems.Count > 0)
                    {
                        tasbeehList.ScrollTo(tasbeehItems[0], ScrollToPosition.Start, false);
                    }
                }

                // Logged after the toggle, so IsSettingOn and isAutoRunning give their values
                // after the change; if the user declined, both are unchanged.
                Code.Actions.SAction(Screen.Tasbeeh, ActionType.Favourite, answer.ToString(), ActionSubType.FavouriteAll, previousSetting, IsSettingOn().ToString(), isAutoRunning.ToString());
                previousSetting = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6354()));
            }
        }
    }
}
