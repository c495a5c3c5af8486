/*
 * Holds the audio player control's state and wiring. InitializePlayer resets the reciter defaults
 * every time; on its first call it also restores the last session through LoadSettings, subscribes
 * the message handlers and the storage-permission event, and then schedules a one-shot background
 * processing pass. Playback state lives in instance flags plus the static fields shared across
 * instances. NotifyScreensChanged copies the current values, through ApplyPlayerValues, into each
 * screen's player held in the listed static fields, so they show the same surah, reciter and
 * position. SaveSettings and LoadSettings store the session as one delimited string whose field
 * order must match.
 */
using Localization;
using Rg.Plugins.Popup.Extensions;
using System;
using System.IO;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AudioPlayerCustom : ContentView
    {
        #region Fields

        /// <summary>
        /// -1 means no surah; LoadSettings restores it from the saved session, and both
        /// IsNotificationActive and StartPlaybackIfNeeded treat -1 as nothing to show.
        /// </summary>
        internal int SurahId = -1;
        internal bool IsDownloadActive;
        internal bool IsPlayingSurah, IsAyatPlaying, IsBusy, IsDisposed;
        internal Defaults.Screen CurrentScreen = Defaults.Screen.Surah;
        internal ImageButtonCustom CurrentButton;
        public bool audioPlayerExpandSet = false;
        /// <summary>
        /// isSliderUpdating is true only while ApplyPlayerValues sets the slider; hasLoggedError
        /// limits ApplyPlayerValues to one log per instance; isAudioProcessorStarted keeps
        /// StartAudioProcessing to a single start.
        /// </summary>
        bool isStopped, hasStoragePermission, isInitialized, isNotificationNeeded, isAudioProcessorStarted, isSliderUpdating, isPaused2, hasLoggedError, isPendingPlay, isPaused, isAyatLoading, isLoaderVisible, isAyatMode, isDownloadQueued;
        string currentFilePath = string.Empty, currentSource = string.Empty, audioFilePath = string.Empty, currentNotificationTitle = string.Empty, previousAyatNumber = string.Empty;
        string audioKey = string.Empty, currentAyatNumber = string.Empty, ayatFilePath = string.Empty;
        /// <summary>
        /// Static, so every control instance shares one player object; UnsubscribeEvents and
        /// OnPlayerStopped check it for null before using it.
        /// </summary>
        static IAudioPlayer currentAudioPlayer;
        StoppableTimer playbackTimer;
        DateTime? lastProgressTime = null;
        DateTime lastUpdateUtc = DateTime.UtcNow;
        int ayahNumber, pageNumber;
        long currentFileSize = -1;
        double playbackPosition;

        #endregion Fields

        #region Constructors

        public AudioPlayerCustom()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public

        /// <summary>
        /// Safe to call more than once: indicators and reciter fields are reset on every call, but
        /// restoring the session, subscribing messages and hooking the permission event happen only
        /// on the first call; later calls just clear IsBusy.
        /// </summary>
        internal void InitializePlayer()
        {
            try
            {
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = isLoaderVisible = false;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                // Reciter id and external flag go back to 1 and 0, and ReciterKey to the stored
                // voice setting; on the first call LoadSettings may then overwrite all three.
                reciterIsExternal = 0;
                reciterId = 1;
                ReciterKey = Utilities.GetAudioVoiceSetting();
                // The default reciter comes from settings, falling back to VoiceAlafasy, with
                // StringTable.StringAt2594() removed and the result lowercased, the same treatment
                // as the static initializers.
                defaultReciterKey = VelraVan.Code.Utilities.GetSettings(StringTable.StringAt2593(), NorraTro.Peace.Code.Defaults.ChoiceTitleKey.VoiceAlafasy).Replace(StringTable.StringAt2594(), string.Empty).ToLower();
                UpdateAutoPlayButton();
                if (!isInitialized)
                {
                    StartPlaybackIfNeeded();
                    isInitialized = true;
                    SubscribeMessages();
                    // Removing before adding keeps exactly one OnStoragePermissionChanged
                    // registration, even if the handler was attached earlier.
                    Utilities.GetInstance().OnPermissionStorage -= OnStoragePermissionChanged;
                    Utilities.GetInstance().OnPermissionStorage += OnStoragePermissionChanged;
                }
                else if (IsBusy) IsBusy = false;

                // The callback returns false, so this is a single run five seconds later; every
                // InitializePlayer call schedules another one.
                Device.StartTimer(new TimeSpan(0, 0, 5), BeginAudioProcessing);

                ApplyExpandState(false);
                NotifyScreensChanged();

                // The divider is 2 units high on the Ayat screen and 4 on every other screen.
                if (CurrentScreen == Defaults.Screen.Ayat) dividerLayout.HeightRequest = 2;
                else dividerLayout.HeightRequest = 4;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString566()));
            }
        }

        /// <summary>
        /// Drops all seven subscriptions that SubscribeMessages sets up; the string-payload message
        /// must be removed with the same &lt;object, string&gt; type arguments it was subscribed
        /// with.
        /// </summary>
        void UnsubscribeMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object, string>(this, StringTable.StringAt2472());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2595());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2596());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2597());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2598());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2599());
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2600());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString282()), StringTable.StringAt2601());
            }
        }

        /// <summary>
        /// Each subscription is removed before it is added, so calling this twice still leaves one
        /// handler per message.
        /// </summary>
        void SubscribeMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2597());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2597(), (sender) => InitializeSurah(sender));

                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2598());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2598(), (sender) => ResumeIfPlaying(sender));

                MessagingCenter.Unsubscribe<object, string>(this, StringTable.StringAt2472());
                MessagingCenter.Subscribe<object, string>(this, StringTable.StringAt2472(), (sender, value) => ApplyReciterSelection(sender, value));

                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2595());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2595(), (sender) => OnPlayerStopped(sender));

                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2600());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2600(), (sender) => OnPlayerIdle(sender));

                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2596());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2596(), (sender) => TogglePlayPause(sender));

                MessagingCenter.Unsubscribe<object>(this, StringTable.StringAt2599());
                MessagingCenter.Subscribe<object>(this, StringTable.StringAt2599(), (sender) => OnSurahChanged(sender));
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2475()));
            }
        }

        void OnStoragePermissionChanged(bool isAllGranted)
        {
            try
            {
                // Only a full grant triggers processing, on a background task; a partial or denied
                // grant does nothing.
                if (isAllGranted) Task.Run(() => ProcessAudioDelayed());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2602()));
            }
        }

        /// <summary>
        /// Copies another player's snapshot into this control's views; a null value is ignored.
        /// </summary>
        internal void ApplyPlayerValues(AudioPlayerValues value)
        {
            try
            {
                if (value != null)
                {
                    // Maximum is set before Value because Slider clamps Value to its range;
                    // isSliderUpdating is true only between these two assignments.
                    isSliderUpdating = true;
                    positionSlider.Maximum = value.SliderPositionMaximum;
                    positionSlider.Value = value.SliderPositionValue;
                    isSliderUpdating = false;

                    positionLabel.Text = value.LblPositionText;
                    reciterNameLabel.Text = Utilities.GetReciterNameDisplay(value.AudioVoice);
                    surahNameLabel.Text = Utilities.TrimAfterDash(value.SurahName);

                    // Button visibility is rewritten only when it disagrees with whether the surah
                    // name is empty, and image sources only when they differ, so unchanged values
                    // cause no property change.
                    if (playAyatButton.IsVisible != surahNameLabel.Text.Length > 0)
                    {
                        playAyatButton.IsVisible = surahNameLabel.Text.Length > 0;
                        ayatActionButton.IsVisible = surahNameLabel.Text.Length > 0;
                        favouriteButton.IsVisible = surahNameLabel.Text.Length > 0;
                        playSurahIcon.IsVisible = surahNameLabel.Text.Length > 0;
                    }

                    if (playSurahButton.Source != value.BtnAudioAudioPlayerPlaySource) playSurahButton.Source = value.BtnAudioAudioPlayerPlaySource;
                    if (playAyatButton.Source != value.BtnAudioAudioPlayerPlayAyatSource) playAyatButton.Source = value.BtnAudioAudioPlayerPlayAyatSource;
                    if (favouriteButton.Source != value.BtnFavouriteSource) favouriteButton.Source = value.BtnFavouriteSource;

                    // Skips the first three characters of AyatIdInfo and parses the rest as a
                    // number, moving the old value to previousAyatNumber first. Example: "002015"
                    // gives 15, shown as "15". Text that is too short or not numeric throws into
                    // the catch.
                    if (!string.IsNullOrEmpty(value.AyatIdInfo))
                    {
                        previousAyatNumber = currentAyatNumber;
                        currentAyatNumber = Convert.ToInt32(value.AyatIdInfo.Substring(3)).ToString();
                        ayatBadge.Text = currentAyatNumber;
                        ayatIcon.IsVisible = ayatBadge.Text.Length > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the first failure per instance is logged, because this method runs on every
                // NotifyScreensChanged.
                if (!hasLoggedError)
                {
                    hasLoggedError = true;
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2479()));
                }
            }
        }

        internal void NotifyScreensChanged()
        {
            try
            {
                // Each non-null target, the reciter popup included, gets its own fresh
                // GetPlayerValues() snapshot; the reciter label is refreshed after all of them.
                NorraTro.Peace.UI.SurahList.sharedAudioPlayer?.ApplyPlayerValues(GetPlayerValues());
                NorraTro.Peace.UI.Quran.audioController?.ApplyPlayerValues(GetPlayerValues());
                NorraTro.Peace.UI.JuzList.activeAudioPlayer?.ApplyPlayerValues(GetPlayerValues());
                NorraTro.Peace.UI.Audio.ActivePlayer?.ApplyPlayerValues(GetPlayerValues());
                NorraTro.Peace.UI.AudioManager.ActivePlayer?.ApplyPlayerValues(GetPlayerValues());
                NorraTro.Peace.UI.Audio.ReciterSelectPopup?.OnAudioPlayerValuesChanged(GetPlayerValues());

                reciterNameLabel.Text = Utilities.GetReciterNameDisplay(ReciterKey);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2603()));
            }
        }

        #endregion Public

        #region Non Public

        /// <summary>
        /// Restores the saved session, then shows the controls only when a surah was restored and
        /// either playback is resumable or autoplay is on; otherwise it hides them, which also
        /// cancels the notification if they were visible.
        /// </summary>
        void StartPlaybackIfNeeded()
        {
            try
            {
                LoadSettings();

                if ((SurahId != -1) && (ShouldResumePlayback() || IsAutoPlayEnabled()))
                {
                    ScheduleStateUpdate(true);
                }
                else ScheduleStateUpdate(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2604()));
            }
        }

        /// <summary>
        /// True only when a surah is set and the notification flag is up.
        /// </summary>
        internal bool IsNotificationActive()
        {
            return SurahId != -1 && isNotificationShown;
        }

        /// <summary>
        /// TogglePlayPause uses this to choose between pause and resume.
        /// </summary>
        internal bool IsSurahAudioActive()
        {
            return IsPlayingSurah || IsAyatPlaying;
        }

        /// <summary>
        /// Counts isPaused as well as isAyatLoading.
        /// </summary>
        internal bool IsAudioLoading()
        {
            return isPaused || isAyatLoading;
        }

        /// <summary>
        /// Reads the string written by SaveSettings, split on '|': 0 SurahId, 1 ayahNumber, 2
        /// pageNumber, 3 subtitle, 4 audioSourceUrl, 5 reciter key, 6 position text, 7 title, 8
        /// external flag, 9 reciter id, 10 audioKey. Nothing is restored unless index 4 exists and
        /// is non-empty; any parse failure is logged, and fields already assigned keep their new
        /// values.
        /// </summary>
        void LoadSettings()
        {
            try
            {
                string[] settingSplit = VelraVan.Code.Utilities.GetSettings(StringTable.StringAt2605(), string.Empty).Split('|');

                if (settingSplit.Length > 4 && settingSplit[4] != string.Empty)
                {
                    SurahId = Convert.ToInt32(settingSplit[0]);
                    ayahNumber = Convert.ToInt32(settingSplit[1]);
                    pageNumber = Convert.ToInt32(settingSplit[2]);
                    currentSubtitle = settingSplit[3];
                    audioSourceUrl = settingSplit[4];
                    ReciterKey = settingSplit[5].ToLower();
                    defaultReciterKey = settingSplit[5].ToLower();
                    positionLabel.Text = settingSplit[6];
                    currentTitle = settingSplit.Length > 7 ? settingSplit[7] : string.Empty;
                    // With no saved external flag or id, both are taken from the database entry
                    // for the key; an unknown key keeps the reset defaults.
                    if (settingSplit.Length > 8)
                    {
                        reciterIsExternal = settingSplit.Length > 8 ? Convert.ToInt32(settingSplit[8]) : 0;
                        reciterId = settingSplit.Length > 9 ? Convert.ToInt32(settingSplit[9]) : 1;
                    }
                    else
                    {
                        var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(ReciterKey);
                        if (reciter != null)
                        {
                            reciterIsExternal = reciter.IsExternal;
                            reciterId = reciter.ReciterId;
                        }
                    }
                    audioKey = settingSplit.Length > 10 ? settingSplit[10] : string.Empty;

                    lastPositionText = positionLabel.Text;

                    // Set only when a session was actually restored.
                    isPendingPlay = true;
                    RefreshFavouriteIcon();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2606()));
            }
        }

        /// <summary>
        /// Checks the shared SurahList player rather than this instance, plus the static
        /// isAudioLoaded; returns true only if one of those shows activity and the notification is
        /// still shown.
        /// </summary>
        internal bool ShouldResumePlayback()
        {
            if (NorraTro.Peace.UI.SurahList.sharedAudioPlayer.IsPlayingSurah ||
                   NorraTro.Peace.UI.SurahList.sharedAudioPlayer.IsAyatPlaying ||
                   NorraTro.Peace.UI.SurahList.sharedAudioPlayer.isPaused ||
                   NorraTro.Peace.UI.SurahList.sharedAudioPlayer.isAyatLoading ||
                   isAudioLoaded ||
                   NorraTro.Peace.UI.SurahList.sharedAudioPlayer.IsDownloadActive)
            {
                if (isNotificationShown) return true;
            }

            return false;
        }

        internal bool IsAutoPlayEnabled()
        {
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any case; any other text throws
                // and counts as false.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.StringAt2607(), StringTable.GetString233())))
                {
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2608()));
                return false;
            }
        }

        internal void ShowPlaybackNotification(bool isHighPriority)
        {
            try
            {
                isNotificationShown = true;

                // An empty subtitle is replaced by Defaults.NotificationTitle, and that
                // replacement stays in currentSubtitle for later saves.
                if (string.IsNullOrEmpty(currentSubtitle)) currentSubtitle = Defaults.NotificationTitle;

                currentNotificationTitle = currentSubtitle;

                string actionText = null;
                // One label while a surah or ayat is active, another while paused, loading or
                // isNotificationNeeded, and none otherwise; actionText stays null on every path.
                string actionQuranOrAz = (IsSurahAudioActive() ? Utilities.GetResourceLng(StringTable.StringAt1824(), StringTable.GetString18())
                                            : IsAudioLoading() || isNotificationNeeded ? Utilities.GetResourceLng(StringTable.StringAt1829(), StringTable.GetString18())
                                                    : null);

                if (!Defaults.ShowAudioNotificationActions)
                {
                    actionQuranOrAz = null;
                    actionText = null;
                }

                DependencyService.Get<IFaces>().ShowNotification(false
                                                            , currentNotificationTitle
                                                            , Utilities.GetNotificationMsg()
                                                            , actionQuranOrAz
                                                            , actionText
                                                            , Defaults.Screen.Audio
                                                            , Defaults.IntentActions.IntentActionQuranNotification);
                // High priority also pushes the title into the player's own notification.
                if (isHighPriority) GetAudioPlayer().SetNotificationTitle(currentNotificationTitle);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2609()));
            }
        }

        void CancelPlaybackNotification()
        {
            try
            {
                // The flag is cleared before cancelling, so ShouldResumePlayback stops reporting
                // resumable playback even if the cancel call throws.
                isNotificationShown = false;
                DependencyService.Get<IFaces>().CancelNotification();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2610()));
            }
        }

        /// <summary>
        /// The flag travels in a MainThreadAction because RefreshControls changes views and must
        /// run through BeginInvokeOnMainThread.
        /// </summary>
        void ScheduleStateUpdate(bool on)
        {
            MainThreadAction mainThreadAction = new MainThreadAction();
            mainThreadAction.IsVisible = on;
            mainThreadAction.Owner = this;
            try
            {
                Device.BeginInvokeOnMainThread(mainThreadAction.RefreshControls);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2611()));
            }
        }

        void SaveSettings()
        {
            try
            {
                // Eleven values joined by StringTable.GetString167() in the exact order
                // LoadSettings reads back; adding or moving a field means changing both.
                string settingsText = SurahId.ToString() + StringTable.GetString167() + ayahNumber.ToString() + StringTable.GetString167() + pageNumber.ToString() + StringTable.GetString167() + currentSubtitle + StringTable.GetString167() + audioSourceUrl + StringTable.GetString167() + ReciterKey + StringTable.GetString167() + lastPositionText + StringTable.GetString167() + currentTitle + StringTable.GetString167() + reciterIsExternal.ToString() + StringTable.GetString167() + reciterId.ToString() + StringTable.GetString167() + audioKey.ToString();

                VelraVan.Code.Utilities.SetSettings(StringTable.StringAt2605(), settingsText);

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2612()));
            }
        }

        internal void ApplyButtonStyles()
        {
            try
            {
                Utilities.ApplyButtonTheme(expandButton);
                Utilities.ApplyButtonTheme(playSurahButton);
                Utilities.ApplyButtonTheme(favouriteButton);
                Utilities.ApplyButtonTheme(playAyatButton);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2518()));
            }
        }

        /// <summary>
        /// isAyatMode picks either the ayat button icon or the surah icons on CurrentButton and
        /// playSurahButton; the isPlaying argument picks the playing or stopped variant.
        /// </summary>
        void UpdatePlayButtons(bool isPlaying)
        {
            try
            {
                isPendingReset = isPlaying;
                if (isPlaying)
                {
                    if (isAyatMode) Utilities.SetImageSource(playAyatButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt819()));
                    else
                    {
                        Utilities.SetImageSource(CurrentButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt881()));
                        Utilities.SetImageSource(playSurahButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt901()));
                    }
                }
                else
                {
                    if (isAyatMode) Utilities.SetImageSource(playAyatButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt818()));
                    else
                    {
                        Utilities.SetImageSource(CurrentButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt880()));
                        Utilities.SetImageSource(playSurahButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt900()));
                    }
                }

                // playButton starts hidden and is shown again only when isPlaying is false, no
                // loader is showing and neither a surah nor an ayat is playing.
                playButton.IsVisible = false;
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = isLoaderVisible;

                isLoaderVisible = loadingIndicator.IsVisible;
                if (isPlaying || (!isLoaderVisible && (IsAyatPlaying || IsPlayingSurah))) playButton.IsVisible = false;
                else if (!isPlaying && !isLoaderVisible && !IsAyatPlaying && !IsPlayingSurah) playButton.IsVisible = true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2613()));
            }
        }

        void UnsubscribeEvents()
        {
            try
            {
                // PlayerPrepared is detached only when a player exists; the focus, slider and
                // permission handlers are always detached.
                if (currentAudioPlayer != null)
                {
                    GetAudioPlayer().PlayerPrepared -= OnPlayerPrepared;
                }

                IStateListener stateListener = DependencyService.Get<IStateListener>();
                stateListener.RequestAudioFocus -= OnAudioFocusChanged;
                positionSlider.ValueChanged -= OnPositionSliderValueChanged;

                Utilities.GetInstance().OnPermissionStorage -= OnStoragePermissionChanged;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2614()));
            }
        }

        void StartAudioProcessing()
        {
            try
            {
                string textExtra = string.Empty;

                // Without storage permission, an extra localized notice is appended to the start
                // message.
                if (!hasStoragePermission) textExtra = Utilities.GetResourceLng(StringTable.StringAt1828(), StringTable.GetString18());

                // Starts the processor at most once per instance, and only when
                // AudioProcessor.NeedsProcessing(true) returns true.
                if (AudioProcessor.NeedsProcessing(true))
                {
                    if (!isAudioProcessorStarted)
                    {
                        isAudioProcessorStarted = true;
                        AudioProcessor.StartProcessing(Utilities.GetResourceLng(StringTable.StringAt2102(), StringTable.GetString18()) + textExtra);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2615()));
            }
        }

        (bool, string) ExtractAudioFile()
        {
            (bool IsCompressedAudioFileExtractedSuccessfully, string CompressedAudioFile) result = (false, string.Empty);

            try
            {
                // Returns (true, path) only when extraction produced a file that exists and is
                // non-empty; any other outcome, exceptions included, returns (false, empty
                // string).
                string fileNameCompressed = AudioProcessor.GetCompressedFileName(0, 1);

                string extractedFile = DependencyService.Get<IFaces>().ExtractAssets(true, fileNameCompressed, Path.Combine(Defaults.AudioPathInAssets, StringTable.StringAt2477()), Defaults.ActionType.Audio);
                if (!string.IsNullOrEmpty(extractedFile))
                {
                    FileInfo fileInfo = new FileInfo(extractedFile);

                    if (fileInfo != null && fileInfo.Exists && fileInfo.Length > 0) result = (true, extractedFile);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2616()));
            }

            return result;
        }

        #endregion Non Public
    }
}
