/*
 * Checks the audio files of every active azkaar against the expected byte sizes stored with it,
 * deletes any copy whose size differs, and downloads missing or deleted files again. The shared
 * static isBusy flag makes a second call return at once while one run is in progress. Each
 * re-download is logged as a line in a report, which is sent as a sync action to the target screen
 * together with completed and failed counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using VelraVan.Code;
using SQLite;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using Syncfusion.SfRadialMenu.XForms;
using Data;
using Localization;

namespace NorraTro.Peace.UI
{
	public partial class Azkaar : BasePage
	{
		// checks the azkaar audio files (missing or of another size) and downloads them again
		internal static async void SyncAudioFromServer(NorraTro.Peace.Code.Defaults.Screen targetScreen)
		{
			var isBusySet = false;
			try
			{
				// Returning here leaves isBusySet false, so the finally block does not clear the
				// flag that the run already in progress owns.
				if (isBusy == true) { return; }
				isBusySet = true;
				isBusy = true;
				if (Defaults.IsAzkaarAudioSyncEnabled == true && VelraVan.Code.Utilities.CheckLiveDirect(VelraVan.Code.Constants.AzkaarAudioSync) == true)
				{
					var way = MoreDatabase.GetInstance().GetActiveAzkaars();
					var sb = new StringBuilder();
					var startTime = DateTime.UtcNow;
					var totalRecitationsCompleted = 0;
					var totalRecitationsFailed = 0;
					foreach (Azkaars azkaar in way)
					{
						// FileNames and FileSizes are parallel pipe-separated lists: the nth name
						// belongs with the nth size.
						if (String.IsNullOrEmpty(azkaar.FileNames) || String.IsNullOrEmpty(azkaar.FileSizes)) { continue; } // skip the azkaar, not a complete file list.
						var i = -1; var isFileCorrupt = false; string localFilePath; var trackDifference = String.Empty;
						var azkaarFileNameArray = azkaar.FileNames.Split('|', StringSplitOptions.None);
						for (int j = 0; j < azkaarFileNameArray.Length; j++)
						{ // loop all files for a single azkaar  
							var filename = azkaarFileNameArray[j];
							// i moves in step with j, so it indexes the size list for the current
							// file; the flags are reset so one file's result does not carry over
							// to the next.
							i++; isFileCorrupt = false; trackDifference = String.Empty;
							try
							{
								localFilePath = DependencyService.Get<IFaces>().ExtractAssets(true, filename + StringTable.GetString2620(), Defaults.AzkaarPathInAssets, Defaults.ActionType.AudioAzkaar);
								if (!String.IsNullOrEmpty(localFilePath) && File.Exists(localFilePath))
								{
									var fileInfo = new FileInfo(localFilePath);
									string[] assetFileSizeArray = azkaar.FileSizes.Split('|');
									// For example, with FileSizes "1200|3400" and a second file of
									// 3300 bytes, the file is flagged and deleted. Files beyond
									// the end of the size list skip this check, and a size that is
									// not numeric throws into the per-file catch.
									if (assetFileSizeArray.Length > i && fileInfo.Length != Convert.ToInt32(assetFileSizeArray[i]))
									{
										isFileCorrupt = true; trackDifference = StringTable.GetText6125() + fileInfo.Length + StringTable.GetString110() + assetFileSizeArray[i];
										fileInfo.Delete(); fileInfo.Refresh();
									}
								}
								else if (!String.IsNullOrEmpty(localFilePath) && !File.Exists(localFilePath))
								{
									isFileCorrupt = true; trackDifference = StringTable.GetText6126() + localFilePath;
								}
								else if (String.IsNullOrEmpty(localFilePath))
								{
									isFileCorrupt = true; trackDifference = StringTable.GetText6127() + localFilePath;
								}
								if (isFileCorrupt == true)
								{
									// The file name fills format slots 0 and 2 of the cached URL
									// template and 1 fills slot 1, then the user agent string is
									// appended.
									var downloadUrl = string.Format(AudioProcessor.GetCachedValue(NorraTro.Peace.Code.Defaults.AzkaarAudioUrlKey, ref AudioProcessor.CachedAzkaarAudioUrl), filename, 1, filename) + NorraTro.Peace.Code.Utilities.BuildUserAgent(false);
									var downloadPath = Path.Combine(DependencyService.Get<VelraVan.Code.IFacesCommon>().GetDestPath(), NorraTro.Peace.Code.Defaults.ExternalFolderName, NorraTro.Peace.Code.Defaults.AzkaarPathInAssets, filename + StringTable.GetString2620());
									// Item1 of the returned tuple is the success flag; the whole
									// tuple is also written into the report line.
									var downloadResult = DownloadFile(downloadUrl, downloadPath);
									var isDownloadCompleted = false;
									if (downloadResult.Item1 == true)
									{
										totalRecitationsCompleted++;
										isDownloadCompleted = true;
									}
									else
									{
										totalRecitationsFailed++;
									}
									var timeElapsed = DateTime.UtcNow - startTime;
									// Elapsed seconds since the sync started, rounded to a whole
									// number.
									var timeToPrint = Convert.ToInt32(timeElapsed.TotalSeconds).ToString();
									var messageToPrint = timeToPrint + StringTable.GetString28() + DateTime.UtcNow.ToString(StringTable.GetString5827());
									sb.Append(messageToPrint + StringTable.GetString28() + azkaar.AzkaarId.ToString() + StringTable.GetString28() + azkaar.FileNames + StringTable.GetString28() + trackDifference + StringTable.GetString28() + downloadResult.ToString() + Environment.NewLine);
									// The pause is applied only after a successful download, so
									// failed attempts move straight on to the next file.
									if (isDownloadCompleted == true && Defaults.IsDownloadDelayEnabled == true)
									{ // delay between 2 downloads
										await Task.Delay(Defaults.DownloadDelay);
									}
								}
							}
							catch (Exception exc)
							{
								// Catching per file lets one bad file or size entry fail without
								// stopping the remaining files and azkaars.
								NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6128()), StringTable.GetString3746());
							}
						}
					}
					// Lines are appended only for files that needed a download, so nothing is
					// reported when every file was intact.
					if (sb.Length > 0)
					{
						Actions.SAction(targetScreen, NorraTro.Peace.Code.Defaults.ActionType.WSAction, StringTable.GetText6128(), Defaults.ActionSubType.Sync, StringTable.GetText6129() + totalRecitationsCompleted.ToString() + StringTable.GetText6130() + totalRecitationsFailed.ToString(), sb.ToString(), null, null, null, null, null, null, null);
					}
					sb = null;
				}
			}
			catch (Exception exc) { NorraTro.Peace.Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6128())); }
			finally { if (isBusySet == true) { isBusy = false; } }
		}
	}
}
