/*
 * Starts, toggles and chains Quran audio playback for this player control, either a whole surah
 * (PlayFromButton) or a single ayat (PlayAyat). Both entry points first ask the platform
 * IStateListener for audio gain and pause the other mode. They then resolve a local file path, and
 * fall back to a formatted streaming source when that file is missing, was empty and got deleted,
 * or cannot be read without storage permission. Both load the source through GetAudioPlayer and
 * register OnPlayerPrepared and OnAudioFocusChanged. OnPlayerPrepared starts playback and uses up
 * the one-shot autoPlayNoneMode. OnPlaybackCompleted saves progress and, depending on
 * autoPlayMode, sets autoPlayNoneMode and calls ContinueSequence for the next ayat or surah. Flags
 * such as IsPlayingSurah, IsAyatPlaying, isPaused, isAyatMode and audioKey are shared by all these
 * methods and are copied into every SendAction log entry.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom : ContentView
    {
        /// <summary>
        /// Only an ImageButtonCustom whose CommandParameter is a Surah or an AudioQueue can select
        /// a new surah. Any other param leaves the stored paths unchanged, so the call ends in the
        /// pause, resume or reload decision at the bottom for the current source.
        /// IsContextSameAduio matters only when the surah did not change; it then moves
        /// CurrentButton to the tapped button.
        /// </summary>
        internal void PlayFromButton(object param, bool IsContextSameAduio)
        {
            try
            {
                // The result is a tuple: Item1 says whether gain was granted, and Item2 is text
                // that is only logged in the failure branch. Nothing below runs without gain.
                var result = Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioGain();
                if (result.Item1)
                {

                    // An ayat that is playing is paused before switching to surah mode, so the two
                    // modes never play at the same time.
                    MessagingCenter.Send<object>(this, StringTable.Zi());
                    if (IsAyatPlaying)
                        PauseAudio(true);
                    isAyatMode = false;
                    // Storage permission is read again on every call. It controls deleting empty
                    // files, using the local file and inserting the AudioQueue row below.
                    hasStoragePermission = DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);

                    ImageButtonCustom ibButtom = null;

                    if (param != null && param is ImageButtonCustom)
                    {
                        ibButtom = param as ImageButtonCustom;
                    }

                    if (ibButtom != null)
                    {
                        if (ibButtom.CommandParameter != null)
                        {
                            var item = ibButtom.CommandParameter as Surah;

                            if (item == null)
                            {
                                // A queued item also switches the reciter (ReciterKey is
                                // lower-cased, and reciterId and reciterIsExternal are set from
                                // it). This happens before the path comparison, so the comparison
                                // uses the queued reciter.
                                var itemQ = ibButtom.CommandParameter as AudioQueue;
                                if (itemQ != null)
                                {
                                    item = SurahList.FindSurah(itemQ.SurahId);
                                    ReciterKey = itemQ.ReciterKey.ToLower();
                                    reciterId = Convert.ToInt32(AudioProcessor.B(ReciterKey));
                                    reciterIsExternal = itemQ.IsExternal;
                                }
                            }

                            // Removes the "reciter key plus separator" prefix, for both the
                            // default and the current reciter, from audioFilePath so only the
                            // surah part is left. For example, defaultReciterKey + separator + X
                            // becomes X, which is then compared with the part AudioProcessor.A
                            // builds for this surah.
                            var TempAudioSource = audioFilePath.Replace(defaultReciterKey + StringTable.GetString28(), string.Empty).Replace(ReciterKey + StringTable.GetString28(), string.Empty);
                            bool isNewSurah = false;

                            if (item != null)
                            {
                                if (TempAudioSource != AudioProcessor.A(reciterIsExternal, item.SurahId) || ReciterKey != defaultReciterKey)
                                {

                                    descriptionLabel.IsVisible = false;
                                    #region Inline if
                                    // While the permission request runs, IsBusy and IsDisposed are
                                    // set, and hasStoragePermission takes whatever the request
                                    // returns.
                                    if (!hasStoragePermission)
                                    {
                                        IsBusy = true;
                                        IsDisposed = true;
                                        hasStoragePermission = Utilities.A().RequestStoragePermission(ActionSubType.PlaySurah, CurrentScreen);
                                    }
                                    #endregion

                                    if (IsPlayingSurah)
                                        PauseAudio(true);

                                    // Clearing isPaused makes the decision at the end take the
                                    // load branch for the new surah instead of resuming the old
                                    // one.
                                    isPaused = false;
                                    CurrentButton = ibButtom;
                                    SurahId = item.SurahId;

                                    RefreshFavouriteIcon();

                                    // currentTitle and audioSourceUrl get the same text. The
                                    // subtitle puts the number first in both layouts, but only the
                                    // non-RTL layout includes the English surah name.
                                    currentTitle = item.SurahName + Defaults.QQ + StringTable.GetString28() + item.SurahId.ToString();
                                    audioSourceUrl = item.SurahName + Defaults.QQ + StringTable.GetString28() + item.SurahId.ToString();
                                    currentSubtitle = (Utilities.IsRtl() ? item.SurahId.ToString() + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ur(), StringTable.GetString18()) + StringTable.GetString142() + item.SurahName : item.SurahId.ToString() + StringTable.GetString28() + item.SurahNameEn + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ur(), StringTable.GetString18()) + StringTable.GetString142() + item.SurahName);

                                    audioFilePath = ReciterKey + StringTable.GetString28() + AudioProcessor.A(reciterIsExternal, item.SurahId);
                                    currentSource = AudioProcessor.A(ReciterKey, AudioProcessor.A(reciterIsExternal, item.SurahId));
                                    currentFilePath = currentSource;
                                    isNewSurah = true;
                                }
                            }

                            // With the same surah and reciter, only the button reference moves to
                            // the tapped button; playback state is left for the decision below.
                            if (!isNewSurah && IsContextSameAduio && item != null && audioFilePath == ReciterKey + StringTable.GetString28() + AudioProcessor.A(reciterIsExternal, item.SurahId))
                            {
                                CurrentButton = ibButtom;
                            }
                        }
                    }

                    // fi stays null when no surah path is known yet. The fallback and database
                    // steps are then skipped, and currentSource is used as it is.
                    FileInfo fi = null;

                    if (!string.IsNullOrEmpty(currentFilePath))
                    {
                        fi = new FileInfo(currentFilePath);
                        // A zero-length file is deleted only when permission is held. Refresh
                        // updates fi.Exists so the deleted file sends the code into the fallback
                        // below.
                        if (hasStoragePermission && fi != null && fi.Exists && fi.Length == 0)
                        {
                            fi.Delete();
                            fi.Refresh();
                        }
                    }

                    // -1 means the size is unknown. The AudioQueue row below is only built when
                    // the file exists, so its Size is always a real length.
                    currentFileSize = -1;
                    if (fi != null && fi.Exists)
                    {
                        currentFileSize = fi.Length;
                    }

                    // The fallback runs when the file is missing, or when it exists but cannot be
                    // used because permission is missing.
                    if (fi != null && (!fi.Exists || (fi.Exists && !hasStoragePermission)))
                    {
                        var rn = AudioProcessor.B(ReciterKey);

                        #region Handle Error File Not Found Online & Offline
                        // Surah 1 with the StringTable.xq() reciter and no file tries the file
                        // extracted by ExtractAudioFile and uses its Item2 path when Item1 reports
                        // success.
                        if (!fi.Exists && ReciterKey == StringTable.xq() && SurahId == 1 && ExtractAudioFile().Item1)
                        {
                            currentSource = ExtractAudioFile().Item2;
                        }
                        else if (AudioProcessor.A(ReciterKey, SurahId))
                        {
                            // Builds a streaming source from the format string AudioProcessor.b
                            // returns for rn, filled with the surah id and rn, plus the user-agent
                            // suffix.
                            currentSource = string.Format(AudioProcessor.b(rn), SurahId.ToString(), rn) + Utilities.BuildUserAgent(false);
                        }
                        else
                        {
                            // isLoadDefaultError becomes true only when a local replacement is
                            // found: first the StringTable.xq() reciter's file for this surah,
                            // then, for surah 1, the extracted file. Otherwise the final streaming
                            // format below is used.
                            bool isLoadDefaultError = false;

                            if (hasStoragePermission)
                            {
                                currentSource = AudioProcessor.A(StringTable.xq(), AudioProcessor.A(0, SurahId));

                                if (!string.IsNullOrEmpty(currentSource))
                                {
                                    FileInfo fiLocal = new FileInfo(currentSource);
                                    if (fiLocal != null && fiLocal.Exists && fiLocal.Length > 0)
                                    {
                                        isLoadDefaultError = true; // default Fatiha

                                    }
                                    else if (SurahId == 1)
                                    {
                                        var tempData = ExtractAudioFile();
                                        isLoadDefaultError = tempData.Item1; // offline default Fatiha
                                        currentSource = tempData.Item2;
                                    }
                                }
                            }

                            if (!isLoadDefaultError)
                            {
                                // The last fallback fills the StringTable.GetString226() format
                                // with the surah id and 1.
                                currentSource = string.Format(AudioProcessor.b(StringTable.GetString226()), SurahId.ToString(), 1) + Utilities.BuildUserAgent(false);
                            }
                        }
                        #endregion

                        // OnResumeRequested runs on a thread-pool task, and only when no surah is
                        // playing.
                        if (!IsPlayingSurah)
                            Task.Run(OnResumeRequested);
                    }

                    // A local file with permission that has no queue row for this reciter and
                    // surah gets one, so the database knows about the downloaded file.
                    if (fi != null && fi.Exists && hasStoragePermission)
                    {
                        var tempAudioQueue = DalUser.GetDbUser.GetAudioByReciterAndSurah(ReciterKey, SurahId);
                        if (tempAudioQueue == null)
                        {
                            var surahName = SurahList.FindSurah(SurahId);
                            if (surahName != null)
                            {
                                var tempReciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(ReciterKey);
                                // IsExternal is taken from the reciter record when it is found,
                                // and otherwise from reciterIsExternal set earlier.
                                int PlayOnlyAyatCount = tempReciter != null ? tempReciter.IsExternal : reciterIsExternal;
                                tempAudioQueue = new AudioQueue()
                                {
                                    IsDown = 1,
                                    SurahId = SurahId,
                                    ReciterKey = ReciterKey.ToLower(),
                                    ReciterEn = tempReciter != null ? tempReciter.ReciterEn : string.Empty,
                                    ReciterAr = tempReciter != null ? tempReciter.ReciterAr : string.Empty,
                                    IsExternal = PlayOnlyAyatCount,
                                    SurahName = surahName.SurahName,
                                    SurahNameEn = surahName.SurahNameEn,
                                    SurahInfo = surahName.SurahName + StringTable.GetString142() + surahName.SurahNameEn + StringTable.GetString142() + surahName.AlternateAr + StringTable.GetString142() + surahName.AlternateEn + StringTable.GetString142() + surahName.MeaningEn + StringTable.GetString142() + surahName.MeaningEnEx + StringTable.GetString142() + surahName.Remarks,
                                    SurahInfoVer = Defaults.oi,
                                    Size = currentFileSize,
                                    IsOffline = tempReciter != null ? (tempReciter.ReciterKey.ToLower() == StringTable.xq() ? 1 : 0) : 0
                                };
                                // After the insert, the static fields Audio.reciterCheckPending,
                                // Audio.reciterKey, AudioManager.ty and AudioManager.tZ are set
                                // from the new row.
                                DalUser.GetDbUser.InsertAudioQueue(tempAudioQueue);
                                Audio.reciterCheckPending = true;
                                Audio.reciterKey = tempAudioQueue.ReciterKey;
                                AudioManager.ty = true;
                                AudioManager.tZ = tempAudioQueue.ReciterKey;
                            }
                        }
                    }

                    // The progress timer is stopped before the decision and restarted only in the
                    // load branch.
                    SetProgressTimer(false);

                    // Playing means pause; paused means resume; otherwise currentSource is loaded
                    // from the start. Pause and resume are logged before they are carried out.
                    if (IsPlayingSurah)
                    {
                        SendAction(CurrentScreen, GetExtras(), null, ActionSubType.Pause, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                        PauseAudio(true);
                    }
                    else if (isPaused)
                    {
                        SendAction(CurrentScreen, GetExtras(), null, ActionSubType.Resume, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                        ResumeAudio(true, false);
                    }
                    else
                    {
                        SetProgressTimer(true);
                        ScheduleStateUpdate(true);
                        positionSlider.IsEnabled = false;
                        RefreshPositionLabel(true);

                        // A source containing the StringTable.ZJ() marker is also passed to
                        // EnqueueCurrentSurah, posted to the main thread.
                        if (currentSource.Contains(StringTable.ZJ()))
                            Device.BeginInvokeOnMainThread(EnqueueCurrentSurah);

                        if (!string.IsNullOrEmpty(currentSource))
                        {
                            // The loader replaces the play button until OnPlayerPrepared hides the
                            // loader again.
                            loadingIndicator.IsVisible = loadingIndicator.IsRunning = true;
                            isLoaderVisible = loadingIndicator.IsVisible;
                            playButton.IsVisible = !isLoaderVisible;
                            GetAudioPlayer().Load(currentSource);
                            // Removing the handler before adding it keeps exactly one subscription
                            // across repeated calls. In C#, removing a handler that is not
                            // attached does nothing.
                            GetAudioPlayer().PlayerPrepared -= OnPlayerPrepared;
                            GetAudioPlayer().PlayerPrepared += OnPlayerPrepared;
                            Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioFocus -= OnAudioFocusChanged;
                            Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioFocus += OnAudioFocusChanged;
                            defaultReciterKey = ReciterKey;
                            VelraVan.Code.Utilities.SetSettings(StringTable.yw(), defaultReciterKey);
                            isPaused = false;
                            IsPlayingSurah = true;
                            isNotificationNeeded = false;
                            isPendingPlay = false;
                            // ProcessAudioTask runs in the background, and only when permission is
                            // held.
                            if (hasStoragePermission)
                                Task.Run(ProcessAudioTask);
                        }
                    }
                }
                else
                {
                    // When gain is refused, a FocusFailed entry is logged with Item2 as the
                    // subscreen, a localized message is passed to AudioProcessor.a, and a state
                    // update is scheduled.
                    SendAction(CurrentScreen, Defaults.ActionType.Audio, result.Item2, ActionSubType.FocusFailed, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    AudioProcessor.a(Utilities.GetResourceLng(StringTable.lq(), StringTable.GetString18()));
                    ScheduleStateUpdate(true);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so state set before the failure stays
                // as it was.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zj()));
            }
        }




        /// <summary>
        /// AyatNo and SurahNo must be numeric strings. Convert.ToInt32 throws on other text, and
        /// the exception ends in the catch below. The context is created before the try and later
        /// passed as method groups to RestartPlayer and ScheduleDelayedPlay.
        /// </summary>
        internal void PlayAyat(string AyatNo, string SurahNo)
        {
            var context = new AyahPlaybackContext();
            context.Owner = this;
            context.SurahNumber = SurahNo;
            try
            {
                var result = Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioGain();
                if (result.Item1)
                {

                    MessagingCenter.Send<object>(this, StringTable.Zi());
                    if (IsPlayingSurah)
                        PauseAudio(true);
                    isAyatMode = true;

                    // An ayat number the database does not know is replaced by
                    // StringTable.GetString226() before the key is built.
                    if (global::Data.QuranDatabase.GetInstance().GetAyatBySurahAndNumber(Convert.ToInt32(SurahNo), Convert.ToInt32(AyatNo)) == null)
                    {
                        AyatNo = StringTable.GetString226();
                    }

                    // Surah and ayat are each padded to three digits, so surah "2", ayat "255"
                    // gives "002255". PadLeft does not cut strings that are already longer.
                    var totalAyatCode = SurahNo.PadLeft(3, '0') + AyatNo.PadLeft(3, '0');
                    var ibActionTaken = false;

                    hasStoragePermission = DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);

                    SetProgressTimer(false);
                    // Tapping the ayat that is already playing only pauses it; the whole load path
                    // in the else block is skipped.
                    if (totalAyatCode == audioKey && IsAyatPlaying)
                    {
                        PauseAudio(true);
                        ibActionTaken = true;
                    }
                    else
                    {
                        // Moving to a different ayat clears a pending loading flag, so the new
                        // ayat is loaded instead of resumed.
                        if (audioKey != totalAyatCode && isAyatLoading)
                            isAyatLoading = false;

                        audioKey = totalAyatCode;

                        var appPath = DependencyService.Get<VelraVan.Code.IFacesCommon>().GetInternalStorageRootPath(false);
                        // The local path joins the internal storage root, Defaults.Pv,
                        // StringTable.xq(), the padded surah folder and the six-digit key, with
                        // StringTable.ZK() appended.
                        ayatFilePath = appPath + Defaults.Pv + StringTable.xq() + StringTable.GetString115() + SurahNo.PadLeft(3, '0') + StringTable.GetString115() + totalAyatCode + StringTable.ZK();

                        FileInfo fi = null;

                        if (!string.IsNullOrEmpty(ayatFilePath))
                        {
                            fi = new FileInfo(ayatFilePath);
                            // An empty file is handled the same way as for surahs: it is deleted
                            // with permission and refreshed so it counts as missing.
                            if (hasStoragePermission && fi != null && fi.Exists && fi.Length == 0)
                            {
                                fi.Delete();
                                fi.Refresh();
                            }
                        }

                        currentFileSize = -1;
                        if (fi != null && fi.Exists)
                        {
                            currentFileSize = fi.Length;
                        }

                        if (fi != null && (!fi.Exists || (fi.Exists && !hasStoragePermission)))
                        {
                            // The streaming source fills the format with the ayat number, the
                            // surah number, 1 and the key, then appends the user-agent suffix.
                            // RestartPlayer is started in the background only when no ayat is
                            // playing.
                            ayatFilePath = string.Format(AudioProcessor.A(Defaults.PX, ref AudioProcessor.OA), Convert.ToInt32(AyatNo), Convert.ToInt32(SurahNo).ToString(), 1, totalAyatCode) + Utilities.BuildUserAgent(false);
                            if (!IsAyatPlaying)
                            {
                                Task.Run(context.RestartPlayer);
                            }
                        }

                        // A different ayat that is still playing is paused and its loading flag
                        // cleared, so the code below loads the new one instead of resuming.
                        if (IsAyatPlaying)
                        {
                            SendAction(CurrentScreen, Defaults.ActionType.AudioAyat, ayatFilePath, ActionSubType.Pause, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), totalAyatCode, BuildStateSnapshot(), isAyatMode.ToString(), null);
                            PauseAudio(true);
                            isAyatLoading = false;
                        }
                        // ibActionTaken is false on this path, so only isAyatLoading decides
                        // between resume and a fresh load.
                        if (isAyatLoading && ibActionTaken == false)
                        {
                            SendAction(CurrentScreen, Defaults.ActionType.AudioAyat, ayatFilePath, ActionSubType.Resume, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), totalAyatCode, BuildStateSnapshot(), isAyatMode.ToString(), null);
                            ResumeAudio(true, false);
                        }
                        else
                        {
                            // SurahId follows the ayat's surah, so the favourite icon and titles
                            // match it.
                            SurahId = Convert.ToInt32(SurahNo);
                            RefreshFavouriteIcon();

                            Surah obj = SurahList.FindSurah(SurahId);
                            if (obj != null)
                            {
                                currentTitle = obj.SurahName + Defaults.QQ + StringTable.GetString28() + obj.SurahId.ToString();
                                audioSourceUrl = obj.SurahName + Defaults.QQ + StringTable.GetString28() + obj.SurahId.ToString();
                                // Same title layout as for surahs, with the ayat label and AyatNo
                                // appended to the subtitle.
                                currentSubtitle = (Utilities.IsRtl() ? obj.SurahId.ToString() + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ur(), StringTable.GetString18()) + StringTable.GetString142() + obj.SurahName + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ll(), StringTable.GetString18()) + StringTable.GetString28() + AyatNo : obj.SurahId.ToString() + StringTable.GetString28() + obj.SurahNameEn + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ur(), StringTable.GetString18()) + StringTable.GetString142() + obj.SurahName + StringTable.GetString28() + Utilities.GetResourceLng(StringTable.Ll(), StringTable.GetString18()) + StringTable.GetString28() + AyatNo);
                            }

                            SetProgressTimer(true);
                            ScheduleStateUpdate(true);
                            positionSlider.IsEnabled = false;
                            RefreshPositionLabel(true);

                            if (!string.IsNullOrEmpty(ayatFilePath))
                            {
                                loadingIndicator.IsVisible = loadingIndicator.IsRunning = true;
                                isLoaderVisible = loadingIndicator.IsVisible;
                                playButton.IsVisible = !isLoaderVisible;
                                GetAudioPlayer().Load(ayatFilePath);
                                GetAudioPlayer().PlayerPrepared -= OnPlayerPrepared;
                                GetAudioPlayer().PlayerPrepared += OnPlayerPrepared;
                                Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioFocus -= OnAudioFocusChanged;
                                Xamarin.Forms.DependencyService.Get<IStateListener>().RequestAudioFocus += OnAudioFocusChanged;
                                // IsAyatPlaying is set as soon as loading starts, before the
                                // player is prepared.
                                isAyatLoading = false;
                                IsAyatPlaying = true;
                                isNotificationNeeded = false;
                                // A source containing the StringTable.ZJ() marker asks for storage
                                // permission if it is missing, then posts ScheduleDelayedPlay to
                                // the main thread.
                                if (ayatFilePath.Contains(StringTable.ZJ()))
                                {
                                    if (!hasStoragePermission)
                                    {
                                        IsBusy = true;
                                        IsDisposed = true;
                                        hasStoragePermission = Utilities.A().RequestStoragePermission(ActionSubType.PlayAyat, CurrentScreen);
                                    }

                                    Device.BeginInvokeOnMainThread(context.ScheduleDelayedPlay);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The failure log joins ayatFilePath and Item2. Unlike the surah path, no
                    // state update is scheduled here.
                    SendAction(CurrentScreen, Defaults.ActionType.AudioAyat, ayatFilePath + StringTable.GetString110() + result.Item2, ActionSubType.FocusFailed, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    AudioProcessor.a(Utilities.GetResourceLng(StringTable.lq(), StringTable.GetString18()));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Ye()));
            }
        }

        /// <summary>
        /// Forwards every argument unchanged, in the same order, to Actions.SAction; s3 to s9
        /// default to null. Callers pass state text, remarks, timing, reciter key, favourite, audio
        /// key, snapshot and the ayat-mode flag.
        /// </summary>
        private void SendAction(NorraTro.Peace.Code.Defaults.Screen screen, NorraTro.Peace.Code.Defaults.ActionType type, string subscreen, NorraTro.Peace.Code.Defaults.ActionSubType? actionSubtype, string s1, string s2, string s3 = null, string s4 = null, string s5 = null, string s6 = null, string s7 = null, string s8 = null, string s9 = null)
        {
			NorraTro.Peace.Code.Actions.SAction(screen, type, subscreen, actionSubtype, s1, s2, s3, s4, s5, s6, s7, s8, s9);
        }

        /// <summary>
        /// In this file, isAudioLoaded is set only when focus is lost while surah audio is active.
        /// Regaining focus therefore resumes only playback that this handler paused, and never
        /// playback the user paused.
        /// </summary>
        private void OnAudioFocusChanged(object sender, Results e)
        {
            try
            {
                if (e.Result && isAudioLoaded)
                {
                    isAudioLoaded = false;
                    SendAction(CurrentScreen, Defaults.ActionType.AudioFocus, StringTable.Zk() + e.ResultInfo, ActionSubType.Play, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    ResumeAudio(true, false);

                }
                else if (!e.Result && IsSurahAudioActive())
                {
                    isAudioLoaded = true;
                    SendAction(CurrentScreen, Defaults.ActionType.AudioFocus, StringTable.ZL() + e.ResultInfo, ActionSubType.Pause, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                    PauseAudio(true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zl()));
            }
        }

        /// <summary>
        /// A missing, null or invalid path makes File.Exists return false rather than throw. Ayat
        /// mode checks ayatFilePath and surah mode checks currentFilePath. If building the text
        /// fails, the fixed StringTable.ZQ() text is returned.
        /// </summary>
        private string BuildStateSnapshot()
        {
            try
            {
                string xyz = File.Exists(currentFilePath) ? StringTable.ZM() : StringTable.yk();

                if (isAyatMode)
                {
                    xyz = File.Exists(ayatFilePath) ? StringTable.ZM() : StringTable.yk();
                }

                return StringTable.Zm() + isAyatMode.ToString() + StringTable.ZN() + IsPlayingSurah.ToString() + StringTable.Zn() + IsAyatPlaying.ToString() + StringTable.ZO() + xyz + StringTable.Zo() + hasStoragePermission.ToString() + StringTable.ZP() + autoPlayNoneMode.ToString().Replace(StringTable.Mk(), string.Empty) + StringTable.Zp() + autoPlayMode.ToString().Replace(StringTable.Mk(), string.Empty);
            }
            catch
            {
                return StringTable.ZQ(); // default string 
            }
        }

        #region Player Functions
        /// <summary>
        /// The play buttons are refreshed with isPendingReset. The other screens are notified only
        /// on the first state change.
        /// </summary>
        internal void RefreshState(bool mPlayerStateFirstHit)
        {
            try
            {
                ApplyButtonStyles();
                UpdateAutoPlayButton();
                UpdatePlayButtons(isPendingReset);

                if (mPlayerStateFirstHit)
                {
                    NotifyScreensChanged();
                }
            }
            catch(Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Yb()));
            }
        }

        /// <summary>
        /// The saved setting defaults to AutoPlayNext and is compared with enum names. An unknown
        /// value leaves autoPlayMode and the icon unchanged. The resulting icon is then copied to
        /// each of up to four other player instances held in static fields, skipping any that are
        /// null.
        /// </summary>
        void UpdateAutoPlayButton()
        {
            try
            {
                var tempAutoPlayResult = VelraVan.Code.Utilities.GetSettings(StringTable.Zq(), Defaults.EnmAudio.AutoPlayNext.ToString());
                if (tempAutoPlayResult == Defaults.EnmAudio.AutoPlayNext.ToString())
                {
                    autoPlayMode = Defaults.EnmAudio.AutoPlayNext;
                    Utilities.A(autoPlayButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt823()));
                }
                else if (tempAutoPlayResult == Defaults.EnmAudio.AutoPlayStop.ToString())
                {
                    autoPlayMode = Defaults.EnmAudio.AutoPlayStop;
                    Utilities.A(autoPlayButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt821()));
                }
                else if (tempAutoPlayResult == Defaults.EnmAudio.AutoPlayRepeat.ToString())
                {
                    autoPlayMode = Defaults.EnmAudio.AutoPlayRepeat;
                    Utilities.A(autoPlayButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt822()));
                }

                if (Quran.audioController != null)
                {
                    Quran.audioController.SetAudioIconSource(autoPlayButton.Source);
                    Quran.audioController.RefreshButtonImages();
                }

                if (JuzList.activeAudioPlayer != null)
                {
                    JuzList.activeAudioPlayer.SetAudioIconSource(autoPlayButton.Source);
                    JuzList.activeAudioPlayer.RefreshButtonImages();
                }

                if (Audio.ActivePlayer != null)
                {
                    Audio.ActivePlayer.SetAudioIconSource(autoPlayButton.Source);
                    Audio.ActivePlayer.RefreshButtonImages();
                }

                if (AudioManager.ActivePlayer != null)
                {
                    AudioManager.ActivePlayer.SetAudioIconSource(autoPlayButton.Source);
                    AudioManager.ActivePlayer.RefreshButtonImages();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ZR()));

            }
        }

        /// <summary>
        /// The loader is hidden, and progress time, ayahNumber and pageNumber are reset for the new
        /// source. None, Next and Previous resume with the second flag true. Other modes resume
        /// with it false and then log through PlayAutoPlayAction. The mode is then reset to
        /// AutoPlayNone so it applies to one load only, and the recent entry is saved with 0.
        /// </summary>
        private void OnPlayerPrepared(object sender, EventArgs args)
        {
            try
            {
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                isLoaderVisible = loadingIndicator.IsVisible;
                lastProgressTime = null;
                positionSlider.IsEnabled = false;
                RefreshPositionLabel(true);
                ayahNumber = 0;
                pageNumber = 0;

                if (autoPlayNoneMode == Defaults.EnmAudio.AutoPlayNone || autoPlayNoneMode == Defaults.EnmAudio.AutoPlayNext || autoPlayNoneMode == Defaults.EnmAudio.AutoPlayPrevious)
                {
                    ResumeAudio(true, true);
                }
                else
                {
                    ResumeAudio(true, false);
                    PlayAutoPlayAction(autoPlayNoneMode);
                }

                autoPlayNoneMode = Defaults.EnmAudio.AutoPlayNone;

                SaveListenedRecent(0, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zr()));
            }
        }

        /// <summary>
        /// Maps the one-shot mode to a logged ActionSubType. AutoPlayStop and unlisted values log
        /// nothing. Its only caller in this file never passes None, Next or Previous.
        /// </summary>
        void PlayAutoPlayAction(Defaults.EnmAudio temp)
        {
            try
            {
                if (temp == Defaults.EnmAudio.AutoPlayNone)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.Play, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }
                else if (temp == Defaults.EnmAudio.AutoPlayNext)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.PlayNext, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }
                else if (temp == Defaults.EnmAudio.AutoPlayNextAuto)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.PlayNextAuto, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }
                else if (temp == Defaults.EnmAudio.AutoPlayPrevious)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.PlayPrevious, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }
                else if (temp == Defaults.EnmAudio.AutoPlayRepeat)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.PlayRepeat, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ZS()));
            }
        }

        /// <summary>
        /// Progress is saved (recent entry with 3) before the playing flags are cleared. Finish is
        /// logged only for surahs. A pending playlist selection in Audio.ReciterSelectPopup
        /// suppresses auto-continue. Next and Repeat set autoPlayNoneMode before ContinueSequence,
        /// so the next OnPlayerPrepared logs PlayNextAuto or PlayRepeat.
        /// </summary>
        private void OnPlaybackCompleted(object sender, EventArgs args)
        {
            try
            {
                RefreshPositionLabel(true);
                SaveSettings();
                SaveListenedRecent(3, true);
                UpdatePlayButtons(false);
                ScheduleStateUpdate(true);
                IsPlayingSurah = false;
                IsAyatPlaying = false;
                isNotificationNeeded = true;
                ShowPlaybackNotification(true);

                if (!isAyatMode)
                {
                    SendAction(CurrentScreen, GetExtras(), null, ActionSubType.Finish, BuildStateText(), Remarks(), SurahTiming(), ReciterKey, IsFavouriteFormatted(), audioKey, BuildStateSnapshot(), isAyatMode.ToString(), null);
                }

                bool isAudioPlaylistIsPlaying = false;
                if (Audio.ReciterSelectPopup != null)
                {
                    isAudioPlaylistIsPlaying = Audio.ReciterSelectPopup.HasPendingSelection;
                }

                if (autoPlayMode == Defaults.EnmAudio.AutoPlayNext && !isAudioPlaylistIsPlaying)
                {
                    autoPlayNoneMode = Defaults.EnmAudio.AutoPlayNextAuto;
                    ContinueSequence(false);
                }
                else if (autoPlayMode == Defaults.EnmAudio.AutoPlayRepeat && !isAudioPlaylistIsPlaying)
                {
                    autoPlayNoneMode = Defaults.EnmAudio.AutoPlayRepeat;
                    ContinueSequence(false);
                }

                if (autoPlayMode == Defaults.EnmAudio.AutoPlayStop)
                {
                    // In Stop mode nothing continues; the button animates and each other player
                    // that exists resizes its icon.
                    Utilities.AnimateImageButtonAsync(autoPlayButton, 70, 7);
                    Quran.audioController?.ResizeAudioIcon();
                    JuzList.activeAudioPlayer?.ResizeAudioIcon();
                    Audio.ActivePlayer?.ResizeAudioIcon();
                    AudioManager.ActivePlayer?.ResizeAudioIcon();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.Zs()));
            }
        }

        /// <summary>
        /// isAyatMode chooses between the next ayat and the next surah, and isPlayerPageSwitch is
        /// passed through unchanged.
        /// </summary>
        void ContinueSequence(bool isPlayerPageSwitch)
        {
            try
            {
                if (isAyatMode)
                {
                    PlayNextAyat(isPlayerPageSwitch);
                }
                else
                {
                    PlayNextSurah(isPlayerPageSwitch);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ZT()));
            }
        }
        #endregion
    }
}
