/*
 * Handles the reading page's section hiding and showing, its message countdown, theme colours,
 * audio player visibility and number text. The five hide handlers each hide one section, and
 * ToggleAllPanels chooses between hiding all sections and showing the enabled ones. Each of these
 * records an action through Code.Actions.SAction with the ayat id from GetAyatIdFromArgs, then
 * saves the list's first visible row into firstVisibleIndex and ends in RefreshList(true). The
 * Hide* flags are state shared with the rest of the partial class. Number formatting takes
 * ten-entry digit lists from the string table and chooses one by font choice, app major version
 * and text direction. Each method catches its own exceptions and logs them through
 * Code.Utilities.WriteLog.
 */
using System;
using System.Linq;
using Xamarin.Forms;

using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.UI
{
	public partial class AyatList : BasePage
	{
		/// <summary>
		/// Shows message in the numbered frame instead of the hint button and starts a countdown
		/// from 7. Device.StartTimer calls TryAdvanceCountdown once a second for as long as that
		/// callback returns true.
		/// </summary>
		void ShowMessage(string message)
		{
			try
			{
				messageLabel.Text = message;
				hintButton.IsVisible = false;
				numberFrame.IsVisible = true;
				hintSecondsLeft = 7;
				Device.StartTimer(new TimeSpan(0, 0, 1), TryAdvanceCountdown);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Keeps scrollOffset as the last offset that Code.Utilities.A accepted. The field is
		/// replaced only when the first tuple item is true; otherwise the previous offset stays.
		/// </summary>
		void OnScrollOffsetChanged(object sender, EventArgs e)
		{
			try
			{
				(bool, double, string) result = Code.Utilities.A(sender, scrollOffset);
				if (result.Item1)
				{
					scrollOffset = result.Item2;
				}
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Passes a fixed string-table text as the source, which ToggleAllPanels appends to the
		/// label of the action it logs.
		/// </summary>
		void OnToggleAllClicked(object sender, EventArgs e)
		{
			try
			{
				ToggleAllPanels(Localization.StringTable.aNY(), e);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Decides whether to hide every section or show the enabled ones, then logs the choice,
		/// saves it under the agY settings key and refreshes. Showing wins when all five sections
		/// are hidden, or when any hidden section has its enable flag set (isPanelVisible2,
		/// isScrolling, bottomSectionEnabled, extraSectionEnabled, isLayoutReady). HideAllLabels
		/// flips only when no enabled section is hidden. Example: only the top two are enabled,
		/// both shown, the other three hidden. Both tests fail, so HideAllLabels flips from false
		/// to true and all five sections are hidden.
		/// </summary>
		void ToggleAllPanels(string source, EventArgs e)
		{
			try
			{
				// Taken before any flag changes, while the second list still shows the rows being
				// read.
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				if (HideTopLabel && HideSecondLabel && HideThirdLabel && HideFourthLabel && HideFifthLabel)
				{
					HideAllLabels = false;
				}
				else if (isPanelVisible2 && HideTopLabel || isScrolling && HideSecondLabel || bottomSectionEnabled && HideThirdLabel || extraSectionEnabled && HideFourthLabel || isLayoutReady && HideFifthLabel)
				{
					// && binds tighter than ||, so the test above pairs each enable flag with its
					// own hide flag. One enabled, hidden section is enough to land here.
					HideAllLabels = false;
				}
				else
				{
					HideAllLabels = !HideAllLabels;
				}

				if (HideAllLabels)
				{
					Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.lb() + source, Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
					VelraVan.Code.Utilities.SetSettings(Localization.StringTable.agY(), Localization.StringTable.GetString233());
					HideAllLabels = true;
					// The hide branch sets all five flags whether or not their sections are
					// enabled. The show branch below clears only the flags whose enable flag is
					// set, so a disabled section stays hidden after a show.
					HideTopLabel = HideSecondLabel = HideThirdLabel = HideFourthLabel = HideFifthLabel = true;
				}
				else
				{
					Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.lb() + source, Code.Defaults.ActionSubType.Show, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
					VelraVan.Code.Utilities.SetSettings(Localization.StringTable.agY(), Localization.StringTable.GetString237());
					HideAllLabels = false;
					if (isPanelVisible2)
					{
						HideTopLabel = false;
					}

					if (isScrolling)
					{
						HideSecondLabel = false;
					}

					if (bottomSectionEnabled)
					{
						HideThirdLabel = false;
					}

					if (extraSectionEnabled)
					{
						HideFourthLabel = false;
					}

					if (isLayoutReady)
					{
						HideFifthLabel = false;
					}
				}

				// Every path, hide or show, ends in a single rebuild after the flags are final.
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Returns the tapped Ayat's id as text, or defaultAyatId's text for events that are not
		/// taps or carry a null parameter. If the parameter is not an Ayat, the cast gives null and
		/// the access throws; the catch logs it and the fallback is returned.
		/// </summary>
		string GetAyatIdFromArgs(EventArgs e)
		{
			string result = defaultAyatId.ToString();
			try
			{
				TappedEventArgs tappedEventArgs = e as TappedEventArgs;
				if (tappedEventArgs != null && tappedEventArgs.Parameter != null)
				{
					result = (tappedEventArgs.Parameter as Ayat).AyatId.ToString();
				}
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
			return result;
		}

		/// <summary>
		/// Logs a Hide action whose label is a string-table prefix plus the value stored under this
		/// section's settings key (empty when unset). It then saves the first visible row, sets
		/// only its own flag and refreshes. Unlike ToggleAllPanels, it ignores the enable flags and
		/// writes no setting.
		/// </summary>
		void OnTopHideTapped(object sender, EventArgs e)
		{
			try
			{
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.aHS() + VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aHp(), string.Empty), Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				HideTopLabel = true;
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Same sequence as OnTopHideTapped, applied to the second flag and labelled from the aHQ
		/// key.
		/// </summary>
		void OnMiddleHideTapped(object sender, EventArgs e)
		{
			try
			{
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.ana() + VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aHQ(), string.Empty), Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				HideSecondLabel = true;
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		void OnBottomHideTapped(object sender, EventArgs e)
		{
			try
			{
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.anb() + VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aHq(), string.Empty), Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				HideThirdLabel = true;
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		void OnExtraHideTapped(object sender, EventArgs e)
		{
			try
			{
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.anc() + VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aHR(), string.Empty), Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				HideFourthLabel = true;
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Same sequence as OnTopHideTapped, applied to the fifth flag and labelled from the aHr
		/// key.
		/// </summary>
		void OnLastHideTapped(object sender, EventArgs e)
		{
			try
			{
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Translation, Localization.StringTable.@and() + VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aHr(), string.Empty), Code.Defaults.ActionSubType.Hide, GetAyatIdFromArgs(e), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
				HideFifthLabel = true;
				RefreshList(true);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Closes the last context menu through the global IContextManager only when
		/// Device.RuntimePlatform equals the platform name from the string table. closeButton is
		/// hidden on every platform.
		/// </summary>
		void OnCloseClicked(object sender, EventArgs e)
		{
			try
			{
				if (Device.RuntimePlatform == Localization.StringTable.StringAt943())
				{
					DependencyService.Get<Code.IContextManager>(DependencyFetchTarget.GlobalInstance).CloseLastContextMenu();
				}
				closeButton.IsVisible = false;
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Starts popping this modal page without awaiting it, so the handler returns before the
		/// pop finishes.
		/// </summary>
		void OnBackClicked(object sender, EventArgs e)
		{
			try
			{
				base.Navigation.PopModalAsync();
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Paints the four layouts with the theme's RGB background and every listed label with the
		/// contrast colour. A System.Drawing.Color converts implicitly to the Xamarin.Forms colour
		/// these properties take.
		/// </summary>
		void ApplyTheme()
		{
			try
			{
				(int quranBGRed, int quranBGGreen, int quranBGBlue) = Code.Utilities.GetThemeRgbTuple(true);
				var systemColor = System.Drawing.Color.FromArgb(quranBGRed, quranBGGreen, quranBGBlue);
				toolbarLayout.BackgroundColor = systemColor;
				contentLayout.BackgroundColor = systemColor;
				headerLayout.BackgroundColor = systemColor;
				footerLayout.BackgroundColor = systemColor;

				systemColor = (System.Drawing.Color)Code.Utilities.GetContrastTextColor();
				titleLabel.TextColor = systemColor;
				headingLabel.TextColor = subtitleLabel.TextColor = systemColor;
				arabicLabel.TextColor = numberLabel.TextColor = systemColor;
				transliterationLabel.TextColor = translationLabel.TextColor = systemColor;
				footnoteLabel.TextColor = systemColor;
				leftLabel.TextColor = centerLabel.TextColor = systemColor;
				hintLabel.TextColor = detailLabel.TextColor = systemColor;
				counterLabel.TextColor = rightLabel.TextColor = systemColor;

				// Both icon buttons get the StringAt847 resource only on a light theme with
				// Code.Defaults.QE set. A dark theme, or QE unset, gives StringAt848. The overlay
				// icon depends on neither.
				if (!Code.Utilities.IsDarkThemeActive(true) && Code.Defaults.QE)
				{
					Code.Utilities.A(mainIconButton, VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt847()));
					Code.Utilities.A(secondIconButton, VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt847()));
				}
				else
				{
					Code.Utilities.A(mainIconButton, VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt848()));
					Code.Utilities.A(secondIconButton, VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt848()));
				}

				Code.Utilities.A(overlayIconButton, VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt841()));
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Computes the new visibility first, so the logged label ("True" or "False" from
		/// bool.ToString) matches what SetAudioVisible then applies.
		/// </summary>
		void OnAudioToggleClicked(object sender, EventArgs e)
		{
			try
			{
				bool playerVisible = !audioPlayer.IsVisible;
				Code.Actions.SAction(Code.Defaults.Screen.Ayat, Code.Defaults.ActionType.Audio, playerVisible.ToString(), Code.Defaults.ActionSubType.Show, BuildAnalyticsCounters(), Code.Utilities.d(), BuildAnalyticsSettings(), BuildRemarks());
				SetAudioVisible(playerVisible);
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Internal, so other code in the assembly can show or hide the player without logging an
		/// action.
		/// </summary>
		internal void SetAudioVisible(bool visible)
		{
			try
			{
				audioPlayer.IsVisible = visible;
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
		}

		/// <summary>
		/// Replaces each ASCII digit j with entry j of a ten-entry string-table list, keeping the
		/// digits in order: 105 becomes entries 1, 0 and 5. Characters that are not digits, such as
		/// a minus sign, stay as they are. On an exception, the text converted so far is returned.
		/// </summary>
		string LocalizeDigits(int number)
		{
			string text = number.ToString();
			try
			{
				string[] array = new string[10]
				{
					Localization.StringTable.aJX(),
					Localization.StringTable.aJx(),
					Localization.StringTable.aJY(),
					Localization.StringTable.aJy(),
					Localization.StringTable.aJZ(),
					Localization.StringTable.aJz(),
					Localization.StringTable.ajA(),
					Localization.StringTable.aja(),
					Localization.StringTable.ajB(),
					Localization.StringTable.ajb()
				};
				for (int j = 0; j < array.Length; j++)
				{
					string value = j.ToString();
					text = text.Replace(value, array[j]);
				}

				return text;
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
				return text;
			}
		}

		/// <summary>
		/// FontNoor and FontHira always get plain digits. With convertDigits, isRightToLeft, major
		/// version 7 or more and a font other than FontDigitalKhatt, the digits are reversed and
		/// then mapped through LocalizeDigits' list. FontHafs reaches its own branch only when
		/// isRightToLeft is false, because the branch before already takes a right-to-left Hafs.
		/// Every other case, including convertDigits false or a major version below 7, maps the
		/// digits without reversing them.
		/// </summary>
		string FormatNumber(int number, bool isRightToLeft = false, bool convertDigits = true)
		{
			string text = number.ToString();
			string result;
			try
			{
				if (FontChoice == Code.Defaults.ChoiceTitleKey.FontNoor)
				{
					result = text;
				}
				else if (FontChoice == Code.Defaults.ChoiceTitleKey.FontHira)
				{
					result = text;
				}
				else if (convertDigits && isRightToLeft && (VelraVan.Code.AppInfo.VersionMajor >= 7) && FontChoice != Code.Defaults.ChoiceTitleKey.FontDigitalKhatt)
				{
					// Reversal is skipped when settingsVersionText contains the major version with
					// the GetString167 text on both sides. Otherwise 123 becomes 321 before
					// mapping.
					if (!settingsVersionText.Contains(Localization.StringTable.GetString167() + VelraVan.Code.AppInfo.VersionMajor + Localization.StringTable.GetString167()))
					{
						char[] array = text.ToCharArray();
						Array.Reverse(array);
						text = new string(array);
					}

					string[] array2 = new string[10]
					{
						Localization.StringTable.aJX(),
						Localization.StringTable.aJx(),
						Localization.StringTable.aJY(),
						Localization.StringTable.aJy(),
						Localization.StringTable.aJZ(),
						Localization.StringTable.aJz(),
						Localization.StringTable.ajA(),
						Localization.StringTable.aja(),
						Localization.StringTable.ajB(),
						Localization.StringTable.ajb()
					};
					for (int j = 0; j < array2.Length; j++)
					{
						string value = j.ToString();
						text = text.Replace(value, array2[j]);
					}

					result = text;
				}
				else if (convertDigits && (VelraVan.Code.AppInfo.VersionMajor >= 7) && FontChoice == Code.Defaults.ChoiceTitleKey.FontHafs)
				{
					string[] array2 = new string[10]
					{
						Localization.StringTable.anG(),
						Localization.StringTable.ang(),
						Localization.StringTable.anH(),
						Localization.StringTable.anh(),
						Localization.StringTable.anI(),
						Localization.StringTable.ani(),
						Localization.StringTable.anJ(),
						Localization.StringTable.anj(),
						Localization.StringTable.anK(),
						Localization.StringTable.ank()
					};
					// The list is reversed as well as the text, so digit k takes the entry first
					// listed at 9 − k. Example: 12 becomes 21, then 2 maps to entry 7 and 1 to
					// entry 8.
					Array.Reverse(array2);
					char[] array = text.ToCharArray();
					Array.Reverse(array);
					text = new string(array);
					for (int k = 0; k < array2.Length; k++)
					{
						string value2 = k.ToString();
						text = text.Replace(value2, array2[k]);
					}

					result = text;
				}
				else
				{
					string[] array2 = new string[10]
					{
						Localization.StringTable.aJX(),
						Localization.StringTable.aJx(),
						Localization.StringTable.aJY(),
						Localization.StringTable.aJy(),
						Localization.StringTable.aJZ(),
						Localization.StringTable.aJz(),
						Localization.StringTable.ajA(),
						Localization.StringTable.aja(),
						Localization.StringTable.ajB(),
						Localization.StringTable.ajb()
					};
					for (int l = 0; l < array2.Length; l++)
					{
						string value3 = l.ToString();
						text = text.Replace(value3, array2[l]);
					}

					result = text;
				}
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
				result = text;
			}
			return result;
		}

		/// <summary>
		/// FontHafs gives amR when opening and amr otherwise. FontDigitalKhatt with useDash gives
		/// anl either way. Any other case, including a null FontChoice, gives amQ when opening and
		/// amo otherwise. The empty default is returned only if a lookup throws.
		/// </summary>
		string GetFontTitle(bool isOpening, bool useDash = false)
		{
			string result = "";
			try
			{
				if (isOpening && FontChoice == Code.Defaults.ChoiceTitleKey.FontHafs)
				{
					result = Localization.StringTable.amR();
				}
				else if (!isOpening && FontChoice == Code.Defaults.ChoiceTitleKey.FontHafs)
				{
					result = Localization.StringTable.amr();
				}
				else if (useDash && FontChoice == Code.Defaults.ChoiceTitleKey.FontDigitalKhatt)
				{
					result = Localization.StringTable.anl();
				}
				else if (isOpening)
				{
					result = Localization.StringTable.amQ();
				}
				else if (!isOpening)
				{
					result = Localization.StringTable.amo();
				}
			}
			catch (Exception ex)
			{
				Code.Utilities.WriteLog(ex);
			}
			return result;
		}
	}
}
