/*
 * Handles the state side of the audio page: static flags and the shared queue list, message
 * handlers that pass queue events to the page's refresh and update methods, and bulk deletion of
 * downloaded chapter audio. The fields are static, so every instance of the page reads and writes
 * the same flags and the same queue collection. Deletion filters the queue, asks for confirmation
 * twice, removes files from storage, resets each row's queue flags in the user database, then
 * refreshes the list and logs the action. Two methods check and clear pending flags and return
 * false once when a flag asks them to.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Data;
using Syncfusion.XForms.ProgressBar;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using static NorraTro.Peace.Code.Defaults;
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        #region Declarations
        /// <summary>
        /// Shared by every page instance; the delete search filter reads rows from this collection,
        /// not from the list freshly loaded for the reciter.
        /// </summary>
        private static ObservableCollection<AudioQueue> queueItems = new ObservableCollection<AudioQueue>();
        /// <summary>
        /// Set together with reciterKey; CheckReciterChange reads both, refreshes only if the key
        /// still matches the current voice setting, and then clears this flag.
        /// </summary>
        internal static bool reciterCheckPending = false;
        internal static string reciterKey = string.Empty;
        /// <summary>
        /// When false, the next CheckReciterChange call sets it back to true and returns false, so
        /// only one call is affected.
        /// </summary>
        internal static bool IsActive = true;
        internal static bool IsAudioActive = false;
        internal static int DownloadPercent = 0;
        internal static string DownloadingSurah = string.Empty;
        internal static string DownloadStatus = string.Empty;
        private static SfCircularProgressBar downloadProgress = null;
        internal static bool IsTimerStarted = false;
        /// <summary>
        /// When true, the next CloseFavouriteOverlay call clears it and IsTimerStarted, hides the
        /// overlay and returns false instead of updating download progress.
        /// </summary>
        internal static bool IsInBackground = false;
        internal static bool IsFavouriteAll = false;
        internal static bool NeedsRefresh = false;
        #endregion Declarations
        #region Events Raiser
        /// <summary>
        /// The sender argument is ignored; it only detaches the permission and message
        /// subscriptions, and any exception is swallowed.
        /// </summary>
        private void OnAppearing2(object i)
        {
            try
            {
                UnsubscribePermissionHandler();
                UnsubscribeMessages();
            }
            catch { }
        }
        /// <summary>
        /// Order matters: reciter details and audio processing come first, favourite-all mode is
        /// switched off before button opacity is recalculated, and the queue list is rebuilt last.
        /// </summary>
        private void LoadSurah(object i, string j)
        {
            try
            {
                ShowReciterInfo();
                ProcessAudioForReciter();
                ToggleFavouriteAll(false, deleteButton);
                UpdateButtonOpacity();
                RefreshQueueList(true);
            }
            catch { }
        }
        private void ShowCancelButton(object i)
        {
            try
            {
                isActionVisible = true;
                cancelButton.IsVisible = true;
            }
            catch { }
        }
        private void HideCancelButton(object i)
        {
            try
            {
                isActionVisible = false;
                cancelButton.IsVisible = false;
            }
            catch { }
        }
        /// <summary>
        /// Both queue handlers pass the row to HandleQueueUpdate; the only difference is the force
        /// flag, false here and true in HandleQueueItemForced.
        /// </summary>
        private void HandleQueueItem(object i, AudioQueue j)
        {
            try
            {
                HandleQueueUpdate(j, false);
            }
            catch { }
        }
        private void HandleQueueItemForced(object i, AudioQueue j)
        {
            try
            {
                HandleQueueUpdate(j, true);
            }
            catch { }
        }
        #endregion Events Raiser
        /// <summary>
        /// Delete all downloaded files of the current reciter or search
        /// </summary>
        private async void OnDeleteAsync(object sender, EventArgs e)
        {
            try
            {
                // isStarted is set for the whole run and cleared in the finally block, whatever
                // path the method takes.
                if (isStarted)
                {
                    return;
                }
                isStarted = true;
                // An opacity of exactly 0.3 marks the download button as inactive; in that case no
                // deletion happens and only a toast is shown.
                if (downloadAllButton.Opacity != 0.3)
                {
                    string lReciter = Utilities.GetAudioVoiceSetting();
                    ObservableCollection<AudioQueue> lAudioQueues = LoadAudioQueue(lReciter, true);

                    // With search text, the rows are matched case-insensitively against name, info
                    // (with one table string removed), numeric id or Arabic id; a row matches if
                    // any of the four contains the text.
                    if (searchBar.Text.Trim().Length > 0)
                    {
                        string lSearch = searchBar.Text.Trim();
                        lAudioQueues = new ObservableCollection<AudioQueue>(queueItems.Where(
                                i =>
                                i.SurahName.ToLower().Contains(lSearch.ToLower()) ||
                                i.SurahInfo.ToLower().Replace(StringTable.BdP(), string.Empty).Contains(lSearch.ToLower()) ||
                                i.SurahId.ToString().ToLower().Contains(lSearch.ToLower()) || i.SurahIdAr.ToLower().Contains(lSearch.ToLower())
                            )
                        );
                    }

                    // Only rows with IsDown == 1 are counted; for example three downloaded rows
                    // give 3, and zero leads to the toast in the else branch instead of any
                    // dialog.
                    int lTotalDown = 0;
                    foreach (AudioQueue lAudioQueue in lAudioQueues)
                    {
                        if (lAudioQueue.IsDown == 1)
                        {
                            ++lTotalDown;
                        }
                    }
                    if (lTotalDown > 0)
                    {
                        if (CheckStoragePermission(false, true))
                        {
                            Reciters lReciters = MoreDatabase.GetInstance().FindReciterByKey(lReciter);
                            string lResult;
                            // In right-to-left layouts the count is shown in Arabic digits, so 3
                            // is passed to the message as its Arabic numeral.
                            if (Utilities.IsRtl())
                            {
                                lResult = Utilities.ToArabicDigit(lTotalDown.ToString());
                            }
                            else
                            {
                                lResult = lTotalDown.ToString();
                            }
                            string lMsg = string.Empty;

                            lMsg = string.Format(
                                Utilities.GetResourceLng(StringTable.nL(), StringTable.GetString18()),
                                lResult,
                                lReciters.ReciterEnAr
                            );
                            // In favourite-all mode the message uses a different text that takes
                            // only the count, not the reciter name.
                            if (IsFavouriteAllEnabled())
                            {
                                lMsg = string.Format(
                                    Utilities.GetResourceLng(StringTable.nK(), StringTable.GetString18()),
                                    lResult
                                );
                            }

                            bool lYes = await DisplayAlert(
                                Utilities.GetResourceLng(StringTable.NN(), StringTable.GetString18()),
                                lMsg,
                                Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18())
                            );
                            bool lYesAgain = false;
                            StringBuilder lDownloadedSurahIds = new StringBuilder();
                            int lTotalDeleted = 0;
                            if (lYes)
                            {
                                // A second confirmation is required; files are touched only when
                                // both dialogs are accepted.
                                lYesAgain = await DisplayAlert(
                                    string.Concat(
                                        Utilities.GetResourceLng(StringTable.Nl(), StringTable.GetString18()),
                                        Environment.NewLine,
                                        Utilities.GetResourceLng(StringTable.nk(), StringTable.GetString18())
                                    ),
                                    lMsg,
                                    Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                    Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18())
                                );
                                if (lYesAgain)
                                {
                                    foreach (AudioQueue lAudioQueue in lAudioQueues)
                                    {
                                        // Offline rows are never deleted or counted; if
                                        // favourited, only their favourite flag is cleared and
                                        // saved.
                                        if (lAudioQueue.IsOffline == 1 && lAudioQueue.IsFavourite == 1)
                                        {
                                            lAudioQueue.IsFavourite = 0;
                                            DalUser.GetDbUser.UpdateAudioQueue(lAudioQueue);
                                        }
                                        if (lAudioQueue.IsOffline == 0)
                                        {
                                            // The path is prefix, lower-cased reciter key, a
                                            // separator, then the file name built from the
                                            // external flag and chapter id, all placed under
                                            // storageRootPath.
                                            SurahList.FindSurah(lAudioQueue.SurahId);
                                            //Fetch MP3 Location
                                            string lAudioPath = string.Concat(Defaults.PV, lAudioQueue.ReciterKey.ToLower(), StringTable.GetString115(), AudioProcessor.A(lAudioQueue.IsExternal, lAudioQueue.SurahId));
                                            FileInfo lFile = new FileInfo(string.Concat(storageRootPath, lAudioPath));
                                            bool lIsSuccess = false;
                                            //Check File is Available or not
                                            if (lFile.Exists)
                                            {
                                                lIsSuccess = true;
                                                // The file's size is subtracted from the offline
                                                // size label before Delete, because a deleted file
                                                // has no length to read.
                                                lDownloadedSurahIds.Append(string.Concat(StringTable.GetText6070(), lAudioQueue.SurahId.ToString(), StringTable.GetString94()));
                                                offlineSizeLabel.Text = string.Concat(Utilities.ConvertBytesToMegabytes(offlineSizeLabel.Text, lFile.Length.ToString(), false).ToString(), StringTable.StringAt1104());
                                                // When the reduced label text equals this table
                                                // value it is cleared rather than shown.
                                                if (offlineSizeLabel.Text == StringTable.aLN())
                                                {
                                                    offlineSizeLabel.Text = string.Empty;
                                                }
                                                //Delete old file (its length is read first: a deleted file has none)
                                                lFile.Delete();
                                            }
                                            else if (lAudioQueue.IsQueue == 1 || lAudioQueue.IsDown == 1)
                                            {
                                                // A row with no file on disk still counts as deleted
                                                // if it was queued or marked downloaded, and gets a
                                                // different marker in the id list.
                                                lDownloadedSurahIds.Append(string.Concat(StringTable.GetText6071(), lAudioQueue.SurahId.ToString(), StringTable.GetString94()));
                                                lIsSuccess = true;
                                            }
                                            if (lIsSuccess)
                                            {
                                                // Every queue, download, process and favourite flag
                                                // is reset and saved, so the row goes back to its
                                                // not-downloaded state.
                                                ++lTotalDeleted;
                                                //Remove queue progress from database for this full chapter mp3
                                                lAudioQueue.IsQueue = 0;
                                                lAudioQueue.IsQueueNewUtc = 0;
                                                lAudioQueue.IsDown = 0;
                                                lAudioQueue.IsProcess = 0;
                                                lAudioQueue.IsFavourite = 0;

                                                DalUser.GetDbUser.UpdateAudioQueue(lAudioQueue);
                                            }

                                        }
                                    }
                                    // The list is refreshed whenever the user confirmed twice,
                                    // even if nothing was deleted; the toast appears only if at
                                    // least one row was reset.
                                    RefreshQueueList(true);
                                    if (lTotalDeleted > 0)
                                    {
                                        VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(StringTable.nm(), StringTable.GetString18()), EnmToastLength.Short);
                                    }
                                }
                            }
                            // The action is logged after the permission check passes, whatever was
                            // answered, and records both answers, the downloaded count and the
                            // collected id markers.
                            Actions.SAction(Screen.Audio, ActionType.Reciter, string.Concat(StringTable.GetText6072(), lYes.ToString(), StringTable.GetText6073(), lYesAgain.ToString()), ActionSubType.DeleteAll, lReciters.ReciterKey, lTotalDown + "", lDownloadedSurahIds + "", DisplayAlert: ActionSubType.DisplayAlert.ToString());
                            lReciters = null;
                            lMsg = null;
                            lDownloadedSurahIds = null;
                        }
                    }
                    else
                    {
                        VelraVan.Code.Utilities.ShowToast(Utilities.GetLocalizedText(), EnmToastLength.Short);
                    }
                    lAudioQueues = null;
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetLocalizedText(), EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6074()));
            }
            finally
            {
                isStarted = false;
            }
        }
        /// <summary>
        /// Returns false only on the call that resets IsActive; every other call returns true,
        /// including one that hit an exception.
        /// </summary>
        private bool CheckReciterChange()
        {
            try
            {
                if (IsActive == false)
                {
                    IsActive = true;
                    return false;
                }
                if (reciterCheckPending == true)
                {
                    // The comparison ignores case, so a key that differs from the setting only in
                    // letter case still triggers the refresh.
                    if (Utilities.GetAudioVoiceSetting().ToLower() == reciterKey.ToLower())
                    {
                        RefreshQueueList(true);
                    }
                    // The pending flag is cleared even when the key no longer matches, so a stale
                    // request is dropped without a refresh.
                    reciterCheckPending = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aLk()), StringTable.aBU());
            }
            return true;
        }
        /// <summary>
        /// Returns false only when IsInBackground was set; otherwise the download progress is
        /// updated and true is returned, also after an exception.
        /// </summary>
        private bool CloseFavouriteOverlay()
        {
            try
            {
                if (IsInBackground == true)
                {
                    IsInBackground = false;
                    IsTimerStarted = false;
                    overlayFrame.IsVisible = false;
                    return false;
                }
                UpdateDownloadProgress();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aLp()), StringTable.aBU());
            }
            return true;
        }
    }
}
