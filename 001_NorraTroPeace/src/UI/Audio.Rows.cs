/*
 * Code-behind for the audio page's queue list. It keeps each row's buttons, images and label
 * colour in step with that row's AudioQueue flags, and handles taps to play, download, cancel,
 * favourite and filter. Handlers write flag changes to the user database through DalUser and then
 * call RefreshQueueList. Row drawing is done once per item, guarded by AppearingDone.
 * ResetFavouriteState clears that flag so rows are drawn again. The shared
 * SurahList.sharedAudioPlayer supplies playback state, which is copied into ActivePlayer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Enums;
using NorraTro.Peace.UI;
using Syncfusion.XForms.ProgressBar;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        #region Methods

        #region Loading
        /// <summary>
        /// Styles a row as it appears, using the AudioQueue bound to the cell. The work runs only
        /// while AppearingDone is false. That flag is set at the end, so later appearances cost
        /// nothing until ResetFavouriteState clears it. Any exception, including a binding context
        /// that is not an AudioQueue, is caught and logged.
        /// </summary>
        private void OnRowAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell vc = sender as ViewCell;
                if (vc != null && vc.BindingContext != null)
                {
                    AudioQueue aq = vc.BindingContext as AudioQueue;
                    if (!aq.AppearingDone)
                    {
                        //img: favourite
                        ImageButtonCustom ibcFavourite = vc.FindByName(Constant.imgSurahFavouriteParent) as ImageButtonCustom;
                        if (ibcFavourite != null)
                        {
                            // The image is swapped only when its current source string differs
                            // from the images prefix plus the wanted name. This stops the icon
                            // being reassigned each time the row appears.
                            if (ibcFavourite.Source != null && ibcFavourite.Source.ToString() != Constant.fw_20_images + aq.ImgFavourite)
                            {
                                NorraTro.Peace.Code.Utilities.BreatheImgBtnTh(ibcFavourite, aq.ImgFavourite);
                            }
                        }
                        //btn: download
                        if (aq.IsProcess == 1)
                        {
                            //inprocess
                            ImageButton btnDown2 = vc.FindByName(Constant.btnAudioDownload) as ImageButton;
                            // IsProcess == 1 is tested first and wins over every other flag. A row
                            // with IsProcess 1 and IsDown 1 is still drawn as in progress.
                            SetButtonActive(btnDown2, false);

                            ImageButton btnDownCheck = vc.FindByName(Constant.btnAudioDownloadCheck) as ImageButton;
                            SetButtonActive(btnDownCheck, false);

                            //img
                            Xamarin.Forms.Image imgQueue = vc.FindByName(Constant.imgAudioInQueue) as Xamarin.Forms.Image;
                            if (imgQueue != null && imgQueue.IsVisible)
                            {
                                imgQueue.IsVisible = false;
                            }

                            //circleprogress
                            SfCircularProgressBar cprgDownload = vc.FindByName(Constant.cprgAudio) as SfCircularProgressBar;
                            if (cprgDownload != null)
                            {
                                cprgDownload.IsVisible = true;
                                // The progress bar of the in-process row is kept in
                                // downloadProgress. If several such rows appear, the last one to
                                // appear is the one kept.
                                downloadProgress = cprgDownload;
                            }
                        }
                        else if (aq.IsDown == 1 && aq.IsOffline == 0)
                        {
                            //done download
                            ImageButton btnDownload = vc.FindByName(Constant.btnAudioDownload) as ImageButton;
                            // Downloaded and not offline: download button off, queue image hidden,
                            // check button on.
                            SetButtonActive(btnDownload, false);

                            Xamarin.Forms.Image imgQueue = vc.FindByName(Constant.imgAudioInQueue) as Xamarin.Forms.Image;
                            SetImageActive(imgQueue, false);

                            ImageButton btnDownCheck = vc.FindByName(Constant.btnAudioDownloadCheck) as ImageButton;
                            SetButtonActive(btnDownCheck, true);
                        }
                        else if (aq.IsQueue == 1 && aq.IsDown == 0 && aq.IsOffline == 0)
                        {
                            //in queue
                            ImageButton btnDownload = vc.FindByName(Constant.btnAudioDownload) as ImageButton;
                            // Example: IsQueue 1, IsDown 0, IsOffline 0 lands here. The download
                            // button is turned off and the queue image is shown.
                            SetButtonActive(btnDownload, false);

                            Xamarin.Forms.Image imgQueue = vc.FindByName(Constant.imgAudioInQueue) as Xamarin.Forms.Image;
                            SetImageActive(imgQueue, true);

                            ImageButton btnDownCheck = vc.FindByName(Constant.btnAudioDownloadCheck) as ImageButton;
                            SetButtonActive(btnDownCheck, false);
                        }
                        else if (aq.IsQueue == 0 || (aq.IsQueue == 1 && aq.IsDown == 0 && aq.IsOffline == 1))
                        {
                            //not in queue
                            ImageButton btnDownload = vc.FindByName(Constant.btnAudioDownload) as ImageButton;
                            SetButtonActive(btnDownload, true);

                            Xamarin.Forms.Image imgQueue = vc.FindByName(Constant.imgAudioInQueue) as Xamarin.Forms.Image;
                            SetImageActive(imgQueue, false);

                            ImageButton btnDownCheck = vc.FindByName(Constant.btnAudioDownloadCheck) as ImageButton;
                            SetButtonActive(btnDownCheck, false);
                        }
                        else if (aq.IsProcess == 0)
                        {
                            // Only reached when none of the row-drawing branches above matched and
                            // IsProcess is 0.
                            IsAudioActive = false;
                        }
                        //img: now playing act
                        ImageButton btnPlayAct = vc.FindByName(Constant.btnAudioPlayerPlayAct) as ImageButton;
                        if (btnPlayAct != null)
                        {
                            // The pause icon is set when this item is marked playing and the
                            // shared player is playing the same surah. The play icon is set when
                            // the item is marked playing but the player is not playing. Either
                            // way, the icon is changed only if it differs from the current source.
                            if (aq.IsPlaying == 1 && SurahList.sharedAudioPlayer.IsPlayingSurah && aq.SurahId == SurahList.sharedAudioPlayer.SurahId && btnPlayAct.Source.ToString() != Constant.fw_20_images + VelraVan.Code.Utilities.GetResource(Constant.img_DarkGreen_PlayerPauseIcon))
                            {
                                Utilities.BreatheImgBtnTh(btnPlayAct, VelraVan.Code.Utilities.GetResource(Constant.img_DarkGreen_PlayerPauseIcon));
                            }
                            else if (aq.IsPlaying == 1 && !SurahList.sharedAudioPlayer.IsPlayingSurah && btnPlayAct.Source.ToString() != Constant.fw_20_images + VelraVan.Code.Utilities.GetResource(Constant.img_DarkGreen_PlayerPlayIcon))
                            {
                                Utilities.BreatheImgBtnTh(btnPlayAct, VelraVan.Code.Utilities.GetResource(Constant.img_DarkGreen_PlayerPlayIcon));
                            }
                        }
                        //label color
                        Label lblSrtDic = vc.FindByName(Constant.L47) as Label;
                        if (lblSrtDic != null)
                        {
                            // The label is highlighted only for downloaded items and greyed when
                            // IsDown is 0. It is written only when the colour actually differs.
                            if (aq.IsDown == 1 && lblSrtDic.TextColor != highlightColor)
                            {
                                lblSrtDic.TextColor = highlightColor;
                            }
                            else if (aq.IsDown == 0 && lblSrtDic.TextColor != Color.Gray)
                            {
                                lblSrtDic.TextColor = Color.Gray;
                            }
                        }

                        //done
                        aq.AppearingDone = true;
                        aq.RefreshFavourite = false;
                    } // appearingdone
                } // vc.bindingcontext
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.acA));
            }
        }
        #endregion Loading

        #region Functions
        /// <summary>
        /// Attaches the page's playerController as the active player and shows it. It then copies
        /// the shared player's current values into it, so the controls show what is already
        /// playing.
        /// </summary>
        private void LoadPlayer()
        {
            try
            {
                playerController.CurrentScreen = Screen.Audio;
                ActivePlayer = playerController;
                SetPlayerVisible(true);

                if (ActivePlayer != null)
                {
                    AudioPlayerValues apv = SurahList.sharedAudioPlayer.GetPlayerValues();
                    // The play icon source is set only when it differs from the shared player's
                    // icon.
                    if (ActivePlayer.GetPlayIconSource() != apv.BtnAudioAudioPlayerPlaySource)
                    {
                        ActivePlayer.SetPlayIconSource(apv.BtnAudioAudioPlayerPlaySource);
                    }

                    playerController.PlayingSurahId = apv.AudioPlaySurahId;

                    ActivePlayer.ApplyPlayerValues(apv);
                }

                // Runs after the values are applied, so the refresh sees the copied PlayingSurahId
                // and state.
                playerController.RefreshPlayer(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.YE));
            }
        }

        #region Click
        /// <summary>
        /// Starts playback for the tapped row's button. It then reconciles the IsPlaying flag of
        /// every queue item in memory and in the database.
        /// </summary>
        private void OnPlayClicked(object sender, EventArgs e)
        {
            try
            {
                SetPlayerVisible(true);
                // This is a direct cast, so a sender of another type throws and is logged by the
                // catch.
                ImageButtonCustom btnSetAudioStart = (ImageButtonCustom)sender;

                // CurrentButton is set before PlayFromButton, so the player knows which button
                // started playback.
                SurahList.sharedAudioPlayer.CurrentButton = btnSetAudioStart;

                SurahList.sharedAudioPlayer.PlayFromButton(sender, false);


                if (btnSetAudioStart != null)
                {
                    AudioQueue item = btnSetAudioStart.CommandParameter as AudioQueue;
                    if (item != null)
                    {
                        // The three cases are checked after PlayFromButton. If playback did not
                        // start (IsPlayingSurah false), the tapped item is not marked, but any
                        // stored item still flagged as playing is cleared.
                        foreach (AudioQueue aq in queueItems)
                        {
                            //current
                            if (aq.Id == 0 && SurahList.sharedAudioPlayer.IsPlayingSurah && aq.SurahId == item.SurahId && aq.ReciterKey.ToLower() == item.ReciterKey.ToLower())
                            {
                                aq.IsPlaying = 1;
                                if (DalUser.GetDbUser.GetAudioByReciterAndSurah(aq.ReciterKey, aq.SurahId) == null)
                                {
                                    DalUser.GetDbUser.InsertAudioQueue(aq);
                                }
                                else
                                {
                                    DalUser.GetDbUser.UpdateAudioQueue(aq);
                                }
                            }
                            //queue item
                            else if (aq.Id > 0 && aq.Id == item.Id && SurahList.sharedAudioPlayer.IsPlayingSurah)
                            {
                                aq.IsPlaying = 1;

                                DalUser.GetDbUser.UpdateAudioQueue(aq);
                            }
                            //db item no longer playing
                            else if (aq.Id > 0 && aq.IsPlaying == 1)
                            {
                                aq.IsPlaying = 0;

                                DalUser.GetDbUser.UpdateAudioQueue(aq);
                            }
                        }
                        RefreshQueueList(true);
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.sB));
            }
        }
        /// <summary>
        /// Passes the scroll to PopupTouchY with the last offset. The offset is updated only when
        /// the first tuple value is true.
        /// </summary>
        private void OnScrolled(object sender, EventArgs e)
        {
            try
            {
                System.ValueTuple<bool, double, string> pwc = NorraTro.Peace.Code.Utilities.PopupTouchY(sender, lastKnownOffset);
                if (pwc.Item1)
                {
                    lastKnownOffset = pwc.Item2;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.fD));
            }
        }
        /// <summary>
        /// Queues a surah for download. A button at opacity 0.3, a null sender or a missing item
        /// counts as inactive and only shows the short toast.
        /// </summary>
        private void OnDownloadClicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.ImageButton ibtn = sender as Xamarin.Forms.ImageButton;
                AudioQueue item = ibtn?.CommandParameter as AudioQueue;
                if (ibtn != null && ibtn.Opacity != 0.3 && item != null)
                {
                    // If storage permission is not granted, nothing is changed and no toast is
                    // shown.
                    if (CheckStoragePermission(false, true))
                    {
                        item.IsQueue = 1;
                        // The queue time is stored as UTC ticks.
                        item.IsQueueNewUtc = DateTime.UtcNow.Ticks;
                        // Id 0 means the row is not in the database yet, so it is inserted.
                        // Otherwise the stored row is updated.
                        if (item.Id == 0)
                        {
                            //first interaction, add into db as 0
                            Actions.SAction(Screen.Audio, ActionType.Reciter, null, ActionSubType.DownloadNew, item.ReciterKey, item.SurahId.ToString(), item.SurahName);
                            DalUser.GetDbUser.InsertAudioQueue(item);
                        }
                        else
                        {
                            //add to queue
                            Actions.SAction(Screen.Audio, ActionType.Reciter, null, ActionSubType.DownloadUpdate, item.ReciterKey, item.SurahId.ToString(), item.SurahName);
                            DalUser.GetDbUser.UpdateAudioQueue(item);
                        }
                        RefreshQueueList(true);
                        //refresh downloads and update info
                        _ = Task.Run(() => SurahList.activeInstance.RefreshDownloads());
                        _ = Task.Run(() => SurahList.activeInstance.GetOfflineSurahs());

                        downloadAttemptCount++;

                        // The counter picks the toast. Over five clicks the order is: click 1
                        // shows d03, clicks 2 to 4 show d06, and click 4 also resets the counter
                        // to 0. Click 5 therefore shows d03 again.
                        if (downloadAttemptCount == 1)
                        {
                            VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(Constant.d03, Screen.Main), EnmToastLength.Long);
                        }
                        else
                        {
                            VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(Constant.d06, Screen.Main), EnmToastLength.Long);
                            if (downloadAttemptCount > 3)
                            {
                                downloadAttemptCount = 0;
                            }
                        }
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetLocalizedText(), EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.BD));
            }
        }
        /// <summary>
        /// Cancels a queued download when its queue image is tapped. An image at opacity 0.3 only
        /// shows the short toast.
        /// </summary>
        private void OnQueueItemTapped(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.Image ibtn = sender as Xamarin.Forms.Image;
                if (ibtn != null && ibtn.Opacity != 0.3)
                {
                    // This is a direct cast, so arguments of another type throw and are logged.
                    Xamarin.Forms.TappedEventArgs tea = (Xamarin.Forms.TappedEventArgs)e;
                    if (tea != null && tea.Parameter != null)
                    {
                        AudioQueue item = tea.Parameter as AudioQueue;
                        if (item != null)
                        {
                            // Only an item that is queued, not downloaded and not offline is
                            // cancelled. Taps on any other state change nothing.
                            if (item.IsOffline == 0 && item.IsQueue == 1 && item.IsDown == 0)
                            {
                                //in queue tap > cancel
                                Actions.SAction(Screen.Audio, ActionType.Reciter, null, ActionSubType.Cancel, item.ReciterKey, item.SurahId.ToString(), item.SurahName);
                                item.IsQueue = 0;
                                // Clearing the queue ticks together with IsQueue leaves no stale
                                // queue time on the stored row.
                                item.IsQueueNewUtc = 0;
                                DalUser.GetDbUser.UpdateAudioQueue(item);
                                RefreshQueueList(true);
                            }
                        }
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetLocalizedText(), EnmToastLength.Short);
                }

            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.Yv));
            }
        }
        /// <summary>
        /// Flips the favourite-all setting and updates deleteButton as its icon. Button opacities
        /// and the list are refreshed afterwards, so rows reflect the new setting.
        /// </summary>
        private void OnFavouriteAllClicked(object sender, EventArgs e)
        {
            try
            {
                ToggleFavouriteAll(true, deleteButton);

                UpdateButtonOpacity();

                RefreshQueueList(true);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.BA));
            }
        }
        /// <summary>
        /// Returns true only when setting A5 equals the first GetSetting value. A missing value
        /// falls back to Constant.Disable and yields false, and any exception also yields false.
        /// </summary>
        internal static bool IsFavouriteAllEnabled()
        {
            try
            {
                if (VelraVan.Code.Utilities.GetSettings(Constant.A5, Constant.Disable) == Constant.GetSetting[0])
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Syncs the static IsFavouriteAll flag with the stored setting. When tapped is true it
        /// also flips the setting, so a call with tapped false only reads it and redraws the icon.
        /// </summary>
        internal static void ToggleFavouriteAll(bool tapped, NorraTro.Peace.Controls.ImageButtonCustom btnAudioFavouriteAll)
        {
            try
            {
                // The state before any change is captured here, so the action logged at the end
                // records both the old and the new value.
                string isFovAll = IsFavouriteAllEnabled().ToString();

                if (IsFavouriteAllEnabled())
                {
                    // The static flag is first set from the stored setting, then overwritten below
                    // if this call toggles it.
                    IsFavouriteAll = true;

                    //off
                    if (tapped)
                    {
                        VelraVan.Code.Utilities.SetSettings(Constant.A5, Constant.Disable);
                        IsFavouriteAll = false;
                    }
                }
                else
                {
                    IsFavouriteAll = false;

                    //on
                    if (tapped)
                    {
                        VelraVan.Code.Utilities.SetSettings(Constant.A5, Constant.GetSetting[0]);
                        IsFavouriteAll = true;
                    }
                }

                // The icon follows IsFavouriteAll after any toggle: D8 when it is on and D7 when
                // it is off. A null button skips only the icon.
                if (btnAudioFavouriteAll != null)
                {
                    if (IsFavouriteAll)
                    {
                        NorraTro.Peace.Code.Utilities.BreatheImgBtnTh(btnAudioFavouriteAll, VelraVan.Code.Utilities.GetResource(Constant.D8));
                    }
                    else
                    {
                        NorraTro.Peace.Code.Utilities.BreatheImgBtnTh(btnAudioFavouriteAll, VelraVan.Code.Utilities.GetResource(Constant.D7));
                    }
                }

                if (tapped)
                {
                    Actions.SAction(Screen.Audio, ActionType.Settings, null, ActionSubType.FavouriteAll, isFovAll, IsFavouriteAllEnabled().ToString());
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.A5));
            }
        }

        /// <summary>
        /// Gesture entry point that runs the same path as the favourite-all click.
        /// </summary>
        private void OnFavouriteAllTapped(object sender, EventArgs e)
        {
            try
            {
                OnFavouriteAllClicked(sender, e);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.frR));
            }
        }

        /// <summary>
        /// Jumps alternately to the last and the first item of whatever list is currently shown,
        /// including a filtered one.
        /// </summary>
        internal void ToggleScrollEnds()
        {
            try
            {
                if (audioList.ItemsSource != null)
                {
                    object item = null;
                    if (isInteractive)
                    {
                        // When isInteractive is true the target is the last item; otherwise it is
                        // the first.
                        item = audioList.ItemsSource.Cast<object>().LastOrDefault();
                    }
                    else
                    {
                        item = audioList.ItemsSource.Cast<object>().FirstOrDefault();
                    }
                    // An empty list gives no item. Then nothing scrolls and isInteractive is not
                    // flipped, so the next call tries the same end again.
                    if (item != null)
                    {
                        audioList.ScrollTo(item, ScrollToPosition.End, false);
                        isInteractive = !isInteractive;
                        Actions.SAction(Screen.Audio, ActionType.Jump, null, ActionSubType.Scroll, isInteractive.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.gP));
            }
        }
        #endregion //Click

        #region Loading

        /// <summary>
        /// Clears AppearingDone on every drawn item, so OnRowAppearing draws those rows again. When
        /// ptmp is given, its IsFavourite is copied onto matching items.
        /// </summary>
        internal static void ResetFavouriteState(NorraTro.Peace.Models.AudioQueue ptmp)
        {
            try
            {
                if (queueItems != null && queueItems.Count > 0)
                {
                    foreach (AudioQueue item in queueItems)
                    {
                        //reset all
                        if (item != null && item.AppearingDone)
                        {
                            item.AppearingDone = false;
                            //favourite was updated, update it here too
                            if (ptmp != null)
                            {
                                // An item matches when the reciter key (compared
                                // case-insensitively) and the surah id both match. Only items that
                                // had already appeared get the copied favourite value.
                                if (item.ReciterKey.ToLower() == ptmp.ReciterKey.ToLower() && item.SurahId == ptmp.SurahId)
                                {
                                    item.IsFavourite = ptmp.IsFavourite;
                                }
                            }
                        }
                    }
                    // Adding and then removing this throwaway item leaves the contents as they
                    // were. Its only effect is the pair of changes seen by whatever observes the
                    // collection.
                    AudioQueue q = new AudioQueue() { Id = 999999 };
                    queueItems.Add(q);
                    queueItems.Remove(q);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.ZJ));
            }
        }
        /// <summary>
        /// Runs the filter on each change of the search text, using the new value.
        /// </summary>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    FilterQueue(e.NewTextValue);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.F5));
            }
        }
        /// <summary>
        /// Shows either the full queue or the items matching the text. The list is wrapped in
        /// BeginRefresh and EndRefresh while its source is swapped.
        /// </summary>
        private void FilterQueue(string txt)
        {
            try
            {
                if (queueItems != null)
                {
                    audioList.BeginRefresh();
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        // Empty or whitespace text restores the unfiltered collection itself.
                        audioList.ItemsSource = queueItems;
                    }
                    else
                    {
                        // Each non-blank search is appended to the quick-search action text.
                        Actions.QuickSearchAudioManagerText.Append(Constant.search + txt);
                        // This is a lazy query, so matches are worked out when the list enumerates
                        // it. Names match on a case-insensitive substring. The surah number must
                        // equal the trimmed text: typing " 36 " matches SurahId 36, but the name
                        // checks use the untrimmed text.
                        audioList.ItemsSource = queueItems.Where(q => q.SurahNameEn.ToLower().Contains(txt.ToLower()) || q.SurahName.ToLower().Contains(txt.ToLower()) || q.SurahId.ToString() == txt.Trim());
                    }
                    // Rows shown from the new source must be drawn afresh, so their AppearingDone
                    // flags are cleared here.
                    ResetFavouriteState(null);
                    audioList.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.ZQ));
            }
        }
        /// <summary>
        /// On Android the last open context menu is closed through the platform service. The cancel
        /// button is hidden on every platform.
        /// </summary>
        private void OnContextMenuClosed(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Constant.Android)
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }
                cancelButton.IsVisible = false;

            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.aD));
            }
        }
        /// <summary>
        /// Toggles the favourite state of the row's item, then spreads the change to the queue rows
        /// and the shared player.
        /// </summary>
        private void OnPlayItemClicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.ImageButton ibtn = sender as Xamarin.Forms.ImageButton;
                if (ibtn != null)
                {
                    if (ibtn.CommandParameter != null)
                    {
                        AudioQueue item = ibtn.CommandParameter as AudioQueue;
                        if (item != null)
                        {
                            // The permission check's result does not gate the favourite toggle
                            // that follows.
                            CheckStoragePermission(false, true);

                            Controls.AudioPlayerCustom.ToggleFavourite(Screen.Audio, item);

                            // Passing the item copies its new IsFavourite onto the matching queue
                            // rows and forces them to be drawn again.
                            ResetFavouriteState(item);
                            SurahList.sharedAudioPlayer.RefreshFavouriteIcon();

                            // The player values are read again after the favourite icon refresh,
                            // so ActivePlayer shows the updated state.
                            AudioPlayerValues apv = SurahList.sharedAudioPlayer.GetPlayerValues();
                            ActivePlayer.ApplyPlayerValues(apv);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.gW));
            }
        }

        #endregion Loading

        #endregion

        #endregion
    }
}
