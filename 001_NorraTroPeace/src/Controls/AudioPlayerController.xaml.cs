/*
 * Runs a compact audio player panel that is hosted on several screens and passes its transport
 * commands (play, stop, previous or next surah or ayat, seek) to the shared player in
 * SurahList.sharedAudioPlayer. State moves in two directions. The host pushes the current surah,
 * ayat number, slider values and icon sources in through SelectSurah, UpdateAyatDisplay and
 * ApplyPlayerValues. The button handlers then read the surah id fields and txtNumValue to decide
 * what the player should do. Surah id fields use -1 for unset, and CurrentScreen changes which
 * buttons appear and which surah a command targets. RefreshPlayer re-subscribes the
 * MessagingCenter handlers and applies the saved expand or collapse state, and each entry point
 * catches and logs its own exceptions.
 */
using Data;
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AudioPlayerController : ContentView
    {
        /// <summary>
        /// Handler shape for OnGoToAyat; subscribers receive the surah id and the ayat number
        /// chosen through the go-to-ayat double tap in btnGoToAyat_Clicked.
        /// </summary>
        public delegate void OnGoToAyatHandler(int surahId, int ayatId);
        public event OnGoToAyatHandler OnGoToAyat;

        /// <summary>
        /// Write-only switch for the button that jumps to the audio tab; there is no getter, so
        /// callers cannot read the state back from here.
        /// </summary>
        public bool ShowAudioScreenIcon
        {
            set
            {
                this.btnGoToAudioScreen.IsVisible = value;
            }
        }
        /// <summary>
        /// Write-only switch for the audio manager button; btnAudioManager_Clicked and
        /// OpenAudioManager also hide and show this button while the manager page is being pushed,
        /// which can override a value set here.
        /// </summary>
        public bool ShowAudioManagerScreenIcon
        {
            set
            {
                this.btnAudioManager.IsVisible = value;
            }
        }
        /// <summary>
        /// Screen hosting this panel, Ayat by default. It is copied onto
        /// sharedAudioPlayer.CurrentScreen before each player command and decides button
        /// visibility, arrow opacity and which surah id the play and search paths use.
        /// </summary>
        internal Defaults.Screen CurrentScreen = Defaults.Screen.Ayat;
        /// <summary>
        /// Range bounds are used only when IsRangeMode is true and both bounds differ from -1; in
        /// that case RangeEndSurahId is the surah that is played, searched and navigated to.
        /// </summary>
        internal int RangeStartSurahId = -1;
        internal int RangeEndSurahId = -1;
        /// <summary>
        /// Surah last selected through SelectSurah or reported by ApplyPlayerValues; it is the
        /// fallback target for play, the surah named in share text, and the surah SearchAyat
        /// prefers.
        /// </summary>
        internal int PlayingSurahId = -1;
        /// <summary>
        /// Set only while CurrentScreen is Ayat, so it keeps the surah open on the ayat screen even
        /// when another surah is playing.
        /// </summary>
        internal int AyatSurahId = -1;
        /// <summary>
        /// Surah whose ayat number is shown in txtNum. SearchAyat and btnGoToTxtAudio_Clicked
        /// re-derive it before use, and SearchAyat falls back to 1 when it is still -1.
        /// </summary>
        internal int CurrentSurahId = -1;
        internal bool IsRangeMode;
        internal bool IsAudioReady;


        /// <summary>
        /// When true, ShowPlayerInfo re-applies the expand state on every non-user refresh and may
        /// collapse the panel even if the saved setting asks for it expanded.
        /// </summary>
        public bool MinimizeAudioController { get; set; } = false;
        /// <summary>
        /// Value handed to Utilities.BtnFastForwardBackwardTap on each start-button tap; it is
        /// replaced only when that call reports a forward tap.
        /// </summary>
        private double playTapper = 0; 
        /// <summary>
        /// Becomes true once ShowPlayerInfo has expanded or collapsed the panel; after that,
        /// refreshes that are not user toggles skip ShowPlayerInfo unless MinimizeAudioController
        /// is set.
        /// </summary>
        public bool audioPlayerExpandSet = false;
        /// <summary>
        /// Busy flag shared by the audio manager, share and help buttons, so a second tap on any of
        /// them is ignored while one navigation or share is still in progress.
        /// </summary>
        private bool btnPlayAyatLoading = false;
        /// <summary>
        /// isInit is true only while InitializeComponent runs, so toggle events fired by initial
        /// XAML values are ignored; isSliderSet is true while code writes the slider, so
        /// AudioPosition_ValueChanged does not seek.
        /// </summary>
        private bool isInit = true, isSliderSet;
        /// <summary>
        /// txtNumValue mirrors the ayat number in txtNum, and empty means no ayat has been chosen;
        /// txtNumValueOld keeps the previous value, which is logged and compared in GoToAyat to
        /// decide whether to animate.
        /// </summary>
        private string txtNumValue = string.Empty, txtNumValueOld = string.Empty;
        /// <summary>
        /// Set by GoToAyat(bool, int) and cleared by the play button; on the Ayat screen it, or an
        /// ayat already playing, enables the previous and next ayat arrows.
        /// </summary>
        private bool isGoToAyatClick = false;
        /// <summary>
        /// Holds a surah id, not an ayat number: it is assigned from sharedAudioPlayer.SurahId or
        /// from the surahId passed to GoToAyat. -1 means no ayat has been played from this panel,
        /// which hides btnGoToTxtAudio and blocks the go-to-ayat button.
        /// </summary>
        private int audioPlayerActualAyatId = -1;
        /// <summary>
        /// Double-tap counter for btnGoToAyat: -1 when idle, 0 after the first tap (which starts a
        /// 3-second reset timer), and above 0 for a further tap inside that window, which triggers
        /// navigation.
        /// </summary>
        private int goToAyatTapCount = -1;
        /// <summary>
        /// Once set, later failures in ApplyPlayerValues are no longer logged, so repeated failures
        /// write one log entry for the life of the control.
        /// </summary>
        private bool isErrorLogged = false;

        public AudioPlayerController()
        {
            // Brackets InitializeComponent so SetAudioQariSwitch_OnChanged ignores the Toggled
            // event raised while XAML applies the switch's initial value.
            isInit = true;
            InitializeComponent();
            isInit = false;
        }

        /// <summary>
        /// Brings the panel back to a consistent state: clears the busy flag and both spinners,
        /// re-evaluates the start button, re-subscribes the slider messages, asks the shared player
        /// to refresh, and reloads the reciter label. Pass false to keep the current expand or
        /// collapse state instead of re-applying the saved setting.
        /// </summary>
        internal void RefreshPlayer(bool resetAudioPlayerScreen = true)
        {
            try
            {
                // Clearing the flag and the spinners here releases a busy state left behind by a
                // navigation or share that never finished.
                btnPlayAyatLoading = false;
                this.activityIndicatorPlayer.IsVisible = this.activityIndicatorPlayer.IsRunning = false;
                this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                // Must run after the player spinner is hidden, because AudioPlayerInit shows the
                // start button only while that spinner is invisible.
                AudioPlayerInit();
                RefreshSliderEvents();
                SurahList.sharedAudioPlayer.RefreshState(false);
                string currRecit = Utilities.GetAudioVoiceSetting();
                this.lblReciterName.Text = Utilities.GetReciterNameDisplay(currRecit);
                // The side info image shows only on screens other than Ayat, and only when a surah
                // name is present.
                this.imgAudioSideInfo.IsVisible = this.lblAudioSurahName.Text.Length > 0 && !(this.CurrentScreen == Defaults.Screen.Ayat);
                if (resetAudioPlayerScreen)
                {
                    // False means this is not a user toggle, so ShowPlayerInfo acts only if the
                    // expand state has not been set yet or MinimizeAudioController is true.
                    ShowPlayerInfo(false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RefreshPlayer)));
            }
        }
        /// <summary>
        /// Shows the start button only on the Ayat screen, with the player spinner hidden and
        /// neither an ayat nor a surah playing; every other combination hides it.
        /// </summary>
        private void AudioPlayerInit()
        {
            try
            {
                if (this.CurrentScreen == Defaults.Screen.Ayat && !this.activityIndicatorPlayer.IsVisible && !SurahList.sharedAudioPlayer.IsAyatPlaying && !SurahList.sharedAudioPlayer.IsPlayingSurah)
                {
                    this.btnAudioPlayerStart.IsVisible = true;
                }
                else
                {
                    this.btnAudioPlayerStart.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(AudioPlayerInit)));
            }
        }
        /// <summary>
        /// Drops both slider-related subscriptions; _OnAudioContinue calls this, so after an
        /// AUDIO_CONTINUE message, preview messages are ignored until RefreshSliderEvents runs
        /// again.
        /// </summary>
        private void RemoveSliderEvents()
        {
            try
            {
                // The generic arguments must match those used at subscribe time, because
                // MessagingCenter keys a subscription by sender type, argument type and message.
                MessagingCenter.Unsubscribe<object, string>(this, Constant.AUDIO_POSITION_CONTINUE);
                MessagingCenter.Unsubscribe<object>(this, Constant.AUDIO_CONTINUE);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RemoveSliderEvents)), Constant.CALL_FROM_CONSTRUCTOR);
            }
        }
        /// <summary>
        /// Re-registers _OnAudioContinue and _OnPreview. Each Subscribe is preceded by an
        /// Unsubscribe, so repeated RefreshPlayer calls leave exactly one handler per message
        /// instead of stacking duplicates that would each fire.
        /// </summary>
        private void RefreshSliderEvents()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, Constant.AUDIO_CONTINUE);
                MessagingCenter.Subscribe<object>(this, Constant.AUDIO_CONTINUE, _OnAudioContinue);
                MessagingCenter.Unsubscribe<object, string>(this, Constant.AUDIO_POSITION_CONTINUE);
                MessagingCenter.Subscribe<object, string>(this, Constant.AUDIO_POSITION_CONTINUE, _OnPreview);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RefreshSliderEvents)));
            }
        }
        /// <summary>
        /// Makes surahId the selected surah and rebuilds the surah label, button visibility,
        /// reciter label, last-listened text and ayat number. The work is posted to the main
        /// thread, so none of it is visible when this method returns; an id that FindSurah does not
        /// resolve changes nothing.
        /// </summary>
        internal void SelectSurah(int surahId)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Recent audioPlayerListened = null;
                        Surah surah = SurahList.FindSurah(surahId);
                        if (surah != null)
                        {
                            this.PlayingSurahId = surahId;
                            this.CurrentSurahId = surahId;
                            // AyatSurahId follows the selection only on the Ayat screen, so other
                            // screens do not move the ayat screen's surah.
                            if (this.CurrentScreen == Defaults.Screen.Ayat)
                            {
                                this.AyatSurahId = surahId;
                            }
                            // The ayat number is cleared here; the UpdateAyatDisplay call below
                            // then refills it from the last listened ayat of this surah, if there
                            // is one.
                            this.txtNumValueOld = this.txtNumValue;
                            this.txtNumValue = string.Empty;
                            this.txtNum.Text = this.txtNumValue;
                            // Label format is the surah name trimmed after its dash, then the
                            // separator, the SUR prefix and the numeric id.
                            this.lblAudioSurahName.Text = Utilities.TrimAfterDash(surah.SurahName) + Defaults.SurahNameSeparator + Constant.SUR.SUR + surah.SurahId.ToString();
                            // These buttons stay visible only while the surah label is non-empty;
                            // UpdateAyatDisplay, ApplyPlayerValues and SearchAyat repeat the same
                            // rule.
                            this.btnAudioPlayerPlayAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                            this.stlPlayAyat.IsVisible = this.btnAudioPlayerPlayAyat.IsVisible;
                            this.btnGoToAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                            this.btnFavourite.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                            this.imgAudioSideInfo.IsVisible = this.lblAudioSurahName.Text.Length > 0 && !(this.CurrentScreen == Defaults.Screen.Ayat);
                            string setReciter = Utilities.GetAudioVoiceSetting();
                            this.lblReciterName.Text = Utilities.GetReciterNameDisplay(setReciter);
                            // Looks up the Listened recent entry for this surah under the current
                            // reciter's key; its TypeValue becomes the played-position text, and
                            // with no entry the previous text stays.
                            audioPlayerListened = DalUser.GetDbUser.GetRecentByTypeSurahInfo(Defaults.EnmRecentType.Listened.ToString(), surahId, AudioProcessor.SetKeyByReciter(setReciter));
                            if (audioPlayerListened != null)
                            {
                                this.lblAudioPlayed.Text = audioPlayerListened.TypeValue;
                            }
                            // Records the player's surah only when none is recorded yet, so an
                            // earlier GoToAyat target is not overwritten.
                            if (SurahList.sharedAudioPlayer.IsAyatPlaying && this.audioPlayerActualAyatId == -1)
                            {
                                this.audioPlayerActualAyatId = SurahList.sharedAudioPlayer.SurahId;
                            }
                            SetBtnAyatOpacity();
                            // Runs after the surah fields are set because UpdateAyatDisplay reads
                            // CurrentSurahId; the empty value is used only when no recent ayat is
                            // stored.
                            UpdateAyatDisplay(true, this.txtNumValue);
                            // On the Ayat screen the plain go-to-text button is hidden;
                            // btnGoToTxtAudio takes its role there.
                            if (this.CurrentScreen == Defaults.Screen.Ayat)
                            {
                                this.btnGoToTxt.IsVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SelectSurah)), Constant.CALL_FROM_MAIN_THREAD);
                    }
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SelectSurah)));
            }
        }
        /// <summary>
        /// Sets the ayat number shown in txtNum. With isFromRecent it prefers the last listened
        /// ayat stored for CurrentSurahId and falls back to ayatValue. The surah label and
        /// dependent buttons are rebuilt when isFromRecent is true or the label is empty; a null
        /// ayatValue becomes empty.
        /// </summary>
        internal void UpdateAyatDisplay(bool isFromRecent, string ayatValue)
        {
            try
            {
                this.txtNumValueOld = this.txtNumValue;
                if (isFromRecent)
                {
                    // Uses the key built from Constant.AYAT_KEY rather than the reciter setting,
                    // so the stored ayat position is shared across reciters.
                    Recent recent = DalUser.GetDbUser.GetRecentByTypeSurahInfo(Defaults.EnmRecentType.Listened.ToString(), this.CurrentSurahId, AudioProcessor.SetKeyByReciter(Constant.AYAT_KEY));
                    if (recent != null && !string.IsNullOrEmpty(recent.TypeInfo))
                    {
                        // Drops the first three characters of TypeInfo and parses the rest as an
                        // integer, which also removes leading zeros: a remainder of "007" shows as
                        // "7". A remainder that is not numeric throws and is logged by the catch
                        // below.
                        this.txtNumValue = Convert.ToInt32(recent.TypeInfo.Substring(3)).ToString();
                    }
                    else
                    {
                        this.txtNumValue = ayatValue ?? string.Empty;
                    }
                    this.txtNum.Text = this.txtNumValue;
                }
                else
                {
                    this.txtNumValue = ayatValue ?? string.Empty;
                    this.txtNum.Text = ayatValue ?? string.Empty;
                }
                // A call with isFromRecent false keeps an existing label and only rebuilds it when
                // the label is empty.
                if (isFromRecent || string.IsNullOrEmpty(this.lblAudioSurahName.Text))
                {
                    Surah surah = SurahList.FindSurah(this.CurrentSurahId);
                    if (surah != null)
                    {
                        // With an unknown CurrentSurahId the label keeps its previous text, and
                        // the visibility rules below use that text.
                        this.lblAudioSurahName.Text = Utilities.TrimAfterDash(surah.SurahName) + Defaults.SurahNameSeparator + Constant.SUR.SUR + surah.SurahId.ToString();
                    }
                    this.btnAudioPlayerPlayAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                    this.stlPlayAyat.IsVisible = this.btnAudioPlayerPlayAyat.IsVisible;
                    this.btnGoToAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                    this.btnFavourite.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                    this.imgAudioSideInfo.IsVisible = this.lblAudioSurahName.Text.Length > 0 && !(this.CurrentScreen == Defaults.Screen.Ayat);
                }
                SetBtnAyatOpacity();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(UpdateAyatDisplay)));
            }
        }
        /// <summary>
        /// Sets the go-to-ayat-audio button visibility and, on the Ayat screen only, dims the
        /// previous and next arrows to 0.5 unless they are enabled and an ayat number is shown. Any
        /// exception is swallowed silently.
        /// </summary>
        private void SetBtnAyatOpacity()
        {
            try
            {
                // Visible only on the Ayat screen, with the play-ayat button shown, an ayat number
                // entered and an ayat already played from this panel (audioPlayerActualAyatId not
                // -1).
                this.btnGoToTxtAudio.IsVisible = this.btnAudioPlayerPlayAyat.IsVisible && this.CurrentScreen == Defaults.Screen.Ayat && this.txtNum.Text.Length > 0 && !(this.audioPlayerActualAyatId == -1);
                // Arrows are enabled on every screen except Ayat; on Ayat they are enabled after
                // GoToAyat or while an ayat is playing. btnAudioPrevious_Clicked and
                // btnAudioNext_Clicked apply the same test.
                bool isEnableLR = (this.CurrentScreen != Defaults.Screen.Ayat) || (this.CurrentScreen == Defaults.Screen.Ayat && this.isGoToAyatClick) || SurahList.sharedAudioPlayer.IsAyatPlaying;
                // On other screens the arrow opacity is left as it is.
                if (this.CurrentScreen == Defaults.Screen.Ayat)
                {
                    this.btnAudioPrevious.Opacity = isEnableLR && (this.txtNum.Text.Length > 0) ? 1 : 0.5;
                    this.btnAudioNext.Opacity = isEnableLR && (this.txtNum.Text.Length > 0) ? 1 : 0.5;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Copies a snapshot of the player state into the panel on the main thread; a null snapshot
        /// or one with AudioPlaySurahId -1 is ignored.
        /// </summary>
        internal void ApplyPlayerValues(AudioPlayerValues values)
        {
            try
            {
                if (values != null && values.AudioPlaySurahId != -1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            this.PlayingSurahId = values.AudioPlaySurahId;
                            // isSliderSet is raised around the programmatic slider writes, so the
                            // ValueChanged events they cause do not send a seek back to the
                            // player.
                            this.isSliderSet = true;
                            // Maximum is set before Value because a Slider clamps Value to the
                            // current Maximum.
                            this.audioPosition.Maximum = values.SliderPositionMaximum;
                            this.audioPosition.Value = values.SliderPositionValue;
                            this.isSliderSet = false;
                            this.lblAudioPlayed.Text = values.LblPositionText;
                            this.lblReciterName.Text = Utilities.GetReciterNameDisplay(values.AudioVoice);
                            // The label here is only the trimmed surah name, without the separator
                            // and id suffix that SelectSurah adds.
                            this.lblAudioSurahName.Text = Utilities.TrimAfterDash(values.SurahName);
                            if (!string.IsNullOrEmpty(values.AyatIdInfo))
                            {
                                this.txtNumValueOld = this.txtNumValue;
                                // Same parse as in UpdateAyatDisplay: the first three characters
                                // are dropped and the remainder is read as a number.
                                this.txtNumValue = Convert.ToInt32(values.AyatIdInfo.Substring(3)).ToString();
                                this.txtNum.Text = this.txtNumValue;
                            }
                            // The dependent visibilities are recomputed only when the play-ayat
                            // button disagrees with the label, which avoids redundant work on
                            // every snapshot.
                            if (this.btnAudioPlayerPlayAyat.IsVisible != this.lblAudioSurahName.Text.Length > 0)
                            {
                                this.btnAudioPlayerPlayAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                                this.stlPlayAyat.IsVisible = this.btnAudioPlayerPlayAyat.IsVisible;
                                this.btnGoToAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                                this.btnFavourite.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                                this.imgAudioSideInfo.IsVisible = this.lblAudioSurahName.Text.Length > 0 && !(this.CurrentScreen == Defaults.Screen.Ayat);
                            }
                            SetBtnAyatOpacity();
                            // Image sources are assigned only when they differ, which avoids
                            // reassigning the same source.
                            if (this.btnAudioPlayerPlay.Source != values.BtnAudioAudioPlayerPlaySource)
                            {
                                this.btnAudioPlayerPlay.Source = values.BtnAudioAudioPlayerPlaySource;
                            }
                            if (this.btnAudioPlayerPlayAyat.Source != values.BtnAudioAudioPlayerPlayAyatSource)
                            {
                                this.btnAudioPlayerPlayAyat.Source = values.BtnAudioAudioPlayerPlayAyatSource;
                            }
                            if (this.btnFavourite.Source != values.BtnFavouriteSource)
                            {
                                this.btnFavourite.Source = values.BtnFavouriteSource;
                            }
                            if (this.activityIndicatorPlayer.IsVisible != values.AcitivtyIndicatorVisibile)
                            {
                                this.activityIndicatorPlayer.IsVisible = this.activityIndicatorPlayer.IsRunning = values.AcitivtyIndicatorVisibile;
                            }
                            // Runs last because it reads the player spinner visibility that was
                            // updated just above.
                            AudioPlayerInit();
                        }
                        catch (Exception ex)
                        {
                            // Only the first failure is logged; isErrorLogged is never reset in
                            // this class.
                            if (!isErrorLogged)
                            {
                                isErrorLogged = true;
                                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ApplyPlayerValues)), Constant.CALL_FROM_MAIN_THREAD);
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                if (!isErrorLogged)
                {
                    isErrorLogged = true;
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ApplyPlayerValues)));
                }
            }
        }
        /// <summary>
        /// Switches the tabbed page to the Audio tab. Nothing happens when the tabbed page is
        /// missing or has no child at the Audio tab index.
        /// </summary>
        private void btnGoToAudioScreen_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Quran.tabbedPage != null && Quran.tabbedPage.Children.Count > Defaults.TabIds.Audio)
                {
                    Actions.SAction(this.CurrentScreen, Defaults.ActionType.Tapped, null, Defaults.ActionSubType.GoAudio);
                    Quran.tabbedPage.CurrentPage = Quran.tabbedPage.Children[Defaults.TabIds.Audio];
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnGoToAudioScreen_Clicked)));
            }
        }
        private void btnAudioManager_Clicked(object sender, EventArgs e)
        {
            try
            {
                // While busy, the audio manager button is hidden and the custom spinner shown, and
                // OpenAudioManager undoes both once the push completes.
                if (!btnPlayAyatLoading)
                {
                    btnPlayAyatLoading = true;
                    this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = true;
                    this.btnAudioManager.IsVisible = false;
                    // The push runs in a later main-thread pass, after this handler returns.
                    Device.BeginInvokeOnMainThread(OpenAudioManager);
                }
            }
            catch (Exception ex)
            {
                btnPlayAyatLoading = false;
                this.btnAudioManager.IsVisible = true;
                this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioManager_Clicked)));
            }
        }
        /// <summary>
        /// Pushes a new AudioManager page and then clears the busy state; the reset runs only after
        /// the push completes successfully.
        /// </summary>
        private async void OpenAudioManager()
        {
            try
            {
                await Utilities.PushPageAsync(this.Navigation, new AudioManager());
                btnPlayAyatLoading = false;
                this.btnAudioManager.IsVisible = true;
                this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioManager_Clicked)), Constant.CALL_FROM_MAIN_THREAD);
            }
        }
        //called when play button is clicked
        private void btnAudioPlayerPlay_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A plain play clears the go-to-ayat mode, so the ayat arrows on the Ayat screen
                // depend again on whether an ayat is playing.
                this.isGoToAyatClick = false;
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                // Picks the surah to play: in range mode on the Ayat screen with no surah playing,
                // the range end. Otherwise, if the Ayat screen shows a different surah and nothing
                // is playing, that surah; in all other cases PlayingSurahId. For example, with
                // AyatSurahId 2, PlayingSurahId 1 and nothing playing, surah 2 is played.
                if (this.CurrentScreen == Defaults.Screen.Ayat && this.IsRangeMode && this.RangeStartSurahId != -1 && this.RangeEndSurahId != -1 && !SurahList.sharedAudioPlayer.IsPlayingSurah)
                {
                    SurahList.sharedAudioPlayer.PlaySurahAudio(-1, false, this.RangeEndSurahId);
                }
                else if (this.CurrentScreen == Defaults.Screen.Ayat && this.AyatSurahId != -1 && this.AyatSurahId != this.PlayingSurahId && 
                    !SurahList.sharedAudioPlayer.IsPlayingSurah && !SurahList.sharedAudioPlayer.IsAyatPlaying)
                {
                    SurahList.sharedAudioPlayer.PlaySurahAudio(-1, false, this.AyatSurahId);
                }
                else
                {
                    SurahList.sharedAudioPlayer.PlaySurahAudio(-1, false, this.PlayingSurahId);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioPlayerPlay_Clicked)));
            }
        }
        /// <summary>
        /// Screen is passed along before the command, as in every player call in this class.
        /// </summary>
        private void btnAudioPreviousSurah_Clicked(object sender, EventArgs e)
        {
            try
            {
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.PlayPreviousSurah();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioPreviousSurah_Clicked)));
            }
        }
        /// <summary>
        /// Stops playback through the shared player; the panel's own state is not reset here and is
        /// left for the next snapshot or refresh.
        /// </summary>
        private void btnAudioStop_Clicked(object sender, EventArgs e)
        {
            try
            {
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.StopAudio();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioStop_Clicked)));
            }
        }
        /// <summary>
        /// Does nothing unless the arrows are enabled; this is the same condition SetBtnAyatOpacity
        /// uses for the arrow opacity, minus the ayat-number check.
        /// </summary>
        private void btnAudioPrevious_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.CurrentScreen != Defaults.Screen.Ayat || (this.CurrentScreen == Defaults.Screen.Ayat && this.isGoToAyatClick || SurahList.sharedAudioPlayer.IsAyatPlaying))
                {
                    SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                    SurahList.sharedAudioPlayer.PlayPreviousAyat();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioPrevious_Clicked)));
            }
        }
        /// <summary>
        /// Same gate as btnAudioPrevious_Clicked, moving forward one ayat.
        /// </summary>
        private void btnAudioNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.CurrentScreen != Defaults.Screen.Ayat || (this.CurrentScreen == Defaults.Screen.Ayat && this.isGoToAyatClick || SurahList.sharedAudioPlayer.IsAyatPlaying))
                {
                    SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                    SurahList.sharedAudioPlayer.PlayNextAyat();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioNext_Clicked)));
            }
        }
        /// <summary>
        /// Moves the shared player to the next surah; the panel updates later through
        /// ApplyPlayerValues.
        /// </summary>
        private void btnAudioNextSurah_Clicked(object sender, EventArgs e)
        {
            try
            {
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.PlayNextSurah();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioNextSurah_Clicked)));
            }
        }
        /// <summary>
        /// Raises OnGoToAyat for the shown ayat after a double tap. The first tap shows a toast
        /// with the ayat number, Arabic digits when the language is Arabic, and starts a 3-second
        /// window. A second tap inside the window navigates; otherwise a toast explains why nothing
        /// happened.
        /// </summary>
        private void btnGoToAyat_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The action is logged before any check, so every tap is recorded along with the
                // tap count as it was before this tap.
                Actions.SAction(this.CurrentScreen, Defaults.ActionType.AudioAyat, this.goToAyatTapCount.ToString(), Defaults.ActionSubType.GoTo, Constant.ACTION.AyatIDNew, this.CurrentSurahId.ToString(), this.audioPlayerActualAyatId.ToString(), this.txtNumValue.ToString());
                // All three must be set: a current surah, an ayat played from this panel, and an
                // ayat number; otherwise a toast is shown.
                if (this.CurrentSurahId != -1 && this.audioPlayerActualAyatId != -1 && this.txtNumValue != string.Empty)
                {
                    // Navigation is offered only when AyatList's CurrentAyatIndex equals
                    // audioPlayerActualAyatId or its Bismillah header is shown.
                    if (AyatList.CurrentAyatIndex == this.audioPlayerActualAyatId || AyatList.BismillahHeaderShown)
                    {
                        // From -1 the first tap gives 0, which starts the reset timer; a second
                        // tap before the timer fires gives 1 and navigates.
                        this.goToAyatTapCount++;
                        if (this.goToAyatTapCount <= 0)
                        {
                            // ResetGoToAyatTaps returns false, so the timer fires once and sets
                            // the count back to -1.
                            Device.StartTimer(new TimeSpan(0, 0, 3), ResetGoToAyatTaps);
                        }
                        if (this.goToAyatTapCount > 0)
                        {
                            // Any toast still shown from the first tap is cancelled before
                            // navigating.
                            VelraVan.Code.Utilities.CancelToast();
                            if (this.CurrentScreen == Defaults.Screen.Ayat && this.IsRangeMode && this.RangeStartSurahId != -1 && this.RangeEndSurahId != -1)
                            {
                                // In range mode the range end surah is used, matching the play and
                                // search paths. A txtNumValue that is not numeric throws and is
                                // logged.
                                GoToAyat(this.RangeEndSurahId, Convert.ToInt32(this.txtNumValue));
                            }
                            else
                            {
                                GoToAyat(this.CurrentSurahId, Convert.ToInt32(this.txtNumValue));
                            }
                        }
                        else
                        {
                            VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(Constant.TXT.ayat_notavailable), Utilities.IsAr() ? Utilities.ToArabicDigit(this.txtNumValue.ToString()) : this.txtNumValue.ToString()), VelraVan.Code.Enums.EnmToastLength.Long);
                        }
                    }
                    else
                    {
                        VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(Constant.TXT.package_audio), VelraVan.Code.Enums.EnmToastLength.Short);
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(Constant.TXT.ayat_none), VelraVan.Code.Enums.EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnGoToAyat_Clicked)));
            }
        }
        /// <summary>
        /// Opens the reciters popup for the current screen and awaits its push; the reciter label
        /// is refreshed later through RefreshPlayer or _OnPreview, not here.
        /// </summary>
        private async void GoToReciters_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Utilities.PushPopupAsync(new RecitersPopup(this.CurrentScreen));
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(GoToReciters_Clicked)));
            }
        }
        private void AudioPosition_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // Programmatic slider writes in ApplyPlayerValues set isSliderSet, so only user
                // drags reach the player as seeks.
                if (!isSliderSet)
                {
                    SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                    SurahList.sharedAudioPlayer.SetAudioPosition(this.audioPosition.Value, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(AudioPosition_ValueChanged)));
            }
        }
        /// <summary>
        /// Passes the tapped button and the current playTapper to the shared tap helper; the
        /// returned button name and backward results are not used here.
        /// </summary>
        private void StartButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                (bool IsForward, double NewPlayTapper, string BtnName) = Utilities.BtnFastForwardBackwardTap(sender, this.playTapper);
                if(IsForward)
                {
                    this.playTapper = NewPlayTapper;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(StartButton_Clicked)));
            }
        }
        #region bindindImages
        /// <summary>
        /// Getters expose the icon sources; the setters below assign only when the source changes.
        /// </summary>
        internal ImageSource GetAudioIconSource()
        {
            return this.btnAudioIcon.Source;
        }
        internal void SetAudioIconSource(ImageSource value)
        {
            if (this.btnAudioIcon.Source != value) this.btnAudioIcon.Source = value;
        }
        internal ImageSource GetPlayIconSource()
        {
            return this.btnAudioPlayerPlay.Source;
        }
        internal void SetPlayIconSource(ImageSource value)
        {
            if (this.btnAudioPlayerPlay.Source != value) this.btnAudioPlayerPlay.Source = value;
        }
        #endregion
        #region audioPlayerInfo
        /// <summary>
        /// A user tap on the expand button always goes through ShowPlayerInfo as a toggle.
        /// </summary>
        private void btnExpandCollapse_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowPlayerInfo(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnExpandCollapse_Clicked)));
            }
        }
        /// <summary>
        /// Expands or collapses the extra rows. The button's automation Name is the state and is
        /// expected to hold either the expandMore or the collapseMore text. A user toggle flips
        /// between the two states, while a refresh applies the saved ExpandCollAudioSettings value
        /// once, or every time when MinimizeAudioController is set.
        /// </summary>
        private void ShowPlayerInfo(bool isUserToggle)
        {
            try
            {
                // Non-user calls are skipped once the state has been set, unless
                // MinimizeAudioController is true.
                if (isUserToggle || !this.audioPlayerExpandSet || MinimizeAudioController)
                {
                    string toggleStatus = string.Empty;
                    // Saved preference read as a boolean, with the default from
                    // Constant.DefaultValues when nothing is stored.
                    bool expandCollAudioSettings = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Constant.PCONSTANT.ExpandCollAudioSettings, Constant.DefaultValues.ExpandCollAudioSettings));
                    // Expands only from the collapsed state; with a user toggle the setting does
                    // not matter, so a collapsed panel always expands.
                    if ((isUserToggle || expandCollAudioSettings) && this.btnExpandCollapse.GetValue(AutomationProperties.NameProperty).ToString() == Constant.TXT.expandMore)
                    {
                        this.btnExpandCollapse.SetValue(AutomationProperties.NameProperty, Constant.TXT.collapseMore);
                        Utilities.ChangeImgSrc(this.btnExpandCollapse, VelraVan.Code.Utilities.GetResource("AudioCollapse.png"));
                        this.stlMore1.IsVisible = true;
                        this.stlMore2.IsVisible = true;
                        toggleStatus = Constant.DefaultValues.True;
                        this.audioPlayerExpandSet = true;
                    }
                    else if (isUserToggle || !expandCollAudioSettings || MinimizeAudioController)
                    {
                        if (this.btnExpandCollapse.GetValue(AutomationProperties.NameProperty).ToString() == Constant.TXT.collapseMore)
                        {
                            this.btnExpandCollapse.SetValue(AutomationProperties.NameProperty, Constant.TXT.expandMore);
                            Utilities.ChangeImgSrc(this.btnExpandCollapse, VelraVan.Code.Utilities.GetResource("AudioExpand.png"));
                            this.stlMore1.IsVisible = false;
                            // The second extra row is hidden on collapse only on the Ayat screen;
                            // other screens keep it visible.
                            if (this.CurrentScreen == Defaults.Screen.Ayat)
                            {
                                this.stlMore2.IsVisible = false;
                            }
                            toggleStatus = Constant.DefaultValues.False;
                            this.audioPlayerExpandSet = true; 
                        }
                    }
                    // Only user toggles that actually changed the state are logged; an empty
                    // toggleStatus means nothing changed.
                    if (isUserToggle && toggleStatus != string.Empty)
                    {
                        Actions.SAction(this.CurrentScreen, Defaults.ActionType.Audio, toggleStatus, Defaults.ActionSubType.ExpandCollapse, Constant.ACTION.AyatIDNew);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ShowPlayerInfo)));
            }
        }
        /// <summary>
        /// Logged wrapper around ApplyButtonImages for callers outside the class.
        /// </summary>
        internal void RefreshButtonImages()
        {
            try
            {
                ApplyButtonImages();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(RefreshButtonImages)));
            }
        }
        #endregion
        /// <summary>
        /// Builds a share message naming the reciter and, when found, the surah, then opens the
        /// platform share sheet. The busy flag and custom spinner are cleared after the share call
        /// completes.
        /// </summary>
        private void btnShare_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!btnPlayAyatLoading)
                {
                    btnPlayAyatLoading = true;
                    this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = true;
                    string reciterName = Utilities.GetReciterNameDisplay(Utilities.GetAudioVoiceSetting());
                    // Default text without a surah; it is replaced below when the surah lookup
                    // succeeds.
                    string audioDetail = String.Format(Utilities.GetResourceLng(Constant.TXT.audio_checkout), System.Environment.NewLine, reciterName);
                    // With no playing surah (-1), surah 1 is named in the message.
                    Surah s = SurahList.FindSurah(PlayingSurahId != -1 ? PlayingSurahId : 1);
                    if (s != null)
                    {
                        audioDetail = String.Format(Utilities.GetResourceLng(Constant.TXT.audio_surah_checkout), System.Environment.NewLine, reciterName, s.SurahName) + System.Environment.NewLine;
                    }
                    string title = Utilities.GetResourceLng(Constant.TXT.AppName) + Constant.SpecialChar.Hyphen + Utilities.GetResourceLng(Constant.TXT.AudioReciter);
                    string message = Utilities.GetResourceLng(Constant.TXT.AssalaAlaikum) + System.Environment.NewLine + audioDetail + Utilities.GetResourceLng(Constant.TXT.SeriousContent) + System.Environment.NewLine + Defaults.ShareUrl;
                    // Only the logged action uses this longer text; the share sheet receives
                    // message and title.
                    string fullMessage = Constant.ACTION.ShareText + System.Environment.NewLine + message + System.Environment.NewLine + Constant.C.C + System.Environment.NewLine + title;
                    Actions.SAction(this.CurrentScreen, Defaults.ActionType.NavigationOut, fullMessage, Defaults.ActionSubType.Share);
                    // The share runs in a later main-thread pass and is awaited there, so this
                    // handler returns before the share sheet opens.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await VelraVan.Code.Utilities.ShareUri(message, title, true);
                            btnPlayAyatLoading = false;
                            this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnShare_Clicked)), Constant.CALL_FROM_MAIN_THREAD);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                btnPlayAyatLoading = false;
                this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnShare_Clicked)));
            }
        }
        /// <summary>
        /// Paints every container of the panel with the primary colour setting; a new container
        /// added to the layout needs its own line here to follow the theme.
        /// </summary>
        internal void ApplyThemeColors()
        {
            try
            {
                Color? color = Utilities.GetPrimaryColorSetting();
                Utilities.ApplyBackgroundColor(this.stlMain, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlMain1, color, false, false);
                Utilities.ApplyBackgroundColor(this.grdMain, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlMain2, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlAyat, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlMore2, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlMain0, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlMore1, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlPlayAyat, color, false, false);
                Utilities.ApplyBackgroundColor(this.stlSurahName, color, false, false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ApplyThemeColors)));
            }
        }
        /// <summary>
        /// Plays the shown ayat directly when possible, or first opens the ayat search popup when
        /// no number is chosen or another surah is playing.
        /// </summary>
        private void btnGoToTxtAudio_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A chosen number with no current surah borrows the playing surah.
                if (this.txtNumValue != string.Empty && this.CurrentSurahId == -1 && this.PlayingSurahId != -1)
                {
                    this.CurrentSurahId = this.PlayingSurahId;
                }
                // For example, with txtNumValue "5", CurrentSurahId 2, PlayingSurahId 3 and no
                // ayat playing, the popup opens; with CurrentSurahId 3 the ayat plays at once.
                if (this.txtNumValue == string.Empty || (!SurahList.sharedAudioPlayer.IsAyatPlaying && this.CurrentSurahId != this.PlayingSurahId))
                {
                    SearchAyat(true);
                }
                else
                {
                    GoToAyat(false, this.CurrentSurahId);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnGoToTxtAudio_Clicked)));
            }
        }
        /// <summary>
        /// Plays ayat txtNumValue of surahId and enters go-to-ayat mode. With isSetAyatNumber it
        /// animates the button when the played ayat differs from the previous number.
        /// </summary>
        private void GoToAyat(bool isSetAyatNumber, int surahId)
        {
            try
            {
                // Set before the play call, so the arrows are enabled even if the play does not
                // start.
                this.isGoToAyatClick = true;
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.PlayAyat(this.txtNumValue, surahId.ToString());
                // The surah is recorded only if the shared player reports that an ayat is now
                // playing right after the call.
                if (SurahList.sharedAudioPlayer.IsAyatPlaying)
                {
                    this.audioPlayerActualAyatId = surahId;
                }
                if (isSetAyatNumber && SurahList.sharedAudioPlayer.IsAyatPlaying && this.txtNumValue != this.txtNumValueOld)
                {
                    Utilities.AnimateImageButtonAsync(this.btnGoToTxtAudio, 50u, 6d);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(GoToAyat)));
            }
        }
        /// <summary>
        /// Ignored while isInit is true during InitializeComponent. Otherwise the toggle shows or
        /// hides the stlMain0 row and logs the new value.
        /// </summary>
        private void SetAudioQariSwitch_OnChanged(object sender, ToggledEventArgs e)
        {
            try
            {
                if (!isInit)
                {
                    Actions.SAction(this.CurrentScreen, Defaults.ActionType.Settings, e.Value.ToString(), Defaults.ActionSubType.SliderPosition);
                    this.stlMain0.IsVisible = e.Value;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SetAudioQariSwitch_OnChanged)));
            }
        }
        /// <summary>
        /// Asks the shared player to load for the current screen; the call is not awaited, so this
        /// handler returns immediately.
        /// </summary>
        private void GoToSurahListButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SurahList.sharedAudioPlayer.LoadAsync(this.CurrentScreen);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(GoToSurahListButton_Clicked)));
            }
        }
        /// <summary>
        /// Raises OnGoToAyat with no subscribers being a no-op; any exception from a subscriber is
        /// swallowed without logging.
        /// </summary>
        public void GoToAyat(int surahId, int ayatId)
        {
            try
            {
                OnGoToAyat?.Invoke(surahId, ayatId);
            }
            catch
            {

            }
        }
        #region Goto Ayat
        /// <summary>
        /// This button always goes through the popup and plays the chosen ayat afterwards.
        /// </summary>
        private void btnGoToTxt_Clicked(object sender, EventArgs e)
        {
            try
            {
                SearchAyat(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnGoToTxt_Clicked)));
            }
        }
        #endregion
        /// <summary>
        /// Opens a popup listing the ayats of the resolved surah, or of the range in range mode,
        /// and stores the chosen ayat number. With expandAfterSearch it then plays that ayat.
        /// Returns without a popup when no ayats are found.
        /// </summary>
        private async void SearchAyat(bool expandAfterSearch)
        {
            try
            {
                // The playing surah wins first, and the Ayat screen's range end or open surah can
                // override it next.
                if (this.CurrentSurahId != this.PlayingSurahId && this.PlayingSurahId != -1)
                {
                    this.CurrentSurahId = this.PlayingSurahId;
                }
                if (this.CurrentScreen == Defaults.Screen.Ayat && this.IsRangeMode && this.RangeStartSurahId != -1 && this.RangeEndSurahId != -1 && this.CurrentSurahId != this.RangeEndSurahId)
                {
                    this.CurrentSurahId = this.RangeEndSurahId;
                }
                else if (this.CurrentScreen == Defaults.Screen.Ayat && this.AyatSurahId != -1 && this.CurrentSurahId != this.AyatSurahId)
                {
                    this.CurrentSurahId = this.AyatSurahId;
                }
                // With nothing resolved, the search defaults to surah 1.
                if (this.CurrentSurahId == -1)
                {
                    this.CurrentSurahId = 1;
                }
                int surahId = this.CurrentSurahId;
                List<Ayat> surahAyat = null;
                // In range mode the list spans the range start to end and the selection is
                // attributed to the range end surah.
                if (this.CurrentScreen == Defaults.Screen.Ayat && this.IsRangeMode && this.RangeStartSurahId != -1 && this.RangeEndSurahId != -1)
                {
                    surahAyat = QuranDatabase.GetInstance().GetAyatsInRangeAlt(this.RangeStartSurahId, this.RangeEndSurahId);
                    surahId = this.RangeEndSurahId;
                }
                else
                {
                    surahAyat = QuranDatabase.GetInstance().GetAyatsByRevelation(this.CurrentSurahId);
                }
                // An empty or null result returns without showing a popup.
                if (surahAyat == null || surahAyat.Count <= 0)
                {
                    return;
                }
                foreach (Ayat ayat in surahAyat)
                {
                    // Each entry is shown as its ayat id, the SUR prefix, the ayat start and the
                    // SUR_END suffix.
                    ayat.Display = ayat.AyatId.ToString() + Constant.SUR.SUR + ayat.AyatStart + Constant.SUR.SUR_END;
                }
                String surahName = string.Empty;
                Surah s = SurahList.FindSurah(surahId);
                if (s != null)
                {
                    surahName = s.SurahName + Defaults.SurahNameSeparator + Constant.SUR.SUR + s.SurahId.ToString();
                }
                SearchPopup popup = new SearchPopup(surahAyat, Defaults.EnmSearchType.AudioAyat, Utilities.GetResourceLng(Constant.TITLES.GO_TO), Defaults.Screen.Ayat, surahName);
                if (popup != null)
                {
                    await Utilities.PushPopupAsync(popup);
                    // Awaits the popup's close task; the selection counts only when both Value and
                    // Display are non-empty, so a dismissed popup changes nothing.
                    KeyValueDisplay selectResult = Utilities.OrDefaultKeyValue(await popup.PopupClosedTask); 
                    if (selectResult != null && !string.IsNullOrEmpty(selectResult.Value) && !string.IsNullOrEmpty(selectResult.Display))
                    {
                        // Sets the shared player's show-ayat-init flag only when an ayat is
                        // already playing.
                        if (SurahList.sharedAudioPlayer.IsAyatPlaying)
                        {
                            SurahList.sharedAudioPlayer.SetShowAyatInit(true);
                        }
                        this.txtNumValueOld = this.txtNumValue;
                        this.txtNumValue = selectResult.Value;
                        this.txtNum.Text = this.txtNumValue;
                        this.btnAudioPlayerPlayAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                        this.stlPlayAyat.IsVisible = this.btnAudioPlayerPlayAyat.IsVisible;
                        this.btnGoToAyat.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                        this.btnFavourite.IsVisible = this.lblAudioSurahName.Text.Length > 0;
                        this.imgAudioSideInfo.IsVisible = this.lblAudioSurahName.Text.Length > 0 && !(this.CurrentScreen == Defaults.Screen.Ayat);
                        Actions.SAction(this.CurrentScreen, Defaults.ActionType.Jump, Constant.ACTION.SurahID + surahId + Constant.ACTION.AyatID + this.txtNumValue + Constant.ACTION.AyatIDOld + this.txtNumValueOld + Constant.ACTION.Value + selectResult.Value + Constant.ACTION.Display + selectResult.Display, Defaults.ActionSubType.Ayat, this.txtNumValue, this.txtNumValueOld);
                        // Plays the chosen ayat with animation enabled; otherwise only the number
                        // changes until the user plays it.
                        if (expandAfterSearch)
                        {
                            GoToAyat(true, surahId);
                        }
                        SetBtnAyatOpacity();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SearchAyat)));
            }
        }
        /// <summary>
        /// Animates the audio icon button with the helper's parameters 70 and 7; the animation call
        /// is not awaited.
        /// </summary>
        internal void ResizeAudioIcon()
        {
            try
            {
                Utilities.AnimateImageButtonAsync(this.btnAudioIcon, 70u, 7d);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ResizeAudioIcon)));
            }
        }
        /// <summary>
        /// Toggles the favourite flag of the current reciter's audio for the playing surah,
        /// creating a queue item from the reciter record if none is stored. It then refreshes the
        /// icons and notifies screens through MessagingCenter.
        /// </summary>
        private void btnFavourite_Clicked(object sender, EventArgs e)
        {
            try
            {
                AudioQueue audioQueue = DalUser.GetDbUser.GetAudioByReciterAndSurah(AudioPlayerCustom.ReciterKey, SurahList.sharedAudioPlayer.SurahId);
                // A missing queue item is built from the reciter found by key; if the reciter is
                // not found either, nothing is toggled.
                if (audioQueue == null)
                {
                    Reciters rec = MoreDatabase.GetInstance().FindReciterByKey(AudioPlayerCustom.ReciterKey);
                    if (rec != null)
                    {
                        audioQueue = Audio.CreateAudioQueueItem(rec, SurahList.sharedAudioPlayer.SurahId.ToString(), Constant.SUR.FAV);
                    }
                }
                if (audioQueue != null)
                {
                    // The toggled item returned by ToggleFavourite replaces the local reference,
                    // so the check below reads the new flag.
                    audioQueue = AudioPlayerCustom.ToggleFavourite(this.CurrentScreen, audioQueue);
                    SurahList.sharedAudioPlayer.RefreshFavouriteIcon();
                    SurahList.sharedAudioPlayer.NotifyScreensChanged();
                    // A newly favourited item goes to the AUDIO_D channel when favourite-all is
                    // enabled; every other case, including unfavouriting, goes to AUDIOQUEUE.
                    if (audioQueue.IsFavourite == 1 && Audio.IsFavouriteAllEnabled())
                    {
                        MessagingCenter.Send<object, AudioQueue>(this, Constant.AUDIO_D, audioQueue);
                    }
                    else
                    {
                        MessagingCenter.Send<object, AudioQueue>(this, Constant.AUDIOQUEUE, audioQueue);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnFavourite_Clicked)));
            }
        }
        /// <summary>
        /// Opens the help screen with a message in Arabic, French or the default language, each
        /// followed by the user-agent string. The busy flag, spinner and help button are restored
        /// in a finally block once navigation ends.
        /// </summary>
        private void btnHelp_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!btnPlayAyatLoading)
                {
                    btnPlayAyatLoading = true;
                    if (this.CurrentScreen == Defaults.Screen.Ayat)
                    {
                        // On the Ayat screen a pending scroll is flagged before leaving, for
                        // AyatList to act on.
                        AyatList.IsScrollPending = true;
                    }
                    this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = true;
                    this.btnHelp.IsVisible = false;
                    Actions.SAction(this.CurrentScreen, Defaults.ActionType.Help, null, Defaults.ActionSubType.Show);
                    string customMsg = Defaults.CustomMessageDef + Utilities.BuildUserAgent(true);
                    string playItemDetail = Constant.CommonStrings.MsgPlayItem + Utilities.BuildUserAgent(true);
                    if (Utilities.IsAr())
                    {
                        customMsg = Defaults.CustomMessageDefAr + Utilities.BuildUserAgent(true);
                        playItemDetail = Constant.CommonStrings.MsgPlayItemAr + Utilities.BuildUserAgent(true);
                    }
                    else if (Utilities.IsFr())
                    {
                        customMsg = Defaults.CustomMessageDefFr + Utilities.BuildUserAgent(true);
                        playItemDetail = Constant.CommonStrings.MsgPlayItemFr + Utilities.BuildUserAgent(true);
                    }
                    // Navigation runs in a later main-thread pass; the finally block restores the
                    // UI whether it succeeds or fails.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await Utilities.NavigateToScreenAsync(this.Navigation, this.CurrentScreen, Utilities.GetResourceLng(Constant.TXT.play_item), customMsg, true, true, playItemDetail, false, false, false);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnHelp_Clicked)), Constant.CALL_FROM_MAIN_THREAD);
                        }
                        finally
                        {
                            btnPlayAyatLoading = false;
                            this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                            this.btnHelp.IsVisible = true;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                btnPlayAyatLoading = false;
                this.btnHelp.IsVisible = true;
                this.activityIndicatorCustom.IsVisible = this.activityIndicatorCustom.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnHelp_Clicked)));
            }
        }
        /// <summary>
        /// Re-applies the image sources of the four stateful buttons through
        /// Utilities.ChangeImgSrc.
        /// </summary>
        internal void ApplyButtonImages()
        {
            try
            {
                Utilities.ChangeImgSrc(this.btnExpandCollapse);
                Utilities.ChangeImgSrc(this.btnAudioPlayerPlay);
                Utilities.ChangeImgSrc(this.btnFavourite);
                Utilities.ChangeImgSrc(this.btnAudioPlayerPlayAyat);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(ApplyButtonImages)));
            }
        }
        /// <summary>
        /// Hides the element named sliderMinSwitch in the parent when it is an
        /// AudioPlayerController, then logs the minimize action. A null Parent throws, which is
        /// logged.
        /// </summary>
        private void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                object found = this.Parent.FindByName("sliderMinSwitch");
                if (found != null)
                {
                    AudioPlayerController controller = found as AudioPlayerController;
                    if (controller != null)
                    {
                        controller.IsVisible = false;
                    }
                }
                Actions.SAction(this.CurrentScreen, Defaults.ActionType.Audio, Constant.ACTION.MinAudioSlider, Defaults.ActionSubType.Player, Constant.ACTION.AyatIDNew, this.CurrentSurahId.ToString(), this.audioPlayerActualAyatId.ToString(), this.txtNumValue.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(Back_Clicked)));
            }
        } 
        /// <summary>
        /// Forwards to the current page's scroll toggle on the Audio, AudioManager and Juz screens;
        /// on other screens the tap does nothing.
        /// </summary>
        private void btnScrollEnds_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (CurrentScreen == Defaults.Screen.Audio)
                {
                    Audio.CurrentPage?.ToggleScrollEnds();
                } 
                else if (CurrentScreen == Defaults.Screen.AudioManager)
                {
                    AudioManager.CurrentPage?.ToggleScrollEnds();
                }
                else if (CurrentScreen == Defaults.Screen.Juz)
                {
                    JuzList.currentInstance?.ToggleScrollEnd();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnScrollEnds_Clicked)));
            }
        }
        #region Events
        /// <summary>
        /// After an AUDIO_CONTINUE message both slider subscriptions are dropped until the next
        /// RefreshSliderEvents call.
        /// </summary>
        private void _OnAudioContinue(object sender)
        {
            try
            {
                RemoveSliderEvents();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Shows the message text as the reciter name and sends AUDIO_REFRESH from this control;
        /// errors are swallowed.
        /// </summary>
        private void _OnPreview(object sender, string msg)
        {
            try
            {
                this.lblReciterName.Text = msg;
                MessagingCenter.Send<object>(this, Constant.AUDIO_REFRESH);
            }
            catch
            {

            }
        }
        #endregion
        /// <summary>
        /// Timer callback that returns the double-tap counter to idle; returning false stops the
        /// timer after this single run.
        /// </summary>
        private bool ResetGoToAyatTaps()
        {
            this.goToAyatTapCount = -1;
            return false;
        }
    }

}
