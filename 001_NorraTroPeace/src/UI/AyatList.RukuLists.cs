/*
 * Three pickers for the ayat page, each following the same path: load rows from QuranDatabase,
 * write a short preview into each row's Display, show the rows in a SearchPopup, await its close
 * task, and on a non-empty pick log a Jump action and call SetupPage to redraw the page.
 * ListJuzRuku is keyed by CurrentJuz, ListSurahRuku by the static CurrentAyatIndex, and ListSurahs
 * by the full surah query. Errors in any of them are logged through Utilities.WriteLog rather than
 * rethrown.
 */
using Data;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
		/// <summary>
		/// Being async void, callers cannot await this, so every exception must be caught inside,
		/// which the outer try does.
		/// </summary>
		private async void ListJuzRuku()
		{
			try
			{
				var rs = QuranDatabase.GetInstance().GetAyatsByTag(this.CurrentJuz);
				if (rs != null && rs.Count > 0)
				{
					// A failure on one row is swallowed by the empty catch, so that row keeps
					// whatever Display and ids it had reached, and the rest of the list still
					// shows.
					rs.ForEach(ayat =>
					{
						try
						{
							var rsJuzAyat = QuranDatabase.GetInstance().GetFirstAyatInSpan(ayat.RukuNoJuz, this.CurrentJuz);
							if (rsJuzAyat != null)
							{
								// For example, with RukuNoJuz 3, a preview count of 3 and clean
								// text "a b c d e", Display becomes "3 - a b c..."; a ruku number
								// of 0 drops the "3 - " prefix.
								ayat.Display = (ayat.RukuNoJuz != 0 ? ayat.RukuNoJuz.ToString() + " - " : "") + string.Join(" ", rsJuzAyat.AyatTextClean.Split().Take(Defaults.PreviewWordCount)) + "...";
								if (rsJuzAyat.IsSurahStart == 1)
								{
									ayat.Display = Utilities.AppendSurahInfo(ayat.Display, rsJuzAyat.SurahId);
								}
								if (rsJuzAyat.IsJuzStart == 1)
								{
									ayat.Display = Utilities.AppendJuzInfo(ayat.Display, rsJuzAyat.JuzId);
								}
							}
							else
							{
								// Without a first ayat, only the bare ruku number is shown.
								ayat.Display = ayat.RukuNoJuz.ToString();
							}
							// From here on the row is keyed by its ruku number in both id fields,
							// and these same rows are the list given to the popup.
							ayat.AyatId = ayat.RukuNoJuz;
							ayat.Id = ayat.RukuNoJuz;
						}
						catch
						{
						}
					});
					var popup = new SearchPopup(rs, Defaults.EnmSearchType.AyatListRukuJuz, Utilities.GetResourceLng("SearchTitleGlobal"), Screen.Ayat, this.SelectedJuzRuku, null, null, false);
					if (popup != null)
					{
						await Utilities.PushPopupAsync(popup);
						// A null result or empty Value means nothing was picked, and the page is
						// left as it is.
						var result = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);
						if (result != null && !string.IsNullOrEmpty(result.Value))
						{
							Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Jump, "Surah:" + this.CurrentJuz.ToString() + "|AyatSurah:" + AyatList.BismillahHeaderShown.ToString() + "|" + result.Display + " :" + result.Value, Defaults.ActionSubType.JuzRuku, this.BuildAnalyticsCounters(), Utilities.GetAnalyticsContext(), this.BuildAnalyticsSettings(), this.BuildRemarks());
							// A Value that is not numeric makes Convert.ToInt32 throw, which the
							// outer catch logs, so no navigation happens.
							var ruku = Convert.ToInt32(result.Value);
							var surahs = QuranDatabase.GetInstance().GetAyatsInRangeAlt(this.CurrentJuz, ruku);
							// The juz path passes true as the second argument, where the
							// surah-ruku path passes false; the last argument is the Id of the
							// first ayat in the chosen range.
							this.SetupPage(this.CurrentJuz, true, -1, false, surahs[0].Id);
						}
					}
					popup = null;
				}
			}
			catch(Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Same flow as ListJuzRuku, but keyed by CurrentAyatIndex, and only the juz-start marker
		/// is added to a preview, never a surah one.
		/// </summary>
		private async void ListSurahRuku()
		{
			try
			{
				var rs = QuranDatabase.GetInstance().GetAyatsByMark(AyatList.CurrentAyatIndex);
				if (rs != null && rs.Count > 0)
				{
					rs.ForEach(ayat =>
					{
						try
						{
							var rsSurahAyat = QuranDatabase.GetInstance().GetFirstAyatInRange(ayat.RukuNoSurah, AyatList.CurrentAyatIndex);
							if (rsSurahAyat != null)
							{
								ayat.Display = (ayat.RukuNoSurah != 0 ? ayat.RukuNoSurah.ToString() + " - " : "") + string.Join(" ", rsSurahAyat.AyatTextClean.Split().Take(Defaults.PreviewWordCount)) + "...";
								if (rsSurahAyat.IsJuzStart == 1)
								{
									ayat.Display = Utilities.AppendJuzInfo(ayat.Display, rsSurahAyat.JuzId);
								}
							}
							else
							{
								ayat.Display = ayat.RukuNoSurah.ToString();
							}
							ayat.AyatId = ayat.RukuNoSurah;
							ayat.Id = ayat.RukuNoSurah;
						}
						catch
						{
						}
					});
					var popup = new SearchPopup(rs, Defaults.EnmSearchType.AyatListRukuSurah, Utilities.GetResourceLng("SearchTitleGlobal"), Screen.Ayat, this.SelectedSurahRuku, null, null, false);
					if (popup != null)
					{
						await Utilities.PushPopupAsync(popup);
						var result = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);
						if (result != null && !string.IsNullOrEmpty(result.Value))
						{
							Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Jump, "Surah:" + AyatList.CurrentAyatIndex.ToString() + "|AyatSurah:" + AyatList.BismillahHeaderShown.ToString() + "|" + result.Display + " :" + result.Value, Defaults.ActionSubType.SurahRuku, this.BuildAnalyticsCounters(), Utilities.GetAnalyticsContext(), this.BuildAnalyticsSettings(), this.BuildRemarks());
							var ruku = Convert.ToInt32(result.Value);
							// Unlike the juz path, this uses GetAyatsInRange rather than
							// GetAyatsInRangeAlt.
							var surahs = QuranDatabase.GetInstance().GetAyatsInRange(AyatList.CurrentAyatIndex, ruku);
							this.SetupPage(AyatList.CurrentAyatIndex, false, -1, false, surahs[0].Id);
						}
					}
					popup = null;
				}
			}
			catch(Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}

		private async void ListSurahs()
		{
			try
			{
				var rs = QuranDatabase.GetInstance().GetSurahsFromQuery();
				// The popup opens only when the query returns at least two surahs; with one or
				// none, nothing is shown.
				if (rs != null && rs.Count > 1)
				{
					rs.ForEach(surah =>
					{
						// The surah's existing Display stays as the first line, and the preview of
						// DisplayEx goes on a new line below it.
						surah.Display = surah.Display + Environment.NewLine + string.Join(" ", surah.DisplayEx.Split().Take(Defaults.PreviewWordCount)) + "...";
						if (surah.IsJuzStart == 1)
						{
							surah.Display = Utilities.AppendJuzInfo(surah.Display, surah.JuzId);
						}
					});
					var popup = new SearchPopup(rs, Defaults.EnmSearchType.AyatListSurah, Utilities.GetResourceLng("SearchTitleQuranSurah"), Screen.Ayat);
					if (popup != null)
					{
						await Utilities.PushPopupAsync(popup);
						var result = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask);
						if (result != null && !string.IsNullOrEmpty(result.Value))
						{
							// Picking the surah already shown while the Bismillah header is hidden
							// does nothing; any other pick jumps.
							if (AyatList.BismillahHeaderShown || AyatList.CurrentAyatIndex.ToString() != result.Value)
							{
								Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Jump, "Surah:" + result.Value + "|AyatSurah:" + AyatList.BismillahHeaderShown.ToString(), Defaults.ActionSubType.Surah, this.BuildAnalyticsCounters(), Utilities.GetAnalyticsContext(), this.BuildAnalyticsSettings(), this.BuildRemarks());
								this.SetupPage(Convert.ToInt32(result.Value), false, -1, false, -2, true, true);
							}
						}
					}
					popup = null;
				}
			}
			catch(Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
			}
		}
    }
}
