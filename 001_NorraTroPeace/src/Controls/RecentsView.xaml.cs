/*
 * Code-behind for a view that lists recent entries in three panels and lets the user open, play or
 * inspect them. RefreshTemps queries the user database once per list, using row counts from
 * settings only while the view is expanded, and binds each result to its panel;
 * RefreshOnLongPntLocal resets the expansion state and calls it together with the icon update. The
 * refresh, toggle and open handlers share one isBusy flag: each sets it, shows a loader, marks the
 * active SurahList as loading, and hands the real work to the main thread through a helper object
 * or method. isReady guards the settings switch so that changes made by code are not saved as user
 * choices.
 */
using System;
using System.Collections.Generic;
using Localization;
using Syncfusion.XForms.Buttons;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using static VelraVan.Code.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentsView : ContentView
    {
        /// <summary>
        /// Holds the value returned by Utilities.IsBusy in SpPlaying and is fed back into it on the
        /// next call, so each check compares against the last accepted one.
        /// </summary>
        internal double scrollOffset;
        /// <summary>
        /// Shared by RefreshRecents, ToggleRecentsTapped and RefreshOnLongPnt so only one of them
        /// can be scheduled at a time; within this class it is cleared only in their catch blocks.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Passed as the screen argument to Actions.SAction for tap and audio actions; the switch
        /// handler uses Screen.Recents instead.
        /// </summary>
        internal Screen CurrentScreen = Screen.Surah;
        /// <summary>
        /// Drives both the icons in ChangePlayingImage and whether RefreshTemps reads list sizes
        /// from settings or uses its small defaults.
        /// </summary>
        private bool isExpanded;
        private bool isAltExpanded;
        /// <summary>
        /// False while RefreshOnLongPntLocal rewrites expandSwitch.IsToggled, so
        /// Swt_showRecents_Toggled ignores that change instead of saving it and showing a toast.
        /// </summary>
        private bool isReady;
        /// <summary>
        /// Starts at the same -1 triple that RefreshTemps returns for lists it did not load.
        /// </summary>
        private (int, int, int) lastCounts = (-1, -1, -1);

        public RecentsView()
        {
            InitializeComponent();

            // Runs once at construction, so the subscriptions exist even before any refresh.
            RefreshEvents();
        }

        void RefreshEvents()
        {
            try
            {
                // Unsubscribing first keeps repeated calls from adding a second handler for the
                // same message, which would run the collapse twice.
                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString2592());
                MessagingCenter.Subscribe<object>(this, StringTable.GetString2592(), (obj) =>
                {
                    CollapseRecentsSafe(obj);
                }, null);

                MessagingCenter.Unsubscribe<object>(this, StringTable.GetString2651());
                MessagingCenter.Subscribe<object>(this, StringTable.GetString2651(), (obj) =>
                {
                    ExpandRecentsSafe(obj);
                }, null);
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, CommonUtilities.GetCurrentMethod(StringTable.GetString281()), StringTable.GetString2946());
            }
        }

        void SpPlaying(object sender, EventArgs e)
        {
            try
            {
                // Only the first two parts of the returned tuple are used; the message is
                // discarded.
                var (isDue, prevCheckTickMs, message) = Utilities.IsBusy(sender, scrollOffset);
                if (isDue)
                {
                    // scrollOffset moves forward only when the check reports it is due, so the
                    // next check measures from this tick.
                    scrollOffset = prevCheckTickMs;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(StringTable.GetString2491()));
            }
        }

        internal void RefreshOnLongPntLocal(bool param)
        {
            try
            {
                // Lowered before expandSwitch.IsToggled is set below so the Toggled handler skips
                // the change; the finally block raises it again even if a step throws.
                isReady = false;

                // Both loaders are hidden here because a refresh may follow an open or toggle that
                // left one running.
                primaryLoader.IsVisible = primaryLoader.IsRunning = false;
                bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = false;

                // With param false both panels are forced to collapsed; with true the current
                // expansion state is kept.
                if (!param)
                {
                    isExpanded = false;
                    isAltExpanded = false;
                }

                // Icons are updated before RefreshTemps, and both read the flags just set.
                ChangePlayingImage();
                RefreshTemps();
                // Restores the switch from the stored setting; Swt_showRecents_Toggled writes it
                // with bool.ToString, which Convert.ToBoolean reads back.
                expandSwitch.IsToggled = Convert.ToBoolean(CommonUtilities.GetSettings(StringTable.GetString2923(), StringTable.GetString237()));
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, CommonUtilities.GetCurrentMethod(StringTable.GetString566()));
            }
            finally
            {
                isReady = true;
            }
        }

        private void ShowRecentsTapped(object sender, System.EventArgs e)
        {
            try
            {
                // Asks for the opposite of the current expansion state; the flag itself is not
                // flipped here.
                RefreshRecents(!isExpanded);
            }
            catch (Exception ee)
            {
                Utilities.WriteLog(ee, CommonUtilities.GetCurrentMethod(StringTable.GetString2924()));
            }
        }

        internal bool IsRecentsExpanded()
        {
            try
            {
                return isExpanded;
            }
            catch
            {
            }
            return false;
        }

        internal void RefreshRecents(bool showBookmarks)
        {
            // Built before the try so the scheduled callback carries this view and the requested
            // state.
            var state = new PrimaryLoadState { Owner = this, ShowBookmarks = showBookmarks };
            try
            {
                // A tap while another refresh, toggle or open is pending is dropped rather than
                // queued.
                if (!isBusy)
                {
                    isBusy = true;
                    primaryLoader.IsVisible = primaryLoader.IsRunning = true;

                    if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                    {
                        NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(true);
                    }
                    // Only the scheduling happens here; the catch below undoes the loader, busy
                    // flag and SurahList loading state if scheduling throws.
                    Device.BeginInvokeOnMainThread(state.RunRefreshAsync);
                }
            }
            catch (Exception e)
            {
                isBusy = false;
                primaryLoader.IsVisible = primaryLoader.IsRunning = false;

                if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                {
                    NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(false);
                }
                Utilities.WriteLog(e, CommonUtilities.GetCurrentMethod(StringTable.GetString2925()));
            }
        }

        private void ToggleRecentsTapped(object sender, System.EventArgs e)
        {
            try
            {
                // Same guard as RefreshRecents, but this path shows bookmarkLoader instead of
                // primaryLoader.
                if (!isBusy)
                {
                    isBusy = true;
                    bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = true;

                    if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                    {
                        NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(true);
                    }
                    Device.BeginInvokeOnMainThread(ToggleRecentsAsync);
                }
            }
            catch (Exception e1)
            {
                isBusy = false;
                bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = false;

                if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                {
                    NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(false);
                }
                Utilities.WriteLog(e1, CommonUtilities.GetCurrentMethod(StringTable.GetString2926()));
            }
        }

        /// <summary>
        /// Picks one of two glyph resources for each pair of controls: firstIcon and primaryBadge
        /// follow isExpanded, badgeIcon and secondaryBadge follow isAltExpanded, with the same
        /// resource keys for both pairs.
        /// </summary>
        void ChangePlayingImage()
        {
            try
            {
                if (isExpanded)
                {
                    Utilities.SetImageFont(firstIcon, CommonUtilities.GetResource(StringTable.StringAt813(), null));
                    Utilities.SetImageFont(primaryBadge, CommonUtilities.GetResource(StringTable.StringAt815(), null));
                }
                else
                {
                    Utilities.SetImageFont(firstIcon, CommonUtilities.GetResource(StringTable.StringAt812(), null));
                    Utilities.SetImageFont(primaryBadge, CommonUtilities.GetResource(StringTable.StringAt814(), null));
                }

                if (isAltExpanded)
                {
                    Utilities.SetImageFont(badgeIcon, CommonUtilities.GetResource(StringTable.StringAt813(), null));
                    Utilities.SetImageFont(secondaryBadge, CommonUtilities.GetResource(StringTable.StringAt815(), null));
                }
                else
                {
                    Utilities.SetImageFont(badgeIcon, CommonUtilities.GetResource(StringTable.StringAt812(), null));
                    Utilities.SetImageFont(secondaryBadge, CommonUtilities.GetResource(StringTable.StringAt814(), null));
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, CommonUtilities.GetCurrentMethod(StringTable.GetString2927()));
            }
        }

        /// <summary>
        /// Loads three recent lists, binds them to listPanel, emptyPanel and expandPanel, and
        /// returns each list's count, or -1 when that list was not queried or came back null.
        /// </summary>
        internal (int, int, int) RefreshTemps()
        {
            int countRecentsReadAllSurah = -1;
            int countRecentsListenedAllSurah = -1;
            int countRecentsReadActiveSurah = -1;
            try
            {
                // Defaults for the collapsed view: one read entry, no listened entries and one
                // entry for the active surah; for example collapsed with data returns (1, -1, 1).
                int countRecordsRecentRead = 1;
                int countRecordsRecentListening = 0;
                int countRecordsRecentReadActiveSurah = 1;
                // When expanded, each count comes from settings, and a stored value of 0 or less
                // skips that query and clears the panel.
                if (isExpanded)
                {
                    countRecordsRecentRead = Convert.ToInt32(CommonUtilities.GetSettings(StringTable.GetString2928(), StringTable.GetString2929()));
                    countRecordsRecentListening = Convert.ToInt32(CommonUtilities.GetSettings(StringTable.GetString2930(), StringTable.GetString2931()));
                    countRecordsRecentReadActiveSurah = Convert.ToInt32(CommonUtilities.GetSettings(StringTable.GetString2932(), StringTable.GetString2929()));
                }

                List<Recent> recentsByType;
                if (countRecordsRecentRead > 0)
                {
                    recentsByType = DalUser.GetDbUser.GetRecentsByCategory(EnmRecentType.Read.ToString(), countRecordsRecentRead, StringTable.GetString2933());
                    if (recentsByType != null)
                    {
                        countRecentsReadAllSurah = recentsByType.Count;
                    }
                }
                else
                {
                    recentsByType = null;
                }
                // Setting a null source empties the panel, so a skipped query also removes stale
                // items.
                BindableLayout.SetItemsSource(listPanel, recentsByType);

                if (countRecordsRecentListening > 0)
                {
                    string apiLng = Utilities.GetLanguage();
                    // Builds the listened filter by wrapping AudioProcessor.PathInDeviceResource
                    // for the current language, then adds the same suffix the read query uses.
                    string pathConfigChanged = StringTable.GetString2934() + AudioProcessor.PathInDeviceResource(apiLng) + StringTable.GetString2935();

                    recentsByType = DalUser.GetDbUser.GetRecentsByCategory(EnmRecentType.Listened.ToString(), countRecordsRecentListening, pathConfigChanged + StringTable.GetString2933());
                    if (recentsByType != null)
                    {
                        countRecentsListenedAllSurah = recentsByType.Count;
                    }
                }
                else
                {
                    recentsByType = null;
                }
                BindableLayout.SetItemsSource(emptyPanel, recentsByType);

                if (countRecordsRecentReadActiveSurah > 0)
                {
                    recentsByType = DalUser.GetDbUser.GetRecentsByCategory(EnmRecentType.Read.ToString(), countRecordsRecentReadActiveSurah, StringTable.GetString2936());
                    if (recentsByType != null)
                    {
                        countRecentsReadActiveSurah = recentsByType.Count;
                    }
                }
                else
                {
                    recentsByType = null;
                }
                // Only this third list is wrapped in RecentsViewModel; the other two panels bind
                // Recent objects directly.
                BindableLayout.SetItemsSource(expandPanel, recentsByType?.ConvertAll(r => new RecentsViewModel(r)));

                // Visibility depends only on the third list, because recentsByType holds it at
                // this point; an empty result hides both panels whatever isExpanded is.
                if (recentsByType == null || recentsByType.Count == 0)
                {
                    contentPanel.IsVisible = false;
                    expandPanel.IsVisible = false;
                }
                else
                {
                    contentPanel.IsVisible = isExpanded;
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLog(e, CommonUtilities.GetCurrentMethod(StringTable.GetString2937()));
            }
            // On an exception the counts set before the failure are kept and the rest stay -1.
            return (countRecentsReadAllSurah, countRecentsListenedAllSurah, countRecentsReadActiveSurah);
        }

        private void RefreshOnLongPnt(object sender, System.EventArgs e)
        {
            try
            {
                // An ImageButton tap has no TappedEventArgs, so its CommandParameter is wrapped in
                // one to let the shared overload read Parameter the same way for both senders.
                RefreshOnLongPnt(sender is ImageButton button ? new TappedEventArgs(button.CommandParameter) : e, false);
            }
            catch (Exception ee)
            {
                Utilities.WriteLog(ee, CommonUtilities.GetCurrentMethod(StringTable.GetString2938()));
            }
        }

        private void RefreshOnLongPntRec(object sender, System.EventArgs e)
        {
            try
            {
                // Passes the event args unchanged and marks the open as a bookmark, which selects
                // bookmarkLoader.
                RefreshOnLongPnt(e, true);
            }
            catch (Exception ee)
            {
                Utilities.WriteLog(ee, CommonUtilities.GetCurrentMethod(StringTable.GetString2939()));
            }
        }

        private void RefreshOnLongPnt(System.EventArgs e, bool isRec)
        {
            // Created before the try so the deferred open knows which loader and list type it
            // belongs to.
            var context = new RecentOpenContext { IsBookmark = isRec, Owner = this };
            try
            {
                if (!isBusy)
                {
                    isBusy = true;
                    // Args that are not TappedEventArgs make this cast throw, landing in the catch
                    // block, which clears isBusy and the loaders.
                    TappedEventArgs args = (TappedEventArgs)e;
                    Recent recentCurrent = args.Parameter as Recent;
                    context.RecentItem = recentCurrent;
                    // A parameter that is not a Recent skips the action record, but the open is
                    // still scheduled with a null RecentItem.
                    if (recentCurrent != null)
                    {
                        Actions.SAction(CurrentScreen, ActionType.Tapped, recentCurrent.Configs, ActionSubType.Recent, recentCurrent.Category,
                            Utilities.GetAbi(), Utilities.GetMacAdd(), StringTable.GetString2940() + recentCurrent.SurahId.ToString() + StringTable.GetString2941() +
                            recentCurrent.IsJuz.ToString() + StringTable.GetString2942() + recentCurrent.FocusId.ToString() + StringTable.GetString2943() +
                            recentCurrent.BookmarkInfo);
                    }

                    // Only the loader matching the tapped list is shown, and the catch block hides
                    // the same one.
                    if (isRec)
                    {
                        bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = true;
                    }
                    else
                    {
                        primaryLoader.IsVisible = primaryLoader.IsRunning = true;
                    }

                    if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                    {
                        NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(true);
                    }
                    Device.BeginInvokeOnMainThread(context.RunOpenAsync);
                }
            }
            catch (Exception e1)
            {
                isBusy = false;
                if (isRec)
                {
                    bookmarkLoader.IsVisible = bookmarkLoader.IsRunning = false;
                }
                else
                {
                    primaryLoader.IsVisible = primaryLoader.IsRunning = false;
                }

                if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                {
                    NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(false);
                }
                Utilities.WriteLog(e1, CommonUtilities.GetCurrentMethod(StringTable.GetString2944()));
            }
        }

        private void RefreshOnTapAudio(object sender, System.EventArgs e)
        {
            try
            {
                // Reads the Recent from the tap parameter; any other sender or parameter ends in
                // the catch block, which only logs.
                Recent recentCurrent = (e as TappedEventArgs).Parameter as Recent;
                Actions.SAction(CurrentScreen, ActionType.Audio, recentCurrent.Configs, ActionSubType.Recent, recentCurrent.TypeValue, recentCurrent.Category,
                    recentCurrent.Info, recentCurrent.SurahId.ToString());
                // Plays by surah id alone, passing -1 and false as the other arguments.
                NorraTro.Peace.UI.SurahList.sharedAudioPlayer.PlaySurahAudio(-1, false, recentCurrent.SurahId);
            }
            catch (Exception e1)
            {
                Utilities.WriteLog(e1, CommonUtilities.GetCurrentMethod(StringTable.GetString2945()));
            }
        }

        private void ImgbtnpopTapped(object sender, System.EventArgs e)
        {
            try
            {
                Recent param = null;
                // Two senders are supported: an ImageButtonCustom carrying the Recent as
                // CommandParameter, or a Label whose tap args carry it.
                if (sender is ImageButtonCustom imgbtn && imgbtn.CommandParameter != null)
                {
                    param = imgbtn.CommandParameter as Recent;
                }
                else if (sender is Label && e != null)
                {
                    TappedEventArgs args = (TappedEventArgs)e;
                    if (args != null)
                    {
                        param = args.Parameter as Recent;
                    }
                }

                if (param != null)
                {
                    // The default label is used unless Type matches one of the two strings checked
                    // below; in every case the date and time of the entry are appended.
                    string msg = Utilities.GetResourceLng(StringTable.GetString1696(), StringTable.GetString18()) + StringTable.GetString2947() + param.DateUtcReadableDate +
                        StringTable.GetString28() + param.DateUtcReadableTime;
                    if (param.Type == StringTable.GetString2948())
                    {
                        msg = Utilities.GetResourceLng(StringTable.GetString1693(), StringTable.GetString18()) + StringTable.GetString2947() + param.DateUtcReadableDate + StringTable.GetString28() + param.DateUtcReadableTime;
                    }
                    else if (param.Type == StringTable.GetString2949())
                    {
                        msg = Utilities.GetResourceLng(StringTable.GetString1692(), StringTable.GetString18()) + StringTable.GetString2947() + param.DateUtcReadableDate + StringTable.GetString28() + param.DateUtcReadableTime;
                    }

                    CommonUtilities.ShowToast(msg, EnmToastLength.Long);
                    // Null Category or Type become empty strings, so the record keeps its fixed
                    // layout of value pairs.
                    Actions.SAction(CurrentScreen, ActionType.Tapped, param.Configs, ActionSubType.RecentTiming, (param.Category ?? string.Empty) + StringTable.GetString94() + param.CategoryValue,
                        (param.Type ?? string.Empty) + StringTable.GetString94() + param.TypeValue, Utilities.GetAbi(), Utilities.GetMacAdd(), StringTable.GetString2940() + param.SurahId.ToString() +
                        StringTable.GetString2941() + param.IsJuz.ToString() + StringTable.GetString2942() + param.FocusId.ToString() + StringTable.GetString2943() + param.BookmarkInfo);
                }
            }
            catch (Exception e1)
            {
                Utilities.WriteLog(e1, CommonUtilities.GetCurrentMethod(StringTable.GetString2950()));
            }
        }

        private void Swt_showRecents_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                // Changes made while isReady is false come from RefreshOnLongPntLocal and are
                // neither saved nor recorded.
                if (isReady)
                {
                    // The toast appears only when the switch is turned off; turning it on saves
                    // silently.
                    if (!e.Value)
                    {
                        CommonUtilities.ShowToast(Utilities.GetResourceLng(StringTable.GetString1720(), StringTable.GetString18()), EnmToastLength.Long);
                    }
                    // Stored as the text of the bool so the Convert.ToBoolean read in
                    // RefreshOnLongPntLocal gets it back.
                    CommonUtilities.SetSettings(StringTable.GetString2923(), e.Value.ToString());
                    Actions.SAction(Screen.Recents, ActionType.Settings, e.Value.ToString(), ActionSubType.ReadInLastReadSettings);
                }
            }
            catch (Exception e1)
            {
                Utilities.WriteLog(e1, CommonUtilities.GetCurrentMethod(StringTable.GetString2951()));
            }
        }
    }
}
