/*
 * Saves the form of a tasbeeh editing popup once the user confirms. Blank count fields get
 * defaults, the form is validated, and then either the stored record for tasbeehId is updated or a
 * new one is inserted. Both paths log an action with the serialized record, complete
 * popupResultSource with the record's Id and text, and then close the popup through CloseAsync.
 * CloseAsync gives an empty result if none was set yet, so a caller awaiting popupResultSource is
 * not left waiting.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
	public partial class TasbeehEdit : Rg.Plugins.Popup.Pages.PopupPage
	{
		async void OnSaveClicked(object sender, EventArgs e)
		{
			try
			{
				string sActionDescription = string.Format(NorraTro.Peace.Code.Utilities.GetResourceLng(VelraVan.Code.Constants.LanguageConstants.sKeyChannelVideoDeleteMessage, VelraVan.Code.Constants.LanguageConstants.sLanguageEnglishUnitedStates), NorraTro.Peace.Code.Utilities.GetResourceLng(VelraVan.Code.Constants.LanguageConstants.sKeyInfoWindow, VelraVan.Code.Constants.LanguageConstants.sLanguageEnglishUnitedStates));
				// Cancelling the confirmation returns before anything on the form is changed.
				bool confirmed = await DisplayAlert(
					NorraTro.Peace.Code.Utilities.GetResourceLng(Constants.sKeyNoticeWindow, Constants.sLanguageDefault),
					sActionDescription,
					NorraTro.Peace.Code.Utilities.GetResourceLng("Confirm5", Constants.sLanguageDefault), 
					NorraTro.Peace.Code.Utilities.GetResourceLng("Cancel", Constants.sLanguageDefault));

				if (confirmed == false)
				{
					return;
				}

				// Disabled so a second tap cannot start another save while this one runs; every
				// failure path below turns it back on.
				saveButton.IsEnabled = false;
				
				bool bAllPassed = true;
				
				// Blank entries get defaults before validation so the later Convert.ToInt32 calls
				// see numbers: a blank current count becomes 0, a blank increment 1 and a blank
				// total 0.
				if (currentCountEntry.Text.Trim().Length == 0)
				{
					currentCountEntry.Text = "0";
				}
				if (incrementEntry.Text.Trim().Length == 0)
				{
					incrementEntry.Text = "1";
				}
				if (totalCountEntry.Text.Trim().Length == 0)
				{
					totalCountEntry.Text = "0";
				}
				
				// Only the first failing check sets errorLabel. For example, a target of "0" fails
				// the greater-than-zero rule, and a target of "10" with a current count of "12"
				// fails the third rule. Non-numeric text makes Convert.ToInt32 throw into the
				// catch block.
				if (textEditor.Text.Trim().Length == 0)
				{
					bAllPassed = false;
					errorLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng("TasbeehErrorTextCannotBeBlank", Constants.sLanguageDefault);
				}
				else if (targetEntry.Text.Trim().Length == 0 || Convert.ToInt32(targetEntry.Text.Trim()) < 1)
				{
					bAllPassed = false;
					errorLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng("TasbeehErrorCountsTargetGreaterThanZero", Constants.sLanguageDefault);
				}
				else if (Convert.ToInt32(targetEntry.Text.Trim()) < Convert.ToInt32(currentCountEntry.Text.Trim()))
				{
					bAllPassed = false;
					errorLabel.Text = NorraTro.Peace.Code.Utilities.GetResourceLng("TasbeehErrorCountsCurrentNotGreaterThanTarget", Constants.sLanguageDefault);
				}
				
				if (!bAllPassed)
				{
					// Shows the form again and scrolls errorLabel into view so the message is
					// seen.
					contentStack.IsVisible = true;
					saveButton.IsEnabled = true;
					await scrollContainer.ScrollToAsync(errorLabel, ScrollToPosition.Start, true);
				}
				else
				{
					NorraTro.Peace.Models.Tasbeeh tTasbeeh = new NorraTro.Peace.Models.Tasbeeh();
					// An id of -1 marks a new record; otherwise the stored record is loaded so
					// fields not set here keep their saved values.
					if (tasbeehId != -1)
					{
						tTasbeeh = NorraTro.Peace.Data.DalUser.GetDbUser.GetTasbeehById(tasbeehId);
					}
					tTasbeeh.Text = textEditor.Text;
					tTasbeeh.Description = descriptionEditor.Text;
					tTasbeeh.CountsTarget = Convert.ToInt32(targetEntry.Text);
					tTasbeeh.CountsCurrent = Convert.ToInt32(currentCountEntry.Text);
					tTasbeeh.CountsTotal = targetEntry.Text.Trim().Length == 0 ? 0 : Convert.ToInt32(totalCountEntry.Text);
					tTasbeeh.Increment = incrementEntry.Text.Trim().Length == 0 ? 1 : Convert.ToInt32(incrementEntry.Text);
					// The switches are stored as 1 or 0 integers.
					tTasbeeh.IsFavourite = favouriteSwitch.IsToggled ? 1 : 0;
					tTasbeeh.TextIsRTL = textRtlSwitch.IsToggled ? 1 : 0;
					tTasbeeh.DescriptionIsRTL = descriptionRtlSwitch.IsToggled ? 1 : 0;

					NorraTro.Peace.Models.KeyValueDisplay kvd;

					if (tasbeehId != -1)
					{
						tTasbeeh.ModifiedOnUtc = DateTime.UtcNow.Ticks;
						NorraTro.Peace.Data.DalUser.GetDbUser.UpdateTasbeeh(tTasbeeh);
						NorraTro.Peace.Code.Actions.SAction(NorraTro.Peace.Code.Defaults.Screen.Tasbeeh, NorraTro.Peace.Code.Defaults.ActionType.Edit, null, NorraTro.Peace.Code.Defaults.ActionSubType.EditScreen, null, NorraTro.Peace.Code.Utilities.SerializeTasbeeh(tTasbeeh));
					}
					else
					{
						// A new record's sort order is one more than the Id of the first row
						// returned by GetMaxSortOrderTasbeeh, or 0 when that list is null or
						// empty.
						int iSortOrder = 0;
						List<NorraTro.Peace.Models.Tasbeeh> ltFT = NorraTro.Peace.Data.DalUser.GetDbUser.GetMaxSortOrderTasbeeh();
						if (ltFT != null && ltFT.Count > 0)
						{
							iSortOrder = ltFT[0].Id + 1;
						}
						tTasbeeh.SortOrder = iSortOrder;
						tTasbeeh.CreatedOnUtc = DateTime.UtcNow.Ticks;
						tTasbeeh.IsActive = 1;
						NorraTro.Peace.Data.DalUser.GetDbUser.InsertTasbeeh(tTasbeeh);
						NorraTro.Peace.Code.Actions.SAction(NorraTro.Peace.Code.Defaults.Screen.Tasbeeh, NorraTro.Peace.Code.Defaults.ActionType.Add, null, NorraTro.Peace.Code.Defaults.ActionSubType.EditScreen, null, NorraTro.Peace.Code.Utilities.SerializeTasbeeh(tTasbeeh));
					}
					kvd = new NorraTro.Peace.Models.KeyValueDisplay();
					kvd.Key = tTasbeeh.Id.ToString();
					kvd.Display = tTasbeeh.Text;
					// SetResult comes before CloseAsync, so CloseAsync's TrySetResult finds the
					// task already completed and this result stays.
					popupResultSource.SetResult(kvd);
					CloseAsync();
				}
			}
			catch (Exception ex)
			{
				// The button is re-enabled so the user can retry, but errorLabel is not updated
				// for these errors.
				saveButton.IsEnabled = true;
				NorraTro.Peace.Code.Utilities.WriteLog(ex);
			}
		}
		
		async void CloseAsync()
		{
			try
			{
				// TrySetResult does not throw when the task is already completed. The empty
				// KeyValueDisplay is the result when the popup closes without a save.
				popupResultSource?.TrySetResult(new NorraTro.Peace.Models.KeyValueDisplay());
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
			}
			catch (Exception ex)
			{
				NorraTro.Peace.Code.Utilities.WriteLog(ex);
			}
		}
	}
}
