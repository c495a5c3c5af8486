/*
 * Menu and toolbar handlers for the Azkaar page: showing or hiding the play-all button together
 * with a tap lock, pausing or resuming audio, expanding or collapsing every list entry, resetting
 * an entry's counter after a confirmation dialog, and showing or copying an entry's text. Several
 * handlers record the user action through Actions.SAction before acting. The simple handlers
 * discard any exception, while the others pass it to Utilities.WriteLog.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using Utilities = NorraTro.Peace.Code.Utilities;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.UI
{
	public partial class Azkaar
	{
		#region Globals

		// Dictionaries
		private static ConcurrentDictionary<int, Azkaars> cachedAzkaars = new ConcurrentDictionary<int, Azkaars>();
		private static ConcurrentDictionary<int, Azkaars> changedItems = new ConcurrentDictionary<int, Azkaars>();

		private static StringBuilder logBuilder = new StringBuilder();
		private static int addedCount = 0;
		private static int removedCount = 0;
		internal static bool AutoPlayEnabled = false;

		private static EnmAudio audioMode = EnmAudio.AutoPlayNone;
		private static EnmAudio autoPlayMode = EnmAudio.AutoPlayNext;

		private static string currentTitle = string.Empty;
		private static bool isBusy = false;
		private static bool isRefreshing = false;

		#endregion Globals

		private void ShowMenu(object o)
		{
			try
			{
				// The tap lock and the play-all button's visibility change together here and in
				// HideMenu, so the lock is on exactly while the button is shown.
				this.isTapLocked = true;
				((VisualElement) playAllButton).IsVisible = true;
			}
			catch
			{
				// ignored
			}
		}

		private void HideMenu(object o)
		{
			try
			{
				this.isTapLocked = false;
				((VisualElement) playAllButton).IsVisible = false;
			}
			catch
			{
				// ignored
			}
		}


		private void ResetPlayback(object o)
		{
			try
			{
				UnsubscribeEvents();
				this.UnsubscribeMessages();
			}
			catch
			{
				// ignored
			}
		}


		private void StopPlaybackIfActive(object o)
		{
			try
			{
				// With no player yet there is nothing to pause, so the call is skipped.
				if (audioPlayer is not null)
				{
					this.PauseAudio(false);
				}
			}
			catch
			{
				// ignored
			}
		}

		private void TogglePlayback(object o)
		{
			try
			{
				// canNavigate picks the direction: when true, playback is paused and logged as
				// Pause; when false, it restarts through StartPlayback and is logged as Resume.
				if (canNavigate)
				{
					Actions.SAction(Screen.Azkaar, ActionType.Audio, R.AudioPlayPause, ActionSubType.Pause, this.BuildShareText(currentAzkaar));
					PauseAudio(true);
				}
				else
				{
					Actions.SAction(Screen.Azkaar, ActionType.Audio, R.AudioPlayPause, ActionSubType.Resume, this.BuildShareText(currentAzkaar));
					StartPlayback();
				}
			}
			catch
			{
				// ignored
			}
		}

		private void ToggleExpand()
		{
			try
			{
				var action = string.Empty;

				// The current state is read from the button's automation name rather than from
				// isExpanded. For example, a name equal to ExpandedAutomationName flips to the
				// collapsed name, sets isExpanded to false and logs CollapseAll.
				if (expandButton.GetValue(AutomationProperties.NameProperty).ToString() == R.ExpandedAutomationName)
				{
					expandButton.SetValue(AutomationProperties.NameProperty, R.CollapsedAutomationName);
					isExpanded = false;
					action = R.CollapseAll;
				}
				else
				{
					expandButton.SetValue(AutomationProperties.NameProperty, R.ExpandedAutomationName);
					isExpanded = true;
					action = R.ExpandAll;
				}

				Actions.SAction(Screen.Azkaar, ActionType.Tapped, action, ActionSubType.ExpandCollapse, isExpanded.ToString());

				// Every item gets the new flag before RefreshList runs, so the refreshed list
				// shows all entries in the same state.
				foreach (var azkaar in azkaarList)
				{
					azkaar.IsExpended = isExpanded;
				}

				RefreshList();

				// After the refresh, the loading flag and spinner are cleared and the expand
				// button is shown again.
				isLoading = false;
				((VisualElement) expandButton).IsVisible = true;
				loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), R.AzkaarLogTag);
			}
		}

		private async void TagClick(object o)
		{
			try
			{
				var imgButton = (ImageButtonCustom) o;

				if (imgButton.Parent is not StackLayout layoutItems) return;

				// Only an item whose Counts is above zero gets the prompt. An item at 0 returns at
				// once with no dialog and nothing logged.
				if (layoutItems.BindingContext is not Azkaars { Counts: > 0L } azkaars) return;

				var answer = await DisplayAlert(Utilities.GetResourceLng(R.AreYouSure), Utilities.GetResourceLng(R.TagDeleteWarning), Utilities.GetResourceLng(R.ButtonYes),
					Utilities.GetResourceLng(R.ButtonNo));

				// The answer is logged whether it is yes or no, but the counter is reset only on
				// yes.
				Actions.SAction(Screen.Azkaar, ActionType.Counter, answer.ToString(), ActionSubType.Reset, this.BuildShareText(azkaars));

				if (answer) this.ApplyCountAction(layoutItems, EnmActionMode.CountsReset);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private async void ShowTextClick(object o)
		{
			try
			{
				// The handler acts only when the sender is a MenuItem carrying an Azkaars as its
				// CommandParameter. Any other sender returns silently.
				if (o is not MenuItem { CommandParameter: Azkaars azkaars }) return;

				Actions.SAction(Screen.Azkaar, ActionType.Menu, azkaars.HeaderAr, ActionSubType.Clipboard, this.BuildShareText(azkaars));

				await Utilities.PushPopupAsync(new TextPopup(azkaars.TextAr, Utilities.GetResourceLng(R.TopDhikrTextTitle)));
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private async void ShowCopyClick(object o)
		{
			try
			{
				if (o is not MenuItem { CommandParameter: Azkaars azkaars }) return;

				Actions.SAction(Screen.Azkaar, ActionType.Menu, azkaars.HeaderAr, ActionSubType.Clipboard, this.BuildShareText(azkaars));

				await Clipboard.SetTextAsync(this.BuildAzkaarText(azkaars));

				// The toast names the copied entry by its OrderNoBind value, formatted into the
				// localized copy message.
				VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(R.ToastCopy), ((object) azkaars.OrderNoBind).ToString()), EnmToastLength.Long);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}
	}
}
