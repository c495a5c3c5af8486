/*
 * Runs the timer-driven parts of the Settings page: a hadith database restore request, a
 * five-second refresh loop, and one-second countdowns for the resend and retry buttons. A restore
 * starts the refresh loop if `refreshTimerRunning` is false. Each refresh tick then redraws both
 * setting sections and stops once `refreshTicksLeft` runs out. Each countdown tick lowers its
 * seconds counter and rewrites its button text, and at zero it calls `OnPageDisappearing` or
 * `OnToggleStateChanged` with null arguments. `primarySetting` and `secondarySetting` are static,
 * so all Settings instances share them. Every method here catches and logs exceptions rather than
 * throwing.
 */
using Data;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfProgressBar.XForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
	public partial class Settings : BasePage
	{
		internal static bool isSaving = false;
		internal static bool isRestoring = false;
		private static bool isFirstLoad = true;
		internal static bool isLocked = false;
		internal static int activeCount = 0;
		/// <summary>
		/// Static, so these values outlive a single page instance; `UpdateLabels` and the
		/// visibility checks read `DisplayText` and `IsAvailable` from both.
		/// </summary>
		internal static SettingValue primarySetting = new SettingValue();
		internal static SettingValue secondarySetting = new SettingValue();
		private void OnRestoreDatabaseRequested(object sender, EventArgs e)
		{
			try
			{
				{
					// If the setting is missing, `Defaults.DefaultDbVersion` is used as the
					// installed version.
					string currentVersion = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString289(), Defaults.DefaultDbVersion);
					// A restore happens only when none is running, `secondarySetting` has a
					// version and the installed one is lower, e.g. "2.1" < "2.3" restores while
					// equal versions do nothing. Invariant culture keeps "2.1" parsing as 2.1 on
					// any device locale. A non-numeric version throws and is caught below.
					if (!DbMaintenance.IsHadithRestoreRunning && !string.IsNullOrEmpty(secondarySetting.Version())
						&& decimal.Parse(currentVersion, CultureInfo.InvariantCulture) < decimal.Parse(secondarySetting.Version(), CultureInfo.InvariantCulture))
					{
						// Read again here so the action log records the version being replaced
						// alongside the target version, checksum and source.
						string previousVersion = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString289(), Defaults.DefaultDbVersion);
						Actions.SAction(Screen.Maintenance, ActionType.DBHadith, Localization.StringTable.StringEntry5460(), ActionSubType.RestoreWeb, previousVersion, secondarySetting.Version()
							, secondarySetting.Checksum(), secondarySetting.Source());
						global::Data.DbMaintenance.RestoreHadithDbAsync(Screen.App, secondarySetting.Version(), secondarySetting.Checksum(), secondarySetting.Source());
						// `StartRefreshTimer` itself does not set `refreshTimerRunning`;
						// `RefreshTick` clears it when its countdown ends.
						if (!refreshTimerRunning) { StartRefreshTimer(); }
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5462()));
			}
		}
		private void UpdateLabelsOnMainThread()
		{
			try
			{
				// `UpdateLabels` changes controls, so it is queued to the UI thread and this
				// method returns before the labels change.
				Device.BeginInvokeOnMainThread(UpdateLabels);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5463()));
			}
		}
		private void StartRefreshTimer()
		{
			try
			{
				// `Device.StartTimer` calls `RefreshTick` every five seconds until it returns
				// false.
				Device.StartTimer(new TimeSpan(0, 0, 5), RefreshTick);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5464()));
			}
		}
		private void OnRefreshSettings(object sender, EventArgs e)
		{
			try
			{
				UpdateLabelsOnMainThread();
				// A section shows only if its setting is available and the stored number exceeds
				// `Defaults.VisibilityThreshold`. A non-numeric stored value makes
				// `Convert.ToInt32` throw, which is logged. `RefreshTick` repeats these same two
				// checks.
				primarySection.IsVisible = primarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString275(), Localization.StringTable.GetString230())) > Defaults.VisibilityThreshold;
				secondarySection.IsVisible = secondarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString275(), Localization.StringTable.GetString230())) > Defaults.VisibilityThreshold;
				// The availability flags are logged as the strings "True" or "False".
				Actions.SAction(Screen.Settings, ActionType.Update, null, ActionSubType.Refresh, primarySetting.IsAvailable().ToString()
					, secondarySetting.IsAvailable().ToString());
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5465()));
			}
		}
		private void OnLanguageTapped2(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// If the tapped item is not a `Choices`, `choice` is null and the next line's
				// `TitleKey` access throws, which is logged.
				Choices choice = e.Item as Choices;
				// Captured before it is overwritten so the action log can record both old and new
				// language.
				string previousLanguage = HadithLanguage;
				VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString257(), choice.TitleKey);
				HadithLanguage = choice.TitleKey;
				Actions.SAction(Screen.Settings, ActionType.Settings, choice.TitleKey, ActionSubType.LanguageHadith, previousLanguage);
				// When `optionSwitch` is off, the hint stack is animated and a long toast shows
				// the hadith language notice.
				if (!optionSwitch.IsToggled)
				{
					Utilities.AnimateStackLayoutAsync(languageHintStack, 50, 6);
					VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(Localization.StringTable.HadithLanguageNotice(), Localization.StringTable.GetString18()), EnmToastLength.Long);
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.LanguageTappedMethod()));
			}
		}
		private void LoadLanguageChoices()
		{
			try
			{
				{
					string subtitle = Utilities.GetResourceLng(Localization.StringTable.LanguageSubtitle(), Localization.StringTable.GetString18());
					// Every language choice is therefore built with an empty subtitle.
					subtitle = string.Empty;
					Thickness margin = new Thickness(0, 0, 0, 0);
					// Six languages, listed in the order shown; each title is the localized
					// language name.
					var choices = new List<Choices>()
					{
						new Choices(ChoiceCategory.Language, Languages.Fr,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameFr(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
						new Choices(ChoiceCategory.Language, Languages.Id,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameId(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
						new Choices(ChoiceCategory.Language, Languages.Bd,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameBd(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
						new Choices(ChoiceCategory.Language, Languages.Tm,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameTm(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
						new Choices(ChoiceCategory.Language, Languages.Tr,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameTr(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
						new Choices(ChoiceCategory.Language, Languages.Ru,subtitle,string.Empty,Utilities.GetResourceLng(Localization.StringTable.LanguageNameRu(), Localization.StringTable.GetString18()),string.Empty,false,true,false,margin),
					};
					languageChoices.InitializeLvChoice(choices);
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.LoadLanguageChoicesMethod()));
			}
		}
		private void StartResendTimer()
		{
			try
			{
				// `ResendTick` runs each second until it returns false.
				Device.StartTimer(new TimeSpan(0, 0, 1), ResendTick);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.ResendTimerMethod()), Localization.StringTable.TimerLogTag());
			}
		}
		private bool ResendTick()
		{
			try
			{
				{
					// With three seconds left, ticks show 2, then 1, and the third tick reaches 0.
					// It then calls `OnPageDisappearing` and returns false to stop the timer. A
					// counter already at zero or below ends on the first tick.
					resendSecondsLeft--;
					if (resendSecondsLeft <= 0)
					{
						OnPageDisappearing(null, null);
						return false;
					}
					else
					{
						// The button reads the localized label, the separator, then the remaining
						// seconds.
						resendButton.Text = Utilities.GetResourceLng(Localization.StringTable.ResendLabel(), Localization.StringTable.GetString18()) + Localization.StringTable.Separator() + resendSecondsLeft.ToString();
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.ResendTimerMethod()), Localization.StringTable.TickLogTag());
				// Returning false after an error stops the timer for good.
				return false;
			}
		}
		private void StartRetryTimer()
		{
			try
			{
				Device.StartTimer(new TimeSpan(0, 0, 1), RetryTick);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.RetryTimerMethod()), Localization.StringTable.TimerLogTag());
			}
		}
		private bool RetryTick()
		{
			try
			{
				{
					// Same countdown pattern as `ResendTick`, except that reaching zero calls
					// `OnToggleStateChanged`.
					retrySecondsLeft--;
					if (retrySecondsLeft <= 0)
					{
						OnToggleStateChanged(null, null);
						return false;
					}
					else
					{
						retryButton.Text = Utilities.GetResourceLng(Localization.StringTable.RetryLabel(), Localization.StringTable.GetString18()) + Localization.StringTable.Separator() + retrySecondsLeft.ToString();
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.RetryTimerMethod()), Localization.StringTable.TickLogTag());
				return false;
			}
		}
		private void UpdateLabels()
		{
			try
			{
				// For each setting, either the placeholder with its description or the value label
				// with its action button is visible, never both, chosen by whether `DisplayText`
				// is empty.
				primaryPlaceholder.IsVisible = primaryDescription.IsVisible = string.IsNullOrEmpty(primarySetting.DisplayText());
				primaryValueLabel.Text = primarySetting.DisplayText();
				primaryValueLabel.IsVisible = primaryActionButton.IsVisible = !string.IsNullOrEmpty(primarySetting.DisplayText());
				secondaryPlaceholder.IsVisible = secondaryDescription.IsVisible = string.IsNullOrEmpty(secondarySetting.DisplayText());
				secondaryValueLabel.Text = secondarySetting.DisplayText();
				secondaryValueLabel.IsVisible = secondaryActionButton.IsVisible = !string.IsNullOrEmpty(secondarySetting.DisplayText());
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5463()), Localization.StringTable.TimerLogTag());
			}
		}
		private bool RefreshTick()
		{
			try
			{
				// With `refreshTicksLeft` at 3, ticks come at 5, 10 and 15 seconds. The third
				// brings it to 0 and stops the timer. Labels and sections are refreshed before the
				// check, so the last tick still updates them.
				refreshTicksLeft--; UpdateLabelsOnMainThread();
				primarySection.IsVisible = primarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString275(), Localization.StringTable.GetString230())) > Defaults.VisibilityThreshold;
				secondarySection.IsVisible = secondarySetting.IsAvailable() && Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString275(), Localization.StringTable.GetString230())) > Defaults.VisibilityThreshold;
				if (refreshTicksLeft <= 0)
				{
					// Cleared so a later restore request starts a new refresh timer.
					refreshTimerRunning = false;
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5464()), Localization.StringTable.TickLogTag());
				return false;
			}
		}
	}
}
