/*
 * Shows a popup list of reciters where the user can pick one for playback or preview a sample
 * recitation. On appearing, StartUpProcess resets the tap and pending flags, hides the indicators,
 * registers the instance as UI.Audio.ReciterSelectPopup and loads the list through InitializeData.
 * On the AudioManager screen InitializeData builds the list from the user's downloaded reciters
 * with a folder entry on top; on other screens it filters the static cache or queries the active
 * reciters. Tapping an item saves the reciter key in settings, sends MessagingCenter messages and
 * closes the popup, while the search box filters the loaded list. Play buttons queue surah 1 for a
 * reciter and start the shared player, and OnAudioPlayerValuesChanged mirrors the player state
 * into the activity indicator and color strip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Locale;
using static VelraVan.Code.Utilities;
using static VelraVan.Code.Enums;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecitersPopup
    {
        /// <summary>
        /// List last loaded by InitializeData; the search filter always starts from this full list,
        /// so each new search text is applied to every loaded reciter and not to an earlier
        /// filtered result.
        /// </summary>
        private List<Reciters> mReciters;
        /// <summary>
        /// Set by the first valid tap so further taps before the popup closes are ignored;
        /// StartUpProcess clears it each time the popup appears.
        /// </summary>
        private bool mItemTapped;
        /// <summary>
        /// Static reciter cache shared across instances; when it is null, data comes from
        /// MoreDatabase and GetCheckTypePopup reports "A" instead of "P".
        /// </summary>
        internal static List<Reciters> AllReciters;
        /// <summary>
        /// True once a play button has started a sample; cleared on appearing and on cancel.
        /// </summary>
        internal bool HasPendingSelection;
        /// <summary>
        /// Screen that opened the popup, Surah when the parameterless constructor is used; it
        /// selects the branch taken in InitializeData and in the tap handler.
        /// </summary>
        private readonly Screen mScreen = Screen.Surah;
        /// <summary>
        /// While true, RadioChangedAudioMode does nothing.
        /// </summary>
        private bool mCheckKeyAgain;
        /// <summary>
        /// Last play button clicked, paired with mReciterKey (the key of the audio it started) so
        /// DeSelectImageButton can reset its icon later.
        /// </summary>
        private ImageButtonCustom mImageButtonCustom;
        private string mReciterKey = string.Empty;
        /// <summary>
        /// Limits OnAudioPlayerValuesChanged to logging one exception per instance, because the
        /// player may call it many times.
        /// </summary>
        private bool mHasWriteLog;
        public RecitersPopup()
        {
            InitializeComponent();
        }

        public RecitersPopup(Screen screen)
        {
            InitializeComponent();
            mScreen = screen;
        }

        /// <summary>
        /// If StartUpProcess throws, the exception is logged and the exit log line is skipped.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.ReciterPopup);
                base.OnAppearing();
                StartUpProcess();
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.ReciterPopup);
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Settings are flushed before the last play button is reset, and the reset only
                // happens if its audio is no longer the current one.
                Actions.FlushScreenSettings(Screen.ReciterPopup, mScreen);
                DeSelectImageButton();
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private void UIColorVisibility(bool pCheckVisibility)
        {
            try
            {
                // The change is marshalled to the main thread and any failure is silently dropped.
                Device.BeginInvokeOnMainThread(() => { try { mStbColor.IsVisible = pCheckVisibility; } catch (Exception) { } });
            }
            catch (Exception) { }
        }
        private void StartUpProcess()
        {
            try
            {
                // Records the entry with the opening screen and whether the cache was present.
                UI.Quran.SAction(Screen.ReciterPopup, false, ActionSubType.Enter, mScreen.ToString(), GetCheckTypePopup(), null, null, null);

                // Reset here so a reopened instance accepts a new tap.
                HasPendingSelection = mItemTapped = false;

                UIColorVisibility(false);

                mAcivityIndicator.IsVisible = mAcivityIndicator.IsRunning = false;

                // Hidden on AudioManager; elsewhere RadioChangedAudioMode later shows it only for
                // Combined mode.
                if (mScreen == Screen.AudioManager)
                    mStbObject.IsVisible = false;

                // Exposes this instance through UI.Audio so other code can reach the open popup.
                UI.Audio.ReciterSelectPopup = this;

                // The first load passes false, so reciters are ordered by OrderNo only.
                InitializeData(false);
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        internal void ShowToast(string pText)
        {
            try
            {
                VelraVan.Code.Utilities.ShowToast(pText, EnmToastLength.Long);
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        internal void UpdateStatusText(string pValue)
        {
            try
            {
                // Waits DelayTaskMillisecond on the main thread before setting the title, then
                // shows the color strip.
                Device.BeginInvokeOnMainThread(async () =>
               {
                   try
                   {
                       await Task.Delay(DelayTaskMillisecond);
                       lblTitle.Text = pValue;

                       UIColorVisibility(true);
                   }
                   catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod(), GetLevelInfo()); }
               });
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private string GetCheckTypePopup()
        {
            try
            {
                // Returns "A" when no cache exists and "P" otherwise; the empty string is returned
                // only if this check throws.
                return AllReciters == null ? "A" : "P";
            }
            catch (Exception) { }

            return string.Empty;
        }

        /// <summary>
        /// Replaces mReciters and the list source every time it runs, so any search text typed
        /// earlier is no longer applied until the search box changes again.
        /// </summary>
        private void InitializeData(bool pActive)
        {
            try
            {
                mReciters = new List<Reciters>();

                if (mScreen == Screen.AudioManager)
                {
                    mReciters = DalUser.GetDbUser.GetReciters();
                    // Sums CountsFile over the downloaded reciters; for example, reciters with 3
                    // and 5 files give 8, which is shown on the folder entry.
                    var countsFile = 0;
                    if (mReciters != null && mReciters.Count > 0)
                    {
                        var reciterLists = global::Data.MoreDatabase.GetInstance().GetActiveReciters(false);

                        Reciters reciterList = null;

                        foreach (var item in mReciters)
                        {
                            countsFile += item.CountsFile;

                            // The previous match is reused when its key equals the current item's
                            // key ignoring case; otherwise reciterLists is searched again. If the
                            // current key is null and an earlier match exists, no lookup happens.
                            if (reciterList == null || reciterList != null && reciterList.ReciterKey != null && item.ReciterKey != null && reciterList.ReciterKey.ToLower() != item.ReciterKey.ToLower())
                                reciterList = reciterLists.Find(p => p.ReciterKey.ToLower() == item.ReciterKey.ToLower());

                            // Display names are copied only on a case-insensitive key match;
                            // unmatched items keep their own values.
                            if (reciterList != null && reciterList.ReciterKey != null && item.ReciterKey != null && reciterList.ReciterKey.ToLower() == item.ReciterKey.ToLower())
                            {
                                item.ReciterAr = reciterList.ReciterAr;
                                item.ReciterEn = reciterList.ReciterEn;
                                item.RiwayatAr = reciterList.RiwayatAr;
                                item.RiwayatEn = reciterList.RiwayatEn;
                            }
                        }
                    }
                    else
                    {
                        mReciters = new List<Reciters>();
                    }

                    // The folder entry has its play button hidden and is inserted at index 0 even
                    // when no reciters are downloaded, so this screen's list always has at least
                    // one row.
                    var downloadFolder = AudioProcessor.GetAudioList();
                    downloadFolder.AudioPlayVisibility = false;
                    downloadFolder.CountsFile = countsFile;

                    mReciters.Insert(0, downloadFolder);
                }
                else
                {
                    if (AllReciters != null)
                    {
                        // Both branches keep only IsActive == 1; true orders by CountsPlay
                        // descending with ties broken by OrderNo, false orders by OrderNo alone.
                        if (pActive)
                            mReciters = AllReciters.Where(l => l.IsActive == 1).OrderByDescending(l => l.CountsPlay).ThenBy(l => l.OrderNo).ToList();
                        else
                            mReciters = AllReciters.Where(l => l.IsActive == 1).OrderBy(l => l.OrderNo).ToList();
                    }
                    else
                        mReciters = global::Data.MoreDatabase.GetInstance().GetActiveReciters(pActive);
                }

                lstSource.ItemsSource = mReciters;
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private void LstSource_ItemTapped(object pSender, ItemTappedEventArgs e)
        {
            try
            {
                // Acts only on the first tap that has a selected item; later taps wait until the
                // popup is reopened.
                if (!mItemTapped && ((ListView)pSender).SelectedItem != null)
                {
                    mItemTapped = true;

                    var reciterInfo = (Reciters)((ListView)pSender).SelectedItem;
                    if (mScreen == Screen.AudioManager)
                    {

                        // Reads the previously chosen reciter key, strips "أ" and lowercases it,
                        // and passes it to the action record as the old value.
                        var txtVoiceAlafasy = GetSettings(ChoiceTitleKey.IsReciterVoiceChangedKey, ChoiceTitleKey.VoiceAlafasy).Replace("أ", string.Empty).ToLower();

                        Actions.SAction(mScreen, ActionType.Reciter, reciterInfo.ReciterKey.ToString(), ActionSubType.Tapped, txtVoiceAlafasy, GetCheckTypePopup(), reciterInfo.ReciterEnAr, reciterInfo.RiwayatEnAr);

                        // Both branches store the key lowercased under the same setting.
                        SetSettings(ChoiceTitleKey.IsReciterVoiceChangedKey, reciterInfo.ReciterKey.ToLower());

                        MessagingCenter.Send<object, string>(this, KeyAudioManagerReciterName, Utilities.GetReciterNameDisplay(reciterInfo.ReciterKey));

                    }
                    else
                    {
                        var getFolderName = Utilities.GetFolderName();

                        Actions.SAction(mScreen, ActionType.Reciter, reciterInfo.ReciterKey.ToString(), ActionSubType.Tapped, getFolderName, GetCheckTypePopup(), reciterInfo.ReciterEnAr, reciterInfo.RiwayatEnAr);

                        SetSettings(ChoiceTitleKey.IsReciterVoiceChangedKey, reciterInfo.ReciterKey.ToLower());
                        // Outside AudioManager a tap also forces Single audio mode and notifies
                        // three listeners.
                        SetSettings(ChoiceTitleKey.AudioModeStatus, EnmAudioMode.Single.ToString());

                        MessagingCenter.Send<object, string>(this, KeySelectedReciterVoiceChanged, Utilities.GetReciterNameDisplay(reciterInfo.ReciterKey));
                        MessagingCenter.Send<object, string>(this, KeyOptionsReciterReload, Utilities.GetReciterNameDisplay(reciterInfo.ReciterKey));
                        MessagingCenter.Send<object>(this, KeyOptionTabbedDisplayChanged);
                    }

                    // ClosePopup is async void and not awaited, so this handler returns before the
                    // popup is removed.
                    ClosePopup();
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Clears the pending flag before the last play button is reset and the popup
                // closes.
                HasPendingSelection = false;
                DeSelectImageButton();

                ClosePopup();
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private void sbrReciter_TextChanged(object pSender, TextChangedEventArgs e)
        {
            try
            {
                if (mReciters != null)
                {
                    lstSource.BeginRefresh();

                    // An empty or whitespace text restores the full loaded list.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                        lstSource.ItemsSource = mReciters;
                    else
                    {
                        // Every non-empty change is appended, so typing "ab" adds one entry for
                        // "a" and another for "ab".
                        Actions.QuickSearchSurahText.Append("Reciter Search: " + e.NewTextValue);

                        // Case-insensitive substring match over four name fields, with null fields
                        // skipped; the result is a deferred query that the list enumerates.
                        lstSource.ItemsSource = mReciters.Where(p => (p.ReciterEn != null && p.ReciterEn.ToLower().Contains(e.NewTextValue.ToLower()))
                                               || (p.ReciterAr != null && p.ReciterAr.ToLower().Contains(e.NewTextValue.ToLower()))
                                               || (p.RiwayatAr != null && p.RiwayatAr.ToString().ToLower().Contains(e.NewTextValue.ToLower()))
                                               || (p.RiwayatEn != null && p.RiwayatEn.ToLower().Contains(e.NewTextValue.ToLower()))
                                              );
                    }

                    lstSource.EndRefresh();
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                ClosePopup();
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            // Returning true consumes the back press, and the popup closes itself instead.
            return true;
        }

        private async void ClosePopup()
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod()); }
        }

        private void TgbActiveUserInputOnly_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // The toggle value decides whether InitializeData orders by play count.
                Actions.SAction(mScreen, ActionType.Reciter, "ActiveUserInputOnly", ActionSubType.Sort, e.Value.ToString(), GetCheckTypePopup());

                InitializeData(e.Value);
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        private void RadioChangedAudioMode(object sender, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            if (!mCheckKeyAgain)
            {
                try
                {
                    if (e != null && e.CurrentItem != null)
                    {
                        // The old mode is read before it is overwritten so both values can be
                        // recorded.
                        var oldKey = GetSettings(ChoiceTitleKey.AudioModeStatus, EnmAudioMode.Single.ToString());
                        // The ClassId of the selected radio item becomes the stored mode string.
                        var neyKey = ((Element)e.CurrentItem).ClassId;

                        SetSettings(ChoiceTitleKey.AudioModeStatus, neyKey);

                        Actions.SAction(mScreen, ActionType.Settings, null, ActionSubType.AudioMode, neyKey, oldKey);

                        mStbObject.IsVisible = neyKey == EnmAudioMode.Combined.ToString();

                        // Reloads using the current toggle state so the ordering is kept.
                        InitializeData(tgbActiveUserInputOnly.IsToggled);
                    }
                }
                catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            }
        }

        private void ImageButtonCustom_Clicked(object pSender, EventArgs e)
        {
            try
            {
                UIColorVisibility(false);
                if (pSender is ImageButtonCustom ib)
                {
                    // Samples always use surah 1.
                    var sfSurah = UI.SurahList.FindSurah(1);

                    AudioQueue audioQueueItem = null;

                    // CommandParameter holds a Reciters on the first click and the AudioQueue
                    // assigned below on later clicks.
                    var reciters = ib.CommandParameter as Reciters;
                    if (reciters == null)
                        audioQueueItem = ib.CommandParameter as AudioQueue;

                    if (reciters != null && audioQueueItem == null)
                    {
                        // An existing queue row for this reciter and surah 1 is reused; otherwise
                        // a new row is built and inserted.
                        audioQueueItem = DalUser.GetDbUser.GetAudioByReciterAndSurah(reciters.ReciterKey, 1);
                        if (audioQueueItem == null)
                        {

                            var insReciter = new AudioQueue
                            {
                                SurahId = 1,
                                IsQueue = 1,
                                IsQueueNewUtc = DateTime.UtcNow.Ticks,
                                ReciterKey = reciters.ReciterKey.ToLower(),
                                ReciterEn = reciters.ReciterEn,
                                ReciterAr = reciters.ReciterAr,
                                IsExternal = reciters.IsExternal,
                                SurahName = sfSurah.SurahName,
                                SurahNameEn = sfSurah.SurahNameEn,
                                SurahInfo = sfSurah.SurahName + GetBlockSeparator()
                                            + sfSurah.SurahNameEn + GetBlockSeparator()
                                            + sfSurah.AlternateAr + GetBlockSeparator()
                                            + sfSurah.AlternateEn + GetBlockSeparator()
                                            + sfSurah.MeaningEn + GetBlockSeparator()
                                            + sfSurah.MeaningEnEx + GetBlockSeparator()
                                            + sfSurah.Remarks,
                                SurahInfoVer = Defaults.KeyVerSurah
                            };
                            audioQueueItem = insReciter;
                            DalUser.GetDbUser.InsertAudioQueue(audioQueueItem);
                        }
                    }

                    if (audioQueueItem != null)
                    {
                        // Replacing the parameter lets the next click of this button skip the
                        // lookup and go straight to the queued item.
                        ib.CommandParameter = audioQueueItem;
                        // mReciterKey is set before DeSelectImageButton runs below, so the
                        // previous button is reset if its key differs from this one or nothing is
                        // playing.
                        mReciterKey = audioQueueItem.ReciterKey;
                        HasPendingSelection = true;
                        UI.SurahList.sharedAudioPlayer.CurrentButton = ib;
                        UI.SurahList.sharedAudioPlayer.PlayFromButton(pSender, false);

                        // Saves whether PlayFromButton left the shared player playing.
                        audioQueueItem.IsPlaying = UI.SurahList.sharedAudioPlayer.IsPlayingSurah ? 1 : 0;
                        DalUser.GetDbUser.UpdateAudioQueue(audioQueueItem);

                        // Runs before mImageButtonCustom is replaced, so it acts on the previously
                        // clicked button.
                        DeSelectImageButton();
                        mImageButtonCustom = ib;
                    }

                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        private void DeSelectImageButton()
        {
            try
            {
                if (mImageButtonCustom != null && mImageButtonCustom.CommandParameter != null)
                {
                    var audio = mImageButtonCustom.CommandParameter as AudioQueue;
                    // Resets the icon when the button's audio belongs to another reciter or the
                    // shared player is not playing, and stores IsPlaying = 0 for that audio.
                    if ((audio != null && audio.ReciterKey != mReciterKey) || !UI.SurahList.sharedAudioPlayer.IsPlayingSurah)
                    {
                        Utilities.SetAudioIcon(mImageButtonCustom, GetResource(Locale.IDeMedikaPlay));
                        if (audio != null)
                        {
                            audio.IsPlaying = 0;
                            DalUser.GetDbUser.UpdateAudioQueue(audio);
                        }
                    }
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        internal void OnAudioPlayerValuesChanged(AudioPlayerValues audioPlayerValues)
        {
            try
            {
                // Ignores null values and an AudioPlaySurahId of -1.
                if (audioPlayerValues != null && audioPlayerValues.AudioPlaySurahId != -1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {

                            // The indicator is touched only when its visibility actually changes.
                            if (mAcivityIndicator.IsVisible != audioPlayerValues.AcitivtyIndicatorVisibile)
                            {
                                mAcivityIndicator.IsVisible = mAcivityIndicator.IsRunning = audioPlayerValues.AcitivtyIndicatorVisibile;
                            }

                            // Once the player reports the indicator as hidden, the color strip
                            // shown by UpdateStatusText is hidden as well.
                            if (audioPlayerValues.AcitivtyIndicatorVisibile == false && mStbColor.IsVisible == true)
                            {
                                mStbColor.IsVisible = false;
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!mHasWriteLog)
                            {
                                mHasWriteLog = true;
                                Utilities.WriteLog(exc, GetCurrentMethod(), GetLevelInfo());
                            }
                        }

                    });
                }
            }
            catch (Exception exc)
            {
                if (!mHasWriteLog)
                {
                    mHasWriteLog = true;
                    Utilities.WriteLog(exc, GetCurrentMethod());
                }
            }
        }
    }
}
