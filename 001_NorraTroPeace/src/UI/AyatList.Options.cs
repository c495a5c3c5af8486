/*
 * Part of the AyatList page that drives its bookmark picker, setting switches, info labels, back
 * button and navigation buttons. LoadAyats fills cmbYourBookmark and keeps bookmarkSurahIds in
 * step with it, so that GetSelectedAyat can turn the chosen entry back into an Ayat once one of
 * the Bookmark, Copy or Share handlers has stored an action type and focused the picker. The
 * setting handlers follow one pattern: they do nothing until isReady is set, then log the change
 * through Actions.SAction, save it with SetSettings and, where the display depends on it, call
 * RefreshList. The justified-text and full-screen handlers also hold isRefreshQueued while they
 * work, so the same path is not entered again until they finish. OnBackButtonPressed closes the
 * topmost open layer and consumes the press, and only falls back to the base page when nothing was
 * open.
 */
using Data;
using Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        #region Ayat List

        /// <summary>
        /// Parallel to cmbYourBookmark.Items: index 0 holds -1 for the prompt entry, and every
        /// later index holds the surah id of the picker item at that same index. GetSelectedAyat
        /// depends on this, so every item added to the picker must be matched by exactly one Add
        /// here.
        /// </summary>
        private readonly List<int> bookmarkSurahIds = new List<int>();

        /// <summary>
        /// Rebuilds the picker from one of two sources. If args is null, it uses the ayats loaded
        /// on the page (PageAyats). Otherwise it parses args as a list of "surah,ayat" entries. If
        /// both PageAyats and args are null, only the prompt entry is left and isAyatList is not
        /// changed.
        /// </summary>
        private void LoadAyats(string args)
        {
            try
            {
                // Both lists are cleared and re-seeded together so that their indices stay
                // aligned.
                cmbYourBookmark.Items.Clear();
                bookmarkSurahIds.Clear();
                bookmarkSurahIds.Add(-1);
                cmbYourBookmark.Items.Add(Utilities.GetResourceLng(StringTable.StringAt2018(), StringTable.GetString18()));
                // mySurahId caches the last looked-up surah, so a run of ayats from the same surah
                // costs only one SurahList lookup.
                Surah mySurah = null; int mySurahId = -1;

                if (PageAyats != null && args == null)
                {
                    foreach (Ayat bmax in PageAyats)
                    {
                        if (bmax.SurahId != mySurahId)
                        {
                            mySurahId = bmax.SurahId;
                            mySurah = SurahList.GetSurahs().FirstOrDefault(x => x.SurahId == mySurahId);
                        }


                        // Ayats with AyatId 0 are skipped, as are ayats whose surah id has no
                        // match in SurahList; in both cases neither list grows.
                        if (bmax.AyatId != 0 && mySurah is not null)
                        {
                            cmbYourBookmark.Items.Add(bmax.AyatId + StringTable.GetString28() + bmax.AyatStart + StringTable.GetString3058());
                            // bookmarkSurahId ends up holding the surah of the last entry added.
                            bookmarkSurahId = mySurah.SurahId;
                            bookmarkSurahIds.Add(mySurah.SurahId);
                        }
                    }
                    // isAyatList false marks that the picker was filled from the page;
                    // OnBackButtonPressed only rebuilds it when this flag is true.
                    isAyatList = false;
                }
                else if (args is not null)
                {
                    // Entries are split on the characters of a string-table value, with empty
                    // pieces dropped. Each piece is then split on ',' into a surah number and an
                    // ayat number.
                    var bks = args.Split(StringTable.GetString167().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    foreach (var bk in bks)
                    {
                        var bk2 = bk.Split(',');

                        if (bk2 is not null && bk2.Length > 0 && Convert.ToInt32(bk2[0]) != mySurahId)
                        {
                            mySurahId = Convert.ToInt32(bk2[0]);
                            mySurah = SurahList.GetSurahs().FirstOrDefault(x => x.SurahId == mySurahId);
                        }

                        // Entries with no ayat part, or with ayat 0, add nothing to the picker.
                        if (bk2 is not null && bk2.Length > 1 && Convert.ToInt32(bk2[1]) != 0 && mySurah is not null)
                        {
                            var ayat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(mySurah.SurahId, Convert.ToInt32(bk2[1]));
                            if (ayat is not null)
                            {
                                cmbYourBookmark.Items.Add(ayat.AyatId + StringTable.GetString28() + ayat.AyatStart + StringTable.GetString3058());
                                bookmarkSurahId = mySurah.SurahId;
                                bookmarkSurahIds.Add(mySurah.SurahId);
                            }
                            else
                            {
                                // When the database has no such ayat, the entry is still listed,
                                // built from the surah name, the surah id and the requested
                                // number, so that the picker and the id list stay the same length.
                                cmbYourBookmark.Items.Add(mySurah.SurahName + StringTable.StringAt1113() + mySurah.SurahId + StringTable.StringAt4154() + Convert.ToInt32(bk2[1]));

                                bookmarkSurahId = mySurah.SurahId;
                                bookmarkSurahIds.Add(mySurah.SurahId);
                            }
                        }
                    }

                    // Marks the picker as showing a passed-in list, so that the back button later
                    // restores the page's own ayats.
                    isAyatList = true;
                }

                // Reselects the prompt entry, so the picker opens with nothing chosen.
                cmbYourBookmark.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4155()));
            }
        }

        // Options Bookmark
        private void OnBookmarkClicked(object sender, EventArgs e)
        {
            try
            {
                // Stores the requested action and rewrites only entry 0 as a localized prompt that
                // names it. Because only index 0 changes, the alignment with bookmarkSurahIds is
                // kept; Focus then opens the picker for the user to choose an ayat.
                currentActionType = Defaults.EnmActionType.Bookmark;
                if (cmbYourBookmark.Items.Count > 0) cmbYourBookmark.Items[0] = Utilities.GetResourceLng(StringTable.StringAt2021(), StringTable.GetString18()) + StringTable.GetString142() + Utilities.GetResourceLng(currentActionType.ToString(), StringTable.GetString18()) + StringTable.GetString3058();
                cmbYourBookmark.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4156()));
            }
        }
        // Options Copy
        private void OnCopyClicked(object sender, EventArgs e)
        {
            try
            {
                // Same steps as the Bookmark handler, with the Copy action.
                currentActionType = Defaults.EnmActionType.Copy;
                if (cmbYourBookmark.Items.Count > 0) cmbYourBookmark.Items[0] = Utilities.GetResourceLng(StringTable.StringAt2021(), StringTable.GetString18()) + StringTable.GetString142() + Utilities.GetResourceLng(currentActionType.ToString(), StringTable.GetString18()) + StringTable.GetString3058();
                cmbYourBookmark.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4157()));
            }
        }
        // Options Share Verse
        private void OnShareClicked(object sender, EventArgs e)
        {
            try
            {
                // Same steps as the Bookmark handler, with the Share action.
                currentActionType = Defaults.EnmActionType.Share;
                if (cmbYourBookmark.Items.Count > 0) cmbYourBookmark.Items[0] = Utilities.GetResourceLng(StringTable.StringAt2021(), StringTable.GetString18()) + StringTable.GetString142() + Utilities.GetResourceLng(currentActionType.ToString(), StringTable.GetString18()) + StringTable.GetString3058();
                cmbYourBookmark.Focus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4158()));
            }
        }
        /// <summary>
        /// Turns the picker's current choice into an Ayat. It returns null when the prompt entry
        /// (index 0) or nothing is selected, and also when any step throws. The args parameter is
        /// not read.
        /// </summary>
        private Ayat GetSelectedAyat(string args)
        {
            try
            {
                if (cmbYourBookmark.SelectedItem is not null && cmbYourBookmark.SelectedIndex > 0)
                {
                    var ayatId = cmbYourBookmark.SelectedItem.ToString().Split('-')[0].Trim();
                    if (bookmarkSurahId == -1) { bookmarkSurahId = CurrentAyatIndex; }
                    // The surah id comes from bookmarkSurahIds at the same index as the selection,
                    // which is why the two lists must stay aligned.
                    var bmax = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(bookmarkSurahIds[cmbYourBookmark.SelectedIndex], Convert.ToInt32(ayatId));
                    // the ayat as the page loaded it, with the chosen translators' texts
                    return PageAyats?.FirstOrDefault(a => a.SurahId == bmax?.SurahId && a.AyatId == bmax.AyatId) ?? bmax;
                }

                // Nothing real is selected, so no ayat is returned.
                return null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4159()));
                return null;
            }
        }

        #endregion

        #region Setting Options

        private void OnJustifiedTextToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // Switch changes made before the page is ready are ignored.
                if (isReady)
                {
                    // isRefreshQueued stops a second run while RefreshList is still working, for
                    // example if the switch is toggled again during the refresh.
                    if (isReady && !isRefreshQueued)
                    {
                        isRefreshQueued = true;
                        try
                        {
                            // Order matters: the change is logged and persisted first, then
                            // Defaults is updated, and only then is the list refreshed, so that
                            // RefreshList renders with the new value.
                            Actions.SAction(Screen.Ayat, ActionType.Settings, e.Value.ToString(), ActionSubType.JustifiedAyatText, BuildAnalyticsCounters(), Utilities.GetLanguageCode(), BuildAnalyticsSettings(), BuildRemarks());

                            VelraVan.Code.Utilities.SetSettings(StringTable.GetString256(), e.Value.ToString());
                            Defaults.UseJustifiedAyatText = e.Value;
                            RefreshList(false);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4160()));
                        }
                        // Cleared after the inner catch, so a failed refresh does not leave the
                        // guard stuck on.
                        isRefreshQueued = false;
                    }


                }
            }
            catch (Exception ex)
            {
                // Also cleared here in case an exception escapes the inner block, so later toggles
                // are not blocked.
                isRefreshQueued = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4160()));
            }
        }

        private void OnReloadClicked(object sender, EventArgs e)
        {
            try
            {
                // Closes the panel through SetPanelVisible; this handler has no other effect.
                SetPanelVisible(false, true);

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4161()));
            }

        }

        #endregion

        #region Surah and Juz Info

        /// <summary>
        /// Fills the surah header and info labels from SurahList. If the id is unknown, FindSurah
        /// returns null and every label keeps its old text.
        /// </summary>
        private void ShowSurahInfo(int surahId)
        {
            try
            {
                Surah surah = SurahList.FindSurah(surahId);
                if (surah != null)
                {
                    translationLabel.Text = surah.SurahId.ToString() + StringTable.GetString28() + Utilities.TrimAfterDash(surah.SurahName);
                    transliterationLabel.Text = Utilities.GetResourceLng(StringTable.StringAt2115(), StringTable.GetString18()) + StringTable.GetString28() + surah.SurahId.ToString() + StringTable.GetString28() + Utilities.TrimAfterDash(surah.SurahName);
                    // The composed transliteration text is also kept in surahTitle for use
                    // elsewhere on the page.
                    surahTitle = transliterationLabel.Text;
                    arabicLabel.Text = numberLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1168(), StringTable.GetString18()) + StringTable.GetString142() + surah.Ayats.ToString();
                    titleLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1952(), StringTable.GetString18()) + StringTable.GetString142() + surah.Rukus.ToString();

                    // Only an IsMadani value of exactly 1 selects the first text; any other value,
                    // including 0, selects the second.
                    if (surah.IsMadani == 1)
                    {
                        headingLabel.Text = subtitleLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1723(), StringTable.GetString18());
                    }
                    else
                    {
                        headingLabel.Text = subtitleLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1729(), StringTable.GetString18());
                    }

                    surahInfoLabel.Text = StringTable.StringAt4030();
                    surahSummaryLabel.Text = Utilities.GetResourceLng(StringTable.StringAt2115(), StringTable.GetString18()) + StringTable.GetString142() + surah.SurahName + StringTable.GetString110() + Utilities.GetResourceLng(StringTable.StringAt1168(), StringTable.GetString18()) + StringTable.GetString142();
                    // The ayat count is passed through LocalizeDigits before its suffix is
                    // appended.
                    ayatCountLabel.Text = LocalizeDigits(surah.Ayats).ToString() + StringTable.StringAt4033();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4162()));
            }
        }

        /// <summary>
        /// Same role as ShowSurahInfo, for a juz read from QuranDatabase. If the juz is not found,
        /// all labels are left unchanged.
        /// </summary>
        private void ShowJuzInfo(int juzId)
        {
            try
            {
                Juz juz = QuranDatabase.GetInstance().GetJuzById(juzId);
                if (juz != null)
                {
                    rightLabel.Text = juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName;
                    counterLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1678(), StringTable.GetString18()) + StringTable.GetString28() + juz.JuzId.ToString() + StringTable.GetString28() + juz.JuzName;
                    // The composed juz text is kept in juzTitle, in the same way surahTitle is
                    // kept for surahs.
                    juzTitle = counterLabel.Text;
                    hintLabel.Text = detailLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1168(), StringTable.GetString18()) + StringTable.GetString142() + juz.Ayats.ToString();
                    footnoteLabel.Text = Utilities.GetResourceLng(StringTable.StringAt1952(), StringTable.GetString18()) + StringTable.GetString142() + juz.Rukus.ToString();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4163()));
            }
        }

        #endregion

        #region Back Button

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Reset at the start, so isBackHandled is true only when one of the branches below
                // consumed this press.
                isBackHandled = false;

                // Layers are checked in a fixed order and only the first open one is closed per
                // press: the actions chip, then the panels, then the audio player, then landscape
                // mode.
                if (chpActions.IsVisible)
                {
                    SetBusyAsync(false);
                    isBackHandled = true;
                    return true;
                }
                else if (juzPanel.IsVisible || bottomPanel.IsVisible || navigationPanel.IsVisible || overlayPanel.IsVisible)
                {
                    // All four panels are hidden together, even if only one of them was open.
                    juzPanel.IsVisible = bottomPanel.IsVisible = navigationPanel.IsVisible = overlayPanel.IsVisible = false;
                    isPanelVisible = false;

                    // A picker filled from a passed-in list is rebuilt from the page's ayats when
                    // the panels close.
                    if (isAyatList)
                    {
                        LoadAyats(null);
                    }


                    isBackHandled = true;
                    return true;
                }
                else if (audioPlayer.IsVisible)
                {
                    audioPlayer.IsVisible = false;
                    isBackHandled = true;
                    return true;
                }
                else if (Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>().IsLandscapeMode())
                {
                    // Leaves landscape by sending the same message that OnLandscapeToggled sends
                    // when switched off, and sets the switch back to off.
                    MessagingCenter.Send<object>(this, StringTable.GetString565());
                    swtLandscape.IsToggled = false;


                    // The bars are shown again only when swtButtonShowHide is off. Arabic uses
                    // contentLayout and toolbarLayout, and other languages use footerLayout and
                    // headerLayout, the same split that ApplyFullScreen uses.
                    if (!swtButtonShowHide.IsToggled)
                    {
                        if (Language == Defaults.Languages.Ar)
                        {
                            contentLayout.IsVisible = true;
                            toolbarLayout.IsVisible = true;
                        }
                        else
                        {
                            footerLayout.IsVisible = true;
                            headerLayout.IsVisible = true;
                        }
                    }

                    isBackHandled = true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt2745()));
            }

            // Reached when no layer was open or when an exception was logged, so the default back
            // navigation runs.
            return base.OnBackButtonPressed();
        }

        #endregion

        #region Debug

        /// <summary>
        /// Runs only when VelraVan.Code.Utilities.isDebug is true. It writes a summary of list
        /// positions to one label and a joined list of reading-state values to another.
        /// </summary>
        private void ShowDebugInfo(ListViewCustom listView)
        {
            try
            {
                if (VelraVan.Code.Utilities.isDebug)
                {
                    debugSummaryLabel.Text = StringTable.StringAt4164() + listView.FirstVisibleItemLvc.ToString() + StringTable.StringAt4165() + firstVisibleIndex.ToString() + StringTable.StringAt4166() + firstAyatNumber.ToString() + StringTable.StringAt4167() + lastAyatNumber.ToString() + StringTable.StringAt4168() + defaultAyatId.ToString() + StringTable.StringAt4169() + listView.TotalItemCountLvc.ToString();

                    string screenInfo = DependencyService.Get<VelraVan.Code.IFacesCommon>().GetScreenInfo();
                    string scrollPosition = IsContinuousReading() ? ayatListView.ScrollToPositionExactValueLvc.ToString() : ayatListView2.ScrollToPositionExactValueLvc.ToString();
                    int startNumber = firstAyatNumber == 0 ? 1 : firstAyatNumber;
                    int endNumber = lastAyatNumber == 0 ? 1 : lastAyatNumber;

                    // If no ayat matches, the details label keeps its previous text, while the
                    // summary label has already been updated.
                    Ayat ayat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(CurrentAyatIndex, firstAyatNumber);
                    if (ayat != null)
                    {
                        int ayatId = ayat.Id;
                        // Example: in continuous reading with start 5 and end 9, the range is "5",
                        // a string-table joiner and then "9". When the two numbers are equal, or
                        // when not in continuous reading, it is just "5".
                        string range = IsContinuousReading() && startNumber != endNumber ? startNumber.ToString() + StringTable.GetString65() + endNumber.ToString() : startNumber.ToString();
                        string separator = StringTable.GetString167();
                        string details = readingMode + separator + Defaults.UseJustifiedAyatText.ToString() + separator + currentIndex.ToString() + separator + BismillahHeaderShown.ToString() + separator + selectedPage.ToString() + separator + ayatLayout.ToString() + separator + screenInfo + separator + scrollPosition + separator + FontChoice + separator + SpanFontSize.ToString() + separator + translationCode + separator + range + separator + CurrentAyatIndex.ToString() + separator + surahAyatTotal.ToString() + separator + firstAyatNumber.ToString() + separator + lastAyatNumber.ToString() + separator + ayatId.ToString();
                        debugDetailsLabel.Text = details;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4170()));
            }
        }

        private void ToggleDebugPanel(object sender, EventArgs e)
        {
            try
            {
                // Shows or hides the details label; it is refreshed only by ShowDebugInfo.
                debugDetailsLabel.IsVisible = !debugDetailsLabel.IsVisible;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4171()));
            }
        }

        #endregion

        #region Toggles

        /// <summary>
        /// Passes the new switch value to ApplyFullScreen, which does the work and holds the guard.
        /// </summary>
        private void OnFullScreenToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                ApplyFullScreen(e.Value);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4172()));
            }
        }

        private void ApplyFullScreen(bool isFullScreen)
        {
            if (isReady && !isRefreshQueued)
            {
                isRefreshQueued = true;
                try
                {
                    // The logged value combines the new state with deviceMode.
                    Actions.SAction(Screen.Ayat, ActionType.Settings, isFullScreen.ToString() + StringTable.GetString28() + deviceMode, ActionSubType.FullScreen, BuildAnalyticsCounters(), Utilities.GetLanguageCode(), BuildAnalyticsSettings(), BuildRemarks());
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringAt3436(), isFullScreen.ToString());

                    // Full screen hides the bars on the side that the language uses and resets
                    // their opacity to fully opaque. Leaving full screen shows them again.
                    if (Language == Defaults.Languages.Ar)
                    {
                        toolbarLayout.IsVisible = !isFullScreen;
                        contentLayout.IsVisible = !isFullScreen;
                        toolbarLayout.Opacity = 1d;
                        contentLayout.Opacity = 1d;
                    }
                    else
                    {
                        headerLayout.IsVisible = !isFullScreen;
                        footerLayout.IsVisible = !isFullScreen;
                        headerLayout.Opacity = 1d;
                        footerLayout.Opacity = 1d;
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt3436()));
                }

                LoadToggleSetting(false);
                isRefreshQueued = false;
            }
        }

        private void OnTaskToggled(object sender, ToggledEventArgs e)
        {
            // The closure captures the page, the sender and the event args so that the work can
            // run on a thread-pool thread through Task.Run.
            var closure = new TaskToggleClosure { Page = this, Sender = sender, Args = e };

            // isTaskRunning blocks a new task while one is running; this method sets it but does
            // not clear it.
            if (isReady && !isTaskRunning)
            {
                try
                {
                    isTaskRunning = true;
                    SetLoadingIndicator(true);
                    // The switch stays disabled and the loading indicator stays on after this
                    // method returns. The catch only covers starting the task, so errors thrown
                    // inside RaiseToggled are not seen here.
                    taskSwitch.IsEnabled = false;
                    Task.Run(() => closure.RaiseToggled());
                }
                catch (Exception ex)
                {
                    taskSwitch.IsEnabled = true;
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4173()));
                }
            }
        }

        private void OnToggledOnMainThread(object sender, ToggledEventArgs e)
        {
            // Captures the event data so it can be handled later on the UI thread.
            var closure = new MainThreadToggleClosure { Sender = sender, Args = e, Page = this };

            if (isReady)
            {
                try
                {
                    // BeginInvokeOnMainThread queues the handler instead of running it at once, so
                    // it runs after this event handler has returned.
                    Device.BeginInvokeOnMainThread(() => closure.HandleToggled());
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4174()));
                }
            }
        }

        private void OnLandscapeToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (isReady)
                {
                    // Reads the device's current landscape state before logging and passes it as
                    // an extra analytics value.
                    IsSheetOpen = DependencyService.Get<VelraVan.Code.IFacesCommon>().IsLandscapeMode();
                    Actions.SAction(Screen.Ayat, ActionType.Settings, e.Value.ToString(), e.Value ? ActionSubType.LandscapeMode : ActionSubType.PortraitMode, BuildAnalyticsCounters(), Utilities.GetLanguageCode(), BuildAnalyticsSettings(), BuildRemarks(), IsSheetOpen.ToString());

                    // Turning landscape on sends a message, then hides the audio player, all four
                    // bar layouts and the panel. Turning it off only sends the other message; the
                    // bars are not restored here.
                    if (e.Value)
                    {
                        MessagingCenter.Send<object>(this, StringTable.StringAt4175());
                        SetAudioVisible(false);
                        toolbarLayout.IsVisible = false;
                        contentLayout.IsVisible = false;
                        headerLayout.IsVisible = false;
                        footerLayout.IsVisible = false;
                        SetPanelVisible(false, false);
                    }
                    else
                    {
                        MessagingCenter.Send<object>(this, StringTable.GetString565());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4176()));
            }
        }

        private void OnScrollWithAudioToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // This switch only logs and persists its value; it triggers no refresh.
                if (isReady)
                {
                    Actions.SAction(Screen.Ayat, ActionType.Settings, e.Value.ToString(), ActionSubType.ScrollWithAyatAudio, BuildAnalyticsCounters(), Utilities.GetLanguageCode(), BuildAnalyticsSettings(), BuildRemarks());
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringAt2641(), e.Value.ToString());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4177()));
            }
        }

        /// <summary>
        /// Persists the value, updates ShowPageFrame and then refreshes the list so the page-number
        /// bar appears or disappears. This handler does not use the isRefreshQueued guard.
        /// </summary>
        private void OnPageNumberBarToggled(object sender, ToggledEventArgs e)
        {
            if (isReady)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringAt3434(), e.Value.ToString());
                    ShowPageFrame = e.Value;
                    Actions.SAction(Screen.Ayat, ActionType.Settings, e.Value.ToString(), ActionSubType.ShowPageNumberBar, BuildAnalyticsCounters(), Utilities.GetLanguageCode(), BuildAnalyticsSettings(), BuildRemarks());
                    RefreshList(false);
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4178()));
                }
            }
        }

        #endregion

        #region Navigation Buttons

        /// <summary>
        /// Shows or hides the previous/next buttons depending on whether the list can scroll. The
        /// whole check is skipped until Defaults.ButtonRefreshSeconds have passed since the buttons
        /// were last shown.
        /// </summary>
        private void UpdateButtonVisibility()
        {
            try
            {
                // Example: if ButtonRefreshSeconds were 3 and the buttons were shown at 10:00:00
                // UTC, no change would be made before 10:00:03. Only showing the buttons resets
                // lastButtonsShown.
                if (lastButtonsShown.AddSeconds(Defaults.ButtonRefreshSeconds) < DateTime.UtcNow)
                {
                    bool isVisible = navigationButtons.IsVisible;
                    bool isKitkatAndAbove = DependencyService.Get<VelraVan.Code.IFacesCommon>().BuildVersionIsKitkatAndAbove();

                    if (isKitkatAndAbove)
                    {
                        // On these builds the list is asked directly whether it can scroll; the
                        // continuous-reading list and the second list are checked separately.
                        bool canScroll = IsContinuousReading() ? ayatListView.CanScrollLvc() : ayatListView2.CanScrollLvc();

                        // A list that can scroll hides the buttons, and a list that cannot scroll
                        // shows them. Any other combination leaves them unchanged.
                        if (isVisible && canScroll)
                        {
                            navigationButtons.IsVisible = false;
                        }
                        else if (!isVisible && !canScroll)
                        {
                            lastButtonsShown = DateTime.UtcNow;
                            UpdateNavigationButtons(true, navigationButtons, btnPrevious, btnNext);
                        }
                    }
                    else if (!isVisible && (!BismillahHeaderShown && surahPageTotal == 1 || BismillahHeaderShown && juzPageTotal == 1))
                    {
                        lastButtonsShown = DateTime.UtcNow;
                        UpdateNavigationButtons(true, navigationButtons, btnPrevious, btnNext);
                    }
                    else if (isVisible)
                    {
                        navigationButtons.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt4179()));
            }
        }

        /// <summary>
        /// Restores auto-scroll if it was saved as on. A stored value that is not a boolean string
        /// makes Convert.ToBoolean throw, and the catch logs it without changing anything.
        /// </summary>
        private void ApplySavedSettings()
        {
            try
            {
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.StringAt4180(), StringTable.GetString237())))
                {
                    ToggleAutoScroll(true, StringTable.StringAt4181());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringAt1973()));
            }
        }

        #endregion
    }
}
