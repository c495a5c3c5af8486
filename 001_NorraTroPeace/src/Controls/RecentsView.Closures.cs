// RecentsView members that its partial files use and none holds: the closures its tap handlers post to the main thread
// (refresh the lists, open a recent), the event-handler forms of its toggle methods, the view model of the active surah's
// recents (the group template binds its property names), and the names the templates give their views.
using System;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    // automation names of the group template's images
    internal static class ConstantApi
    {
        internal const string RecentsView_RecentView_IdA_Str = "RecentView";
        internal const string RecentsView_BackView_IdBt_Str = "BackView";
        internal const string RecentsView_NextView_IdA_Str = "NextView";
    }

    // text keys of the group template's fonts
    internal static class Resx
    {
        internal static class AppStyles
        {
            internal const string UserFont = "FontFamily";
            internal const string NormalFont = "FontDigitsSize1415";
        }
    }

    // one recent of the active surah as the group template shows it; Track is the recent the taps open
    public class RecentsViewModel
    {
        public RecentsViewModel(Recent recent) { Track = recent; }

        public Recent Track { get; }
        public string AlbumName => Track.RecentDisplay;
        public string TrackArtist => Track.AyatLabel;
        public string AlbumDateYear => Track.DateUtcReadableDate;
        public string DisplayDateString => Track.Timing;
    }

    public partial class RecentsView
    {
        private sealed partial class RecentsClosure
        {
            // the views the list template is built among (template, list, host, root, view)
            internal object[] Captured;
        }

        // the recents lists shown or hidden (RefreshRecents)
        private sealed class PrimaryLoadState
        {
            internal RecentsView Owner;
            internal bool ShowBookmarks;

            internal void RunRefreshAsync() => Owner.AllRecentsVisibility(ShowBookmarks);
        }

        // a tapped recent opened at its place (RefreshOnLongPnt)
        private sealed class RecentOpenContext
        {
            internal RecentsView Owner;
            internal bool IsBookmark;
            internal Recent RecentItem;

            internal void RunOpenAsync()
            {
                if (RecentItem != null)
                {
                    Owner.RecentPageShow(RecentItem, IsBookmark);
                    return;
                }
                Owner.isBusy = false;
                Owner.primaryLoader.IsVisible = Owner.primaryLoader.IsRunning = false;
                Owner.bookmarkLoader.IsVisible = Owner.bookmarkLoader.IsRunning = false;
                if (NorraTro.Peace.UI.SurahList.activeInstance != null)
                    NorraTro.Peace.UI.SurahList.activeInstance.SetLoading(false);
            }
        }

        private void ToggleRecentsAsync(object sender, EventArgs e) => ToggleRecentsAsync();

        private void CollapseRecentsSafe(object sender, EventArgs e) => CollapseRecentsSafe(sender);

        // the "show recents" switch: its setting saved; off also closes the lists
        private void CollapseRecentsSafe(object sender, ToggledEventArgs e)
        {
            if (!isReady) return;
            Swt_showRecents_Toggled(sender, e);
            if (!e.Value)
                CollapseRecentsSafe(sender);
        }

        private void ExpandRecentsSafe(object sender, EventArgs e) => ExpandRecentsSafe(sender);
    }
}
