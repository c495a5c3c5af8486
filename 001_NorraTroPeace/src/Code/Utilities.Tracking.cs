/*
 * Provides static helpers used across the app: analytics event logging, Crashlytics custom keys,
 * app version reports and gates, the saved order of tab ids, Surah and Juz labels,
 * reflection-based property copying, and animated or modal page navigation. The
 * IFirebaseAnalyticsService shared by every LogEvent overload, including the one in Utilities.cs,
 * is looked up lazily from the DependencyService on first use and then reused. Tab ids make a
 * round trip: SaveTabSettings writes the settings and then calls LoadTabIds, which reads them back
 * into Defaults.TabIds, and HasTabOrderChanged compares them with the sequence 1 to 9. Most
 * methods swallow or log their own exceptions and return a fallback instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using NorraTro.Peace.Views.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {

	#region Analytics Tracking
	/// <summary>
	/// Logs one event with a single parameter. The analytics service is resolved only while the
	/// cached field is still null, so a failed lookup is tried again on the next call. Any
	/// exception from the lookup or the logging call is swallowed.
	/// </summary>
	public static void LogEvent(string eventId, string param, string value)
	{
		try
		{
			if (analyticsService == null)
			{
				analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
			}
			analyticsService?.LogEvent(eventId, param, value);
		}
		catch { }
	}

	/// <summary>
	/// Overload that takes a whole parameter dictionary. It uses the same lazy lookup of the shared
	/// service field and the same silent failure as the single-parameter overload.
	/// </summary>
	public static void LogEvent(string eventId, IDictionary<string, string> parameters)
	{
		try
		{
			if (analyticsService == null)
			{
				analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
			}
			analyticsService?.LogEvent(eventId, parameters);
		}
		catch
		{ }
	}
	#endregion

	private static readonly object syncRoot = new object();
	private static Utilities instance = null;
	internal static readonly int StartIndex = 1;
	/// <summary>
	/// Starts Defaults.PN seconds before the moment the class is first initialised, not at the
	/// current time.
	/// </summary>
	static DateTime lastCheckTime = DateTime.UtcNow.AddSeconds(-Defaults.PN);
	static List<string> cachedNames = null;
	/// <summary>
	/// Index i holds the Arabic-Indic glyph for digit i, so a Western digit can be mapped by using
	/// it as the index.
	/// </summary>
	static string[] arabicDigits = new string[] { "٠", "١", "٢", "٣", "٤", "٥", "٦", "٧", "٨", "٩" };
	static ConcurrentDictionary<string, string> alphabetTranslations = new ConcurrentDictionary<string, string>();
	static bool isReady = false;
	static int retryCount = 0;
	static int eventCount = 0;
	/// <summary>
	/// Shared cache for the analytics service. It is filled on first use by any of the three
	/// LogEvent overloads and stays null only while DependencyService returns no implementation.
	/// </summary>
	static IFirebaseAnalyticsService analyticsService = null;
	static bool isTracking = false;
	static bool isEnabled = false;

	
	/// <summary>
	/// Builds a diagnostic dump of the VersionTracking properties as "Name : value" pairs appended
	/// back to back, and counts the entries in the version history. If an exception occurs partway
	/// through, the method returns the text gathered so far, and the count stays 0 unless its line
	/// was reached.
	/// </summary>
	internal static (string, int) GetVersionInfo()
	{
		StringBuilder sbv = new StringBuilder();
		int csv = 0;
		try
		{
			sbv.Append(nameof(VersionTracking.IsFirstLaunchEver) + " : " + VersionTracking.IsFirstLaunchEver.ToString());
			sbv.Append(nameof(VersionTracking.IsFirstLaunchForCurrentVersion) + " : " + VersionTracking.IsFirstLaunchForCurrentVersion.ToString());
			sbv.Append(nameof(VersionTracking.CurrentVersion) + " : " + VersionTracking.CurrentVersion);
			sbv.Append(nameof(VersionTracking.IsFirstLaunchForCurrentBuild) + " : " + VersionTracking.IsFirstLaunchForCurrentBuild.ToString());
			sbv.Append(nameof(VersionTracking.CurrentBuild) + " : " + VersionTracking.CurrentBuild);
			sbv.Append(nameof(VersionTracking.PreviousVersion) + " : " + VersionTracking.PreviousVersion);
			sbv.Append(nameof(VersionTracking.PreviousBuild) + " : " + VersionTracking.PreviousBuild);
			sbv.Append(nameof(VersionTracking.FirstInstalledVersion) + " : " + VersionTracking.FirstInstalledVersion);
			sbv.Append(nameof(VersionTracking.FirstInstalledBuild) + " : " + VersionTracking.FirstInstalledBuild);
			// A null history list still writes the label, with an empty value, so the dump keeps
			// the same set of labels either way.
			sbv.Append(VersionTracking.VersionHistory != null ? nameof(VersionTracking.VersionHistory) + " : " + string.Join(", ", VersionTracking.VersionHistory) : nameof(VersionTracking.VersionHistory) + " : ");
			sbv.Append(VersionTracking.BuildHistory != null ? nameof(VersionTracking.BuildHistory) + " : " + string.Join(", ", VersionTracking.BuildHistory) : nameof(VersionTracking.BuildHistory) + " : ");
			csv = VersionTracking.VersionHistory != null ? VersionTracking.VersionHistory.Count() : 0;
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
		return (sbv.ToString(), csv);
	}

	/// <summary>
	/// v holds ';'-separated entries of the form "name|code". The method returns true when an
	/// entry's name equals u, ignoring case, and the current app version code is at most that
	/// entry's code. For example, with v "beta|45;prod|30", u "Prod" and version code 28, the
	/// second entry matches because 28 &lt;= 30. A malformed entry, such as one without '|' or with
	/// a non-numeric code, throws; the exception is logged and false is returned without scanning
	/// the remaining entries.
	/// </summary>
	internal static bool IsAppVersionListed(string u, string v)
	{
		try
		{
			if (!string.IsNullOrEmpty(v) && !string.IsNullOrEmpty(u))
			{
				string[] cusr = v.Split(';');
				foreach (string cut in cusr)
				{
					string[] cups = cut.Split('|');
					if (cups[0].ToLower() == u.ToLower() && Convert.ToInt32(VelraVan.Code.AppInfo.AppVersionCode) <= Convert.ToInt32(cups[1]))
					{
						return true;
					}
				}
			}
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
		return false;
	}

	/// <summary>
	/// Returns the text before the first dash, trimmed, so "2.1-beta" gives "2.1". Strings that are
	/// null, empty or have no dash come back unchanged.
	/// </summary>
	internal static string TrimAfterDash(string x)
	{
		if (!string.IsNullOrEmpty(x))
		{
			try
			{
				if (x.Contains("-"))
				{
					return x.Split('-')[0].Trim();
				}
			}
			catch { }
		}
		return x;
	}

	/// <summary>
	/// Records the current level and screen as a Crashlytics custom key by passing their enum names
	/// to SetCrashlyticsKeys.
	/// </summary>
	internal static void LogLevelScreen(Defaults.EnmLevels levelno, Defaults.Screen screen)
	{
		try
		{
			SetCrashlyticsKeys(levelno.ToString(), screen.ToString());
		}
		catch { }
	}

	/// <summary>
	/// Does nothing unless the EnableDefaultFbCrashlytics setting, which defaults to true, is on.
	/// It can then prefix a UTC timestamp, formatted with Defaults.Qc, to either string, and
	/// chooses the order in which the two strings reach SetCrashlyticsCustomKey. With the defaults
	/// (timestamp on v1 only, no reversal), LogLevelScreen ends up calling
	/// SetCrashlyticsCustomKey(screen, "time | level").
	/// </summary>
	internal static void SetCrashlyticsKeys(string v1, string v2)
	{
		try
		{
			if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(nameof(SettingsPrivacy.EnableDefaultFbCrashlytics), o1: true)))
			{
				if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(nameof(SettingsPrivacy.SetTimeStamp_Crashlytics), false)))
				{
					v2 = DateTime.UtcNow.ToString(Defaults.Qc) + " | " + v2;
				}

				if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(nameof(SettingsPrivacy.InvertFbCrashlytics), true)))
				{
					v1 = DateTime.UtcNow.ToString(Defaults.Qc) + " | " + v1;
				}

				// SetFbCustomKeyReverse, off by default, passes (v1, v2) in that order. Otherwise
				// the arguments are swapped to (v2, v1).
				if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(nameof(SettingsPrivacy.SetFbCustomKeyReverse), false)))
				{
					DependencyService.Get<IFaces>().SetCrashlyticsCustomKey(v1, v2);
				}
				else
				{
					DependencyService.Get<IFaces>().SetCrashlyticsCustomKey(v2, v1);
				}

			}
		}
		catch
		{ }
	}

	/// <summary>
	/// Writes the fixed ids 1 through 9 to settings and then reloads them. After a successful round
	/// trip, HasTabOrderChanged reports false.
	/// </summary>
	internal static void SaveTabSettings()
	{
		try
		{
			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.HomeTabBtnId), 1);

			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.ChatBtnId), 2);

			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.BtnAiId), 3);

			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.BtnSggId), 4);

			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.BtnKidzId), 5);
			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.BtnAskHubId), 6);

			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.CampxBtnId), 7);
			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.FindTabBtnId), 8);
			VelraVan.Code.Utilities.SetSettings(nameof(Defaults.TabIds.KnowTabBtnId), 9);
			// Reloads the values so that Defaults.TabIds matches what was just stored.
			LoadTabIds();
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Each stored setting falls back to the field's current value. A missing key therefore leaves
	/// that id as it was, and a non-numeric stored value throws, which aborts loading of the
	/// remaining ids.
	/// </summary>
	internal static void LoadTabIds()
	{
		try
		{
			Defaults.TabIds.HomeTabBtnId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.HomeTabBtnId), Defaults.TabIds.HomeTabBtnId));
			Defaults.TabIds.ChatBtnId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.ChatBtnId), Defaults.TabIds.ChatBtnId));
			Defaults.TabIds.BtnAiId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.BtnAiId), Defaults.TabIds.BtnAiId));
			Defaults.TabIds.BtnSggId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.BtnSggId), Defaults.TabIds.BtnSggId));
			Defaults.TabIds.BtnKidzId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.BtnKidzId), Defaults.TabIds.BtnKidzId));
			Defaults.TabIds.BtnAskHubId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.BtnAskHubId), Defaults.TabIds.BtnAskHubId));
			Defaults.TabIds.CampxBtnId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.CampxBtnId), Defaults.TabIds.CampxBtnId));
			Defaults.TabIds.FindTabBtnId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.FindTabBtnId), Defaults.TabIds.FindTabBtnId));
			Defaults.TabIds.KnowTabBtnId = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(nameof(Defaults.TabIds.KnowTabBtnId), Defaults.TabIds.KnowTabBtnId));
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Returns true as soon as any tab id differs from the 1 to 9 sequence that SaveTabSettings
	/// writes, and false otherwise or on error.
	/// </summary>
	internal static bool HasTabOrderChanged()
	{
		try
		{
			if ((Defaults.TabIds.HomeTabBtnId != 1) ||
				(Defaults.TabIds.ChatBtnId != 2) ||
				(Defaults.TabIds.BtnAiId != 3) ||
				(Defaults.TabIds.BtnSggId != 4) ||
				(Defaults.TabIds.BtnKidzId != 5) ||
				(Defaults.TabIds.BtnAskHubId != 6) ||
				(Defaults.TabIds.CampxBtnId != 7) ||
				(Defaults.TabIds.FindTabBtnId != 8) ||
				(Defaults.TabIds.KnowTabBtnId != 9))
			{
				return true;
			}
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
		return false;
	}

	/// <summary>
	/// Appends a new line and " (label | id | name)" for the Surah with the given id, with the
	/// label taken from the English "S" resource. An unknown id, or any failure, returns v
	/// unchanged.
	/// </summary>
	internal static string AppendSurahInfo(string v, int surahid)
	{
		try
		{
			Surah surah = SurahList.FindSurah(surahid);
			if (surah != null)
			{
				v += Environment.NewLine + " (" + GetResourceLng("S", LanguageIds.English) + " | " + surah.SurahId + " | " + surah.SurahName + ")";
			}
		}
		catch { }
		return v;
	}

	internal static string AppendJuzInfo(string v, int juzid)
	{
		try
		{
			// Juz ids are looked up by a linear search of the full list returned by GetJuzList. An
			// id with no match leaves v unchanged.
			Juz juz = JuzList.GetJuzList().Find(e => e.JuzId == juzid);
			if (juz != null)
			{
				v += Environment.NewLine + " (" + GetResourceLng("Juz", LanguageIds.English) + " | " + juz.JuzId + " | " + juz.JuzName + ")";
			}
		}
		catch { }
		return v;
	}

	/// <summary>
	/// Copies each readable source property onto a target property with the same name. The target
	/// property must be writable, must not have a private or static setter, and must have a type
	/// assignable from the source type. Each property is attempted on its own, so one failure skips
	/// only that property. Null arguments throw inside the outer try and are swallowed, which
	/// leaves t untouched.
	/// </summary>
	internal static void CopyProperties(object s, object t)
	{
		try
		{
			if (s == null || t == null) { throw new Exception("CopyObject: Null Object !"); }

			Type tType = t.GetType();

			foreach (PropertyInfo pL in s.GetType().GetProperties())
			{
				try
				{
					if (!pL.CanRead) { continue; }

					PropertyInfo pR = tType.GetProperty(pL.Name);
					if (pR == null) { continue; }

					if (!pR.CanWrite) { continue; }

					// Looking for non-public setters as well lets this line detect a private
					// setter and skip it.
					MethodInfo mxSet = pR.GetSetMethod(nonPublic: true);
					if (mxSet != null && mxSet.IsPrivate) { continue; }

					// GetSetMethod() without arguments returns only a public setter. For a
					// protected or internal setter it returns null, the dereference throws, and
					// the inner catch skips that property, so only public setters are written.
					if ((pR.GetSetMethod().Attributes & MethodAttributes.Static) != 0) { continue; }

					// Requiring assignability rather than equal types lets, for example, a string
					// property be copied into an object property, but not the other way around.
					if (!pR.PropertyType.IsAssignableFrom(pL.PropertyType)) { continue; }

					pR.SetValue(t, pL.GetValue(s, null), null);
				}
				catch
				{ }
			}
		}
		catch
		{ }
	}

	// The copy of ToggleViewAsync that fades the view out over d, sets its visibility, shows it again, toasts ti and shakes h
	// (the five-argument calls of AyatList); ToggleViewAsync (src/Code/Utilities.Theme.cs) fades the view and a target together.
	internal async static Task<bool> FadeToggleViewAsync(View v, bool isVisible, string ti, uint d, View h)
	{
		try
		{
			// All view changes are marshalled to the main thread. Exceptions inside the lambda are
			// logged there and do not reach the outer catch.
			await Device.InvokeOnMainThreadAsync(async () =>
			{
				try
				{
					v.Opacity = 1;
					await v.FadeTo(0, d);
					v.IsVisible = isVisible;

					// After the visibility change, the view fades back in over a fixed 250 ms,
					// whatever duration d was used for the fade-out.
					await v.FadeTo(1, 250);

					if (!string.IsNullOrEmpty(ti))
					{
						VelraVan.Code.Utilities.ShowToast(ti, VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
					}

					if (h != null)
					{
						// The shake animation is not awaited, so the toggle finishes without
						// waiting for the shake to complete.
						AnimateViewAsync(h, 50, 6);
					}
				}
				catch (Exception ex)
				{
					WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringTable.CachedString26());
				}
			});
			// True means the main-thread work ran to the end or failed inside the lambda. Only a
			// failure to dispatch the work reaches the false path.
			return true;
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
		return false;
	}

	/// <summary>
	/// Chooses the share message and share label by language, checking Arabic first, then French,
	/// with English as the fallback. Each is suffixed with the user-agent string before the call is
	/// forwarded to the full NavigateToScreenAsync overload.
	/// </summary>
	public async static Task NavigateToScreenAsync(Defaults.Screen screen, INavigation nv)
	{
		try
		{
			string msg = Defaults.Shared + BuildUserAgent(true);

			string ft = GetResourceLng("Share", LanguageIds.English);

			if (Utilities.IsAr())
			{
				msg = Defaults.SharedAr + BuildUserAgent(true);
				ft = GetResourceLng("Share", LanguageIds.Arabic);
			}
			else if (Utilities.IsFr())
			{
				msg = Defaults.SharedFr + BuildUserAgent(true);
				ft = GetResourceLng("Share", LanguageIds.French);
			}

			await NavigateToScreenAsync(nv, screen, GetResourceLng("WebViewTitleAR", LanguageIds.English), msg, true, true, ft + BuildUserAgent(true), false, false, false);
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Wraps the page in a NavigationPage whose bar colours follow the current theme, then shows it
	/// modally with animation.
	/// </summary>
	internal async static Task<bool> PushPageAsync(INavigation nv, Page page)
	{
		try
		{
			NavigationPage navPage = new NavigationPage(page)
			{
				BarBackgroundColor = (Color)GetThemeColor(true),
				BarTextColor = GetContrastTextColor()
			};
			// The shared reference is assigned before the push, so it still points at the new page
			// even if PushModalAsync throws and false is returned.
			MainNavigationPage = navPage;
			await nv.PushModalAsync(navPage, true);
			return true;
		}
		catch (Exception e)
		{
			WriteLog(e, VelraVan.Code.Utilities.GetCurrentMethod());
		}
		return false;
	}
}
}
