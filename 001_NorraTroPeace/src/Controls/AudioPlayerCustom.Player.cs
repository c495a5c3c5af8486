using System;
using System.Linq;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.Controls
{
    /// <summary>
    /// The player's engine: the IAudioPlayer it plays through, pause and resume, the surah and ayah steps, the position
    /// (its timer, slider and label), the listened recent, and the values the other players show.
    /// </summary>
    public partial class AudioPlayerCustom
    {
        private static readonly double[] Speeds = { 1, 1.25, 1.5, 0.75 };
        private static int speedIndex;

        /// <summary>The platform's player (DependencyService), one for the app.</summary>
        internal static IAudioPlayer GetAudioPlayer()
        {
            if (currentAudioPlayer == null)
                currentAudioPlayer = DependencyService.Get<IAudioPlayer>();
            return currentAudioPlayer;
        }

        #region Action texts
        private ActionType GetExtras()
        {
            return isAyatMode ? ActionType.AudioAyat : ActionType.Audio;
        }

        private string Remarks()
        {
            return SurahId.ToString() + StringTable.GetString110() + currentAyatNumber;
        }

        /// <summary>The position and the length of what plays, as m:ss / m:ss.</summary>
        private string SurahTiming()
        {
            var player = GetAudioPlayer();
            if (player == null || player.Duration <= 0)
                return StringTable.yQ();
            return VelraVan.Code.Utilities.FormatTimeMinuteSeconds(player.CurrentPosition / 1000d) + StringTable.GetString115() + VelraVan.Code.Utilities.FormatTimeMinuteSeconds(player.Duration / 1000d);
        }

        private string IsFavouriteFormatted()
        {
            return isFavourite.ToString();
        }
        #endregion

        #region Pause, resume, stop
        /// <summary>Pauses the surah or the ayah that plays (a later resume goes on from there).</summary>
        internal void PauseAudio(bool showNotification)
        {
            try
            {
                var player = GetAudioPlayer();
                if (player != null && player.IsPlaying)
                    player.Pause();
                if (IsAyatPlaying)
                    isAyatLoading = true;
                if (IsPlayingSurah)
                    isPaused = true;
                IsPlayingSurah = IsAyatPlaying = false;
                SetProgressTimer(false);
                SaveSettings();
                SaveListenedRecent(1, true);
                UpdatePlayButtons(false);
                NotifyScreensChanged();
                if (showNotification)
                    ShowPlaybackNotification(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(PauseAudio)));
            }
        }

        /// <summary>Plays what the player holds (from where it paused); with nothing loaded, loads the last surah.</summary>
        internal void ResumeAudio(bool play, bool logAction)
        {
            try
            {
                var player = GetAudioPlayer();
                if (player == null)
                    return;
                if (player.Duration <= 0 && !IsPlayingSurah && !IsAyatPlaying)
                {
                    if (SurahId != -1)
                        PlaySurahAudio(SurahId, true, -1);
                    return;
                }
                player.PlaybackEnded -= OnPlaybackCompleted;
                player.PlaybackEnded += OnPlaybackCompleted;
                if (play)
                    player.Play(null, true);
                if (isAyatMode)
                {
                    IsAyatPlaying = true;
                    isAyatLoading = false;
                }
                else
                {
                    IsPlayingSurah = true;
                    isPaused = false;
                }
                isPendingPlay = false;
                isStopped = false;
                positionSlider.IsEnabled = true;
                SetProgressTimer(true);
                UpdatePlayButtons(true);
                ScheduleStateUpdate(true);
                ShowPlaybackNotification(true);
                if (logAction)
                    PlayAutoPlayAction(EnmAudio.AutoPlayNone);
                NotifyScreensChanged();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ResumeAudio)));
            }
        }

        /// <summary>Stops the player: the position goes back to the start.</summary>
        internal void StopAudio()
        {
            try
            {
                SendAction(CurrentScreen, GetExtras(), null, ActionSubType.Cancel, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                SaveListenedRecent(2, true);
                GetAudioPlayer()?.Stop();
                IsPlayingSurah = IsAyatPlaying = false;
                isPaused = isAyatLoading = false;
                isStopped = true;
                SetProgressTimer(false);
                RefreshPositionLabel(true);
                UpdatePlayButtons(false);
                SaveSettings();
                NotifyScreensChanged();
                ShowPlaybackNotification(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(StopAudio)));
            }
        }
        #endregion

        #region Surahs and ayahs
        /// <summary>
        /// Plays a surah of the current reciter: targetSurahId (or surahId when it is -1). The surah that is loaded
        /// pauses or resumes, unless restart asks for it from the start.
        /// </summary>
        internal void PlaySurahAudio(int surahId, bool restart, int targetSurahId)
        {
            try
            {
                int target = targetSurahId != -1 ? targetSurahId : surahId;
                if (target == -1)
                    target = SurahId != -1 ? SurahId : 1;
                Surah surah = SurahList.FindSurah(target);
                if (surah == null)
                    return;
                if (restart && target == SurahId)
                    audioFilePath = string.Empty; // the same surah loads again
                var button = new ImageButtonCustom { CommandParameter = surah };
                PlayFromButton(button, !restart);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(PlaySurahAudio)));
            }
        }

        /// <summary>After a surah: the next one (auto-play next), the same one (repeat); or the next surah when tapped.</summary>
        internal void PlayNextSurah(bool isPlayerPageSwitch = false)
        {
            int next = autoPlayNoneMode == EnmAudio.AutoPlayRepeat ? SurahId : StepSurah(1);
            if (autoPlayNoneMode != EnmAudio.AutoPlayNextAuto && autoPlayNoneMode != EnmAudio.AutoPlayRepeat)
                autoPlayNoneMode = EnmAudio.AutoPlayNext;
            PlaySurahAudio(next, true, -1);
        }

        internal void PlayPreviousSurah()
        {
            autoPlayNoneMode = EnmAudio.AutoPlayPrevious;
            PlaySurahAudio(StepSurah(-1), true, -1);
        }

        /// <summary>The surah after (step 1) or before (-1) the current one among the surahs the app holds; after the last, the first.</summary>
        private int StepSurah(int step, int from = 0)
        {
            if (from == 0)
                from = SurahId;
            var ids = SurahList.GetSurahs().Select(s => s.SurahId).OrderBy(i => i).ToList();
            if (ids.Count == 0)
                return from;
            if (step > 0)
                return ids.FirstOrDefault(i => i > from) is int next && next > 0 ? next : ids[0];
            return ids.LastOrDefault(i => i < from) is int previous && previous > 0 ? previous : (from > 0 ? from : ids[0]);
        }

        /// <summary>After an ayah: the next one (or the same one, repeat); at the surah's end the next surah's first ayah.</summary>
        internal void PlayNextAyat(bool isPlayerPageSwitch = false)
        {
            StepAyat(autoPlayNoneMode == EnmAudio.AutoPlayRepeat ? 0 : 1);
        }

        internal void PlayPreviousAyat()
        {
            StepAyat(-1);
        }

        private void StepAyat(int step)
        {
            try
            {
                int surahId = SurahId != -1 ? SurahId : 1;
                int ayat = 0;
                if (!string.IsNullOrEmpty(audioKey) && audioKey.Length == 6)
                {
                    surahId = Convert.ToInt32(audioKey.Substring(0, 3));
                    ayat = Convert.ToInt32(audioKey.Substring(3));
                }
                else if (!string.IsNullOrEmpty(currentAyatNumber))
                    ayat = Convert.ToInt32(currentAyatNumber);
                ayat += step;
                Surah surah = SurahList.FindSurah(surahId);
                if (surah != null && ayat > surah.Ayats)
                {
                    surahId = StepSurah(1, surahId);
                    ayat = 1;
                }
                if (ayat < 1)
                    ayat = 1;
                previousAyatNumber = currentAyatNumber;
                currentAyatNumber = ayat.ToString();
                ayatBadge.Text = currentAyatNumber;
                isAyatLoading = false;
                IsAyatPlaying = false;
                PlayAyat(ayat.ToString(), surahId.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(StepAyat)));
            }
        }

        /// <summary>The ayah shown on the picker is played from its start when the player is switched to it.</summary>
        internal void SetShowAyatInit(bool pause)
        {
            if (pause && IsAyatPlaying)
                PauseAudio(false);
            isAyatLoading = false;
        }

        /// <summary>Plays the ayah shown (the badge) of the current surah.</summary>
        private void EveryAyatPlay(bool isInteracted)
        {
            string ayat = string.IsNullOrEmpty(currentAyatNumber) ? StringTable.GetString226() : currentAyatNumber;
            if (SurahId != -1)
                PlayAyat(ayat, SurahId.ToString());
        }

        /// <summary>Plays the current surah again (when it is not playing) or toggles it.</summary>
        private void ReloadAsync(bool isInteracted)
        {
            if (SurahId != -1)
                PlaySurahAudio(SurahId, false, -1);
        }
        #endregion

        #region Position
        /// <summary>The timer that moves the slider and the label each second while it plays.</summary>
        private void SetProgressTimer(bool on)
        {
            if (playbackTimer == null)
            {
                playbackTimer = new StoppableTimer(TimeSpan.FromSeconds(1), OnProgressTick);
                positionSlider.ValueChanged -= OnPositionSliderValueChanged;
                positionSlider.ValueChanged += OnPositionSliderValueChanged;
            }
            if (on)
                playbackTimer.Start();
            else
                playbackTimer.Stop();
        }

        private void OnProgressTick()
        {
            var player = GetAudioPlayer();
            if (player == null || !IsSurahAudioActive())
                return;
            lastProgressTime = DateTime.UtcNow;
            playbackPosition = player.CurrentPosition / 1000d;
            isSliderUpdating = true;
            positionSlider.Maximum = Math.Max(1, player.Duration / 1000d);
            positionSlider.Value = Math.Min(playbackPosition, positionSlider.Maximum);
            isSliderUpdating = false;
            RefreshPositionLabel(false);
            if ((DateTime.UtcNow - lastUpdateUtc).TotalSeconds >= 10)
            {
                lastUpdateUtc = DateTime.UtcNow;
                SaveSettings();
                SaveListenedRecent(1, true);
            }
        }

        /// <summary>Shows the position (or 00:00 when it is reset) on the main thread.</summary>
        private void RefreshPositionLabel(bool isReset)
        {
            var updater = new LabelTextUpdater { IsReset = isReset, Owner = this };
            Device.BeginInvokeOnMainThread(updater.UpdateLabelText);
        }

        /// <summary>Moves the player to the position (seconds).</summary>
        internal void SetAudioPosition(double seconds, bool seek, EnmAudio mode = EnmAudio.Manual)
        {
            try
            {
                var player = GetAudioPlayer();
                if (player == null || player.Duration <= 0)
                    return;
                if (seek && player.CanSeek)
                    player.Seek((int)(Math.Max(0, seconds) * 1000));
                isSliderUpdating = true;
                positionSlider.Value = Math.Max(0, seconds);
                isSliderUpdating = false;
                RefreshPositionLabel(false);
                if (mode == EnmAudio.Resume)
                    SaveListenedRecent(1, true);
                NotifyScreensChanged();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SetAudioPosition)));
            }
        }

        private void OnPositionSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (!isSliderUpdating && Math.Abs(e.NewValue - e.OldValue) >= 1)
                SetAudioPosition(e.NewValue, true);
        }

        /// <summary>
        /// Keeps the listened recent of the surah (the reciter or the ayah player): the position, the ayah, the state
        /// (0 started, 1 paused, 2 stopped, 3 finished) and the position in seconds a later start offers to go on from.
        /// </summary>
        private void SaveListenedRecent(int state, bool isActive)
        {
            try
            {
                if (SurahId == -1)
                    return;
                string info = AudioProcessor.SetKeyByReciter(isAyatMode ? Constant.AYAT_KEY : ReciterKey);
                var player = GetAudioPlayer();
                int seconds = player != null ? player.CurrentPosition / 1000 : 0;
                Recent recent = DalUser.GetDbUser.GetRecentByTypeSurahInfo(EnmRecentType.Listened.ToString(), SurahId, info);
                bool isNew = recent == null;
                if (isNew)
                {
                    Surah surah = SurahList.FindSurah(SurahId);
                    recent = new Recent
                    {
                        Category = EnmRecentCategory.Quran.ToString(),
                        CategoryValue = surah != null ? surah.SurahName : string.Empty,
                        CategoryInfo = surah != null ? surah.SurahNameEn : string.Empty,
                        Type = EnmRecentType.Listened.ToString(),
                        SurahId = SurahId,
                        Info = info,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };
                }
                recent.TypeValue = SurahTiming();
                recent.TypeInfo = isAyatMode ? audioKey : string.Empty;
                recent.SubType = state.ToString();
                recent.SubTypeValue = state == 3 ? "0" : seconds.ToString();
                recent.SubTypeInfo = ReciterKey;
                recent.AyatId = string.IsNullOrEmpty(currentAyatNumber) ? 0 : Convert.ToInt32(currentAyatNumber);
                recent.DateUtc = DateTime.UtcNow.Ticks;
                recent.IsActive = isActive ? 1 : 0;
                if (isNew)
                    DalUser.GetDbUser.InsertRecent(recent);
                else
                    DalUser.GetDbUser.UpdateRecent(recent);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SaveListenedRecent)));
            }
        }
        #endregion

        #region Values for the other players
        internal AudioPlayerValues GetPlayerValues()
        {
            var player = GetAudioPlayer();
            return new AudioPlayerValues
            {
                AudioPlaySurahId = SurahId,
                SurahName = audioSourceUrl,
                AudioVoice = ReciterKey,
                AyatIdInfo = isAyatMode && audioKey.Length == 6 ? audioKey : null,
                LblPositionText = positionLabel.Text,
                SliderPositionMaximum = player != null && player.Duration > 0 ? player.Duration / 1000d : Math.Max(1, positionSlider.Maximum),
                SliderPositionValue = positionSlider.Value,
                BtnAudioAudioPlayerPlaySource = playSurahButton.Source,
                BtnAudioAudioPlayerPlayAyatSource = playAyatButton.Source,
                BtnFavouriteSource = favouriteButton.Source,
                AcitivtyIndicatorVisibile = loadingIndicator.IsVisible
            };
        }

        internal Task ShowAudioPlayer()
        {
            var action = new MainThreadAction { IsVisible = true, Owner = this };
            return Device.InvokeOnMainThreadAsync(action.RefreshControls);
        }

        internal Task HideAudioPlayer()
        {
            var action = new MainThreadAction { IsVisible = false, Owner = this };
            return Device.InvokeOnMainThreadAsync(action.RefreshControls);
        }

        /// <summary>The audio page's list shows the changed row on its next check (its timer).</summary>
        private static void UpdateQueueAsync()
        {
            Audio.reciterKey = Utilities.GetAudioVoiceSetting();
            Audio.reciterCheckPending = true;
        }
        #endregion

        #region Buttons of the extended controls
        private void OnReplayClicked(object sender, EventArgs e)
        {
            var player = GetAudioPlayer();
            if (player != null && player.Duration > 0)
                SetAudioPosition(player.CurrentPosition / 1000d - 5, true, EnmAudio.Reverse);
        }

        private void OnStopClicked(object sender, EventArgs e)
        {
            StopAudio();
        }

        private void OnNextClicked(object sender, EventArgs e)
        {
            if (isAyatMode)
                PlayNextAyat();
            else
                PlayNextSurah();
        }

        /// <summary>Auto-play: next, then repeat, then stop, kept in the settings.</summary>
        internal void OnAutoPlayClicked(object sender, EventArgs e)
        {
            EnmAudio next = autoPlayMode == EnmAudio.AutoPlayNext ? EnmAudio.AutoPlayRepeat
                : autoPlayMode == EnmAudio.AutoPlayRepeat ? EnmAudio.AutoPlayStop : EnmAudio.AutoPlayNext;
            VelraVan.Code.Utilities.SetSettings(StringTable.Zq(), next.ToString());
            UpdateAutoPlayButton();
            SendAction(CurrentScreen, GetExtras(), next.ToString(), ActionSubType.AutoPlay, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
        }

        /// <summary>Steps the speed (1, 1.25, 1.5, 0.75): the player plays on with the volume it has, from the same position.</summary>
        private void OnSpeedClicked(object sender, EventArgs e)
        {
            speedIndex = (speedIndex + 1) % Speeds.Length;
            GetAudioPlayer().Speed = Speeds[speedIndex];
            VelraVan.Code.Utilities.ShowToast(Speeds[speedIndex].ToString(System.Globalization.CultureInfo.InvariantCulture) + "x", VelraVan.Code.Enums.EnmToastLength.Short);
            SendAction(CurrentScreen, GetExtras(), Speeds[speedIndex].ToString(System.Globalization.CultureInfo.InvariantCulture), ActionSubType.Player, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
        }

        /// <summary>A random ayah of the current surah (the picker's random action).</summary>
        private void OnShuffleClicked(object sender, EventArgs e)
        {
            Surah surah = SurahList.FindSurah(SurahId != -1 ? SurahId : 1);
            if (surah == null)
                return;
            if (SurahId == -1)
                SurahId = surah.SurahId;
            currentAyatNumber = new Random().Next(1, Math.Max(1, surah.Ayats) + 1).ToString();
            ayatBadge.Text = currentAyatNumber;
            PlayAyat(currentAyatNumber, surah.SurahId.ToString());
        }
        #endregion
    }
}
