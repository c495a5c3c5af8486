/*
 * Backs the surah list tab by loading every surah once from the Quran database into a static list
 * that all instances and static helpers share, then binding that list to the list view and
 * re-binding it after sorting, searching or a theme refresh. OnAppearing reaches AppearingActual
 * either directly or through a main-thread callback when cognitiveServices is set, and the
 * navigatedTo flag limits the heavy first-time setup to the first appearance of each page
 * instance. Header label taps go through SortSurahs, which flips direction when the same column is
 * tapped again and marks the active column through SortIcons. Tapping a row opens AyatList
 * modally, and the context menu either adds a surah bookmark or shares a text summary; each of
 * these is guarded by a flag so repeat taps are ignored until the first one finishes. FindSurah
 * lets other code look up a surah by id from the same cache, optionally through a lazily built
 * dictionary.
 */
#region Header
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
#endregion
namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurahList : BasePage
    {
        #region Attributes
        /// <summary>
        /// Shared cache of all surahs. A null or empty value makes the next GetSurahs call reload
        /// it from the database. SortSurahs reorders this same list in place, so the chosen order
        /// is seen by the list view and by the linear FindSurah path.
        /// </summary>
        internal static List<Surah> surahs = null;
        /// <summary>
        /// Id-keyed index over the cached surahs, built lazily by FindSurah only when
        /// Defaults.sendSearchSurahToDAL is on. It is rebuilt only when null or empty, so the
        /// constructor resetting surahs does not clear it.
        /// </summary>
        internal static ConcurrentDictionary<int, Surah> surahDictionary = null;
        /// <summary>
        /// Starts as a standalone control and is replaced with this page's audioPlayerCustom on
        /// first appearance. Button_Clicked and the needsRefresh path act on whatever instance it
        /// holds at that time.
        /// </summary>
        internal static Controls.AudioPlayerCustom sharedAudioPlayer = new Controls.AudioPlayerCustom();
        /// <summary>
        /// When true at the end of AppearingActual, it causes theme colors, list binding, audio
        /// player state and recents to be refreshed once, and the flag is then cleared.
        /// </summary>
        internal static bool needsRefresh = false;
        /// <summary>
        /// Set to the page instance on its first appearance so static code can reach the live page.
        /// </summary>
        internal static SurahList activeInstance;

        /// <summary>
        /// Column the list is currently sorted by. SortSurahs compares the next tapped column
        /// against it to decide whether to flip direction.
        /// </summary>
        private EnmSort mainSortBy = Defaults.EnmSort.SurahId;
        /// <summary>
        /// Sort direction flag: true sorts with x compared to y (smallest first), false with the
        /// comparison reversed. SortIconsLabel also reads it to choose the up or down arrow.
        /// </summary>
        private bool mainSortCount = true;
        /// <summary>
        /// Last known scroll offset from ScrollListChanged, handed to recentsView on first
        /// appearance and on every valid scroll event.
        /// </summary>
        private double lastScrollValue = 0;
        /// <summary>
        /// Becomes true at the end of the first-time setup in AppearingActual; while true, later
        /// appearances skip that setup.
        /// </summary>
        private bool navigatedTo = false;
        /// <summary>
        /// Guards ItemTappedEvent against a second tap starting another navigation before the modal
        /// push has completed.
        /// </summary>
        private bool navigatingAway = false;
        /// <summary>
        /// Guards OnShareClicked against a second share starting before the share sheet call has
        /// completed.
        /// </summary>
        private bool shareClicked = false;
        /// <summary>
        /// Direction for ToggleScrollEnds: true means the next call jumps to the last item, false
        /// to the first; it flips after each successful jump.
        /// </summary>
        private bool scrollDirection = true;
        #endregion
        #region Functions
        public SurahList()
        {
            InitializeComponent();
            // Uses the localized Surahs string as the page automation id.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Strings.Surahs, Language.Bengali));
            Utilities.ApplyTabIconAndTitle(this);
            // Dropping the shared cache forces the next GetSurahs call to read from the database
            // again; clearing navigatedTo makes the first OnAppearing run the full setup.
            surahs = null;
            navigatedTo = false;
            // Colors are applied here so the page is themed before it appears; AppearingActual
            // applies them again on first appearance.
            ApplyThemeColors();
        }
        #region Overriden
        protected override void OnAppearing()
        {
            try
            {
                // The AppearingIn and AppearingOut log entries bracket this method; when the work
                // is deferred to the main thread, AppearingOut is logged before AppearingActual
                // has run.
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.Surah);

                base.OnAppearing();

                // With cognitiveServices set, AppearingActual is queued on the main thread and
                // runs after OnAppearing returns instead of inline.
                if (cognitiveServices)
                {
                    Device.BeginInvokeOnMainThread(AppearingAzureCheck);
                }
                else
                {
                    AppearingActual();
                }
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.Surah);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing(); //must be called!

                // Saves pending settings for this screen before the page leaves view.
                Actions.FlushScreenSettings(Screen.Surah, Screen.Self);
                // Passing nulls reuses the context menu handler to close any open Android context
                // menu and hide the menu button, so neither is still showing when the page
                // returns.
                ContextMenuClosed(null, null);
                // Drops search bar focus so the keyboard does not stay up after the page is left.
                searchBarMain.Unfocus();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// AppearingAzureCheck
        /// </summary>
        private void AppearingAzureCheck()
        {
            // Runs as a queued main-thread callback, so its exceptions are logged here with the
            // MainThread tag rather than reaching OnAppearing's handler.
            try
            {
                AppearingActual();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Strings.MainThread);
            }
        }

        /// <summary>
        /// AppearingActual
        /// </summary>
        private void AppearingActual()
        {
            // Holds the appearance logic shared by both OnAppearing paths: a light path when the
            // player was busy, the first-time setup, the per-appearance resets and the optional
            // needsRefresh pass.
            try
            {
                // After first setup, an appearance while the player is marked busy only clears
                // that flag and skips the rest of the branch; the needsRefresh check below still
                // runs.
                if (navigatedTo && audioPlayerCustom.IsBusy)
                {
                    audioPlayerCustom.IsBusy = false;
                }
                else
                {
                    navigatingAway = false;
                    // Hides any spinner left over from an earlier navigation or share.
                    SetLoading(false);

                    if (!navigatedTo)
                    {
                        ApplyThemeColors();
                        activeInstance = this;
                        // From here on, static callers of sharedAudioPlayer act on this page's
                        // player control.
                        sharedAudioPlayer = audioPlayerCustom;
                        // Marks the player as usable again if it was flagged as disposed during an
                        // earlier teardown.
                        if (audioPlayerCustom.IsDisposed)
                        {
                            audioPlayerCustom.IsDisposed = false;
                        }
                        AddRemoveSubcribe();
                        if (Settings.isSaving)
                        {
                            // While settings are being saved, selects the child at index
                            // TabIds.Surahs when this page sits in a TabbedPage.
                            if (Parent is TabbedPage it && it.Children.Count >= TabIds.Surahs)
                            {
                                it.CurrentPage = it.Children[TabIds.Surahs];
                            }
                        }
                        // Setting null first forces the list view to rebind even when GetSurahs
                        // returns the same list instance it already shows.
                        listView.ItemsSource = null;
                        listView.ItemsSource = GetSurahs();
                        recentsView.scrollOffset = lastScrollValue;
                        recentsView.CurrentScreen = Screen.Surah;
                        recentsView.RefreshRecents(false);
                        ApplyFlowDirection();
                        navigatedTo = true;
                    }
                    // Outside a settings save, each appearance raises activeCount by one until it
                    // reaches Defaults.rateAppPromptLaunch; with a limit of 5, the counts 0 to 4
                    // each trigger the rating message and check, and from 5 onward nothing
                    // happens.
                    if (!Settings.isSaving)
                    {
                        if (Settings.activeCount < Defaults.rateAppPromptLaunch)
                        {
                            Settings.activeCount += 1;
                            MessagingCenter.Send<object>(this, "StatusAppRating");
                            App.CheckAppRatingStatus(false);
                        }
                    }
                    // The player is initialized on every appearance, not only the first.
                    audioPlayerCustom.InitializePlayer();

                    // On Android SDK levels at or below Defaults.androidSdkNugat, turns on the
                    // search bar's clear-auto-focus-on-start behavior once.
                    if (VelraVan.Code.AppInfo.SdkNumber <= Defaults.androidSdkNugat)
                    {
                        if (!searchBarMain.SearchBarClearAutoFocusOnStart)
                        {
                            searchBarMain.SearchBarClearAutoFocusOnStart = true;
                        }
                    }

                    // Clearing the text raises TextChanged with empty text, which rebinds the full
                    // unfiltered list.
                    if (searchBarMain.Text.Length > 0)
                    {
                        searchBarMain.Text = string.Empty;
                    }

                    if (GetSurahs() != null && GetSurahs().Count > 0)
                    {
                        // When sort performance mode is off, a non-default order is reset on each
                        // appearance: SurahId ascending, SortIcons(None) unmarks every header
                        // label, and the shared list is re-sorted by id in place.
                        if (!Defaults.sortPerformanceEnabled && mainSortBy != EnmSort.SurahId)
                        {
                            mainSortBy = EnmSort.SurahId;
                            mainSortCount = true;
                            SortIcons(EnmSort.None);
                            GetSurahs().Sort((x, y) => x.SurahId.CompareTo(y.SurahId));
                            listView.ItemsSource = null;
                        }
                        listView.ItemsSource = GetSurahs();
                    }
                }
                // Handles a refresh requested through the static needsRefresh flag; this runs on
                // both branches above, including the busy-player path.
                if (needsRefresh)
                {
                    needsRefresh = false;
                    ApplyThemeColors();
                    listView.ItemsSource = null;
                    listView.ItemsSource = GetSurahs();
                    sharedAudioPlayer.RefreshState(true);
                    // Asks the search bar's custom renderer to reactivate after the refresh.
                    searchBarMain.SearchBarCustomRendererActivation = true;
                    recentsView.RefreshRecents(false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// ApplyFlowDirection
        /// </summary>
        internal void ApplyFlowDirection()
        {
            try
            {
                // Queues RefreshRecents on the main thread; any exception while queueing is
                // swallowed.
                Device.BeginInvokeOnMainThread(RefreshRecents);
            }
            catch
            {
            }
        }

        /// <summary>
        /// RefreshRecents
        /// </summary>
        private void RefreshRecents()
        {
            try
            {
                // Passes false to RefreshRecents, as every call on this page does.
                recentsView.RefreshRecents(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Strings.MainThread);
            }
        }

        /// <summary>
        /// AddRemoveSubcribe
        /// </summary>
        private void AddRemoveSubcribe()
        {
            try
            {
                // Unsubscribing first keeps repeated setups from stacking duplicate handlers for
                // the same message on this page.
                MessagingCenter.Unsubscribe<object>(this, "SubscribeRecentsSurah");
                MessagingCenter.Subscribe<object>(this, "SubscribeRecentsSurah", (sender) =>
                {
                    // A SubscribeRecentsSurah message shows the menu button; SubscribeMessage
                    // hides it again.
                    ShowContextMenuButton(sender);
                });

                MessagingCenter.Unsubscribe<object>(this, "SubscribeMessage");
                MessagingCenter.Subscribe<object>(this, "SubscribeMessage", (sender) =>
                {
                    HideContextMenuButton(sender);
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Strings.Subscribe);
            }
        }

        /// <summary>
        /// ShowContextMenuButton
        /// </summary>
        private void ShowContextMenuButton(object sender)
        {
            try
            {
                // Exceptions are swallowed so a message arriving while the page is torn down does
                // not propagate.
                listViewMenu.IsVisible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// HideContextMenuButton
        /// </summary>
        private void HideContextMenuButton(object sender)
        {
            try
            {
                listViewMenu.IsVisible = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// GetSurahs
        /// </summary>
        /// <returns></returns>
        internal static List<Surah> GetSurahs()
        {
            // Reloads when the cache is null or empty and otherwise returns it as is. If the first
            // load throws, the error is logged and null is returned, so callers check for null
            // before use. The same list instance is handed out every time, so any caller that
            // sorts it changes the order for all.
            try
            {
                if (surahs != null)
                {
                    if (surahs.Count == 0)
                    {
                        surahs = global::Data.QuranDatabase.GetInstance().GetAllSurahs();
                    }
                }
                else
                {
                    surahs = global::Data.QuranDatabase.GetInstance().GetAllSurahs();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            return surahs;
        }

        /// <summary>
        /// FindSurah
        /// </summary>
        internal static Surah FindSurah(string surah)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null string and throws for non-numeric text; a
                // throw is logged with the input and null is returned.
                return FindSurah(Convert.ToInt32(surah));
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), surah);
            }
            return null;
        }

        /// <summary>
        /// FindSurah
        /// </summary>
        internal static Surah FindSurah(int surah)
        {
            try
            {
                // Chooses between a dictionary lookup and a linear search of the cached list,
                // based on Defaults.sendSearchSurahToDAL.
                if (Defaults.sendSearchSurahToDAL)
                {
                    // The index is built from whatever GetSurahs returns; if that is null or
                    // empty, the dictionary stays empty and is rebuilt on the next call.
                    if (surahDictionary == null || surahDictionary.Count == 0)
                    {
                        surahDictionary = new ConcurrentDictionary<int, Surah>();

                        _ = GetSurahs();
                        if (surahs != null && surahs.Count > 0)
                        {
                            foreach (Surah surah2 in surahs)
                            {
                                // TryAdd keeps the first surah for a repeated id and silently
                                // skips later ones.
                                _ = surahDictionary.TryAdd(surah2.SurahId, surah2);
                            }
                        }
                    }
                    // Unknown ids, such as 0 from a null string, return null rather than throwing.
                    return surahDictionary.GetValueOrDefault(surah);
                }
                else
                {
                    // Find walks the list in its current sort order and returns the first match or
                    // null.
                    return GetSurahs().Find(p => p.SurahId == surah);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), surah.ToString());
            }
            return null;
        }

        /// <summary>
        /// ItemTappedEvent
        /// </summary>
        private void ItemTappedEvent(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The first tap sets the guard; later taps do nothing until the modal push
                // completes and clears it.
                if (!navigatingAway)
                {
                    navigatingAway = true;
                    // Reads the tapped surah from SelectedItem rather than from e.Item.
                    Surah surah = (Surah)((ListView)sender).SelectedItem;
                    // Records the tap with the surah id, both names and the current coordinates.
                    Actions.SAction(Screen.Surah, ActionType.Surah, surah.SurahId.ToString(), ActionSubType.Tapped, surah.SurahName, Utilities.GetLatitude(), Utilities.GetLongitude(), surah.SurahNameEn);

                    SetLoading(true);
                    // The push runs on the main thread and the spinner stays on until the awaited
                    // modal navigation completes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Opens the ayat list for this surah from the Surah screen with
                            // animation; the other arguments are passed as -1, false and null.
                            await Navigation.PushModalAsync(new AyatList(Screen.Surah, surah.SurahId, false, -1, -1, null, -1), true);
                            navigatingAway = false;
                            SetLoading(false);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Strings.MainThread);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // A synchronous failure before the push is queued releases the tap guard and hides
                // the spinner so the list stays usable.
                navigatingAway = false;
                SetLoading(false);
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SearchBarMain_TextChanged
        /// </summary>
        private void SearchBarMain_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (GetSurahs() != null)
                {
                    // Typing the first character collapses an expanded recents panel to give the
                    // results more room.
                    if (searchBarMain.Text.Length == 1 && recentsView != null && recentsView.IsRecentsExpanded())
                    {
                        recentsView.AllRecentsVisibility(false);
                    }
                    // BeginRefresh and EndRefresh bracket the rebinding so the list view shows a
                    // single refresh.
                    listView.BeginRefresh();
                    // Empty or whitespace-only text restores the full list in its current sort
                    // order.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listView.ItemsSource = GetSurahs();
                    }
                    else
                    {
                        // Each non-empty search text is appended to Actions.QuickSearchSurahText
                        // with the SearchBarText prefix.
                        Actions.QuickSearchSurahText.Append(Strings.SearchBarText + e.NewTextValue);

                        // Matches case-insensitively against names, alternates, meanings with
                        // double quotes removed, remarks and both id forms. The id is compared as
                        // text, so typing "11" matches surahs 11 and 110 to 114. The filter is
                        // lazy and is evaluated when the list view enumerates it.
                        listView.ItemsSource = GetSurahs().Where(p => p.SurahName.ToLower().Contains(e.NewTextValue.ToLower())
                            || p.SurahNameEn.ToLower().Contains(e.NewTextValue.ToLower())
                            || p.AlternateAr.ToLower().Contains(e.NewTextValue.ToLower())
                            || p.AlternateEn.ToLower().Contains(e.NewTextValue.ToLower())
                            || p.MeaningEn.ToLower().Replace("\"", string.Empty).Contains(e.NewTextValue.ToLower())
                            || p.MeaningEnEx.ToLower().Replace("\"", string.Empty).Contains(e.NewTextValue.ToLower())
                            || p.Remarks.ToLower().Contains(e.NewTextValue.ToLower())
                            || p.SurahId.ToString().ToLower().Contains(e.NewTextValue.ToLower())
                            || p.SurahIdAr.ToLower().Contains(e.NewTextValue.ToLower()));
                    }
                    listView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// StopAudio
        /// </summary>
        private void StopAudio(object s, EventArgs e)
        {
            try
            {
                // Passes the sender to the player's PlayFromButton with true.
                audioPlayerCustom.PlayFromButton(s, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// ScrollListChanged
        /// </summary>
        private void ScrollListChanged(object s, EventArgs e)
        {
            try
            {
                // GetWheelValue returns a flag and a value; only a numeric result updates the
                // stored offset and the recents view.
                var (isNumber6, myValue6, myString6) = Utilities.GetWheelValue(s, lastScrollValue);
                if (isNumber6)
                {
                    lastScrollValue = myValue6;
                    recentsView.scrollOffset = myValue6;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SortSurahs
        /// </summary>
        private void SortSurahs(EnmSort sortBy)
        {
            // Sorts the shared list in place, rebinds it, marks the active header, and for a
            // repeated column flips the direction.
            try
            {
                if (GetSurahs() != null && GetSurahs().Count > 0)
                {
                    // Direction rule: the same column as last time flips mainSortCount, and a
                    // different column always starts at true. Tapping Ayat three times gives true,
                    // then false, then true again.
                    if (sortBy == mainSortBy && mainSortCount == false)
                    {
                        mainSortCount = true;
                    }
                    else if (sortBy == mainSortBy)
                    {
                        mainSortCount = false;
                    }
                    else
                    {
                        mainSortCount = true;
                    }

                    // Logs the tapped column, the direction and the previous column, since
                    // mainSortBy is updated only after sorting.
                    Actions.SAction(Screen.Surah, ActionType.Sort, sortBy.ToString(),
                        subType: mainSortCount ? ActionSubType.Descending : ActionSubType.Ascending, mainSortBy.ToString());
                    if (mainSortCount)
                    {
                        // True sorts by x compared to y; for Ayat, a surah with 7 ayats comes
                        // before one with 286.
                        if (sortBy == EnmSort.Ruku)
                        {
                            GetSurahs().Sort((x, y) => x.Rukus.CompareTo(y.Rukus));
                        }
                        else if (sortBy == EnmSort.Ayat)
                        {
                            GetSurahs().Sort((x, y) => x.Ayats.CompareTo(y.Ayats));
                        }
                        else if (sortBy == EnmSort.Order)
                        {
                            GetSurahs().Sort((x, y) => x.SurahOrder.CompareTo(y.SurahOrder));
                        }
                        else if (sortBy == EnmSort.SurahEn)
                        {
                            // The name sorts use string.CompareTo, which compares with the current
                            // culture's rules.
                            GetSurahs().Sort((x, y) => x.SurahNameEn.CompareTo(y.SurahNameEn));
                        }
                        else if (sortBy == EnmSort.Surah)
                        {
                            GetSurahs().Sort((x, y) => x.SurahName.CompareTo(y.SurahName));
                        }
                        else if (sortBy == EnmSort.SurahId)
                        {
                            GetSurahs().Sort((x, y) => x.SurahId.CompareTo(y.SurahId));
                        }
                    }
                    else
                    {
                        // False swaps the operands, so the largest value comes first.
                        if (sortBy == EnmSort.Ruku)
                        {
                            GetSurahs().Sort((x, y) => y.Rukus.CompareTo(x.Rukus));
                        }
                        else if (sortBy == EnmSort.Ayat)
                        {
                            GetSurahs().Sort((x, y) => y.Ayats.CompareTo(x.Ayats));
                        }
                        else if (sortBy == EnmSort.Order)
                        {
                            GetSurahs().Sort((x, y) => y.SurahOrder.CompareTo(x.SurahOrder));
                        }
                        else if (sortBy == EnmSort.SurahEn)
                        {
                            GetSurahs().Sort((x, y) => y.SurahNameEn.CompareTo(x.SurahNameEn));
                        }
                        else if (sortBy == EnmSort.Surah)
                        {
                            GetSurahs().Sort((x, y) => y.SurahName.CompareTo(x.SurahName));
                        }
                        else if (sortBy == EnmSort.SurahId)
                        {
                            GetSurahs().Sort((x, y) => y.SurahId.CompareTo(x.SurahId));
                        }
                    }
                    // Headers are updated from sortBy and mainSortCount before mainSortBy is
                    // reassigned.
                    SortIcons(sortBy);
                    listView.BeginRefresh();
                    // Nulling first forces a rebind, since the list instance is the same and only
                    // its order changed.
                    listView.ItemsSource = null;
                    listView.ItemsSource = GetSurahs();
                    listView.EndRefresh();
                    // Stored after sorting so the next tap can tell whether the same column was
                    // tapped again.
                    mainSortBy = sortBy;
                    // When sort performance mode is off, the view is scrolled to the first item in
                    // the new order without animation.
                    if (!Defaults.sortPerformanceEnabled && GetSurahs() != null && GetSurahs().Count > 0)
                    {
                        listView.ScrollTo(GetSurahs()[0], ScrollToPosition.Start, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SortIcons
        /// </summary>
        private void SortIcons(EnmSort sortBy)
        {
            try
            {
                // Each header label is either cleared or marked bold. SurahId also bolds
                // labelAudio without an arrow, Order bolds labelSortOrder plainly and puts the
                // arrow on labelSortOrderMasjid, and EnmSort.None clears every label.
                if (sortBy == EnmSort.SurahId)
                {
                    SortIconsLabel(labelSortId, true, mainSortCount);
                    SortIconsLabel(labelAudio, true, false);
                }
                else
                {
                    SortIconsLabel(labelSortId, false, false);
                    SortIconsLabel(labelAudio, false, false);
                }

                if (sortBy == EnmSort.Surah)
                {
                    SortIconsLabel(labelSortSurah, true, mainSortCount);
                }
                else
                {
                    SortIconsLabel(labelSortSurah, false, false);
                }

                if (sortBy == EnmSort.SurahEn)
                {
                    SortIconsLabel(labelSortSurahEn, true, mainSortCount);
                }
                else
                {
                    SortIconsLabel(labelSortSurahEn, false, false);
                }

                if (sortBy == EnmSort.Ayat)
                {
                    SortIconsLabel(labelSortAyat, true, mainSortCount);
                }
                else
                {
                    SortIconsLabel(labelSortAyat, false, false);
                }

                if (sortBy == EnmSort.Order)
                {
                    SortIconsLabel(labelSortOrder, true, false);
                    SortIconsLabel(labelSortOrderMasjid, true, mainSortCount);
                }
                else
                {
                    SortIconsLabel(labelSortOrder, false, false);
                    SortIconsLabel(labelSortOrderMasjid, false, false);
                }

                if (sortBy == EnmSort.Ruku)
                {
                    SortIconsLabel(labelSortRuku, true, mainSortCount);
                }
                else
                {
                    SortIconsLabel(labelSortRuku, false, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SortIconsLabel
        /// </summary>
        private void SortIconsLabel(Label label, bool type, bool showDir)
        {
            try
            {
                // Bold marks a label that may carry an arrow, so one is removed before a new one
                // is added and arrows do not pile up across taps.
                if (label.FontAttributes == FontAttributes.Bold)
                {
                    label.FontAttributes = FontAttributes.None;
                    label.Text = label.Text.Replace(" \u2191", string.Empty).Replace(" \u2193", string.Empty);
                }
                // A marked label becomes bold and, when showDir is set, gets an up arrow for
                // mainSortCount true or a down arrow for false.
                if (type == true)
                {
                    label.FontAttributes = FontAttributes.Bold;

                    if (showDir)
                    {
                        if (mainSortCount == true)
                        {
                            label.Text = label.Text + " \u2191";
                        }
                        else
                        {
                            label.Text = label.Text + " \u2193";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// RukuTappedEvent
        /// </summary>
        private void RukuTappedEvent(object sender, EventArgs e)
        {
            try
            {
                // Each header tap handler maps one column to SortSurahs; tapping the same header
                // again reverses the order.
                SortSurahs(EnmSort.Ruku);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// AyatTappedEvent
        /// </summary>
        private void AyatTappedEvent(object sender, EventArgs e)
        {
            try
            {
                SortSurahs(EnmSort.Ayat);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// OrderTappedEvent
        /// </summary>
        private void OrderTappedEvent(object sender, EventArgs e)
        {
            try
            {
                SortSurahs(EnmSort.Order);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SurahEnTappedEvent
        /// </summary>
        private void SurahEnTappedEvent(object sender, EventArgs e)
        {
            try
            {
                SortSurahs(EnmSort.SurahEn);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SurahTappedEvent
        /// </summary>
        private void SurahTappedEvent(object sender, EventArgs e)
        {
            try
            {
                SortSurahs(EnmSort.Surah);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// IdTappedEvent
        /// </summary>
        private void IdTappedEvent(object sender, EventArgs e)
        {
            try
            {
                SortSurahs(EnmSort.SurahId);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Button_Clicked
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Uses the player's IsDownloadActive state to choose between hiding and showing
                // it; the returned tasks are not awaited.
                if (sharedAudioPlayer != null)
                {
                    if (sharedAudioPlayer.IsDownloadActive)
                    {
                        _ = sharedAudioPlayer.HideAudioPlayer();
                    }
                    else
                    {
                        _ = sharedAudioPlayer.ShowAudioPlayer();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Show toast
        /// </summary>
        internal void ShowLocaleToast(object s, EventArgs e)
        {
            // Shows the localized TryAgain message as a long toast.
            _ = VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(Strings.TryAgain, Language.Bengali), VelraVan.Code.Enums.EnmToastLength.Long, false);
        }

        /// <summary>
        /// OnAddBookmarkClicked
        /// </summary>
        internal void OnAddBookmarkClicked(object s, EventArgs e)
        {
            // Public entry point for the bookmark context action; the work is done in
            // ContextMenuBookmark.
            ContextMenuBookmark(s, e);
        }

        /// <summary>
        /// ContextMenuBookmark
        /// </summary>
        private void ContextMenuBookmark(object s, EventArgs e)
        {
            try
            {
                // The menu item's CommandParameter carries the surah of the row the menu was
                // opened on.
                Surah surah = (Surah)((MenuItem)s).CommandParameter;
                // Tries ayat number 0 first and falls back to 1 when the database returns null; if
                // both are null, the next line throws and the error is only logged.
                Ayat ayat = global::Data.QuranDatabase.GetInstance().GetAyatBySurahAndNumber(surah.SurahId, 0) ?? global::Data.QuranDatabase.GetInstance().GetAyatBySurahAndNumber(surah.SurahId, 1);

                bool contains = false;
                // Any bookmark found for this ayat's range counts as already added, so duplicates
                // are not inserted.
                List<Bookmark> list = DalUser.GetDbUser.GetBookmarksByRange(0, ayat.AyatId, ayat.SurahId, ayat.JuzId, ayat.Id);
                if (list != null && list.Count > 0)
                {
                    contains = true;
                }

                // Logs the bookmark action together with whether it already existed.
                Actions.SAction(Screen.Surah, ActionType.Menu, surah.SurahId.ToString(), ActionSubType.Bookmark, surah.SurahName, contains.ToString());

                if (!contains)
                {
                    // Builds a surah-type Quran bookmark placed in the Surah folder, storing both
                    // local and UTC creation times as ticks.
                    Bookmark bookmark = new Bookmark
                    {
                        Category = EnmBookmarkCategories.Quran.ToString(),
                        Type = EnmBookmarkTypes.Surah.ToString(),
                        IdFier = VelraVan.Code.AppInfo.IdFier,
                        FolderName = EnmBookmarkFolders.Surah,
                        FolderNameAr = EnmBookmarkFolders.Surahs,
                        FolderSeq = Utilities.GetBookmarkFolderSeq(EnmBookmarkFolders.Surah, 1),
                        IsJuz = 0,
                        AyatId = ayat.AyatId,
                        SurahId = ayat.SurahId,
                        JuzId = ayat.JuzId,
                        AyatIdId = ayat.Id,
                        CreatedOn = DateTime.Now.Ticks,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };
                    DalUser.GetDbUser.InsertBookmark(bookmark);
                    // Tells the bookmarks page to scroll to the top the next time it shows, so the
                    // new entry is visible.
                    Bookmarks.ScrollToTopPending = true;
                    // The BookmarkAdded format string receives the surah id and a newline as its
                    // two arguments.
                    _ = VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(Strings.BookmarkAdded,
                        Language.Bengali), ayat.SurahId.ToString(), Environment.NewLine), VelraVan.Code.Enums.EnmToastLength.Long, false);
                }
                else
                {
                    _ = VelraVan.Code.Utilities.ShowToast(string.Format(Utilities.GetResourceLng(Strings.BookmarkAlreadyAdded,
                        Language.Bengali), ayat.SurahId.ToString()), VelraVan.Code.Enums.EnmToastLength.Long, false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// OnShareClicked
        /// </summary>
        internal void OnShareClicked(object s, EventArgs e)
        {
            try
            {
                // Only the first tap starts a share; the flag is cleared after the share call
                // completes or on a synchronous failure.
                if (!shareClicked)
                {
                    shareClicked = true;
                    SetLoading(true);
                    Surah surah = (Surah)((MenuItem)s).CommandParameter;
                    Actions.SAction(Screen.Surah, ActionType.Menu, surah.SurahId.ToString(), ActionSubType.Share, surah.SurahName.ToString());

                    // Starts with the Madani label and switches to Makki when IsMadani is 0.
                    string revelation = Utilities.GetResourceLng(Strings.Madani, Language.Bengali);
                    if (surah.IsMadani == 0)
                    {
                        revelation = Utilities.GetResourceLng(Strings.Makki, Language.Bengali);
                    }
                    // RTL layouts show only the native surah name before the id; other layouts add
                    // the English name after a dash.
                    string st1 = Utilities.IsRtl() ? "(" + Utilities.GetResourceLng(Strings.SurahRtl, Language.Bengali)
                        + ")" + surah.SurahName + Environment.NewLine + surah.SurahId.ToString() :
                        "(" + Utilities.GetResourceLng(Strings.SurahRtl, Language.Bengali) + ")" + surah.SurahName
                        + " - " + surah.SurahNameEn + Environment.NewLine + surah.SurahId.ToString();
                    // The rukus line is built for non-RTL layouts and blanked for RTL ones.
                    string st2 = Environment.NewLine + Environment.NewLine + surah.Rukus.ToString() + " رکوع";
                    if (Utilities.IsRtl())
                    {
                        st2 = string.Empty;
                    }
                    // Concatenates the greeting, name block, revelation type, rukus, ayat count,
                    // revelation order and invite text; Strings.Type is used directly rather than
                    // looked up through GetResourceLng.
                    string shareSurah = Utilities.GetResourceLng(Strings.ComeTogether, Language.Bengali)
                        + Environment.NewLine + st1 + Environment.NewLine + Strings.Type + revelation + st2
                        + Utilities.GetResourceLng(Strings.Ayats, Language.Bengali) + " " + surah.Ayats.ToString() + " آيات"
                        + Utilities.GetResourceLng(Strings.Order, Language.Bengali) + " " + surah.SurahOrder.ToString() + " نمبر" + Environment.NewLine
                        + Strings.Invite();
                    // The share sheet opens on the main thread, and the guard and spinner are
                    // reset only after it returns.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await VelraVan.Code.Utilities.ShareUri(shareSurah, Utilities.GetResourceLng(Strings.ShareTitle, Language.Bengali)
                                + " - " + Utilities.GetResourceLng(Strings.ShareWhatsappTitle, Language.Bengali), true);
                            shareClicked = false;
                            SetLoading(false);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Strings.MainThread);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // A failure before the share is queued releases the guard and hides the spinner.
                shareClicked = false;
                SetLoading(false);
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// ContextMenuClosed
        /// </summary>
        private void ContextMenuClosed(object s, EventArgs e)
        {
            try
            {
                // Android context menus are closed through the platform dependency service; on
                // every platform the menu button is then hidden.
                if (Device.RuntimePlatform == Platforms.Android)
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }
                listViewMenu.IsVisible = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #endregion

        /// <summary>
        /// ApplyThemeColors
        /// </summary>
        internal void ApplyThemeColors()
        {
            try
            {
                // Header and border use the theme color from GetThemeRgbTuple(true), built into an
                // opaque color.
                var (id1, id2, id3) = Utilities.GetThemeRgbTuple(true);
                System.Drawing.Color myColor = System.Drawing.Color.FromArgb(id1, id2, id3);
                gridBorder.BackgroundColor = myColor;
                stackLayoutHeader.BackgroundColor = myColor;

                // The header labels get a text color chosen to contrast with that background.
                myColor = Utilities.GetContrastTextColor();
                labelSortRuku.TextColor = myColor;
                labelSortAyat.TextColor = myColor;
                labelSortOrder.TextColor = myColor;
                labelSortOrderMasjid.TextColor = myColor;
                labelSortSurahEn.TextColor = myColor;
                labelSortSurah.TextColor = myColor;
                labelSortId.TextColor = myColor;
                labelAudio.TextColor = myColor;
                Utilities.ApplyStackLayoutBackground(stackLayoutMainIn);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// SetLoading
        /// </summary>
        internal void SetLoading(bool value)
        {
            try
            {
                // Visibility and spinning are always set together so the indicator is either fully
                // on or fully off.
                activityIndicator.IsVisible = activityIndicator.IsRunning = value;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// ToggleScrollEnds
        /// </summary>
        internal void ToggleScrollEnds()
        {
            try
            {
                // Jumps between the ends of whatever is bound, including a filtered search result;
                // an empty or unbound list does nothing.
                if (listView.ItemsSource != null)
                {
                    object scrollingObject = null;
                    if (scrollDirection)
                    {
                        // With scrollDirection true, the target is the last item; otherwise it is
                        // the first.
                        scrollingObject = listView.ItemsSource.Cast<object>().LastOrDefault();
                    }
                    else
                    {
                        scrollingObject = listView.ItemsSource.Cast<object>().FirstOrDefault();
                    }
                    if (scrollingObject != null)
                    {
                        // Both jumps use ScrollToPosition.End without animation, and the direction
                        // flips only when a target item exists.
                        listView.ScrollTo(scrollingObject, ScrollToPosition.End, false);
                        scrollDirection = !scrollDirection;
                        // Logs the jump with the new direction under the Search screen.
                        Actions.SAction(Screen.Search, ActionType.Jump, null, ActionSubType.Scroll, scrollDirection.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
    }
}
