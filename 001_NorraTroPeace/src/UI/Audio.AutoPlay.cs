/*
 * Handles two user actions on the audio page, plus a popup shortcut for choosing a reciter. The
 * first asks the user to confirm, then deletes a downloaded surah file, clears that item's queue
 * flags in the user database, and refreshes the list, the size label and the shared player. The
 * second asks the user to confirm, then plays the tapped queue item next on the main thread. It
 * relies on the page fields isActionVisible and isFrameShown to ignore taps while another action
 * or dialog is active. Every failure is caught and logged, so no exception leaves these handlers.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Data;
using Localization;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        #region POPUP EVENTS
        /// <summary>
        /// Opens the reciters popup for the Audio screen; if opening it fails, the error is logged
        /// and the page stays as it was.
        /// </summary>
        private async void OnAutoPlayAsync(object sender, EventArgs e)
        {
            try
            {
                await Utilities.PushPopupAsync(new RecitersPopup(Screen.Audio));
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.BDX()));
            }
        }
        #endregion Popup Events

        #region BUTTON EVENTS
        async void OnCancelDownloadClicked(object sender, EventArgs e)
        {
            try
            {
                var btn = sender as ImageButton;
                // A button whose opacity is exactly 0.3 counts as inactive, as does a missing
                // sender or parameter; these fall through to the final else and show a toast.
                if (btn != null && btn.Opacity != 0.3 && btn.CommandParameter != null)
                {
                    if (btn.CommandParameter is AudioQueue myPlayer)
                    {
                        // Deletion goes ahead only when IsOffline is 0; any other value shows the
                        // same toast as the invalid-button cases.
                        if (myPlayer.IsOffline == 0)
                        {
                            // If the storage permission check returns false, the handler simply
                            // ends, with no dialog and no toast.
                            if (CheckStoragePermission(false, true))
                            {
                                var selectedReciter = MoreDatabase.GetInstance().FindReciterByKey(myPlayer.ReciterKey.ToLower());
                                var message = string.Format(Utilities.GetResourceLng(StringTable.nl(), StringTable.GetString18()), myPlayer.SurahId, selectedReciter.ReciterEnAr);
                                var confDel = await DisplayAlert(Utilities.GetResourceLng(StringTable.Nm(), StringTable.GetString18()), message, Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()), Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));
                                // The user's answer is logged before it is acted on, so cancelled
                                // deletions are recorded too.
                                Actions.SAction(Screen.Audio, ActionType.Check, confDel.ToString(), 
                                    ActionSubType.Delete, myPlayer.ReciterKey, myPlayer.SurahId.ToString(), myPlayer.SurahName, null, null, null, 
                                    nameof(ActionSubType.DisplayAlert));
                                if (confDel)
                                {
                                    SurahList.FindSurah(myPlayer.SurahId);

                                    var ss = Defaults.PV + myPlayer.ReciterKey.ToLower() + StringTable.GetString115() +
                                        AudioProcessor.A(myPlayer.IsExternal, myPlayer.SurahId);

                                    var fi = new FileInfo(storageRootPath + ss);
                                    var del = false;
                                    if (fi.Exists)
                                    {
                                        // The length is read before the file is deleted, so the
                                        // freed byte count is still known for the size label.
                                        var length = fi.Length;
                                        fi.Delete();

                                        offlineSizeLabel.Text = Utilities.ConvertBytesToMegabytes(offlineSizeLabel.Text, length.ToString(), false) + StringTable.StringAt1104();
                                        if (offlineSizeLabel.Text == StringTable.aLN()) { offlineSizeLabel.Text = string.Empty; }
                                        del = true;
                                    }
                                    else if (myPlayer.IsQueue == 1 || myPlayer.IsDown == 1)
                                    {
                                        // If there is no file but the item is still flagged as
                                        // queued or downloaded, its flags are reset anyway so that
                                        // a stale entry is cleared.
                                        del = true;
                                    }

                                    if (del)
                                    {
                                        // Every status flag, including IsFavourite, is zeroed and
                                        // saved before the list is refreshed, so the refreshed
                                        // list reflects the reset.
                                        myPlayer.IsQueue = 0;
                                        myPlayer.IsQueueNewUtc = 0;
                                        myPlayer.IsDown = 0;
                                        myPlayer.IsProcess = 0;
                                        myPlayer.IsFavourite = 0;
                                        DalUser.GetDbUser.UpdateAudioQueue(myPlayer);

                                        RefreshQueueList(true);
                                        VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(StringTable.nm(), StringTable.GetString18()),
                                            VelraVan.Code.Enums.EnmToastLength.Short);

                                        // The shared player's favourite icon and values are
                                        // refreshed and pushed into ActivePlayer, because the
                                        // deleted surah may be the one that is currently loaded.
                                        SurahList.sharedAudioPlayer.RefreshFavouriteIcon();
                                        var aPV = SurahList.sharedAudioPlayer.GetPlayerValues();
                                        ActivePlayer.ApplyPlayerValues(aPV);
                                    }
                                }
                            }
                        }
                        else
                        {
                            VelraVan.Code.Utilities.ShowToast(Utilities.m(),
                                            VelraVan.Code.Enums.EnmToastLength.Short);
                        }
                    }
                    else
                    {
                        VelraVan.Code.Utilities.ShowToast(Utilities.m(),
                                            VelraVan.Code.Enums.EnmToastLength.Short);
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.m(),
                                            VelraVan.Code.Enums.EnmToastLength.Short);
                }
            }
            catch (Exception exc)
            {
                // Any exception from the deletion steps is logged here, so the handler never
                // throws.
                Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6075()));
            }
        }

        /// <summary>
        /// Confirms with the user, then schedules the tapped queue item to play next.
        /// </summary>
        async void OnQueueChangedAsync(object sender, EventArgs e)
        {
            try
            {
                // Taps are ignored while an action panel is visible or while a previous tap is
                // still being handled; isFrameShown is set here and reset on every exit path.
                if (!isActionVisible)
                {
                    if (!isFrameShown)
                    {
                        isFrameShown = true;
                        // A direct cast is used, so a non-TappedEventArgs argument throws; the
                        // outer catch then clears isFrameShown and the loading indicator.
                        var args = (TappedEventArgs)e;
                        if (args.Parameter != null)
                        {
                            var myPlayer = args.Parameter as AudioQueue;
                            if (myPlayer != null)
                            {
                                var confDel = await DisplayAlert(Utilities.GetResourceLng(StringTable.NO(), StringTable.GetString18()),
                                                    Utilities.GetResourceLng(StringTable.RW(), StringTable.GetString18()),
                                                    Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                                                    Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));

                                // The tap is logged together with the user's answer, whether the
                                // answer is yes or no.
                                Actions.SAction(Screen.Audio, ActionType.Queue, myPlayer.SurahId.ToString(), 
                                    ActionSubType.Tapped, confDel.ToString(), Utilities.d(), 
                                    Utilities.e(), myPlayer.SurahName);

                                if (confDel)
                                {
                                    // The indicator is turned on before the work is queued on the
                                    // main thread; the method returns right away, so the lambda's
                                    // finally block is what turns it off.
                                    loadingIndicator.IsVisible = loadingIndicator.IsRunning = true;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        try
                                        {
                                            var surahId = myPlayer.SurahId;
                                            // A new AudioQueue is built from the tapped surah id
                                            // and the current voice setting and then passed
                                            // through SurahId; a null result skips playback.
                                            var v = new AudioQueue();
                                            v.SurahId = surahId;
                                            v.ReciterKey = Utilities.GetAudioVoiceSetting();

                                            v = SurahId(v);
                                            if (v != null)
                                            {
                                                // When the queue holds exactly one item, playback is
                                                // stopped with the status set to IsManualNext, and A
                                                // runs on a background thread with empty player
                                                // values before PlayNext.
                                                if (queueItems.Count == 1)
                                                {
                                                    tH = ItemPlayStatus.IsManualNext;
                                                    MediaPlayer.Stop();

                                                    await Task.Run(() => A(new AudioPlayerValues()));
                                                }

                                                PlayNext(v);
                                            }

                                            isFrameShown = false;
                                        }
                                        catch (Exception exc)
                                        {
                                            Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aON()));
                                        }
                                        finally
                                        {
                                            // Clearing the flag and the indicator here also covers
                                            // the cases where SurahId returns null or an exception
                                            // is thrown.
                                            isFrameShown = false;
                                            loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                                        }
                                    });
                                }
                                else { isFrameShown = false; }
                            }
                            else { isFrameShown = false; }
                        }
                        else { isFrameShown = false; }
                    }
                }
            }
            catch (Exception exc)
            {
                // This catch handles failures raised before the main-thread work is queued, and it
                // resets the same state that the inner finally block resets.
                isFrameShown = false;
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5667()));
            }
        }
        #endregion Button Events
    }
}
