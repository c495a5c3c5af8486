/*
 * Shows a popup where the user drags tab entries into a new order and then saves or resets that
 * order. Each time the popup appears, ScreenInit builds nine tab entries, sorts them by their
 * stored order values and binds them to the list. A drop sets OrderModified and enables Save.
 * Save, after a yes/no prompt, writes each entry's one-based position into settings and reloads
 * the tab ids. Reset, after its own prompt, calls SaveTabSettings. Both then start a
 * once-per-second countdown that calls TriggerRebirth at zero, and isGenerating blocks further
 * saves or resets while the countdown runs.
 */
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelraVan.Code;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabOrderPopup
    {
        // Variables
        private int timerSeconds = Code.Defaults.deathTimer;
        /// <summary>
        /// Set true by generateStart and cleared only when starting or ticking the countdown
        /// throws; PopupSave and PopupReset ignore taps while it is true. timerSeconds above is the
        /// shared countdown and is never restored to Defaults.deathTimer in this class.
        /// </summary>
        bool isGenerating = false;
    }

    // Methods
    public partial class TabOrderPopup
    {
        /// <summary>
        /// Only builds the XAML tree; the list content is filled later by ScreenInit from
        /// OnAppearing, so it reflects settings at display time, not at construction.
        /// </summary>
        public TabOrderPopup()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            try
            {
                // The log calls around the body are paired around base.OnAppearing and ScreenInit.
                // If either throws, the closing log is skipped and only WriteLog records the
                // exception.
                NorraTro.Peace.Code.Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.TabOrderPopup);

                base.OnAppearing();

                // ScreenInit runs on every appearance, so reopening the popup rebuilds the list
                // from saved settings and drops any unsaved drag changes.
                ScreenInit();

                NorraTro.Peace.Code.Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.TabOrderPopup);
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // Private Methods
        public Task<KeyValueDisplay> PopupClosedTask => _taskCompletionSource?.Task ?? Task.FromResult(new KeyValueDisplay());
        /// <summary>
        /// Replaced with a fresh instance on every ScreenInit. Until the first ScreenInit it is
        /// null, and PopupClosedTask then returns an already completed task holding a new
        /// KeyValueDisplay. A caller that took the task before a later appearance keeps the earlier
        /// instance's task.
        /// </summary>
        TaskCompletionSource<KeyValueDisplay> _taskCompletionSource;
        /// <summary>
        /// Becomes true only on a drop in the list and false again when Save or Reset is confirmed.
        /// PopupSave does nothing while it is false, even if Save is enabled.
        /// </summary>
        bool OrderModified = false;

        /// <summary>
        /// Initialize screen everytime screen visible, to refresh labels if changed.
        /// </summary>
        void ScreenInit()
        {
            try
            {
                // Created before anything that can throw, so PopupClosedTask always has a fresh
                // source for this appearance even when building the list fails.
                _taskCompletionSource = new TaskCompletionSource<KeyValueDisplay>();

                UI.Quran.SAction(Defaults.Screen.TabOrderPopup, false, Defaults.ActionSubType.Enter);

                lblDescription.Text = NorraTro.Peace.Code.Utilities.GetTabsOrderDescription();
                // Reset starts enabled only when HasTabOrderChanged reports a difference; Save is
                // not touched here, so its initial state comes from the XAML.
                btnReset.IsEnabled = NorraTro.Peace.Code.Utilities.HasTabOrderChanged();

                // Each tuple pairs a sort key with its entry. Item1 and the entry's Order come
                // from the same Defaults.TabIds value, so the key and the displayed order always
                // agree.
                var temp_tabs = new List<Tuple<int, TabsOrder>>();

                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabChaptersOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconChapters(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextChapters"),
                        Key = NoteConstants.KeyChapterScreenChapters,
                        Order = Defaults.TabIds.SettingsTabChaptersOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabBaseOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconOrder(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextHadeeth"),
                        Key = NoteConstants.KeyChapterScreenHadeeth,
                        Order = Defaults.TabIds.SettingsTabBaseOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabFiqhOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconTopics(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextTopics"),
                        Key = NotesTopics.KeyTopicsScreenTabs,
                        Order = Defaults.TabIds.SettingsTabFiqhOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabSearchOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconSearch(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextSearch"),
                        Key = NoteConstants.KeyChapterScreenSearch,
                        Order = Defaults.TabIds.SettingsTabSearchOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabPagesOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconPages(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("PageTitlePages"),
                        Key = NoteConstants.KeyReadScreenPages,
                        Order = Defaults.TabIds.SettingsTabPagesOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabReadersOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconReaders(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextReaders"),
                        Key = NoteConstants.KeyReadersScreenReaders(),
                        Order = Defaults.TabIds.SettingsTabReadersOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabNavigateOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconNavigate(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextNavigate"),
                        Key = NoteConstants.KeyChapterScreenNavigate(),
                        Order = Defaults.TabIds.SettingsTabNavigateOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabTafseerOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconLibrary(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("TabTextLibrary"),
                        Key = NotesConstants.KeyTafseerLibrary(),
                        Order = Defaults.TabIds.SettingsTabTafseerOrder,
                    }
                ));
                temp_tabs.Add(new Tuple<int, TabsOrder>(
                    Defaults.TabIds.SettingsTabMoreOrder, new TabsOrder()
                    {
                        Img = NorraTro.Peace.Code.Utilities.GetTabIconMore(false),
                        Txt = NorraTro.Peace.Code.Utilities.GetResourceLng("PageTitleMore"),
                        Key = NoteConstants.KeyChapterScreenMore,
                        Order = Defaults.TabIds.SettingsTabMoreOrder,
                    }
                ));

                List<TabsOrder> listdata = new List<TabsOrder>();
                // OrderBy is ascending and stable: with stored orders Hadeeth 1, Chapters 2,
                // Topics 3, the list starts Hadeeth, Chapters, Topics. Entries with equal order
                // values keep the order in which they were added above.
                foreach (var item in temp_tabs.OrderBy(x => x.Item1).ToList())
                {
                    listdata.Add(item.Item2);
                }

                // The list's DataSource is built from this plain list. Drag reordering changes
                // DisplayItems, which PopupSave reads back.
                lstOrder.ItemsSource = listdata;
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        private void PopupCancel(object sender, EventArgs e)
        {
            try
            {
                // Closes without saving; a pending drag order is simply discarded.
                ClosePopup();
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Same close path as Cancel.
                ClosePopup();
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            // Returning true consumes the back press, so the popup is removed only through
            // ClosePopup, not by default back navigation.
            return true;
        }
        private async void PopupReset(object sender, EventArgs e)
        {
            try
            {
                // While the countdown runs, a tap shows no prompt and logs nothing.
                if (!isGenerating)
                {
                    var resetDefaults = await DisplayAlert(
                            NorraTro.Peace.Code.Utilities.GetResourceLng("MsgWarning"),
                            NorraTro.Peace.Code.Utilities.GetResourceLng("TabsOrderMessage"),
                            NorraTro.Peace.Code.Utilities.GetResourceLng("LblYes"),
                            NorraTro.Peace.Code.Utilities.GetResourceLng("LblNo")
                        );
                    // The answer and the current order description are logged whether the user
                    // chose yes or no.
                    Actions.SAction(Defaults.Screen.TabOrderPopup, Defaults.ActionType.Tabs, resetDefaults.ToString(), Defaults.ActionSubType.Reset, NorraTro.Peace.Code.Utilities.GetTabsOrderDescription());

                    if (resetDefaults)
                    {
                        // Clears a pending drag so Save can't write that order after a reset.
                        OrderModified = false;
                        NorraTro.Peace.Code.Utilities.SaveTabSettings();
                        // No further confirmation follows: the countdown starts right away and
                        // TriggerRebirth is called when it ends.
                        generateStart();
                    }
                }
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Only DragAction.Drop counts. Start and move events leave the flag and button untouched,
        /// so a drag that never drops changes nothing.
        /// </summary>
        void ListView_ItemDragging(object sender, ItemDraggingEventArgs e)
        {
            try
            {
                if (e.Action == DragAction.Drop)
                {
                    OrderModified = true;
                    btnSave.IsEnabled = true;
                }
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        private async void PopupSave(object sender, EventArgs e)
        {
            try
            {
                // Both conditions must hold: at least one drop since the last confirmed save or
                // reset, and no countdown running.
                if (OrderModified && !isGenerating)
                {
                    var action = await DisplayAlert(
                        NorraTro.Peace.Code.Utilities.GetResourceLng("MsgPrompt"),
                        NorraTro.Peace.Code.Utilities.GetResourceLng("MsgTabOrderConfirm"),
                        NorraTro.Peace.Code.Utilities.GetResourceLng("LblYes"),
                        NorraTro.Peace.Code.Utilities.GetResourceLng("LblNo")
                    );

                    if (action)
                    {
                        // Cleared before the writes, so a second Save tap while this method is
                        // still running finds nothing to save.
                        OrderModified = false;
                        // Captured before any setting is written, so the Save action log gets both
                        // the old and the new order description.
                        string OldValue = NorraTro.Peace.Code.Utilities.GetTabsOrderDescription();

                        // DisplayItems holds the list in its on-screen order after dragging. Index
                        // i maps to stored position i + 1, so the top entry saves "1" and the
                        // ninth saves "9".
                        var count = lstOrder.DataSource.DisplayItems.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Each Key is compared against the same constants ScreenInit assigned.
                            // An entry whose Key matches none of the nine branches writes no
                            // setting.
                            TabsOrder obj = (TabsOrder)lstOrder.DataSource.DisplayItems[i];

                            if (obj.Key == NoteConstants.KeyChapterScreenChapters)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderChapters, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyChapterScreenHadeeth)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderHadeeth, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyChapterScreenSearch)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderSearch, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyReadScreenPages)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderPages, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyReadersScreenReaders())
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderReaders, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyChapterScreenNavigate())
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderNavigate, (i + 1).ToString());
                            }
                            else if (obj.Key == NotesConstants.KeyTafseerLibrary())
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderLibrary, (i + 1).ToString());
                            }
                            else if (obj.Key == NotesTopics.KeyTopicsScreenTabs)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderTopics, (i + 1).ToString());
                            }
                            else if (obj.Key == NoteConstants.KeyChapterScreenMore)
                            {
                                VelraVan.Code.Utilities.SetSettings(SetConst.SetSettingsTabOrderMore, (i + 1).ToString());
                            }
                        }

                        // Called after all positions are written, so the tab ids and the
                        // description logged next reflect the new order.
                        NorraTro.Peace.Code.Utilities.LoadTabIds();
                        // Logs the new description, the old one and the number of entries written.
                        Actions.SAction(Defaults.Screen.TabOrderPopup, Defaults.ActionType.Tabs, action.ToString(), Defaults.ActionSubType.Save, NorraTro.Peace.Code.Utilities.GetTabsOrderDescription(), OldValue, count.ToString());

                        // Starts the countdown that ends in TriggerRebirth; the popup stays open
                        // showing the remaining seconds.
                        generateStart();
                    }
                    else
                    {
                        // The user declined, but OrderModified stays true, so Save can be tried
                        // again with the same dragged order.
                        Actions.SAction(Defaults.Screen.TabOrderPopup, Defaults.ActionType.Tabs, action.ToString(), Defaults.ActionSubType.Save, NorraTro.Peace.Code.Utilities.GetTabsOrderDescription());
                    }
                }
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        async void ClosePopup()
        {
            try
            {
                // RemovePageAsync removes this popup page from the Rg.Plugins popup stack with
                // animation. Because this method is async void, its exceptions are caught and
                // logged here instead of reaching callers.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }

    // Death Timer
    public partial class TabOrderPopup
    {
        /// <summary>
        /// Sets isGenerating before the timer starts, so Save and Reset are blocked from here on.
        /// The first label text appears after the first tick, one second later.
        /// </summary>
        void generateStart()
        {
            try
            {
                isGenerating = true;

                lblDeath.IsVisible = true;
                // Device.StartTimer calls generateLoop every second for as long as it returns
                // true.
                Device.StartTimer(new TimeSpan(0, 0, 1), generateLoop);
            }
            catch (Exception x)
            {
                // Undoes the flag and hides the label if starting the countdown fails, so Save and
                // Reset work again.
                isGenerating = false;
                lblDeath.IsVisible = false;
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        bool generateLoop()
        {
            try
            {
                // Decremented before the check: starting from 3, ticks show 2 and 1, and the third
                // tick reaches 0 and calls TriggerRebirth.
                timerSeconds = timerSeconds - 1;

                if (timerSeconds <= 0)
                {
                    // Returning false after TriggerRebirth stops the timer, so it fires at most
                    // once per countdown.
                    DependencyService.Get<IFaces>().TriggerRebirth();
                    return false;
                }
                else
                {
                    lblDeath.Text = NorraTro.Peace.Code.Utilities.GetResourceLng("LblNextTry") + " " + timerSeconds;
                    return true;
                }
            }
            catch (Exception x)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(x, VelraVan.Code.Utilities.GetCurrentMethod(), "generateLoop");
                // A failed tick stops the timer, hides the label and clears isGenerating.
                // timerSeconds keeps its current value, so a later countdown continues from there.
                isGenerating = false;
                lblDeath.IsVisible = false;
                return false;
            }
        }
    }

}
