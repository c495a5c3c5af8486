/*
 * Handles the verse actions on the verse list page: switching the language, copying a verse to the
 * clipboard, the action picker (bookmark, copy, share), stopping auto-scroll, switching the
 * reading mode and opening a reader screen. Most handlers report the action through
 * Actions.SAction, and each catches its exceptions and logs them with Utilities.WriteLog. They
 * share the isRefreshQueued flag, which blocks repeat picker actions while one is running. Several
 * handlers clear that flag again when they finish or fail.
 */
using Data;
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
	public partial class AyatList : BasePage
	{
		/// <summary>
		/// A true switch value is reported as a change to English and false as a change to Bengali.
		/// The short delay runs before the switch is disabled. The finally block re-enables the
		/// switch, hides the loading indicator and clears isToggleBusy, even after an error.
		/// </summary>
		private async void HandleToggled(object sender, ToggledEventArgs e)
		{
			try
			{
				await Task.Delay(Defaults.DelayTaskMillisecond); 

				if (sender is Switch swValue) swValue.IsEnabled = false;

				Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, e.Value.ToString(), e.Value ? Defaults.ActionSubType.ChangeLanguageToEn : Defaults.ActionSubType.ChangeLanguageToBn, BuildAnalyticsCounters(), Utilities.GetDeviceInfo(), BuildAnalyticsSettings(), BuildRemarks());
				// The bool's ToString result is stored, so the language setting holds "True" or
				// "False".
				VelraVan.Code.Utilities.SetSettings(Constants.Setting_Language, e.Value.ToString());

				if (e.Value)
				{
					Utilities.ApplyTheme(Quran.tabbedPage);
				}
				else
				{
					Utilities.ApplyTheme(Quran.tabbedPage);
				}

				// Other pages are marked for reload first, then icons, theme, lists, picker colors
				// and layout are updated, and RefreshList(false) rebuilds this page last.
				Utilities.MarkPagesForReload();
				UpdateIcons();
				ApplyTheme();
				Utilities.RefreshLists();
				LoadPickerColors();
				ApplyLayoutMode();
				RefreshList(false);

			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), AppVersionTying);
			}
			finally
			{
				if (sender is Switch swValue) swValue.IsEnabled = true;

				SetLoadingIndicator(false);
				this.isToggleBusy = false;
			}
		}

		/// <summary>
		/// Returns true only when the verse is not null and the clipboard write finishes. A null
		/// verse or any exception returns false. The toast inserts the verse's AyatId into the
		/// localized message.
		/// </summary>
		private async Task<bool> PrepareAyatAsync(Ayat ayat)
		{
			try
			{
				if (ayat != null)
				{
					Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Clipboard, Utilities.GetResourceLng(LanguageKey.CopyAyatToClipboard)+ ayat.SurahId.ToString() + Utilities.GetResourceLng(LanguageKey.From) + ayat.AyatId.ToString(), Defaults.ActionSubType.Clipboard, BuildAnalyticsCounters(), Utilities.GetDeviceInfo(), BuildAnalyticsSettings(), BuildRemarks());

					await Clipboard.SetTextAsync(BuildShareText(ayat));

					VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(LanguageKey.AyatIdCopiedToClipboard), ayat.AyatId.ToString()), VelraVan.Code.Enums.EnmToastLength.Long);
					return true;
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
				return false;
			}
			return false;
		}

		private async void OnBookmarkMenuClicked(object sender, EventArgs e)
		{
			try
			{
				// Runs only when the page is ready and no refresh is queued. Picker index 0 means
				// no action, so the index must be above 0.
				if (isReady && isRefreshQueued == false)
				{
					if (actionPicker.SelectedItem != null && actionPicker.SelectedIndex > 0 && actionPicker.Items.Count > 0)
					{
						// Set before the awaits so that clicks made during the action are ignored.
						isRefreshQueued = true;

						// None is handled the same way as Bookmark.
						if (selectedActionType is Defaults.EnmActionType.None or Defaults.EnmActionType.Bookmark)
						{
							BookmarkAyat(GetSelectedAyat(LanguageKey.Please_only_select)); 
							actionPicker.SelectedIndex = 0;
						}
						else if (selectedActionType == Defaults.EnmActionType.Copy)
						{
							await PrepareAyatAsync(GetSelectedAyat(LanguageKey._has_been_copied));
							actionPicker.SelectedIndex = 0;
						}
						else if (selectedActionType == Defaults.EnmActionType.Share)
						{
							await ProcessAyatAsync(GetSelectedAyat(LanguageKey._has_been_shared));
							actionPicker.SelectedIndex = 0;							
						}
						
						// The overlay is hidden after whichever action ran, and the flag is
						// cleared only after that.
						await Utilities.ToggleViewAsync(overlayPanel, false, null, 2000);
						isRefreshQueued = false;
					}
				}
			}
			catch (Exception ex)
			{
				// Cleared here as well so that a failed action does not block later clicks.
				isRefreshQueued = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private async void SetBusyAsync(bool visible)
		{
			try
			{
				// The timer, step and active flag are reset whatever the argument is. The argument
				// only decides whether the panel is hidden through ToggleViewAsync or at once.
				autoScrollTimer.Stop();
				autoScrollStep = 0;
				isAutoScrollActive = false;

				if (visible)
				{
					await Utilities.ToggleViewAsync(autoScrollPanel, false, null, 1000);
				}
				else
				{
					autoScrollPanel.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private bool TryResumeScroll(string actionKey, string scrollTag)
		{
			try
			{
				isScrollPaused = false;
				pausedScrollKey = string.Empty; 

				// Reports at most once per ScrollResumeReportSeconds window, with
				// lastPanelActivity as the last report time. For example, with a 30-second window,
				// a call made 20 seconds after the last report sends nothing, while one made 31
				// seconds after it reports and resets the time.
				if (lastPanelActivity.AddSeconds(Defaults.ScrollResumeReportSeconds) < DateTime.UtcNow)
				{
					lastPanelActivity = DateTime.UtcNow;
					Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, actionKey, Defaults.ActionSubType.ScrollResume, BuildAnalyticsCounters(), null, null, scrollTag, VelraVan.Code.Constants.ScrollCategory);

				}
			}
			catch { }

			return false;
		}

		private async void ToggleReadingMode(bool continuousReading)
		{
			try
			{
				// The answer is logged together with the previous reading mode, joined by
				// Http.Equal. The mode is saved only if the user confirms.
				bool confirm = await DisplayAlert(Utilities.GetResourceLng(LanguageKey.Switching_reading_mode_from) + (continuousReading ? Utilities.GetResourceLng(LanguageKey.Continuous) : Utilities.GetResourceLng(LanguageKey.Line)), Utilities.GetResourceLng(LanguageKey.You_can_change_it_later_in_Settings_page)+ Environment.NewLine + GetListBullet() + Utilities.GetResourceLng(LanguageKey.In_continuous_reading_mode_you_can_t_save_favourite)+ Environment.NewLine + GetListBullet() + Utilities.GetResourceLng(LanguageKey.In_Line_reading_mode_you_can_save_favourite), Utilities.GetResourceLng(LanguageKey.Yes), Utilities.GetResourceLng(LanguageKey.No)); 

				Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Alert, confirm.ToString() + Http.Equal + this.readingMode, Defaults.ActionSubType.SwitchingReadingMode, BuildAnalyticsCounters(), Utilities.GetDeviceInfo(), BuildAnalyticsSettings(), BuildRemarks(), null, null, Defaults.ActionSubType.DisplayAlert.ToString()); 

				if (confirm)
				{

					if (continuousReading)
					{
						readingMode = Defaults.ChoiceTitleKey.ReadingContinuous;
						VelraVan.Code.Utilities.SetSettings(Constants.Setting_ReadingMode, readingMode);

					} else {

						readingMode = Defaults.ChoiceTitleKey.ReadingLine;
						VelraVan.Code.Utilities.SetSettings(Constants.Setting_ReadingMode, readingMode);
						overlayPanel.IsVisible = false;
					}

					// The reading-line panel is shown only in line mode.
					readingLinePanel.IsVisible = !continuousReading;
					UpdateIcons();

					VelraVan.Code.Utilities.SetSettings(Constants.Setting_Has_Alert_Reading_Mode_Been_Confirmed, Constants.TrueAsString);
					
					Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, readingMode, Defaults.ActionSubType.ReadingMode, BuildAnalyticsCounters(), Utilities.GetDeviceInfo(), BuildAnalyticsSettings(), BuildRemarks()); 

					// A verse number of 0 or less falls back to 1.
					var _suS = currentAyatNumber > 0 ? currentAyatNumber : 1;
					var wayAyatCurrent = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(CurrentAyatIndex, _suS);

					// If the Bismillah header is shown, the page reloads on activeSurahId at the
					// found verse's Id. For verse 1 it reloads with -1 as the target Id. Otherwise
					// it uses the found verse's Id.
					if (BismillahHeaderShown == true)
					{
						wayAyatCurrent = FindAyatOrFallback(BismillahHeaderShown, wayAyatCurrent, CurrentAyatIndex, _suS);
						SetupPage(this.activeSurahId, true, -1, false, wayAyatCurrent.Id, true, false, false);
					}

					else if (_suS == 1)
					{
						SetupPage(CurrentAyatIndex, false, -1, false, -1, true, false, false);
					}

					else
					{
						wayAyatCurrent = FindAyatOrFallback(BismillahHeaderShown, wayAyatCurrent, CurrentAyatIndex, _suS);
						SetupPage(CurrentAyatIndex, false, -1, false, wayAyatCurrent.Id, true, false, false);
					}

				}



			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), AppVersionTying);
			}

			// Placed after the try/catch, so the flag is cleared whether the user confirms,
			// declines or an error occurs.
			isRefreshQueued = false;
		}

		private async void OpenReader(string readerKey, string parameter)
		{
			try
			{
				await Utilities.NavigateToScreenAsync(this.Navigation, Defaults.Screen.Ayat, Utilities.GetResourceLng(LanguageKey.Help), readerKey, true, true, parameter, false, false, false);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), AppVersionTying);
			}
			finally
			{
				// Runs after navigation succeeds or fails, so the flag and loading indicator never
				// stay set.
				isRefreshQueued = false;
				SetLoadingIndicator(false);
			}
		}

		private async void OnAyatActionAsync(object sender, EventArgs e)
		{
			try
			{
				// The context menu item carries its verse in CommandParameter. A failed cast is
				// caught and logged like any other error.
				Ayat wayAyat = (Ayat)((MenuItem)sender).CommandParameter;
				await PrepareAyatAsync(wayAyat);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}
	}
}
