/*
 * Runs the message handlers, queueing logic and small callback classes behind the audio player
 * control. Static fields such as ReciterKey, currentSubtitle, audioSourceUrl and lastPositionText
 * are shared by every player instance; SaveSettings persists them and LoadSettings restores them.
 * Each subscribed message handler swallows any exception silently, so a failing step leaves the
 * control as it was. Background work goes through Task.Run into AudioProcessor.A with
 * CurrentScreen. The helper classes carry an Owner plus a value so one of their methods can be
 * handed on as a callback; ScheduleStateUpdate, for example, posts
 * MainThreadAction.RefreshControls to the main thread.
 */
using Data;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using System.Linq;


namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom : ContentView
    {
        /// <summary>
        /// These fields are static, so a reciter or title set through one screen's player is what
        /// the other players read and what SaveSettings writes; reciterId starts at 1 and
        /// reciterIsExternal at 0, the same values InitializePlayer resets them to.
        /// </summary>
        private static int reciterId = 1;
        private static int reciterIsExternal = 0;
        private static string currentTitle = string.Empty;

        /// <summary>
        /// Both keys start from Defaults.ChoiceTitleKey.VoiceAlafasy with every occurrence of
        /// StringTable.yX() removed and the result lowercased; ReciterKey changes whenever a
        /// reciter is applied or a session is restored, while defaultReciterKey is reassigned only
        /// in InitializePlayer and LoadSettings.
        /// </summary>
        internal static string ReciterKey = NorraTro.Peace.Code.Defaults.ChoiceTitleKey.VoiceAlafasy.Replace(StringTable.yX(), string.Empty).ToLower();

        private static string defaultReciterKey = NorraTro.Peace.Code.Defaults.ChoiceTitleKey.VoiceAlafasy.Replace(StringTable.yX(), string.Empty).ToLower();
        private static string currentSubtitle = string.Empty;
        /// <summary>
        /// audioSourceUrl is shown in surahNameLabel after TrimAfterDash, and LoadSettings treats
        /// an empty saved value as no session to restore.
        /// </summary>
        private static string audioSourceUrl = string.Empty;

        /// <summary>
        /// Cached copy of the last positionLabel text, which SaveSettings writes as the seventh
        /// session field.
        /// </summary>
        private static string lastPositionText = string.Empty;

        private static bool isAudioLoaded = false;
        private static NorraTro.Peace.Code.Defaults.EnmAudio autoPlayMode = NorraTro.Peace.Code.Defaults.EnmAudio.AutoPlayNext;

        private static NorraTro.Peace.Code.Defaults.EnmAudio autoPlayNoneMode = NorraTro.Peace.Code.Defaults.EnmAudio.AutoPlayNone;

        /// <summary>
        /// Set by ShowPlaybackNotification and cleared by CancelPlaybackNotification;
        /// ShouldResumePlayback and IsNotificationActive both require it.
        /// </summary>
        private static bool isNotificationShown = false;
        /// <summary>
        /// Cleared by EnqueueCurrentSurah on every pass that gets past its gate.
        /// </summary>
        private static bool isQueueVisible = true;
        /// <summary>
        /// Mirrors the last isPlaying value given to UpdatePlayButtons.
        /// </summary>
        private static bool isPendingReset = false;
        private static bool isFavourite = false;

        /// <summary>
        /// Callback for the five-second Device.StartTimer in InitializePlayer; returning false
        /// stops the timer, so each InitializePlayer call gives one background run of
        /// ProcessAudioQueue rather than a repeating one.
        /// </summary>
        private bool BeginAudioProcessing()
        {
            Task.Run(() => ProcessAudioQueue());
            return false;
        }

        private void ProcessAudioQueue()
        {
            AudioProcessor.A(CurrentScreen, 5000);
        }

        /// <summary>
        /// Only detaches the player, focus, slider and permission handlers and drops all message
        /// subscriptions, so this instance stops reacting to the messages until SubscribeMessages
        /// runs again.
        /// </summary>
        private void InitializeSurah(object sender)
        {
            try
            {
                UnsubscribeEvents();
                UnsubscribeMessages();
            }
            catch { }
        }

        /// <summary>
        /// Re-posts the notification with isHighPriority true, which also pushes the title to the
        /// player, but only while a surah or ayat is playing; otherwise nothing changes.
        /// </summary>
        private void ResumeIfPlaying(object sender)
        {
            try
            {
                if (IsSurahAudioActive())
                {
                    ShowPlaybackNotification(true);
                }
            }
            catch { }
        }

        /// <summary>
        /// The value argument is not read; the reciter comes from the stored voice setting. If
        /// FindReciterByKey returns null, the property access throws and the empty catch skips
        /// every later step, including SaveSettings. Settings are saved before the message goes out
        /// and the screens are refreshed.
        /// </summary>
        private void ApplyReciterSelection(object sender, string value)
        {
            try
            {
                string reciterSetting = Utilities.GetAudioVoiceSetting();
                Reciters reciters = MoreDatabase.GetInstance().FindReciterByKey(reciterSetting);
                ReciterKey = reciters.ReciterKey.ToLower();
                reciterId = reciters.ReciterId;
                reciterIsExternal = reciters.IsExternal;
                SaveSettings();
                reciterNameLabel.Text = Utilities.GetReciterNameDisplay(ReciterKey);
                MessagingCenter.Send<object>(this, StringTable.yW());
                RefreshFavouriteIcon();
                NotifyScreensChanged();
            }
            catch { }
        }

        /// <summary>
        /// Calls PauseAudio(false) only once a player exists; OnPlayerIdle, by contrast, passes
        /// true and checks IsAyatPlaying instead.
        /// </summary>
        private void OnPlayerStopped(object sender)
        {
            try
            {
                if (currentAudioPlayer != null)
                {
                    PauseAudio(false);
                }
            }
            catch { }
        }

        /// <summary>
        /// A single ayat in progress is left running.
        /// </summary>
        private void OnPlayerIdle(object sender)
        {
            try
            {
                if (!IsAyatPlaying)
                {
                    PauseAudio(true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Pauses the playing surah or resumes the stopped one
        /// </summary>
        private void TogglePlayPause(object sender)
        {
            // Each branch records the action through SendAction before changing state, so
            // BuildStateText, SurahTiming and BuildStateSnapshot capture the state from before the
            // toggle; the resume record also carries ayatFilePath, while the pause record passes
            // null. NotifyScreensChanged then mirrors the new state to the other screens.
            try
            {
                if (IsSurahAudioActive())
                {
                    SendAction(CurrentScreen, GetExtras(), StringTable.aAF(), NorraTro.Peace.Code.Defaults.ActionSubType.Pause, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    PauseAudio(true);
                }
                else
                {
                    SendAction(CurrentScreen, GetExtras(), StringTable.aAF(), NorraTro.Peace.Code.Defaults.ActionSubType.Resume, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), ayatFilePath);
                    ResumeAudio(true, false);
                }
                NotifyScreensChanged();
            }
            catch { }
        }

        private void OnSurahChanged(object sender)
        {
            try
            {
                // Pauses first, then calls PlaySurahAudio for SurahId; an exception in either step
                // is swallowed.
                PauseAudio(true);
                PlaySurahAudio(SurahId, true, -1);
            }
            catch { }
        }

        /// <summary>
        /// Same call as ProcessAudioQueue; OnStoragePermissionChanged runs this one on a background
        /// task once storage access is fully granted.
        /// </summary>
        private void ProcessAudioDelayed()
        {
            AudioProcessor.A(CurrentScreen, 5000);
        }

        /// <summary>
        /// Goes through StartAudioProcessing, which starts the processor at most once per instance.
        /// </summary>
        private void OnResumeRequested()
        {
            StartAudioProcessing();
        }

        /// <summary>
        /// Queues SurahId for ReciterKey only when AudioProcessor.A(ReciterKey, SurahId) returns
        /// true. A missing row is inserted with full surah and reciter data, a row with IsQueue 0
        /// is re-queued, and a queued row with IsDown 0 gets a fresh IsQueueNewUtc. A row that is
        /// already queued and has a non-zero IsDown is left alone, and no processing starts.
        /// </summary>
        private void EnqueueCurrentSurah()
        {
            try
            {
                if (AudioProcessor.A(ReciterKey, SurahId))
                {
                    AudioQueue audioQueue = DalUser.GetDbUser.GetAudioByReciterAndSurah(ReciterKey, SurahId);
                    bool avaibleAddAudio = false;

                    if (audioQueue == null) //Not exist
                    {
                        Surah surah = SurahList.FindSurah(SurahId);
                        Reciters reciters = MoreDatabase.GetInstance().FindReciterByKey(ReciterKey);
                        // If the reciter is missing from the database, the row still takes
                        // IsExternal from the static reciterIsExternal, and both name fields fall
                        // back to empty strings.
                        int isExternal = reciters != null ? reciters.IsExternal : reciterIsExternal;

                        AudioQueue newData = new AudioQueue();
                        newData.IsQueue = 1;
                        // DateTime ticks, so comparing two values orders queue requests by time.
                        newData.IsQueueNewUtc = System.DateTime.UtcNow.Ticks;
                        newData.SurahId = SurahId;
                        newData.ReciterKey = ReciterKey.ToLower();
                        newData.ReciterEn = reciters != null ? reciters.ReciterEn : string.Empty;
                        newData.ReciterAr = reciters != null ? reciters.ReciterAr : string.Empty;
                        newData.IsExternal = isExternal;
                        // A null from FindSurah throws here; the catch logs it and no row is
                        // inserted.
                        newData.SurahName = surah.SurahName;
                        newData.SurahNameEn = surah.SurahNameEn;

                        // Seven surah fields are joined with the StringTable.GetString142()
                        // separator in a fixed order; anything that splits SurahInfo must use that
                        // same separator and order.
                        newData.SurahInfo = surah.SurahName + StringTable.GetString142() +
                            surah.SurahNameEn + StringTable.GetString142() +
                            surah.AlternateAr + StringTable.GetString142() +
                            surah.AlternateEn + StringTable.GetString142() +
                            surah.MeaningEn + StringTable.GetString142() +
                            surah.MeaningEnEx + StringTable.GetString142() +
                            surah.Remarks;
                        newData.SurahInfoVer = NorraTro.Peace.Code.Defaults.oi;

                        audioQueue = newData;
                        DalUser.GetDbUser.InsertAudioQueue(audioQueue);
                        avaibleAddAudio = true;
                    }
                    else if (audioQueue != null && audioQueue.IsQueue == 0)
                    {
                        audioQueue.IsQueue = 1;
                        audioQueue.IsQueueNewUtc = System.DateTime.UtcNow.Ticks;
                        DalUser.GetDbUser.UpdateAudioQueue(audioQueue);
                        avaibleAddAudio = true;

                    }
                    else if (audioQueue != null && audioQueue.IsDown == 0)
                    {
                        audioQueue.IsQueue = 1;
                        audioQueue.IsQueueNewUtc = System.DateTime.UtcNow.Ticks;
                        DalUser.GetDbUser.UpdateAudioQueue(audioQueue);
                        avaibleAddAudio = true;
                    }

                    // Runs whether or not a row was changed.
                    isQueueVisible = false;

                    // Only a new or changed row flags the reciter on the Audio and AudioManager
                    // screens and starts ProcessAudioAsync; the static fields are set before
                    // Task.Run, so the task starts after they hold the new key.
                    if (avaibleAddAudio)
                    {
                        Audio.reciterCheckPending = true;
                        Audio.reciterKey = audioQueue.ReciterKey;

                        AudioManager.ty = true;
                        AudioManager.tZ = audioQueue.ReciterKey;

                        Task.Run(() => ProcessAudioAsync());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zj()), StringTable.aAf(), file: null, method: null, addDateTime: true);
            }
        }

        /// <summary>
        /// EnqueueCurrentSurah runs this on a background task after a queue row is added or
        /// re-queued.
        /// </summary>
        private void ProcessAudioAsync()
        {
            AudioProcessor.A(CurrentScreen, 5000);
        }

        /// <summary>
        /// Same CurrentScreen and 5000 arguments as ProcessAudioQueue and ProcessAudioAsync.
        /// </summary>
        private void ProcessAudioTask()
        {
            AudioProcessor.A(CurrentScreen, 5000);
        }

        /// <summary>
        /// Switches to the audio tab of the Quran page
        /// </summary>
        private async void ReturnToQuranTabAsync()
        {
            try
            {
                // SendAction runs first, so its state arguments are evaluated before any of the
                // fields below are reset.
                SendAction(CurrentScreen, NorraTro.Peace.Code.Defaults.ActionType.Tapped, null, NorraTro.Peace.Code.Defaults.ActionSubType.GoAudio, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                (Quran.tabbedPage).CurrentPage = Quran.tabbedPage.Children[NorraTro.Peace.Code.Defaults.TabIds.aHI];

                // Clears the same download flag and busy indicator that ShareAsync clears, and
                // brings nextButton back.
                isDownloadQueued = false;
                nextButton.IsVisible = true;
                busyIndicator.IsVisible = busyIndicator.IsRunning = false;
                // Because this method is async void, exceptions never reach the caller, which is
                // why the catch is inside; nothing runs after the delay.
                await Task.Delay(NorraTro.Peace.Code.Defaults.DelayTaskMillisecond);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.zk()), StringTable.aAf(), file: null, method: null, addDateTime: true);
            }
        }

        /// <summary>
        /// LoadFromXaml must run first, because FindByName only finds elements once the XAML tree
        /// exists; each StringTable name has to match an x:Name in the XAML, or FindByName returns
        /// null and the field stays null.
        /// </summary>
        private void InitializeControls()
        {
            this.LoadFromXaml(typeof(AudioPlayerCustom));
            titleLabel = this.FindByName<Label>(StringTable.Yo());
            rootStack = this.FindByName<StackLayout>(StringTable.zt());
            dividerLayout = this.FindByName<StackLayoutCustom>(StringTable.Yp());
            downloadButton = this.FindByName<ImageButtonCustom>(StringTable.YR());
            controlsStack = this.FindByName<StackLayout>(StringTable.YS());
            ayatBadge = this.FindByName<LabelCustom>(StringTable.Ys());
            ayatIcon = this.FindByName<Image>(StringTable.YT());
            playAyatButton = this.FindByName<ImageButtonCustom>(StringTable.Yt());
            ayatActionButton = this.FindByName<ImageButtonCustom>(StringTable.YU());
            favouriteButton = this.FindByName<ImageButtonCustom>(StringTable.Yu());
            progressStack = this.FindByName<StackLayout>(StringTable.YV());
            surahNameLabel = this.FindByName<Label>(StringTable.Yv());
            playSurahIcon = this.FindByName<Image>(StringTable.YW());
            playSurahButton = this.FindByName<ImageButtonCustom>(StringTable.Yw());
            reciterNameLabel = this.FindByName<Label>(StringTable.Yx());
            expandButton = this.FindByName<ImageButtonCustom>(StringTable.YZ());
            positionSlider = this.FindByName<Slider>(StringTable.yA());
            positionLabel = this.FindByName<Label>(StringTable.ya());
            loadingIndicator = this.FindByName<ActivityIndicator>(StringTable.yB());
            playButton = this.FindByName<ImageButtonCustom>(StringTable.yb());
            expandedPanel = this.FindByName<StackLayout>(StringTable.yC());
            replayButton = this.FindByName<ImageButtonCustom>(StringTable.zU());
            stopButton = this.FindByName<ImageButtonCustom>(StringTable.zu());
            nextButton = this.FindByName<ImageButtonCustom>(StringTable.zV());
            autoPlayButton = this.FindByName<ImageButtonCustom>(StringTable.yD());
            repeatButton = this.FindByName<ImageButtonCustom>(StringTable.yd());
            speedButton = this.FindByName<ImageButtonCustom>(StringTable.yE());
            shuffleButton = this.FindByName<ImageButtonCustom>(StringTable.ye());
            busyIndicator = this.FindByName<ActivityIndicator>(StringTable.GetString580());
            descriptionLabel = this.FindByName<LabelDescription>(StringTable.zv());
        }

        /// <summary>
        /// Stateless singleton holding a callback; unlike the instance helpers, it always targets
        /// Defaults.Screen.Audio and passes 1000 rather than 5000.
        /// </summary>
        private sealed class ScreenAudioCallbacks
        {
            public static readonly ScreenAudioCallbacks Instance = new ScreenAudioCallbacks();

            internal void ProcessScreenAudio()
            {
                AudioProcessor.A(NorraTro.Peace.Code.Defaults.Screen.Audio, 1000);
            }
        }

        /// <summary>
        /// Offers to continue a playback that stopped with an error
        /// </summary>
        private sealed class RecentResumer
        {
            public AudioPlayerCustom Owner;
            public Recent Recent;

            /// <summary>
            /// The saved position in Recent.SubTypeValue decides whether to prompt. Convert.ToInt32
            /// returns 0 for a null string, which falls through to the plain Play branch;
            /// non-numeric text throws, is logged, and Play still runs. Example: "125" with
            /// Duration 300 shows the prompt, while "2" or "300" plays without it.
            /// </summary>
            internal async void ResumeRecentAsync()
            {
                try
                {
                    int pos_playerError = Convert.ToInt32(Recent.SubTypeValue);
                    if (pos_playerError >= 3 && pos_playerError < GetAudioPlayer().Duration && pos_playerError != GetAudioPlayer().Duration) //For avoid playing restart
                    {
                        string playerErroTimeMs = !string.IsNullOrEmpty(Recent.SubTypeValue)
                            ? VelraVan.Code.Utilities.FormatTimeMinuteSeconds(pos_playerError) : string.Empty;

                        // DisplayAlert resolves true for the accept button (StringTable.sH text),
                        // which records a Restart and leaves the position unchanged; the cancel
                        // button takes the Continue branch.
                        if (await Application.Current.MainPage.DisplayAlert(
                            Utilities.GetResourceLng(StringTable.nA(), StringTable.GetString18()),
                            currentSubtitle + Environment.NewLine +
                            Utilities.GetResourceLng(StringTable.NZ(), StringTable.GetString18()) +
                            playerErroTimeMs + Environment.NewLine +
                            Utilities.GetResourceLng(StringTable.Ul(), StringTable.GetString18()),
                            Utilities.GetResourceLng(StringTable.sH(), StringTable.GetString18()),
                            Utilities.GetResourceLng(StringTable.Ny(), StringTable.GetString18())))
                        {
                            //Restart from begin
                            Owner.SendAction(Owner.CurrentScreen, Owner.GetExtras(), playerErroTimeMs, NorraTro.Peace.Code.Defaults.ActionSubType.Restart, Owner.BuildStateText(), Owner.Remarks(), Owner.SurahTiming(), ReciterKey, Owner.IsFavouriteFormatted(), Owner.audioKey, Owner.BuildStateSnapshot(), Owner.isAyatMode.ToString(), null);
                        }
                        else //Continue
                        {
                            // Example: a saved 125 seeks to 124 and resumes with EnmAudio.Resume.
                            Owner.SetAudioPosition(pos_playerError - 1, true, NorraTro.Peace.Code.Defaults.EnmAudio.Resume);
                            Owner.SendAction(Owner.CurrentScreen, Owner.GetExtras(), playerErroTimeMs, NorraTro.Peace.Code.Defaults.ActionSubType.Continue, Owner.BuildStateText(), Owner.Remarks(), Owner.SurahTiming(), ReciterKey, Owner.IsFavouriteFormatted(), Owner.audioKey, Owner.BuildStateSnapshot(), Owner.isAyatMode.ToString(), null);
                        }

                        // Play also runs in the else branch and in the catch, so every path
                        // through the resumer ends by starting the player.
                        GetAudioPlayer().Play(null, true);
                    }
                    else
                    {
                        GetAudioPlayer().Play(null, true);
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.re()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                    GetAudioPlayer().Play(null, true);
                }
            }
        }

        /// <summary>
        /// IsReset selects the fixed StringTable.yQ() text instead of the current SurahTiming();
        /// either result is cached in lastPositionText for the next SaveSettings.
        /// </summary>
        private sealed class LabelTextUpdater
        {
            public bool IsReset;
            public AudioPlayerCustom Owner;

            internal void UpdateLabelText()
            {
                try
                {
                    if (IsReset)
                    {
                        Owner.positionLabel.Text = StringTable.yQ();
                    }
                    else
                    {
                        Owner.positionLabel.Text = Owner.SurahTiming();
                    }
                    lastPositionText = Owner.positionLabel.Text;
                    Owner.NotifyScreensChanged();
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.zf()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                }
            }
        }

        /// <summary>
        /// Uses its own ReciterKey field, captured when the updater was built, rather than the
        /// static ReciterKey, so the label shows that captured reciter even if the static key has
        /// changed since.
        /// </summary>
        private sealed class ReciterNameUpdater
        {
            public AudioPlayerCustom Owner;
            public string ReciterKey;

            internal void UpdateReciterName()
            {
                try
                {
                    Owner.reciterNameLabel.Text = Utilities.GetReciterNameDisplay(ReciterKey);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.BDx()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                }
            }
        }

        /// <summary>
        /// Clears isDownloadQueued and hides busyIndicator only after ShareUri finishes; if sharing
        /// throws, the catch logs the error and both stay as they were.
        /// </summary>
        private sealed class ShareContext
        {
            public AudioPlayerCustom Owner;
            public string Uri;
            public string Title;

            internal async void ShareAsync()
            {
                try
                {
                    await VelraVan.Code.Utilities.ShareUri(Uri, Title, true);
                    Owner.isDownloadQueued = false;
                    Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.YD()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                }
            }
        }

        /// <summary>
        /// Built by ScheduleStateUpdate and posted to the main thread, because RefreshControls
        /// changes views.
        /// </summary>
        private sealed class MainThreadAction
        {
            public bool IsVisible;
            public AudioPlayerCustom Owner;

            internal void RefreshControls()
            {
                try
                {
                    // Visibility changes only when IsVisible differs from the current rootStack
                    // state, so repeated calls with the same value skip the setting write; hiding
                    // also cancels the notification.
                    if (IsVisible && !Owner.rootStack.IsVisible)
                    {
                        Owner.rootStack.IsVisible = true;
                        Owner.IsDownloadActive = true;
                        VelraVan.Code.Utilities.SetSettings(StringTable.Zd(), StringTable.GetString237());
                    }
                    else if (!IsVisible && Owner.rootStack.IsVisible)
                    {
                        Owner.rootStack.IsVisible = false;
                        Owner.IsDownloadActive = false;
                        VelraVan.Code.Utilities.SetSettings(StringTable.Zd(), StringTable.GetString233());
                        Owner.CancelPlaybackNotification();
                    }

                    Owner.surahNameLabel.Text = Utilities.TrimAfterDash(audioSourceUrl);
                    // These four controls follow whether surahNameLabel has text, so an empty
                    // audioSourceUrl hides them.
                    Owner.playAyatButton.IsVisible = Owner.surahNameLabel.Text.Length > 0;
                    Owner.ayatActionButton.IsVisible = Owner.surahNameLabel.Text.Length > 0;
                    Owner.favouriteButton.IsVisible = Owner.surahNameLabel.Text.Length > 0;
                    Owner.playSurahIcon.IsVisible = Owner.surahNameLabel.Text.Length > 0;
                    // Reads the outer static ReciterKey, since this helper carries no reciter of
                    // its own.
                    Owner.reciterNameLabel.Text = Utilities.GetReciterNameDisplay(ReciterKey);

                    // The badge is audioKey after its first three characters, with leading zeros
                    // removed. Example: "002015" gives "15" and "002000" gives an empty badge; a
                    // key of three characters or fewer leaves the old badge in place.
                    if (Owner.audioKey.Length > 3)
                    {
                        Owner.ayatBadge.Text = Owner.audioKey.Substring(3).TrimStart('0');
                    }

                    // ayatIcon follows playAyatButton, so it also hides when the surah name is
                    // empty.
                    Owner.ayatIcon.IsVisible = Owner.playAyatButton.IsVisible;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zf()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                }
            }
        }

        /// <summary>
        /// Carries the surah number as text for a delayed play request; RestartPlayer goes through
        /// StartAudioProcessing and its once-per-instance guard.
        /// </summary>
        private sealed class AyahPlaybackContext
        {
            public AudioPlayerCustom Owner;
            public string SurahNumber;

            internal void RestartPlayer()
            {
                Owner.StartAudioProcessing();
            }

            internal void ScheduleDelayedPlay()
            {
                try
                {
                    // Task.Run returns at once, so this catch only covers scheduling; PlayDelayed
                    // runs on the thread pool.
                    Task.Run(() => PlayDelayed());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Ye()), StringTable.aAf(), file: null, method: null, addDateTime: true);
                }
            }

            internal void PlayDelayed()
            {
                // SurahNumber must be numeric text; a null value converts to 0.
                AudioProcessor.A(Owner.CurrentScreen, Convert.ToInt32(SurahNumber), 5000);
            }
        }
    }
}
