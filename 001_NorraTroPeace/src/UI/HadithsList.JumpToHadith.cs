/*
 * Opens a search popup over either the search results or the current hadiths, waits for the user's
 * pick, logs a jump action and scrolls the chapters list to that hadith. SearchActive blocks
 * reentry and is reset on each path after being set.
 */
namespace NorraTro.Peace.UI
{
	using VelraVan.Code;
	using Code;
	using static Code.Defaults;
	using Utilities = Code.Utilities;
	using Controls;
	using Models;
	using Plugin.FirebasePushNotification;
	using Rg.Plugins.Popup.Extensions;
	using System;
	using System.Linq;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class HadithsList : BasePage
	{
		private async void JumpToHadith_OnClick(object sender, EventArgs e)
		{
			try
			{
				if (SearchActive)
					return;

				SearchActive = true;
				ReturnFromLanguagePopup = true;
				ToggleCollectionsPanel(true);
				SearchPopup oSearchPopup = null;

				// Search results are used only when the entry holds non-blank text and the list is
				// non-empty; text "  " trims to length 0, so current hadiths are used.
				bool hasItems = HadithEntry.Text.Trim().Length > 0 && SearchHadiths2 != null && SearchHadiths2.Count > 0;
				if (hasItems)
				{
					foreach (var oHadith in SearchHadiths2)
						BuildDisplayText(oHadith);

					oSearchPopup = new SearchPopup(SearchHadiths2, EnmSearchType.Hadith, Utilities.GetResourceLng(), Screen.HadithList);
				}
				else if (CurrentHadiths != null)
				{
					foreach (var oHadith in CurrentHadiths)
						BuildDisplayText(oHadith);

					oSearchPopup = new SearchPopup(CurrentHadiths, EnmSearchType.Hadith, Utilities.GetResourceLng(), Screen.HadithList);
				}


				if (oSearchPopup != null)
				{
					await Utilities.PushPopupAsync(oSearchPopup);

					// These are reset right after the push, before awaiting PopupClosedTask.
					SearchActive = false;
					ToggleCollectionsPanel(false);
					var oKvp = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);
					if (oKvp != null && !string.IsNullOrEmpty(oKvp.Value))
					{
						Actions.SAction(Screen.HadithList, ActionType.Jump, oKvp.Value, ActionSubType.GoHadith, oKvp.Display);
						// A non-numeric value throws here and is handled by the catch.
						var liHadithID = Convert.ToInt32(oKvp.Value);
						Hadiths oHadith = null;
						// hasItems picks the same list the popup was built from.
						if(hasItems && SearchHadiths2 != null)
						{
							oHadith = SearchHadiths2.FirstOrDefault(m => m.HadithId == liHadithID);
						}
						else if(CurrentHadiths != null)
						{
							oHadith = CurrentHadiths.FirstOrDefault(m => m.HadithId == liHadithID);
						}
						if(oHadith != null)
						{
							RefreshListView(ChaptersList, oHadith);
						}
					}
				}
				else
				{
					SearchActive = false;
					ToggleCollectionsPanel(false);
				}

				oSearchPopup = null;
			}
			catch (Exception ex)
			{
				SearchActive = false;
				ToggleCollectionsPanel(false);
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}
	}
}
