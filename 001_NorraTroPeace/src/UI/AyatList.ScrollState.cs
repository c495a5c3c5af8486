/*
 * Saves and restores where the reader was on the ayat page, and keeps the page's current-position
 * fields in step with scrolling. On leaving, SaveRecentRead packs the reading mode, font, position
 * and range into one separator-joined config string and stores it in a Recent record. On return,
 * ParseSavedState reads that string back, and RestoreScrollState scrolls the active list and
 * reloads the bookmark. Scroll events from either list go through UpdateCurrentItem into
 * SelectFlexAyat or SelectAyat, which write the shared fields (CurrentAyatIndex, fromAyatIdList,
 * toAyatIdList, juzId) that SaveRecentRead later reads. Reinitialize sets the order of reset,
 * settings load and event subscription.
 */
using PanCardView.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Enums;
using static VelraVan.Code.Utilities;
using Utilities = NorraTro.Peace.Code.Utilities;
using Actions = NorraTro.Peace.Code.Actions;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        #region Method
        /// <summary>
        /// Get Bookmark/ReadMark 
        /// </summary>
        private (string light, int rowId, int rowPos, bool startSurah, bool startJuz, int resumeId) ParseSavedState()
        {
            (string light, int rowId, int rowPos, bool startSurah, bool startJuz, int resumeId) result = (default, rowId: -1, rowPos: -1, default, default, resumeId: -1);
            // Any failure below is logged, and whatever parts of the tuple were already filled are
            // returned; the defaults are null light and -1 for rowId, rowPos and resumeId.
            try
            {
                // The field indexes used here match the order SaveRecentRead writes: 0
                // readingMode, 2 currentIndex, 3 BismillahHeaderShown, 7 list scroll value, 8
                // FontChoice, 9 SpanFontSize, 10 subTag, 12 CurrentAyatIndex and 16 rowId. These
                // positions hold only while no earlier field is empty, because empty entries are
                // dropped by the split.
                if (!string.IsNullOrEmpty(configs))
                {
                    var data = configs.Split(new string[] { StringTable.GetString167() }, StringSplitOptions.RemoveEmptyEntries);
                    // Field 7 is the active list's ScrollToPositionExactValueLvc text. Two marker
                    // strings are replaced by a third, so the rest splits on commas into the row
                    // id and the in-row offset.
                    result.light = data[7].Replace(StringTable.GetString165(), StringTable.GetString18()).Replace(StringTable.GetString164(), StringTable.GetString18());
                    var split = result.light.Split(',');
                    result.rowId = Convert.ToInt32(split[0].Trim());
                    result.rowPos = Convert.ToInt32(split[1].Trim());
                    currentIndex = Convert.ToInt32(data[2]);
                    BismillahHeaderShown = Convert.ToBoolean(data[3]);
                    // Older saved strings may have fewer fields, so index 16 is read only when it
                    // exists. It holds the rowId that SaveRecentRead appends last.
                    if (data.Length > 16)
                    {
                        resumeFocusId = Convert.ToInt32(data[16]);
                    }
                    // When the saved reading mode, font, size or text tag differ from the current
                    // settings, and the controlling setting allows it, the saved values replace
                    // the current ones. That keeps the restored scroll position matching the
                    // layout it was measured in. A toast then reports the change.
                    if (HasSettingsChanged())
                    {
                        if (data[0] != readingMode) readingMode = data[0];
                        if (data[8] != FontChoice)
                        {
                            FontChoice = data[8];
                            FontFamilyName = Utilities.GetFontTag(FontChoice);
                        }
                        //size
                        if (data[9] != SpanFontSize.ToString()) SpanFontSize = Convert.ToInt32(data[9]);
                        //subtag
                        if (data[10] != subTag) subTag = data[10];
                        ShowToast(string.Format(Utilities.GetResourceLng(StringTable.GetString1442(), StringTable.GetString18()), Environment.NewLine), EnmToastLength.Long, false, null, EnmActionIntent.None);
                    }
                    // Index 12 holds the surah id (CurrentAyatIndex) at save time.
                    // RestoreScrollState uses it to find the Recent record.
                    if (data.Length > 12)
                    {
                        result.resumeId = Convert.ToInt32(data[12]);
                    }
                }
                else
                {
                    // With no saved config, the tuple's light stays null, so RestoreScrollState
                    // skips scrolling and only these start flags are set.
                    result.startSurah = true;
                    result.startJuz = true;
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3946())); }
            return result;
        }

        /// <summary>
        /// Set Bookmark/ReadMark 
        /// </summary>
        private void RestoreScrollState((string light, int rowId, int rowPos, bool startSurah, bool startJuz, int resumeId) result)
        {
            try
            {
                // A null light means ParseSavedState found no saved config or failed before
                // reading field 7, so nothing is restored.
                if (result.light != null)
                {
                    // Only the list that matches the reading mode is scrolled: the primary list
                    // for continuous reading, and the secondary list otherwise.
                    if (IsContinuousReading())
                        ayatListView.ScrollToPositionExactLvc(result.rowId, result.rowPos);
                    else
                        ayatListView2.ScrollToPositionExactLvc(result.rowId, result.rowPos);
                    // The Recent record is chosen in this order: an explicit recentId, then the
                    // surah id saved in the config (resumeId), then the current surah. The first
                    // matching Read entry is used.
                    Recent rec = null;
                    if (recentId != -1)
                        rec = DalUser.GetDbUser.GetRecentById(recentId);
                    else if (result.resumeId != -1)
                        rec = DalUser.GetDbUser.GetRecentsByTypeAndSurah(EnmRecentType.Read.ToString(), result.resumeId).FirstOrDefault();
                    else
                        rec = DalUser.GetDbUser.GetRecentsByTypeAndSurah(EnmRecentType.Read.ToString(), CurrentAyatIndex).FirstOrDefault();
                    if (rec != null)
                    {
                        // The bookmark is parsed into lastLightBlock so that SaveRecentRead can
                        // write it back as BookmarkInfo on exit.
                        lastLightBlock = ParseBookmark(rec);
                    }
                    UpdatePopupVisibility(false);
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3947())); }
        }

        /// <summary>
        /// On Page Disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            // Steps run in this order: playback is reset, then the position is saved while the
            // lists and position fields are still live, then the panel is closed and handlers are
            // removed. The shared audio player, the audio controller and the surah list are
            // updated last.
            base.OnDisappearing();
            try
            {
                ResetPlaybackState();
                SaveRecentRead(true);
                OnCloseClicked(null, null);
                UnsubscribeMessages();
                MessagingCenter.Send<object>(this, StringTable.GetString565());
                if (SurahList.sharedAudioPlayer != null)
                    SurahList.sharedAudioPlayer.CurrentScreen = Screen.Surah;
                if (Quran.audioController != null)
                    Quran.audioController.IsAudioReady = false;
                // The surah list's flow direction is reapplied only when no scroll is pending.
                if (!IsScrollPending && SurahList.activeInstance != null)
                {
                    SurahList.activeInstance.ApplyFlowDirection();
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString2733())); }
        }

        /// <summary>
        /// FinishTime is only passed through as text to the analytics action. The saved record is
        /// the same for true and false.
        /// </summary>
        private void SaveRecentRead(bool FinishTime)
        {
            try
            {
                // The time on the page is rounded to whole seconds before formatting; for example,
                // 125.6 s since LoadedAt becomes 126.
                var spanFinish = Math.Round((DateTime.UtcNow - LoadedAt).TotalSeconds, 0);
                Actions.SAction(Screen.Ayat, ActionType.Navigation, VelraVan.Code.Utilities.FormatTimeMinuteSeconds(spanFinish), ActionSubType.Exit, BuildAnalyticsCounters(), Utilities.GetDeviceDetails(), BuildAnalyticsSettings(), BuildRemarks(), auditValue.ToString(), FinishTime.ToString(), null, null, null);
                Actions.FlushScreenSettings(Screen.Ayat, Screen.Self);
                var abc = DependencyService.Get<IFacesCommon>().GetScreenInfo();
                var code = IsContinuousReading() ? ayatListView.ScrollToPositionExactValueLvc.ToString() : ayatListView2.ScrollToPositionExactValueLvc.ToString();
                // A range bound of 0 is stored as 1 in the ayat-list text, while the raw fields
                // are kept unchanged in the config and the record.
                var fromAyatId = fromAyatIdList == 0 ? 1 : fromAyatIdList;
                var toAyatId = toAyatIdList == 0 ? 1 : toAyatIdList;
                // If no ayat matches the current surah and starting ayat, only the analytics above
                // are sent, and no Recent record is written or updated.
                var ayat = global::Data.QuranDatabase.GetInstance().GetAyatBySurahAndNumber(CurrentAyatIndex, fromAyatIdList);
                if (ayat != null)
                {
                    var rowId = ayat.Id;
                    // In continuous mode with a real range, the text is from, separator, to; for
                    // example, ayats 3 to 7 give "3", separator, "7". Otherwise it is just the
                    // starting ayat, such as "3".
                    var ayatlist = IsContinuousReading() && fromAyatId != toAyatId ? fromAyatId + StringTable.GetString65() + toAyatId : fromAyatId.ToString();
                    // The field order here must stay in step with the indexes read by
                    // ParseSavedState and HasSettingsChanged. Moving or inserting a field shifts
                    // every later index.
                    var cf = readingMode + StringTable.GetString167() +
                    UseJustifiedAyatText + StringTable.GetString167() +
                    currentIndex + StringTable.GetString167() +
                    BismillahHeaderShown + StringTable.GetString167() +
                    selectedPage + StringTable.GetString167() +
                    resumeFocusId + StringTable.GetString167() +
                    abc + StringTable.GetString167() +
                    code + StringTable.GetString167() +
                    FontChoice + StringTable.GetString167() +
                    SpanFontSize + StringTable.GetString167() +
                    subTag + StringTable.GetString167() +
                    ayatlist + StringTable.GetString167() +
                    CurrentAyatIndex + StringTable.GetString167() +
                    juzId + StringTable.GetString167() +
                    fromAyatIdList + StringTable.GetString167() +
                    toAyatIdList + StringTable.GetString167() +
                    rowId;
                    // BookmarkInfo is the last bookmark block flattened into four separator-joined
                    // parts: the first item, the point's X and Y, and the third item.
                    var light = lastLightBlock.Item1 + StringTable.GetString167() + lastLightBlock.Item2.X + StringTable.GetString167() + lastLightBlock.Item2.Y + StringTable.GetString167() + lastLightBlock.Item3;
                    var su = SurahList.FindSurah(CurrentAyatIndex);
                    var rr = DalUser.GetDbUser.GetRecentsByTypeAndSurah(EnmRecentType.Read.ToString(), CurrentAyatIndex).FirstOrDefault();
                    // There is at most one Read record per surah as far as this lookup is
                    // concerned: the first match is updated, and a new one is inserted only when
                    // none exists.
                    if (rr == null)
                    {
                        rr = new Recent
                        {
                            Category = EnmRecentCategory.Quran.ToString(),
                            CategoryValue = su != null ? su.SurahName : string.Empty,
                            CategoryInfo = su != null ? su.SurahNameEn : string.Empty,
                            Type = EnmRecentType.Read.ToString(),
                            TypeValue = ayatlist,
                            IsJuz = BismillahHeaderShown ? 1 : 0,
                            SurahId = CurrentAyatIndex,
                            JuzId = juzId,
                            AyatId = fromAyatIdList,
                            CreatedOnUtc = DateTime.UtcNow.Ticks,
                            DateUtc = DateTime.UtcNow.Ticks,
                            Configs = cf,
                            FocusId = rowId,
                            BookmarkInfo = light,
                            IsActive = 1
                        };
                        DalUser.GetDbUser.InsertRecent(rr);
                    }
                    else
                    {
                        var id = rr.Id;
                        // The old bookmark is archived only when it is non-empty, starts with the
                        // marker string (compared in lower case), differs from the new bookmark,
                        // and no other record of this type and surah already holds it.
                        if (!string.IsNullOrEmpty(rr.BookmarkInfo) && !string.IsNullOrEmpty(light) && rr.BookmarkInfo.ToLower().StartsWith(StringTable.GetString237()) && rr.BookmarkInfo.ToLower() != light.ToLower())
                        {
                            if (DalUser.GetDbUser.GetRecentByBookmarkInfo(rr.Type, rr.SurahId, rr.BookmarkInfo) == null)
                            {
                                // The existing record is written again through InsertRecent with
                                // IsActive 0. rr.Id is then set back to the saved id, so the
                                // UpdateRecent below still targets the original record.
                                rr.IsActive = 0;
                                DalUser.GetDbUser.InsertRecent(rr);
                                rr.Id = id;
                            }
                        }
                        // On update, Category, CategoryValue, CategoryInfo and CreatedOnUtc are
                        // left as first inserted; only position, config and bookmark fields
                        // change.
                        rr.TypeValue = ayatlist;
                        rr.IsJuz = BismillahHeaderShown ? 1 : 0;
                        rr.SurahId = CurrentAyatIndex;
                        rr.JuzId = juzId;
                        rr.AyatId = fromAyatIdList;
                        rr.DateUtc = DateTime.UtcNow.Ticks;
                        rr.Configs = cf;
                        rr.FocusId = rowId;
                        rr.BookmarkInfo = light;
                        rr.IsActive = 1;
                        DalUser.GetDbUser.UpdateRecent(rr);
                    }
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3948())); }
        }

        /// <summary>
        /// Reinitialize page state
        /// </summary>
        private void Reinitialize()
        {
            // isReady is false while defaults and settings load and true before handlers are
            // attached. ResetState must run before LoadSettings, because it creates the
            // scrollTimer that LoadSettings hooks and configures.
            try
            {
                isReady = false;
                ResetState();
                LoadSettings();
                LoadToggleSetting(true);
                ApplyTheme();
                isReady = true;
                SubscribeMessages();
                SetLoadingIndicator(false);
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString566())); }
        }

        /// <summary>
        /// Subscribe messages and events
        /// </summary>
        private void SubscribeMessages()
        {
            // Each handler is removed before it is added, so calling this more than once, as
            // Reinitialize may, leaves a single subscription per message or event.
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString3862());
                MessagingCenter.Subscribe<object>(this, StringTable.GetString3862(), ShowPanel);
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString3863());
                MessagingCenter.Subscribe<object>(this, StringTable.GetString3863(), HidePanel);
                MessagingCenter.Unsubscribe<object, string>(this, StringTable.GetString223());
                MessagingCenter.Subscribe<object, string>(this, StringTable.GetString223(), ShowStatus);
                MessagingCenter.Unsubscribe<object, string>(this, StringTable.GetString218());
                MessagingCenter.Subscribe<object, string>(this, StringTable.GetString218(), HideStatus);
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString3949());
                MessagingCenter.Subscribe<object>(this, StringTable.GetString3949(), OnRetryTapped);
                ayatListView.LongClickedLvc -= OnListLongClicked;
                ayatListView.LongClickedLvc += OnListLongClicked;
                ayatListView.ScrolledLvc -= OnPrimaryListScrolled;
                ayatListView.ScrolledLvc += OnPrimaryListScrolled;
                ayatListView2.ScrolledLvc -= OnSecondaryListScrolled;
                ayatListView2.ScrolledLvc += OnSecondaryListScrolled;
                DependencyService.Get<IStateListener>().RequestAudioFocus -= OnAudioFocusChanged;
                DependencyService.Get<IStateListener>().RequestAudioFocus += OnAudioFocusChanged;
                audioPlayer.OnGoToAyat -= OnScrollPositionChanged;
                audioPlayer.OnGoToAyat += OnScrollPositionChanged;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString281()), StringTable.GetString1288()); }
        }
        /// <summary>
        /// Raised by the audio player's go-to-ayat event. Auto-scroll is turned off first, so the
        /// timed scrolling is stopped before the list jumps to the ayat.
        /// </summary>
        private void OnScrollPositionChanged(int srId, int targetAyatId)
        {
            try
            {
                if (isAlternateMode)
                {
                    ToggleAutoScroll(false, StringTable.GetString3950());
                }
                ScrollToAyat(srId, targetAyatId);
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3951()), StringTable.GetString1288()); }
        }

        /// <summary>
        /// Unsubscribe messages and events
        /// </summary>
        private void UnsubscribeMessages()
        {
            // This removes the handlers attached in SubscribeMessages, except the retry message,
            // which stays subscribed.
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString3862());
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString3863());
                MessagingCenter.Unsubscribe<object, string>(this, StringTable.GetString223());
                MessagingCenter.Unsubscribe<object, string>(this, StringTable.GetString218());
                DependencyService.Get<IStateListener>().RequestAudioFocus -= OnAudioFocusChanged;
                ayatListView.LongClickedLvc -= OnListLongClicked;
                ayatListView.ScrolledLvc -= OnPrimaryListScrolled;
                ayatListView2.ScrolledLvc -= OnSecondaryListScrolled;
                audioPlayer.OnGoToAyat -= OnScrollPositionChanged;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString282()), StringTable.GetString1288()); }
        }

        /// <summary>
        /// Scroll paused
        /// </summary>
        private void SendScrollPauseAction(string pausedStatus, string pausedNote)
        {
            // A pause is recorded only while auto-scroll is running and not already paused. The
            // status key stored in pausedStatusQ lets ScheduleScrollPauseCheck match the later
            // resume to this pause.
            try
            {
                if (isAlternateMode && !scrollFlag)
                {
                    scrollFlag = true;
                    pausedStatusQ = pausedStatus;
                    // Analytics are throttled: after one pause is reported, further pauses within
                    // ScrollPauseActionInterval seconds still set the flag but send no action.
                    if (lastHighlightTime.AddSeconds(ScrollPauseActionInterval) < DateTime.UtcNow)
                    {
                        lastHighlightTime = DateTime.UtcNow;
                        Actions.SAction(Screen.Ayat, ActionType.Settings, pausedStatus, ActionSubType.ScrollPause, BuildAnalyticsCounters(), null, null, pausedNote, VelraVan.Code.Constants.DefaultLabel, null, null, null, null);
                    }
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3952())); }

        }

        /// <summary>
        /// Scroll idle
        /// </summary>
        private void ScheduleScrollPauseCheck(string pausedStatus, string pausedNote)
        {
            // The timer state carries the page and the pause key, so the timer callback can act on
            // this page for the pause that was recorded.
            var state = new ScrollPauseTimerState
            {
                Page = this,
                ActionKey = pausedStatus,
                ScrollTag = pausedNote
            };
            try
            {
                // A resume is attempted only when auto-scroll is on, a pause is in effect, the
                // pause was recorded under this same key, and auto-resume is not globally
                // suppressed. Device.StartTimer then calls TryResumeScroll every two seconds while
                // it returns true.
                if (isAlternateMode && scrollFlag && pausedStatusQ == state.ActionKey && !VelraVan.Code.Constants.SuppressAutoResume)
                {
                    Device.StartTimer(new TimeSpan(0, 0, 2), state.TryResumeScroll);
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3953())); }
        }

        /// <summary>
        /// Audio focus changed
        /// </summary>
        private void OnAudioFocusChanged(object obj, Results results)
        {
            try
            {
                // Gaining audio focus schedules the resume check, and losing it records a pause.
                // Both use the same key, so a resume matches only a pause caused by focus loss.
                if (results.Result)
                {
                    ScheduleScrollPauseCheck(StringTable.GetString1288(), StringTable.GetString1225());
                }
                else if (!results.Result)
                {
                    SendScrollPauseAction(StringTable.GetString1288(), StringTable.GetString1225());
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3954())); }
        }

        /// <summary>
        /// The first visible index minus one is passed on, the same offset OnListLongClicked uses.
        /// Errors are discarded without logging, so a failed scroll tick does not stop later ones.
        /// </summary>
        private void OnPrimaryListScrolled(object sender, EventArgs e)
        {
            try
            {
                UpdateCurrentItem(ayatListView.FirstVisibleItemLvc - 1);
                ShowDebugInfo(ayatListView);
                UpdateButtonVisibility();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the primary handler but for the line-by-line list.
        /// </summary>
        private void OnSecondaryListScrolled(object sender, EventArgs e)
        {
            try
            {
                UpdateCurrentItem(ayatListView2.FirstVisibleItemLvc - 1);
                ShowDebugInfo(ayatListView2);
                UpdateButtonVisibility();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first ScrollCountThreshold scroll events only increment the counter. Once the
        /// counter reaches the threshold, each later event shows the popup.
        /// </summary>
        private void UpdateCurrentItem(int position)
        {
            try
            {
                if (scrollEventCount >= ScrollCountThreshold)
                {
                    UpdatePopupVisibility(true);
                }
                else if (scrollEventCount <= ScrollCountThreshold)
                {
                    scrollEventCount++;
                }
                // In continuous mode the position is looked up as an AyatFlex in the primary list.
                // Otherwise, and also when the primary list has no items source, it is looked up
                // as an Ayat in the secondary list.
                if (IsContinuousReading() && ayatListView.ItemsSource != null)
                {
                    var flex = CardViewExtensions.FindValue(ayatListView.ItemsSource, position) as AyatFlex;
                    if (flex != null)
                    {
                        SelectFlexAyat(flex);
                    }
                }
                else if (ayatListView2.ItemsSource != null)
                {
                    var ayat = CardViewExtensions.FindValue(ayatListView2.ItemsSource, position) as Ayat;
                    if (ayat != null)
                    {
                        SelectAyat(ayat);
                    }
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3955())); }
        }

        /// <summary>
        /// This fills the same position fields as SelectAyat, but for a block of several ayats.
        /// </summary>
        private void SelectFlexAyat(AyatFlex item)
        {
            try
            {
                var fromAyat = item.AyatId;
                var toAyat = item.AyatId;
                var surah = item.SurahId;
                // AyatIdList holds blocks of "surah,ayat" split on any character of the separator
                // string. The first block gives the surah and the starting ayat, and the last
                // gives the ending ayat. For example, blocks "2,5", "2,6" and "2,7" give surah 2,
                // from 5, to 7. Without blocks, the item's own AyatId and SurahId are used for
                // both ends.
                var blocks = item.AyatIdList.Split(StringTable.GetString167().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (blocks.Length != 0)
                {
                    var parts = blocks[0].Split(',');
                    if (parts.Length != 0)
                    {
                        surah = Convert.ToInt32(parts[0]);
                        fromAyat = Convert.ToInt32(parts[1]);
                    }
                    parts = blocks[blocks.Length - 1].Split(',');
                    if (parts.Length != 0)
                    {
                        toAyat = Convert.ToInt32(parts[1]);
                    }
                }
                // These fields are what SaveRecentRead later stores, so each scroll tick moves the
                // saved position.
                CurrentAyatIndex = surah;
                fromAyatIdList = fromAyat;
                toAyatIdList = toAyat;
                defaultAyatId = fromAyat;
                juzId = item.JuzId;
                isSurahEnd = item.IsSurahEnd;
                isJuzEnd = item.IsJuzEnd;
                firstVisibleIndex = ayatListView.FirstVisibleItemLvc;
                SelectedAudioUrl = BuildAnalyticsCounters();
                if (Quran.audioController != null)
                {
                    // In range mode (BismillahHeaderShown), the controller gets a range from
                    // currentIndex to this surah; otherwise both bounds are -1. The ayat display
                    // is refreshed only while surah audio is not active, so it does not override
                    // the display of playing audio.
                    var surahChanged = !(Quran.audioController.CurrentSurahId == surah);
                    Quran.audioController.CurrentSurahId = surah;
                    Quran.audioController.IsRangeMode = BismillahHeaderShown;
                    Quran.audioController.RangeStartSurahId = BismillahHeaderShown ? currentIndex : -1;
                    Quran.audioController.RangeEndSurahId = BismillahHeaderShown ? surah : -1;
                    if (!SurahList.sharedAudioPlayer.IsSurahAudioActive())
                    {
                        Quran.audioController.UpdateAyatDisplay(surahChanged, defaultAyatId.ToString());
                    }
                }
                // With BismillahHeaderShown, a change of surah shows surah info; without it, a
                // change of juz shows juz info. Each is shown once per change, tracked by the
                // last-scrolled-to fields.
                if (BismillahHeaderShown && item.SurahId != lastSurahScrolledTo)
                {
                    lastSurahScrolledTo = item.SurahId;
                    ShowSurahInfo(lastSurahScrolledTo);
                }
                if (!BismillahHeaderShown && item.JuzId != lastJuzScrolledTo)
                {
                    lastJuzScrolledTo = item.JuzId;
                    ShowJuzInfo(lastJuzScrolledTo);
                }
                // SetCurrentAyatNumber is called with the page number whenever it differs from
                // lastPageScrolledTo, which is not updated in this method.
                if (lastPageScrolledTo != item.PageNo)
                {
                    SetCurrentAyatNumber(item.PageNo);
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3955())); }
        }

        /// <summary>
        /// This is the single-ayat version of SelectFlexAyat: the range is from the item's ayat to
        /// the same ayat. The audio and info updates follow the same rules.
        /// </summary>
        private void SelectAyat(Ayat item)
        {
            try
            {
                CurrentAyatIndex = item.SurahId;
                fromAyatIdList = item.AyatId;
                toAyatIdList = item.AyatId;
                defaultAyatId = item.AyatId;
                juzId = item.JuzId;
                isSurahEnd = item.IsSurahEnd;
                isJuzEnd = item.IsJuzEnd;
                firstVisibleIndex = ayatListView2.FirstVisibleItemLvc;
                SelectedAudioUrl = BuildAnalyticsCounters();
                if (Quran.audioController != null)
                {
                    var surahChanged = !(Quran.audioController.CurrentSurahId == item.SurahId);
                    Quran.audioController.CurrentSurahId = item.SurahId;
                    Quran.audioController.IsRangeMode = BismillahHeaderShown;
                    Quran.audioController.RangeStartSurahId = BismillahHeaderShown ? currentIndex : -1;
                    Quran.audioController.RangeEndSurahId = BismillahHeaderShown ? item.SurahId : -1;
                    if (!SurahList.sharedAudioPlayer.IsSurahAudioActive())
                    {
                        Quran.audioController.UpdateAyatDisplay(surahChanged, defaultAyatId.ToString());
                    }
                }
                if (BismillahHeaderShown && item.SurahId != lastSurahScrolledTo)
                {
                    lastSurahScrolledTo = item.SurahId;
                    ShowSurahInfo(lastSurahScrolledTo);
                }
                if (!BismillahHeaderShown && item.JuzId != lastJuzScrolledTo)
                {
                    lastJuzScrolledTo = item.JuzId;
                    ShowJuzInfo(lastJuzScrolledTo);
                }
                if (lastPageScrolledTo != item.PageNo)
                {
                    SetCurrentAyatNumber(item.PageNo);
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3955())); }
        }

        /// <summary>
        /// List long clicked
        /// </summary>
        private void OnListLongClicked(object sender, EventArgs e)
        {
            try
            {
                // The long-clicked position is used with the same minus-one offset as the scroll
                // handlers. The guard keeps that index below the flexItems count before the items
                // are read.
                if (flexItems != null && flexItems.Count > ayatListView.LongClickedPositionLvc - 1)
                {
                    var itemAtLongClickedPosition = flexItems[ayatListView.LongClickedPositionLvc - 1];
                    // The pressed block's ayats are loaded into the overlay panel, which is then
                    // made visible and animated in.
                    LoadAyats(itemAtLongClickedPosition.AyatIdList);
                    overlayPanel.IsVisible = true;
                    Utilities.AnimateViewAsync(overlayPanel, 70, 7);
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3956())); }
        }

        /// <summary>
        /// Map Default Values
        /// </summary>
        private void ResetState()
        {
            // These defaults are overwritten by LoadSettings during Reinitialize. The scroll
            // timing values here hold only until then.
            try
            {
                kissHomeExitFunction = false;
                actionDoubledFlag = false;
                FontFamilyName = ChoiceTitleKey.FontHafs;
                FontChoice = ChoiceTitleKey.FontHafs;
                subTag = ChoiceTitleKey.TextUthmani;
                SpanFontSize = fontSizeMedium;
                LabelFontSize = fontSizeSmall;
                BismillahHeaderShown = false;
                currentIndex = -1;
                lastSurahScrolledTo = -1;
                lastJuzScrolledTo = -1;
                lastPageScrolledTo = -1;
                // lastCalledTime is set ActionCooldownSeconds in the past, so the cooldown already
                // counts as expired when the page starts.
                lastCalledTime = DateTime.UtcNow.AddSeconds(-ActionCooldownSeconds);
                LoadedAt = DateTime.UtcNow;
                defaultAyatId = -1;
                fromAyatIdList = -1;
                CurrentAyatIndex = -1;
                juzId = -1;
                isSurahEnd = 0;
                isJuzEnd = 0;
                SelectedAudioUrl = BuildAnalyticsCounters();
                isReady = false;
                isAlternateMode = false;
                scrollIntervalTime = 4000;
                scrollInterval = 70;
                scrollIntervalTimer = 1000;
                scrollIntervalTimerThreshold = 8000;
                scrollIntervalTimerParkingPeriod = Convert.ToInt32(GetSettings(StringTable.GetString3957(), DefaultScrollSpeed.ToString()));
                // A fresh timer is created on each reset. LoadSettings attaches its Elapsed
                // handler and interval and leaves it stopped.
                scrollTimer = new System.Timers.Timer();
                PageAyats = null;
                PageAyatsAll = null;
                flexItems = null;
                HideAllLabels = false;
                ShowPageFrame = true;
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3958())); }
        }
        /// <summary>
        /// Get selection values from Db that affect the UI behavior
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                LoadedAt = DateTime.UtcNow;
                Language = GetSettings(StringTable.GetString3325(), Languages.En);
                FontChoice = Utilities.GetFontTag();
                FontFamilyName = Utilities.GetFontTag(FontChoice);
                // An empty font tag is turned into null rather than kept as an empty family name.
                if (FontFamilyName == string.Empty)
                    FontFamilyName = null;
                subTag = GetSettings(StringTable.GetString245(), ChoiceTitleKey.TextUthmani);
                SpanFontSize = Convert.ToInt32(GetSettings(StringTable.GetString3422(), fontSizeMedium.ToString()));
                LabelFontSize = Convert.ToInt32(GetSettings(StringTable.GetString3424(), fontSizeSmall.ToString()));
                swRecitationMark.IsToggled = Convert.ToBoolean(GetSettings(StringTable.GetString277(), StringTable.GetString233()));
                ayatListView2.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                swUseJustifiedAyatText.IsEnabled = EnableJustifiedText;
                swUseJustifiedAyatText.IsToggled = EnableJustifiedText && UseJustifiedAyatText;
                readingMode = GetSettings(StringTable.GetString2640(), ChoiceTitleKey.ReadingContinuous);
                // With the bottom panel hidden, continuous reading is switched to line mode, and
                // the change is saved to settings so it persists.
                if (!ShowBottomPanel)
                {
                    bottomPanel.IsVisible = false;
                    if (IsContinuousReading())
                    {
                        readingMode = ChoiceTitleKey.ReadingLine;
                        SetSettings(StringTable.GetString2640(), readingMode);
                    }
                }

                UpdateIcons();
                // Jump scrolling moves in large steps on a long interval, while continuous
                // scrolling uses small steps.
                if (GetSettings(StringTable.GetString241(), ChoiceTitleKey.ScrollContinuous) == ChoiceTitleKey.ScrollJump)
                {
                    scrollIntervalTime = Convert.ToInt32(GetSettings(StringTable.GetString242(), StringTable.GetString3959()));
                    scrollInterval = 70;
                    scrollIntervalTimer = 1000;
                    scrollIntervalTimerThreshold = 8000;
                    scrollIntervalTimerParkingPeriod = 1000;
                }
                else
                {
                    scrollIntervalTime = Convert.ToInt32(GetSettings(StringTable.GetString242(), StringTable.GetString3438()));
                    scrollInterval = 1;
                    scrollIntervalTimer = 2;
                    scrollIntervalTimerThreshold = 80;
                    scrollIntervalTimerParkingPeriod = Convert.ToInt32(GetSettings(StringTable.GetString3957(), DefaultScrollSpeed.ToString()));
                    // In continuous mode the interval must exceed the timer step by more than the
                    // parking period. Otherwise the stored interval is raised to parking plus step
                    // and read again. For example, with parking 50, step 2 and interval 40, 38 is
                    // within 50, so 52 is stored and used.
                    if (scrollIntervalTime - scrollIntervalTimer <= scrollIntervalTimerParkingPeriod)
                    {
                        SetSettings(StringTable.GetString242(), (scrollIntervalTimerParkingPeriod + scrollIntervalTimer).ToString());
                        scrollIntervalTime = Convert.ToInt32(GetSettings(StringTable.GetString242(), StringTable.GetString3438()));
                    }
                }
                // Speed is the interval divided by the timer step, such as 4000 / 1000 = 4 in jump
                // mode.
                Actions.LastScrollSpeed = Math.Round((double)(scrollIntervalTime / scrollIntervalTimer), 0);
                Actions.LastFontSize = SpanFontSize;
                Actions.LastFontSizeTranslation = LabelFontSize;
                // The handler is removed before it is added, so repeated loads keep one Elapsed
                // subscription. The interval is in milliseconds, and the timer is stopped with the
                // pause state cleared, so auto-scroll starts from an unpaused state.
                scrollTimer.Elapsed -= OnAutoScrollTick;
                scrollTimer.Elapsed += OnAutoScrollTick;
                scrollTimer.Interval = scrollIntervalTime;
                scrollTimer.Stop();
                scrollFlag = false;
                pausedStatusQ = string.Empty;
                // The stored setting says whether labels are shown, so HideAllLabels is its
                // inverse.
                HideAllLabels = !Convert.ToBoolean(GetSettings(StringTable.GetString3428(), StringTable.GetString233()));
                ShowPageFrame = Convert.ToBoolean(GetSettings(StringTable.GetString3434(), StringTable.GetString237()));
                swShowPageFrame.IsToggled = ShowPageFrame;
                swAyatSearchArabic.IsToggled = Convert.ToBoolean(GetSettings(StringTable.GetString2641(), StringTable.GetString233()));
                lblResumeNote.IsVisible = readingMode == ChoiceTitleKey.ReadingLine;
                swAutoplayNext.IsToggled = Convert.ToBoolean(GetSettings(StringTable.GetString267(), StringTable.GetString233()));
                SpanCharacterSpacing = Convert.ToDouble(GetSettings(StringTable.GetString549(), DefaultCharacterSpacing.ToString()));
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3960())); }
        }
        #endregion
        #region Helper
        private void ApplyRtlAlignment(LabelCustom lbl)
        {
            try
            {
                // Only Arabic gets this change. The label is switched to start alignment and
                // StartAndExpand only if it is not already start-aligned.
                if (Language == Languages.Ar)
                {
                    if (lbl.HorizontalTextAlignment != TextAlignment.Start)
                    {
                        lbl.HorizontalOptions = LayoutOptions.StartAndExpand;
                        lbl.HorizontalTextAlignment = TextAlignment.Start;
                    }
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString569())); }
        }

        /// <summary>
        /// This returns false for an empty config, for a failure while parsing, or when the
        /// controlling setting is off.
        /// </summary>
        private bool HasSettingsChanged()
        {
            try
            {
                if (!string.IsNullOrEmpty(configs))
                {
                    var ps_ = configs.Split(new string[] { StringTable.GetString167() }, StringSplitOptions.RemoveEmptyEntries);
                    // The length test counts characters of the whole config string, not fields.
                    // Only fields 0, 8, 9 and 10 (reading mode, font, size and text tag) are
                    // compared with the current values.
                    if (configs.Length > 10 && Convert.ToBoolean(GetSettings(StringTable.GetString2923(), StringTable.GetString237())))
                    {
                        if (ps_[0] != readingMode
                        || ps_[8] != FontChoice
                        || ps_[9] != SpanFontSize.ToString()
                        || ps_[10] != subTag)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, GetCurrentMethod(StringTable.GetString3945())); }
            return false;
        }
        #endregion
    }
}
