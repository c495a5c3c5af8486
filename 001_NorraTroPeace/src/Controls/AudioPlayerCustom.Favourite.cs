/*
 * Partial class code for the audio player control that handles the expand/collapse panel, sharing,
 * reloading when the player reappears, refresh and retry, and favourite toggling. The expand
 * button's accessibility name records whether the panel is open, and ApplyExpandState reads it to
 * decide which way to switch. Favourites flow from OnFavouriteClicked, which finds or builds a
 * queue record, to ToggleFavourite, which flips and saves it, and then to RefreshFavouriteIcon,
 * which reads the database again to set the icon and the static isFavourite flag. Every method
 * here catches and logs its own exceptions instead of letting them escape.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Helpers;
using VelraVan.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;
using static NorraTro.Peace.Code.Defaults;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom : ContentView
    {
        /// <summary>
        /// Applies the saved expand setting once, until audioPlayerExpandSet is set, and toggles
        /// the panel on every user tap. Example: setting enabled, no tap, button named
        /// IMAGE_COLLAPSE, so the panel opens and the flag is set. If the setting is disabled and
        /// the panel is already collapsed, nothing changes and the flag stays false, so the next
        /// call without a tap checks the setting again.
        /// </summary>
        private void ApplyExpandState(bool isInteracted)
        {
            try
            {
                // Calls made without a tap are ignored after the initial state has been applied
                // once.
                if (isInteracted || !audioPlayerExpandSet)
                {
                    string actionResourceName = string.Empty;
                    bool isSettingEnabled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Code.Constant.PCONSTANT.ExpandCollAudioSettings, Code.Constant.DefaultValues.ExpandCollAudioSettings));
                    // Expands only when the button currently reads as collapsed, so a repeated
                    // call cannot expand a panel that is already open.
                    if ((isInteracted || isSettingEnabled) && expandButton.GetValue(AutomationProperties.NameProperty).ToString() == StringConstants.IMAGE_COLLAPSE)
                    {
                        expandButton.SetValue(AutomationProperties.NameProperty, StringConstants.IMAGE_EXPAND);
                        Utilities.SafeSetImgBtnSource(expandButton, VelraVan.Code.Utilities.GetResource(ResourceConstants.CROSS));
                        expandedPanel.IsVisible = true;
                        actionResourceName = ResourceConstants.RELAX_AUDIO_EXPANDED;
                        audioPlayerExpandSet = true;
                    }
                    else if (isInteracted || !isSettingEnabled)
                    {
                        // Collapses only when the panel is currently expanded; when nothing
                        // changes, actionResourceName stays empty.
                        if (expandButton.GetValue(AutomationProperties.NameProperty).ToString() == StringConstants.IMAGE_EXPAND)
                        {
                            expandButton.SetValue(AutomationProperties.NameProperty, StringConstants.IMAGE_COLLAPSE);
                            Utilities.SafeSetImgBtnSource(expandButton, VelraVan.Code.Utilities.GetResource(ResourceConstants.PLUS));
                            expandedPanel.IsVisible = false;
                            actionResourceName = ResourceConstants.RELAX_AUDIO_COLLAPSED;
                            audioPlayerExpandSet = true;
                        }
                    }
                    // Only user taps that actually changed the state are logged as actions.
                    if (isInteracted && actionResourceName != string.Empty)
                    {
                        Actions.SAction(CurrentScreen, GetExtras(), actionResourceName, ActionSubType.ExpandCollapse, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG2));
            }
        }

        /// <summary>
        /// Builds a comma-separated snapshot of the playback state (ayat mode, continuity flags,
        /// selected URL, surah, ayat, reciter id and audio key) for action logging, and returns an
        /// empty string if formatting throws.
        /// </summary>
        private string BuildStateText()
        {
            try
            {
                return $"{ResourceConstants.AYAT_START}{isAyatMode}{StringConstants.Comma}{ResourceConstants.EVERY_AYAT_CONTINUITY}{IsAyatPlaying}{StringConstants.Comma}{ResourceConstants.CONTINUITY}{IsPlayingSurah}{AyatList.SelectedAudioUrl}{StringConstants.Comma}{ResourceConstants.SURAH}:{SurahId}{StringConstants.Comma}{ResourceConstants.AYAT_TRACK}:{currentAyatNumber}{StringConstants.Comma}{ResourceConstants.HIFZ_ID}:{reciterId}{StringConstants.Comma}{ResourceConstants.HIFZ_TRACK}:{audioKey}{StringConstants.Comma}{ResourceConstants.VERSE_AUDIO_TIMING_MARKERS_ONLY}{isAyatMode}";
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG1));
            }
            return string.Empty;
        }

        /// <summary>
        /// isDownloadQueued guards against repeated taps. It is set here and cleared on success or
        /// on failure in either catch block, so a second tap is ignored until the share work
        /// finishes.
        /// </summary>
        private void OnShareClicked(object sender, EventArgs e)
        {
            string surahName;
            string recitationOwner;
            try
            {
                if (!isDownloadQueued)
                {
                    isDownloadQueued = true;
                    IsDisposed = true;
                    busyIndicator.IsVisible = busyIndicator.IsRunning = true;
                    string reciterName = Utilities.GetReciterNameDisplay(ReciterKey);
                    // The share text is put together from localized resources in the user's
                    // preferred language, and the reciter name is inserted through the
                    // L_RECITATION format string.
                    surahName = Utilities.GetResourceLng(ResourceConstants.transliteration_SLASH, AppConstant.LangPreferences.Language) + StringConstants.Space + Utilities.GetResourceLng(ResourceConstants.ENGLISH, AppConstant.LangPreferences.Language);
                    recitationOwner = Utilities.GetResourceLng(ResourceConstants.R_RECITATION, AppConstant.LangPreferences.Language) + Environment.NewLine + string.Format(Utilities.GetResourceLng(ResourceConstants.L_RECITATION, AppConstant.LangPreferences.Language), Environment.NewLine, reciterName) + Utilities.GetResourceLng(ResourceConstants.OF, AppConstant.LangPreferences.Language) + Environment.NewLine + Defaults.MessageSendText;
                    string actionSubTypeText = ResourceConstants.ACTION_SHARE_1 + Environment.NewLine + recitationOwner + Environment.NewLine + ResourceConstants.ACTION_SHARE_2 + Environment.NewLine + surahName;
                    // The share is logged as a navigation-out action before the share content is
                    // built.
                    SendAction(CurrentScreen, ActionType.NavigationOut, actionSubTypeText, ActionSubType.Share, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    // The share content is built in a callback posted to the main thread, so the
                    // guard flag and the busy indicator are reset there and not in the outer try.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            AlbumArt albumArt = new AlbumArt();
                            AlbumArtist albumArtist = new AlbumArtist();
                            albumArt.SaveShareContent(surahName, recitationOwner, albumArtist, CurrentScreen);
                            busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                            isDownloadQueued = false;
                        }
                        catch (Exception ex)
                        {
                            isDownloadQueued = false;
                            busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG4));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                isDownloadQueued = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG3));
            }
        }

        /// <summary>
        /// audioKey is read as three digits of surah followed by three digits of ayat. Example:
        /// "002255" gives hf "002" and currentAyatNumber "255". If SurahId is 3, "2" does not match
        /// "3" and the surah reloads; if SurahId is 2, PlayAyat("255", "002") is called.
        /// </summary>
        private void OnAppearing(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(audioKey) && audioKey.Length == 6)
                {
                    currentAyatNumber = audioKey.Substring(3);
                    string hf = audioKey.Substring(0, 3);
                    // The comparison trims leading zeros, but the zero-padded hf is what gets
                    // passed to PlayAyat. A SurahId of -1 skips the reload.
                    if (SurahId != -1 && hf.TrimStart('0') != SurahId.ToString())
                    {
                        ReloadAsync(true);
                    }
                    else
                    {
                        PlayAyat(currentAyatNumber, hf);
                    }
                }
                else if (IsAyatPlaying)
                {
                    // With no valid key but ayat playback active, playback per ayat resumes as if
                    // the user had tapped.
                    EveryAyatPlay(isInteracted: true);
                }
                else if (SurahId != -1)
                {
                    ReloadAsync(true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG5));
            }
        }

        /// <summary>
        /// Refresh loads the current screen again; Retry, below, reloads the surah instead.
        /// </summary>
        private void OnRefreshClicked(object sender, EventArgs e)
        {
            try
            {
                LoadAsync(CurrentScreen);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG6));
            }
        }

        private void OnRetryClicked(object sender, EventArgs e)
        {
            try
            {
                ReloadAsync(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG8));
            }
        }

        /// <summary>
        /// Flips IsFavourite, turning 1 into 0 and any other value into 1, marks the record as
        /// queued with the current UTC ticks, saves it, and returns the same mutated object. If an
        /// exception occurs, the object comes back with only part of the update applied.
        /// </summary>
        internal static Models.AudioQueue ToggleFavourite(Screen screen, Models.AudioQueue audioQueue)
        {
            try
            {
                if (audioQueue.IsFavourite == 1)
                {
                    audioQueue.IsFavourite = 0;
                }
                else
                {
                    audioQueue.IsFavourite = 1;
                }
                audioQueue.IsQueue = 1;
                audioQueue.IsQueueNewUtc = DateTime.UtcNow.Ticks;
                // An Id of 0 means the record is not stored yet, so the reciter fields are copied
                // from the catalogue entry (looked up by the key in lowercase) before it is
                // inserted.
                if (audioQueue.Id == 0)
                {
#pragma warning disable CA1062 // Validate arguments of public methods
                    Models.Reciters reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(audioQueue.ReciterKey.ToLower());
#pragma warning restore CA1062 // Validate arguments of public methods
                    audioQueue.ReciterKey = reciter.ReciterKey;
                    audioQueue.ReciterEn = reciter.ReciterEn;
                    audioQueue.ReciterAr = reciter.ReciterAr;
                    audioQueue.IsExternal = reciter.IsExternal;
                    Data.DalUser.GetDbUser.InsertAudioQueue(audioQueue);
                    Actions.SAction(screen, ActionType.Audio, audioQueue.IsFavourite.ToString(), ActionSubType.FavouriteNew, audioQueue.ReciterKey, audioQueue.SurahId.ToString(), audioQueue.SurahName);
                }
                else
                {
                    // Existing records log the update action before the database write; new
                    // records log it after the insert.
                    Actions.SAction(screen, ActionType.Audio, audioQueue.IsFavourite.ToString(), ActionSubType.FavouriteUpdate, audioQueue.ReciterKey, audioQueue.SurahId.ToString(), audioQueue.SurahName);
                    Data.DalUser.GetDbUser.UpdateAudioQueue(audioQueue);
                }
                // The queue sync runs on the thread pool without being awaited, so the caller does
                // not wait for it.
                _ = Task.Run(() => UpdateQueueAsync());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG9));
            }
            return audioQueue;
        }

        /// <summary>
        /// Static, so it sets the shared static isFavourite flag seen by every player instance. A
        /// null or unsaved record is replaced by a fresh lookup on reciter and surah (kv), and a
        /// missing record shows the empty bookmark icon.
        /// </summary>
        internal static void UpdateFavouriteIcon(Models.AudioQueue audioQueueDb, Xamarin.Forms.ImageButton changeIcon, string reciterKey, int kv)
        {
            try
            {
#pragma warning disable CA1062 // Validate arguments of public methods
                if (audioQueueDb == null || audioQueueDb.Id == 0)
#pragma warning restore CA1062 // Validate arguments of public methods
                {
                    audioQueueDb = Data.DalUser.GetDbUser.GetAudioByReciterAndSurah(reciterKey, kv);
                }
                if (audioQueueDb != null && audioQueueDb.IsFavourite == 1)
                {
                    isFavourite = true;
                    changeIcon.Source = VelraVan.Code.Utilities.GetResource(ResourceConstants.BOOKMARK_FILLED);
                }
                else
                {
                    isFavourite = false;
                    changeIcon.Source = VelraVan.Code.Utilities.GetResource(ResourceConstants.BOOKMARK_EMPTY);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG10));
            }
        }

        /// <summary>
        /// Passes null on purpose, so the icon always reflects the state stored in the database,
        /// not an object held in memory.
        /// </summary>
        internal void RefreshFavouriteIcon()
        {
            try
            {
                UpdateFavouriteIcon(null, favouriteButton, ReciterKey, SurahId);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG10));
            }
        }

        private void OnFavouriteClicked(object sender, EventArgs e)
        {
            try
            {
                // When no record exists for this reciter and surah, a new one is built from the
                // reciter catalogue. It takes its surah id from the shared player in SurahList,
                // not from this control's SurahId.
                Models.AudioQueue audioQueueDB = Data.DalUser.GetDbUser.GetAudioByReciterAndSurah(ReciterKey, SurahId);
                if (audioQueueDB == null)
                {
#pragma warning disable CA1062 // Validate arguments of public methods
                    Models.Reciters reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(ReciterKey);
#pragma warning restore CA1062 // Validate arguments of public methods
                    if (reciter != null)
                    {
                        audioQueueDB = Audio.CreateAudioQueueItem(reciter, SurahList.sharedAudioPlayer.SurahId.ToString(), "English");
                    }
                }
                // If the reciter is also unknown, the tap does nothing.
                if (audioQueueDB != null)
                {
                    audioQueueDB = ToggleFavourite(CurrentScreen, audioQueueDB);
                    RefreshFavouriteIcon();
                    NotifyScreensChanged();
                    // A new favourite refreshes the favourites list only when favourite-all is
                    // enabled; every other case refreshes the resume queue instead.
                    if (audioQueueDB.IsFavourite == 1 && Audio.IsFavouriteAllEnabled())
                    {
                        MessagingCenter.Send<object, Models.AudioQueue>(this, CustomEvent.ForceRefreshOfFavourites, audioQueueDB);
                    }
                    else
                    {
                        MessagingCenter.Send<object, Models.AudioQueue>(this, CustomEvent.ForceRefreshOfResumeQueue, audioQueueDB);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG11));
            }
        }

        private void OnSurahListChanged(object sender, EventArgs e)
        {
            try
            {
                // The null-conditional call makes this a no-op when no SurahList instance is
                // active.
                SurahList.activeInstance?.ToggleScrollEnds();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(ResourceConstants.EXCEPTION_ARG12));
            }
        }
    }
}
