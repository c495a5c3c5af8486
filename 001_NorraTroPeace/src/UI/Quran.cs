using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    /// <summary>
    /// The main page: a tab for each part of the app, in the order of the tab-order settings (Defaults.TabIds, 1 based:
    /// surahs, hadiths, juz, recitation, search, bookmarks, tasbeeh, azkaar, more, as TabOrderPopup lists them), Settings last. Each tab starts as its light *Loader page and is swapped for the real page when it is first selected.
    /// </summary>
    public partial class Quran : TabbedPageCustom
    {
        internal static TabbedPage tabbedPage;
        internal static AudioPlayerController audioController;
        internal static bool Busy;
        internal static bool isLoaded;
        internal static bool isPlayingQurFromPrayerScreen;

        // Pages left by a jump to another tab; Back returns to them.
        private static readonly Stack<Page> screenStack = new Stack<Page>();

        private readonly Dictionary<Page, Func<Page>> pendingPages = new Dictionary<Page, Func<Page>>();
        private bool isBuildingTabs;

        public Quran()
        {
            tabbedPage = this;
            CurrentPageChanged += OnCurrentPageChanged;
            LoadTabs();
        }

        private void LoadTabs()
        {
            try
            {
                isBuildingTabs = true;
                Utilities.LoadTabIds();
                screenStack.Clear();
                pendingPages.Clear();
                Children.Clear();

                var tabs = new List<Tuple<int, Func<Page>, Func<Page>>>
                {
                    Tab(Defaults.TabIds.HomeTabBtnId, () => new SurahListLoader(), () => new SurahList()),
                    Tab(Defaults.TabIds.ChatBtnId, () => new HadithsLoader(), () => new HadithsList()),
                    Tab(Defaults.TabIds.BtnAiId, () => new JuzListLoader(), () => new JuzList()),
                    Tab(Defaults.TabIds.BtnSggId, () => new AudioLoader(), () => new Audio()),
                    Tab(Defaults.TabIds.BtnKidzId, () => new SearchLoader(), () => new Search()),
                    Tab(Defaults.TabIds.BtnAskHubId, () => new BookmarksLoader(), () => new Bookmarks()),
                    Tab(Defaults.TabIds.CampxBtnId, () => new TasbeehLoader(), () => new Tasbeeh()),
                    Tab(Defaults.TabIds.FindTabBtnId, () => new AzkaarLoader(), () => new Azkaar()),
                    Tab(Defaults.TabIds.KnowTabBtnId, () => new MoreLoader(), () => new More()),
                };

                foreach (var tab in tabs.OrderBy(t => t.Item1).Append(Tab(int.MaxValue, () => new SettingsLoader(), () => new Settings())))
                {
                    Page loader = tab.Item2();
                    pendingPages[loader] = tab.Item3;
                    Children.Add(loader);
                }

                isBuildingTabs = false;
                isLoaded = true;
                OnCurrentPageChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                isBuildingTabs = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private static Tuple<int, Func<Page>, Func<Page>> Tab(int order, Func<Page> loader, Func<Page> page)
        {
            return Tuple.Create(order, loader, page);
        }

        private void OnCurrentPageChanged(object sender, EventArgs e)
        {
            try
            {
                Page loader = CurrentPage;
                if (isBuildingTabs || loader == null || !pendingPages.TryGetValue(loader, out Func<Page> create))
                    return;

                // the real page takes the loader's place (put in before the loader goes, so the selection stays on this tab)
                pendingPages.Remove(loader);
                Page page = create();
                Children.Insert(Children.IndexOf(loader), page);
                CurrentPage = page;
                Children.Remove(loader);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Busy = false;
            if (!isLoaded)
                LoadTabs();
        }

        protected override bool OnBackButtonPressed()
        {
            if (screenStack.Count > 0)
            {
                Page page = screenStack.Pop();
                if (Children.Contains(page))
                {
                    CurrentPage = page;
                    return true;
                }
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>The pages to return to on Back after a jump to another tab.</summary>
        internal static Stack<Page> GetScreenStack()
        {
            return screenStack;
        }

        /// <summary>
        /// Records that a screen (isTab: a tab page, else a popup) was entered or acted on:
        /// to the user's action log (Actions) and to analytics.
        /// </summary>
        internal static void SAction(Defaults.Screen screen, bool isTab, Defaults.ActionSubType subType, string typeVal = null, string subTypeVal = null, string remarks = null, string info = null, string infoEx = null)
        {
            try
            {
                Actions.SAction(screen, Defaults.ActionType.Navigation, typeVal, subType, subTypeVal, remarks, info, infoEx, isTab.ToString());
                Utilities.LogEvent(screen.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
