// Members AyatList.xaml names and no partial file holds: the page toolbar's item lists, the bottom bar's NavigateCommand,
// the handlers of the toolbar items and of the previous button; and the ayat menu's Bookmark item (a copy of
// OnBookmarkMenuClicked in AyatList.AyatActions that bookmarks a menu item's ayat, apart from the picker's one).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using WayUtilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class BasePage
    {
        // the items a page's XAML puts right and left of its title: both stand in the page's toolbar
        public IList<ToolbarItem> RightToolbarItems => ToolbarItems;
        public IList<ToolbarItem> LeftToolbarItems => ToolbarItems;
    }

    public partial class AyatList
    {
        private ICommand navigateCommand;

        /// <summary>The bottom bar's buttons: each opens the list its parameter names.</summary>
        public ICommand NavigateCommand => navigateCommand ??= new Command<string>(Navigate);

        private async void Navigate(string target)
        {
            try
            {
                switch (target)
                {
                    case "surahlist": ListSurahs(); break;
                    case "ayatlist":
                        if (BismillahHeaderShown) OnJuzAyatPickerClicked(this, EventArgs.Empty);
                        else OnSurahAyatPickerClicked(this, EventArgs.Empty);
                        break;
                    case "page": OnPagePickerClicked(this, EventArgs.Empty); break;
                    case "hizbquarter": OnJuzPickerClicked(this, EventArgs.Empty); break;
                    case "listen": OnAudioToggleClicked(this, EventArgs.Empty); break;
                    case "history": await WayUtilities.PushPageAsync(Navigation, new Recents()); break;
                    case "favourites": await WayUtilities.PushPageAsync(Navigation, new Bookmarks()); break;
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void cmdPrev_Clicked(object sender, EventArgs e) => OnPreviousClicked(sender, e);

        private void cmdHelpPage_Clicked(object sender, EventArgs e) => OnHelpRequested(sender, e);

        // the Quran item: back to the surah list the page was opened from
        private void cmdQuran_Clicked(object sender, EventArgs e) => OnBackClicked(sender, e);

        // the live recitation item: shows or hides the recitation player
        private void cmdTelawat_Clicked(object sender, EventArgs e) => OnAudioToggleClicked(sender, e);

        private async void cmdPrayer_Clicked(object sender, EventArgs e)
        {
            try
            {
                await WayUtilities.PushPageAsync(Navigation, new PrayerTimings());
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        internal void OnBookmarkMenuItemClicked(object sender, EventArgs e)
        {
            try
            {
                var ayatModel = (Ayat)((MenuItem)sender).CommandParameter;
                BookmarkAyat(ayatModel);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.MnLovedCN));
            }
        }
    }
}
