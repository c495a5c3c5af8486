/*
 * Drives audio playback for the Azkaar screen. It takes a shared player from the DependencyService
 * and asks the platform for audio focus before playing. It keeps the play/pause button, the seek
 * buttons, the progress slider and each list item's playing marker in step with the player.
 * Playback starts in StartPlayback, reached from OnPlayerPrepared, the play button or a focus
 * regain, while canNavigate and isRefreshing record whether audio is playing or was paused by a
 * focus loss. Seeking from the buttons or the slider goes through SeekTo, which resets the
 * position counters and restarts the UI timer through UpdateUiOnMainThread. Moving to another item
 * picks an id from azkaarList, chooses one of its audio files with GetFileForTime and passes both
 * to HitAPI.
 */
using System;
using System.Collections.ObjectModel;
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Code.Helper;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class Azkaar
    {
        #region Private Method

        /// <summary>
        /// Show stopped state
        /// </summary>
        private void ShowStopped()
        {
            try
            {
                // Returns the screen to its idle look: the counter button gets its stop-state text
                // and the forward and next buttons drop to half opacity, so they read as inactive
                // until StartPlayback restores full opacity.
                Utilities.SetText(counterButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt900()));
                forwardButton.Opacity = 0.5;
                nextButton2.Opacity = 0.5;

                // Only items still marked as playing are written, and RefreshList then redraws the
                // whole list once after the loop instead of once per item.
                foreach (var item in azkaarList)
                {
                    if (item.IsAudioPlaying != 0)
                    {
                        item.IsAudioPlaying = 0;
                    }
                }

                RefreshList();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Get Focus
        /// </summary>
        private void StartPlayback()
        {
            try
            {
                // RequestAudioGain returns a pair: Item1 says whether focus was granted and Item2
                // carries a detail that is only logged on failure. Nothing plays until focus is
                // granted, so if focus is refused this screen stays silent and shows a toast.
                var FocusResult = DependencyService.Get<IStateListener>(DependencyFetchTarget.GlobalInstance).RequestAudioGain();

                if (FocusResult.Item1)
                {
                    MessagingCenter.Send<object>(this, MessengerKeys.AudioPlayedAzkaar);
                    GetAudioPlayer().Play();
                    // canNavigate acts as the playing flag in this file: OnPlayPauseClicked pauses
                    // when it is true, and OnAudioFocusChanged reacts to a focus loss only while
                    // it is true.
                    canNavigate = true;

                    forwardButton.Opacity = 1;
                    nextButton2.Opacity = 1;
                    Utilities.SetText(counterButton, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconPause));

                    foreach (var item in azkaarList)
                    {
                        // Marks only the selected item as playing (1) and every other item as not
                        // playing (0). An item is written only when its flag differs, so items
                        // already in the right state are left untouched.
                        if (item.IsAudioPlaying != ((item.AzkaarId == selectedAzkaarId) ? 1 : 0))
                        {
                            item.IsAudioPlaying = (item.AzkaarId == selectedAzkaarId) ? 1 : 0;
                        }
                    }

                    RefreshList();
                    controlsLayout.IsVisible = true;
                    SetProgressTimer(false);
                    ShowAudioNotification(true);
                }
                else
                {
                    // When focus is refused, the failure is recorded with the Item2 detail and a
                    // long toast is shown. The buttons, the list and canNavigate keep their
                    // current state.
                    Actions.SAction(Screen.Azkaar, ActionType.Audio, FocusResult.Item2, ActionSubType.FocusFailed, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(LanguageKeys.LangFocusAudioErr, LanguageKeys.LangInfo), EnmToastLength.Long, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Player prepared
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlayerPrepared(object sender, EventArgs e)
        {
            try
            {
                // Runs once the player has prepared a file. The slider is disabled and
                // currentIndex and playCount are zeroed, so the elapsed time starts at 0 - 0 = 0.
                // lastPlayedPosition is set to -1 before StartPlayback asks for focus and plays.
                progressSlider.IsEnabled = false;
                SetProgressTimer(true);
                currentIndex = 0;
                playCount = 0;
                lastPlayedPosition = -1;
                StartPlayback();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// unsubscribe
        /// </summary>
        private void UnsubscribeEvents()
        {
            try
            {
                // Reads the field directly because GetAudioPlayer would create the player through
                // EnsureAudioPlayer just to detach from it. With no player there are no player
                // handlers to remove.
                if (audioPlayer != null)
                {
                    GetAudioPlayer().PlayerPrepared -= OnPlayerPrepared;
                    GetAudioPlayer().PlaybackEnded -= OnAudioFinished;
                }

                // The focus and slider handlers are detached whether or not a player exists.
                DependencyService.Get<IStateListener>(DependencyFetchTarget.GlobalInstance).RequestAudioFocus -= OnAudioFocusChanged;
                progressSlider.ValueChanged -= OnSliderValueChanged;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Get audio player
        /// </summary>
        /// <returns></returns>
        private static IAudioPlayerAzkaar GetAudioPlayer()
        {
            // Every access goes through EnsureAudioPlayer, so the first caller creates the static
            // player and later callers on any instance share it. If creation throws, the error is
            // logged and null is returned, and a caller that uses the result throws into its own
            // catch block.
            EnsureAudioPlayer();
            return audioPlayer;
        }

        /// <summary>
        /// Create audio player if missing
        /// </summary>
        private static void EnsureAudioPlayer()
        {
            try
            {
                // The player is fetched from the DependencyService global instance only while the
                // static field is null, so repeated calls keep the same player.
                if (audioPlayer == null)
                {
                    audioPlayer = DependencyService.Get<IAudioPlayerAzkaar>(DependencyFetchTarget.GlobalInstance);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Perform Request Audio Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="Output"></param>
        private void OnAudioFocusChanged(object sender, Results Output)
        {
            try
            {
                // isRefreshing marks playback that was paused by a focus loss. A focus gain
                // resumes only when that flag is set, so audio the user paused with the button
                // stays paused. A focus loss pauses only while canNavigate shows audio is playing.
                if (Output.Result && isRefreshing)
                {
                    isRefreshing = false;
                    Actions.SAction(Screen.Azkaar, ActionType.AudioFocus, "Audio focus gained " + Output.ResultInfo, ActionSubType.Play, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                    StartPlayback();
                }
                else if (!Output.Result && canNavigate)
                {
                    // The flag is set before PauseAudio, so the next focus gain knows it should
                    // resume.
                    isRefreshing = true;
                    Actions.SAction(Screen.Azkaar, ActionType.AudioFocus, "Audio focus lost " + Output.ResultInfo, ActionSubType.Pause, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                    PauseAudio(true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Play/ Stop audio click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlayPauseClicked(object sender, EventArgs e)
        {
            try
            {
                // When canNavigate is true audio is playing and the button pauses it; otherwise
                // the button starts playback.
                if (canNavigate)
                {
                    PauseAudio(true);
                    Actions.SAction(Screen.Azkaar, ActionType.Audio, "Pause", ActionSubType.Pause, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                }
                else
                {
                    // With selectedAzkaarId at -1 there is no selection to resume, so the first
                    // item of the configured source is looked up and sent to HitAPI instead of
                    // calling Play.
                    if (selectedAzkaarId == -1)
                    {
                        // The source setting defaults to the hadith list. The Quran and favourite
                        // choices swap in their own server path, and that path is also the
                        // category key passed to GetAzkaarsByCategory.
                        string AzkaarFrom = VelraVan.Code.Utilities.GetSettings(SettingsKeys.AzkaarFromHadith, ChoiceTitleKey.AzkaarFromHadith);
                        string API = ServersPath.GetAzkaarHadithServerPath;
                        // Fallback values used when the category returns no rows: id 1, with
                        // DataEntryKeys.Noa3 as the content passed to HitAPI.
                        int AzkaarId = 1;
                        string CurrentContent = DataEntryKeys.Noa3;

                        if (AzkaarFrom == ChoiceTitleKey.AzkaarFromQuran)
                        {
                            API = ServersPath.GetAzkaarQuranServerPath;
                        }
                        else if (AzkaarFrom == ChoiceTitleKey.AzkaarFromFavourite)
                        {
                            API = ServersPath.GetAzkaarFavouriteSeverPath;
                        }

                        ObservableCollection<Azkaars> ListAzkaars = new ObservableCollection<Azkaars>(MoreDatabase.GetInstance().GetAzkaarsByCategory(API));
                        if (ListAzkaars != null && ListAzkaars.Count > 0)
                        {
                            AzkaarId = ListAzkaars[0].AzkaarId;
                            // When rows exist, the first item's id is used. Its file comes from
                            // GetFileForTime with no current content and SetAudioFiles true, so
                            // the time-of-day rules there decide which file plays.
                            CurrentContent = GetFileForTime(AzkaarId, null, true);
                        }

                        HitAPI(AzkaarId, CurrentContent);
                        // This action records CurrentContent in the position that the other action
                        // calls fill with screenTitle.
                        Actions.SAction(Screen.Azkaar, ActionType.Audio, "Play", ActionSubType.Play, BuildShareText(currentAzkaar), CurrentContent, AzkaarId.ToString());
                    }
                    else
                    {
                        // An item is already selected, so the prepared player is resumed through
                        // StartPlayback, which still requires audio focus.
                        StartPlayback();
                        Actions.SAction(Screen.Azkaar, ActionType.Audio, "Play", ActionSubType.Play, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Auto play button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAutoPlayClicked(object sender, EventArgs e)
        {
            try
            {
                // Advances the auto-play mode one step; CycleAutoPlayMode persists the new mode,
                // shows a toast and updates the icon.
                CycleAutoPlayMode();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Set auto play icon from settings
        /// </summary>
        private void UpdateAutoPlayIcon()
        {
            try
            {
                // Reads the stored mode, defaulting to AutoPlayNext, and maps it to autoPlayMode
                // and the button icon: Next shows IconRepeatAll, Stop shows IconRepeatOne and
                // Repeat shows IconAutoPlay. A stored value that matches none of the three leaves
                // both the field and the icon unchanged.
                string settings = VelraVan.Code.Utilities.GetSettings(SettingsKeys.AzkaarKey, EnmAudio.AutoPlayNext.ToString());
                if (settings == EnmAudio.AutoPlayNext.ToString())
                {
                    autoPlayMode = EnmAudio.AutoPlayNext;
                    Utilities.SetText(autoPlayButton, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconRepeatAll));
                }
                else if (settings == EnmAudio.AutoPlayStop.ToString())
                {
                    autoPlayMode = EnmAudio.AutoPlayStop;
                    Utilities.SetText(autoPlayButton, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconRepeatOne));
                }
                else if (settings == EnmAudio.AutoPlayRepeat.ToString())
                {
                    autoPlayMode = EnmAudio.AutoPlayRepeat;
                    Utilities.SetText(autoPlayButton, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconAutoPlay));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// AutoPlayRepaet call
        /// </summary>
        internal void CycleAutoPlayMode()
        {
            try
            {
                // Cycles from Next to Stop to Repeat and back to Next, each step with its own
                // toast text. If autoPlayMode holds any other value, no branch runs: the mode is
                // saved unchanged and the toast text stays empty.
                string toastMessage = string.Empty;
                if (autoPlayMode == EnmAudio.AutoPlayNext)
                {
                    autoPlayMode = EnmAudio.AutoPlayStop;
                    toastMessage = Utilities.GetResourceLng(LanguageKeys.Langautoplayredoalloff, LanguageKeys.LangInfo);
                }
                else if (autoPlayMode == EnmAudio.AutoPlayStop)
                {
                    autoPlayMode = EnmAudio.AutoPlayRepeat;
                    toastMessage = Utilities.GetResourceLng(LanguageKeys.Langautoplayoneredo, LanguageKeys.LangInfo);
                }
                else if (autoPlayMode == EnmAudio.AutoPlayRepeat)
                {
                    autoPlayMode = EnmAudio.AutoPlayNext;
                    toastMessage = Utilities.GetResourceLng(LanguageKeys.Langautoplayredoallon, LanguageKeys.LangInfo);
                }

                // The mode is saved before UpdateAutoPlayIcon runs, because that method reads the
                // setting back, not the field, to choose the icon.
                VelraVan.Code.Utilities.SetSettings(SettingsKeys.AzkaarKey, autoPlayMode.ToString());
                VelraVan.Code.Utilities.ShowToast(toastMessage, EnmToastLength.Short, false);

                UpdateAutoPlayIcon();
                Actions.SAction(Screen.Azkaar, ActionType.Settings, autoPlayMode.ToString(), ActionSubType.AutoPlay, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Fast backward button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRewindClicked(object sender, EventArgs e)
        {
            try
            {
                // Delegates to Rewind, which other callers can also invoke directly.
                Rewind();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Fast backward button
        /// </summary>
        internal void Rewind()
        {
            try
            {
                // Seeks back SecondsForwardBackward from the slider value, rounded by
                // Convert.ToInt32, which rounds halves to even. With the slider at 30 and a step
                // of 10 the target is 20. A target below zero is rejected by SeekTo, so rewinding
                // near the start does nothing instead of jumping to 0.
                SeekTo(Convert.ToInt32(progressSlider.Value - SecondsForwardBackward), true, EnmAudio.Reverse);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Fast forward button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnForwardClicked(object sender, EventArgs e)
        {
            try
            {
                Forward();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Fast forward button
        /// </summary>
        internal void Forward()
        {
            try
            {
                // Seeks ahead by the same step. SeekTo ignores a target that is at or past both
                // the player duration and the slider maximum, so forwarding past the end does
                // nothing.
                SeekTo(Convert.ToInt32(progressSlider.Value + SecondsForwardBackward), true, EnmAudio.Forward);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Get Position
        /// </summary>
        /// <returns></returns>
        private string GetStatusText()
        {
            try
            {
                // Builds a diagnostic line from the formatted elapsed time, currentIndex,
                // playCount, the player's position and duration, lastPlayedPosition and IsLive.
                // The labels are fixed text placed before each value.
                return $"{GetTimeText(false)} " +
                " CountDownDuration: " + currentIndex +
                " -- GetAccurateDuration: " + playCount +
                " CurrentPosition: " + GetAudioPlayer().CurrentPosition +
                " Duration: " + GetAudioPlayer().Duration +
                " Buffered: " + lastPlayedPosition +
                " IsLive: " + VelraVan.Code.Utilities.IsLive;
            }
            catch
            {
            }
            // Reached only when building the text throws, since the try block returns otherwise.
            return CommonValues.Zero;
        }

        /// <summary>
        /// Fast forward backward
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="SetValue"></param>
        private void SeekTo(int Position, bool SetValue, EnmAudio EnmAudio)
        {
            try
            {
                // The seek runs only when every check passes: the slider is enabled, no
                // code-driven slider write is in progress (isPlaying), the target is not negative,
                // the duration is not negative, and the target is below the duration or the slider
                // maximum. With a duration and maximum of 120, a target of 125 is ignored.
                if (progressSlider.IsEnabled && !isPlaying && Position >= 0 && GetAudioPlayer().Duration >= 0 && (Position < GetAudioPlayer().Duration || Position < progressSlider.Maximum))
                {
                    GetAudioPlayer().Seek(Position);
                    if (SetValue)
                    {
                        // isPlaying is raised around the slider write so OnSliderValueChanged2
                        // treats the change as code-driven and does not seek a second time.
                        isPlaying = true;
                        progressSlider.Value = Position;
                        isPlaying = false;
                    }

                    hasSeekStarted = true;
                    // currentIndex takes the player's actual position and playCount is cleared, so
                    // GetElapsedPosition reports exactly that position until the timer moves it
                    // on.
                    currentIndex = GetAudioPlayer().CurrentPosition;
                    playCount = 0;
                    // Restarts the UI timer in non-fallback mode, which keeps the slider enabled
                    // and lets the panel follow _IsActive.
                    UpdateUiOnMainThread(false, false);

                    if (EnmAudio != EnmAudio.Resume)
                    {
                        // Seeks other than Resume are recorded at most once per three seconds:
                        // seeks at 0 s, 2 s and 4 s record only the first and the last.
                        if (lastSeekTime < DateTime.UtcNow.AddSeconds(-3))
                        {
                            lastSeekTime = DateTime.UtcNow;
                            Actions.SAction(Screen.Azkaar, ActionType.Audio, EnmAudio.ToString(), ActionSubType.Seek, BuildShareText(currentAzkaar), screenTitle, selectedAzkaarId.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Start timer
        /// </summary>
        /// <param name="useFallback"></param>
        private void UpdateUiOnMainThread(bool useFallback, bool isCompact)
        {
            try
            {
                // All view and timer work is posted to the UI thread, so this method can be called
                // from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // _SeekDuration becomes the duration less two percent, for example 98 for a
                    // duration of 100.
                    try
                    {
                        // Can't seek exactly to duration hence subtract two percent
                        _SeekDuration = Convert.ToDouble(GetAudioPlayer().Duration - ((GetAudioPlayer().Duration * 2) / 100));

                        // useFallback true puts the screen into its reset state: the slider is
                        // disabled and the top-right panel is hidden.
                        progressSlider.IsEnabled = (useFallback) ? false : true;
                        // Show hide upper right panel
                        stckPanel.IsVisible = (useFallback) ? false : _IsActive;
                        // The forward, next, options and count controls copy the panel's
                        // visibility, so they show and hide together.
                        forwardButton.IsVisible = stckPanel.IsVisible;
                        nextButton2.IsVisible = stckPanel.IsVisible;
                        btnOptions.IsVisible = stckPanel.IsVisible;
                        stckCount.IsVisible = stckPanel.IsVisible;

                        Utilities.SetText(nextButton2, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconPlay));
                        Utilities.SetText(btnOptions, VelraVan.Code.Utilities.GetResource(ResourceKeys.IconPanel));

                        // Stop count down timer
                        if (useFallback)
                        {
                            // Clearing _CountDownTimer and zeroing the slider and all position
                            // counters moves the displayed progress back to the start and hides
                            // the controls.
                            _CountDownTimer = false;
                            controlsLayout.IsVisible = false;
                            progressSlider.Value = 0;
                            currentIndex = 0;
                            playCount = 0;
                            lastPlayedPosition = 0;
                        }
                        else
                        {
                            if (isCompact)
                            {
                                // isCompact resyncs currentIndex with the player before the timer
                                // restarts. SeekTo passes false because it has already done this.
                                currentIndex = GetAudioPlayer().CurrentPosition;
                            }
                            controlsLayout.IsVisible = true;
                            _CountDownTimer = true;
                            // Each non-fallback call starts another Device.StartTimer callback to
                            // OnTimerTick every TimerTimeInSeconds, and it keeps firing for as
                            // long as OnTimerTick returns true.
                            Device.StartTimer(TimeSpan.FromSeconds(TimerTimeInSeconds), OnTimerTick);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Get current position
        /// </summary>
        private int GetElapsedPosition()
        {
            // Elapsed time is currentIndex minus playCount, for example 45 - 5 = 40. A negative
            // result makes GetTimeText return CommonValues.Zero.
            return currentIndex - playCount;
        }

        /// <summary>
        /// Get the formatted position
        /// </summary>
        /// <returns></returns>
        private string GetTimeText(bool getDuration)
        {
            try
            {
                // With getDuration and a known duration, the duration is shown twice, as a
                // finished position over the total. Otherwise a non-negative elapsed time is shown
                // over the duration, or alone when the duration is zero or less.
                if (getDuration && GetAudioPlayer().Duration > 0)
                {
                    return VelraVan.Code.Utilities.FormatTimeMinuteSeconds(GetAudioPlayer().Duration) + Space + VelraVan.Code.Utilities.FormatTimeMinuteSeconds(GetAudioPlayer().Duration);
                }
                else if (GetElapsedPosition() >= 0)
                {
                    if (GetAudioPlayer().Duration > 0)
                    {
                        return VelraVan.Code.Utilities.FormatTimeMinuteSeconds(GetElapsedPosition()) + Space + VelraVan.Code.Utilities.FormatTimeMinuteSeconds(GetAudioPlayer().Duration);
                    }
                    else
                    {
                        return VelraVan.Code.Utilities.FormatTimeMinuteSeconds(GetElapsedPosition());
                    }
                }
            }
            catch
            {
            }
            // Reached when the elapsed time is negative and the duration branch did not apply, or
            // when any call above throws.
            return CommonValues.Zero;
        }

        /// <summary>
        /// Refresh Listview
        /// </summary>
        /// <param name="list"></param>
        private void RefreshListView(ListViewCustom list, object item, bool animated)
        {
            try
            {
                // A null item skips scrolling. Otherwise the list centres the item on the UI
                // thread, animated or not as requested.
                if (item != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            list.ScrollTo(item, ScrollToPosition.Center, animated);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Previous audio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviousClicked(object sender, EventArgs e)
        {
            try
            {
                PlayPrevious();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Previous audio
        /// </summary>
        internal void PlayPrevious()
        {
            try
            {
                // PlayPrevious and PlayNext each set audioMode first and then pass whether it
                // equals AutoPlayPrevious, so the flag and the field agree for these calls.
                audioMode = EnmAudio.AutoPlayPrevious;
                MoveToAdjacentAzkaar(audioMode == EnmAudio.AutoPlayPrevious);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Next audio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNextClicked(object sender, EventArgs e)
        {
            try
            {
                PlayNext();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Next audio
        /// </summary>
        internal void PlayNext()
        {
            try
            {
                // Setting AutoPlayNext here also means a button press never takes the repeat
                // branch in MoveToAdjacentAzkaar.
                audioMode = EnmAudio.AutoPlayNext;
                MoveToAdjacentAzkaar(audioMode == EnmAudio.AutoPlayPrevious);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Play previous or next azkaar
        /// </summary>
        /// <param name="PlayPrevious"></param>
        private void MoveToAdjacentAzkaar(bool PlayPrevious)
        {
            try
            {
                // AzkaarId starts as the current selection. IsNext records whether a neighbour or
                // a repeat target was found, and APrevious and ANext start at -1, meaning no
                // fallback.
                int AzkaarId = selectedAzkaarId;
                bool IsNext = false;
                int APrevious = -1;
                int ANext = -1;
                if (azkaarList != null)
                {
                    for (int i = 0; i < azkaarList.Count; i++)
                    {
                        // Once the selected item is found the loop always ends. Previous takes
                        // index i-1 if it exists. Next takes i+1 if it exists, except in repeat
                        // mode. Repeat mode reuses the same id. At an end of the list with no
                        // matching branch, IsNext stays false.
                        if (azkaarList[i].AzkaarId == selectedAzkaarId)
                        {
                            if (PlayPrevious && (i - 1) > -1)
                            {
                                AzkaarId = azkaarList[i - 1].AzkaarId;
                                IsNext = true;
                                break;
                            }
                            else if (!PlayPrevious && audioMode != EnmAudio.AutoPlayRepeat)
                            {
                                if ((i + 1) < azkaarList.Count)
                                {
                                    AzkaarId = azkaarList[i + 1].AzkaarId;
                                    IsNext = true;
                                    break;
                                }
                            }
                            else if (audioMode == EnmAudio.AutoPlayRepeat)
                            {
                                AzkaarId = azkaarList[i].AzkaarId;
                                IsNext = true;
                                break;
                            }
                            break;
                        }
                        else
                        {
                            // Items met before the selected one feed a fallback: the first whose
                            // id is greater than the selection becomes APrevious, unless the
                            // selection equals the last item's id. With ids 3, 7 and 9 and a
                            // selection of 5 that is not in the list, 7 is chosen; with a
                            // selection of -1, 3 is chosen.
                            if (APrevious == -1)
                            {
                                if (azkaarList[i].AzkaarId > AzkaarId && (azkaarList.Count - 1) >= 0)
                                {
                                    if (AzkaarId != azkaarList[azkaarList.Count - 1].AzkaarId)
                                    {
                                        APrevious = azkaarList[i].AzkaarId;
                                    }
                                }
                            }
                        }
                    }
                }

                // NewValue starts at -1. The id found beside the selection wins, then the
                // APrevious fallback; if neither exists, NewValue stays -1 and nothing plays.
                int NewValue = ANext;
                if (IsNext)
                {
                    NewValue = AzkaarId;
                }
                else if (APrevious != -1)
                {
                    NewValue = APrevious;
                }

                if (NewValue != -1)
                {
                    // The file is chosen with SetAudioFiles true. An id whose file list is missing
                    // or too short yields an empty name, and HitAPI is not called.
                    string fileName = GetFileForTime(NewValue, null, true);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        HitAPI(NewValue, fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Get file name
        /// </summary>
        /// <param name="AzkaarId"></param>
        private string GetFileForTime(int AzkaarId, string CurrentContent, bool SetAudioFiles)
        {
            string FileName = string.Empty;

            try
            {
                // A missing item, or FileNames shorter than three characters, leaves the result as
                // an empty string.
                var SelectedAzkaar = MoreDatabase.GetInstance().GetAzkaarById(AzkaarId);

                if (SelectedAzkaar != null)
                {
                    // FileNames holds either one name or names separated by '|'. Index 1 is the
                    // alternate file, picked by the first rule below that matches, and index 0 is
                    // the default.
                    if (!string.IsNullOrEmpty(SelectedAzkaar.FileNames) && SelectedAzkaar.FileNames.Length >= 3 && SelectedAzkaar.FileNames.Contains("|"))
                    {
                        // LocationAzanFull is split on '-'. With two parts the hour must be at or
                        // below the first or at or above the second, so 5-20 matches hours 0 to 5
                        // and 20 to 23. With four parts, hour:minute must be before the first pair
                        // or after the second, so 5-30-19-15 matches before 05:30 or after 19:15.
                        // Non-numeric parts make Convert throw.
                        string[] LocationFullAzan = VelraVan.Code.Utilities.GetSettings(SettingsKeys.LocationAzanFull, DefaultValues.LocationAzanFull.ToString()).Split('-');
                        bool PayerApp = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(SettingsKeys.PayerAppOn, DefaultValues.PayerAppOn.ToString()));
                        bool FullAzanOn = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(SettingsKeys.FullAzanOn, DefaultValues.FullAzanOn.ToString()));

                        // Prayer times are computed for the current moment. A Lat or Lon of -1
                        // disables both prayer-based rules, as does a null result.
                        PrayerTimingsInfo PrayerTimings = PrayerTimingsManager.GetPrayerTimeInfo(DateTime.Now, null);

                        string[] SplittedFiles = SelectedAzkaar.FileNames.Split('|');
                        // Every call in this document passes null for CurrentContent, so the Dua
                        // rule applies only when a caller passes DataEntryKeys.Dua.
                        if (SplittedFiles.Length >= 2 && !string.IsNullOrEmpty(CurrentContent) && CurrentContent == DataEntryKeys.Dua)
                        {
                            // Dua
                            FileName = SplittedFiles[1];
                        }
                        else if (SplittedFiles.Length >= 2 && SetAudioFiles && PayerApp && FullAzanOn && PrayerTimings != null && PrayerTimings.Lat != -1 && PrayerTimings.Lon != -1 &&
                            (DateTime.Now.Hour < PrayerTimings.FajrSelected.Item2.Hour ||
                            (DateTime.Now.Hour == PrayerTimings.FajrSelected.Item2.Hour && DateTime.Now.Minute < PrayerTimings.FajrSelected.Item2.Minute) ||
                            DateTime.Now.Hour > PrayerTimings.AsarSelected.Item2.Hour ||
                            (DateTime.Now.Hour == PrayerTimings.AsarSelected.Item2.Hour && DateTime.Now.Minute > PrayerTimings.AsarSelected.Item2.Minute)))
                        {
                            // With the prayer app and full azan settings both on, the alternate
                            // file plays before Fajr or after Asr, comparing the hour first and
                            // then the minute. The boundary minute itself does not match: with Asr
                            // at 15:40, 15:41 matches but 15:40 does not.
                            FileName = SplittedFiles[1];
                        }
                        else if (SplittedFiles.Length >= 2 && SetAudioFiles && PayerApp && PrayerTimings != null && PrayerTimings.Lat != -1 && PrayerTimings.Lon != -1 &&
                            (DateTime.Now.Hour < PrayerTimings.FajrSelected.Item2.Hour ||
                            (DateTime.Now.Hour == PrayerTimings.FajrSelected.Item2.Hour && DateTime.Now.Minute < PrayerTimings.FajrSelected.Item2.Minute) ||
                            DateTime.Now.Hour > PrayerTimings.MaghribSelected.Item2.Hour ||
                            (DateTime.Now.Hour == PrayerTimings.MaghribSelected.Item2.Hour && DateTime.Now.Minute > PrayerTimings.MaghribSelected.Item2.Minute)))
                        {
                            // Drops the full azan requirement and widens the window to before Fajr
                            // or after Maghrib. With Maghrib at 18:30, 18:31 matches and 18:29
                            // falls through to the location rules.
                            FileName = SplittedFiles[1];
                        }
                        else if (SplittedFiles.Length >= 2 && SetAudioFiles && LocationFullAzan.Length == 2 &&
                              (DateTime.Now.Hour <= Convert.ToInt32(LocationFullAzan[0]) || DateTime.Now.Hour >= Convert.ToInt32(LocationFullAzan[1])))
                        {
                            // location based
                            FileName = SplittedFiles[1];
                        }
                        else if (SplittedFiles.Length >= 2 && SetAudioFiles && LocationFullAzan.Length == 4 &&
                            (DateTime.Now.Hour < Convert.ToInt32(LocationFullAzan[0]) ||
                            (DateTime.Now.Hour == Convert.ToInt32(LocationFullAzan[0]) && DateTime.Now.Minute < Convert.ToInt32(LocationFullAzan[1])) ||
                            DateTime.Now.Hour > Convert.ToInt32(LocationFullAzan[2]) ||
                            (DateTime.Now.Hour == Convert.ToInt32(LocationFullAzan[2]) && DateTime.Now.Minute > Convert.ToInt32(LocationFullAzan[3]))))
                        {
                            // location time based
                            FileName = SplittedFiles[1];
                        }
                        else if (SplittedFiles.Length >= 1)
                        {
                            // normal azkaar 
                            FileName = SplittedFiles[0];
                        }
                    }
                    else if (!string.IsNullOrEmpty(SelectedAzkaar.FileNames) && SelectedAzkaar.FileNames.Length >= 3)
                    {
                        // single file
                        FileName = SelectedAzkaar.FileNames;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including bad numbers in the location setting, returns
                // CommonValues.Empty.
                FileName = CommonValues.Empty;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }

            return FileName;
        }

        /// <summary>
        /// Slider value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSliderValueChanged2(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // isPlaying is set while code writes the slider, so only user moves reach
                // SeekToSliderValue. SetValue true writes the same value back under that guard.
                if (!isPlaying)
                {
                    SeekToSliderValue(progressSlider.Value, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        /// <summary>
        /// Seek to slider value
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="SetValue"></param>
        internal void SeekToSliderValue(double Value, bool SetValue)
        {
            try
            {
                // Manual seeks round the slider value with Convert.ToInt32 (2.5 becomes 2 and 3.5
                // becomes 4). They pass the same checks and the same three-second throttle on
                // recorded actions as the seek buttons.
                SeekTo(Convert.ToInt32(Value), SetValue, EnmAudio.Manual);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), send: true);
            }
        }

        #endregion Private Method
    }
}
