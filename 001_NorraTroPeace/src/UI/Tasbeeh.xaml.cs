/*
 * Runs a counting page where each list row is a counter. The user advances a row by tapping it, by
 * using its increment and decrement buttons, or by letting a timer do it. Button and timer events
 * find the row's StackLayout and its bound model, and ApplyAction changes and saves the counts.
 * ApplyAction then writes the new values straight into the row's gauges and labels and prompts the
 * list to redraw. While a row auto-runs, two timers work together: one fires every Speed seconds
 * to add a count, the other fires every second for the gauge, and both hand their work to the main
 * thread. Each change made through ApplyAction goes into shared static maps along with the first
 * original of each item, and FlushChangeLog writes them as one log action on refresh and when the
 * page disappears.
 */
using System;
using System.Text;
using System.Timers;
using Localization;
using Syncfusion.SfGauge.XForms;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tasbeeh : BasePage
    {
        /// <summary>
        /// Fires once per auto-run step. InitialiseTimers replaces it with a fresh instance, and
        /// StartOrAdjustAutoRun sets its interval from the row's Speed.
        /// </summary>
        private AppTimer autoAdvanceTimer = new AppTimer();
        /// <summary>
        /// One-second timer that runs alongside the auto-advance timer and is restarted together
        /// with it.
        /// </summary>
        private AppTimer tickTimer = new AppTimer();
        private bool isInitialised;
        /// <summary>
        /// Backing collection for tasbeehList. It is filled either from the counters or from the
        /// history, depending on the filter setting.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh> tasbeehItems;
        private bool isAutoRunning;
        /// <summary>
        /// Layout of the row that last started auto-running. StopAutoRun uses it to switch that
        /// row's play and pause stacks back.
        /// </summary>
        private StackLayout autoRunningItem;
        /// <summary>
        /// Id of the row last started. OnAutoRunClicked compares it with the tapped row so that a
        /// second tap on the same row stops the run instead of restarting it. -1 means no row is
        /// remembered.
        /// </summary>
        private int lastAutoRunId = -1;
        /// <summary>
        /// Reset to zero whenever the timers are restarted, so counting starts again from a fresh
        /// interval.
        /// </summary>
        private int autoTickCount;
        /// <summary>
        /// Last gauge value accepted by OnGaugeValueChanged. It is passed back into the next check.
        /// </summary>
        private double lastRecordedValue;
        /// <summary>
        /// Set by the first RefreshPage so that LoadItems runs only once per page instance unless
        /// forceReload asks for another load.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Copy of the running row's Speed, taken when auto-run starts or its speed changes.
        /// </summary>
        private int autoSpeed;
        /// <summary>
        /// While true, OnItemTapped ignores taps, so tapping a row does not add a count.
        /// </summary>
        private bool isDoneButtonShown;

        public Tasbeeh()
        {
            // Builds the page, then sets its automation id from a localized resource and applies
            // the tab icon and title.
            InitializeComponent2();
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(StringTable.TasbeehPageKey(), StringTable.GetString18()));
            Utilities.ApplyTabIconAndTitle(this);
        }

        /// <summary>
        /// Logs entry and exit around RefreshPage. Any exception is written to the log instead of
        /// escaping the page lifecycle.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.Tasbeeh);
                base.OnAppearing();
                this.RefreshPage();
                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.Tasbeeh);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString1()));
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Stops any auto-run before the handlers are detached, so no row stays marked as
                // running and no timer keeps firing after the page is gone.
                StopAutoRun();
                // Detaching the Elapsed handlers keeps a timer that is still alive from calling
                // back into a page that is no longer shown.
                autoAdvanceTimer.Elapsed -= OnAutoAdvanceElapsed;
                tickTimer.Elapsed -= OnTickElapsed;
                // Writes out the changes gathered while the page was visible.
                FlushChangeLog(StringTable.ReasonDisappearing());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnDisappearing()));
            }
        }

        /// <summary>
        /// Builds one log action from the shared change maps and then empties them. It is static so
        /// it can be called without a page instance. Nothing happens when no item has changed.
        /// </summary>
        internal static void FlushChangeLog(string reason)
        {
            try
            {
                if (changedItems.Count > 0)
                {
                    StringBuilder logMessage = new StringBuilder();
                    // The header records the first Id from each of three user tables, plus the net
                    // count delta kept in instanceCount. Indexing [0] throws on an empty table.
                    // The catch then logs the error and skips the clearing below, so the gathered
                    // changes stay for the next flush.
                    logMessage.Append(StringTable.LogTasbeehRowsLabel() + DalUser.GetDbUser.GetTasbeehRows()[0].Id.ToString());
                    logMessage.Append(StringTable.GetString302() + DalUser.GetDbUser.GetTasbeehItems()[0].Id.ToString());
                    logMessage.Append(StringTable.GetString303() + DalUser.GetDbUser.GetTasbeehSequence()[0].Id.ToString());
                    logMessage.Append(StringTable.LogCountDeltaLabel() + instanceCount.ToString());
                    // Holds the header alone, before the per-item lines are added. It is passed
                    // separately as the last argument of the log action.
                    string countsBefore = logMessage.ToString();
                    logMessage.Append(Environment.NewLine);
                    foreach (NorraTro.Peace.Models.Tasbeeh changed in changedItems.Values)
                    {
                        NorraTro.Peace.Models.Tasbeeh original = null;
                        // Only items with a recorded original are written. Each gets three lines:
                        // identity, the counts before the first change, and the counts after the
                        // latest change.
                        originalsById.TryGetValue(changed.Id, out original);
                        if (original != null)
                        {
                            logMessage.Append(original.Id + StringTable.GetString94() + original.Text + StringTable.GetString94() + original.IsSystem + Environment.NewLine);
                            logMessage.Append(StringTable.LogOriginalLabel() + original.CountsCurrent + StringTable.LogCycleLabel() + original.CountsCycle + StringTable.LogTargetLabel() + original.CountsTarget + StringTable.LogTotalLabel() + original.CountsTotal + StringTable.LogLifeLabel() + original.CountsLife + StringTable.LogIncrementLabel() + original.Increment + StringTable.LogSpeedLabel() + original.Speed + StringTable.LogFavouriteLabel() + original.IsFavourite + Environment.NewLine);
                            logMessage.Append(StringTable.LogChangedLabel() + changed.CountsCurrent + StringTable.LogCycleLabel() + changed.CountsCycle + StringTable.LogTargetLabel() + changed.CountsTarget + StringTable.LogTotalLabel() + changed.CountsTotal + StringTable.LogLifeLabel() + changed.CountsLife + StringTable.LogIncrementLabel() + changed.Increment + StringTable.LogSpeedLabel() + changed.Speed + StringTable.LogFavouriteLabel() + changed.IsFavourite + Environment.NewLine);
                        }
                    }
                    if (logMessage.Length > 0)
                    {
                        // The subtype argument joins the number of changed items and the number of
                        // originals with a separator.
                        Actions.SAction(Screen.Tasbeeh, ActionType.Log, reason, ActionSubType.Changed, changedItems.Count.ToString() + StringTable.GetString94() + originalsById.Count.ToString(), logMessage.ToString(), countsBefore);
                    }
                    // Clearing both maps and zeroing the delta starts a new logging window, so the
                    // next flush reports only later changes.
                    changedItems.Clear();
                    originalsById.Clear();
                    instanceCount = 0;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodFlushChangeLog()));
            }
        }

        /// <summary>
        /// Called each time the page appears. It reapplies the background and message
        /// subscriptions, flushes pending changes, stops any auto-run, and rebuilds the timers
        /// before reading the auto-run switch setting.
        /// </summary>
        private void RefreshPage()
        {
            try
            {
                Utilities.ApplyStackLayoutBackground(listStack);
                SubscribeMessages();
                FlushChangeLog(StringTable.ReasonRefresh());
                StopAutoRun();
                // Must come after StopAutoRun because it replaces the timer instances. Stopping
                // afterwards would act on the new timers and leave the old ones unstopped.
                InitialiseTimers();
                autoRunSwitch.IsToggled = System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.GetString277(), StringTable.GetString233()));
                // Items load on the first appearance, or when forceReload is set. The flag is
                // cleared here so that a single request causes a single reload.
                if (!isInitialized || forceReload)
                {
                    isInitialized = true;
                    forceReload = false;
                    LoadItems();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString566()));
            }
        }

        /// <summary>
        /// Each message is unsubscribed before it is subscribed again. Without this, every extra
        /// OnAppearing would register ShowDoneButton and HideDoneButton one more time.
        /// </summary>
        private void SubscribeMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.MessageShowDone());
                MessagingCenter.Subscribe<object>(this, StringTable.MessageShowDone(), ShowDoneButton, null);
                MessagingCenter.Unsubscribe<object>(this, StringTable.MessageHideDone());
                MessagingCenter.Subscribe<object>(this, StringTable.MessageHideDone(), HideDoneButton, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodSubscribeMessages()));
            }
        }

        private void InitialiseTimers()
        {
            try
            {
                // New timers are created on every refresh. Removing the handler before adding it
                // ensures it is attached exactly once.
                autoAdvanceTimer = new AppTimer();
                autoAdvanceTimer.Elapsed -= OnAutoAdvanceElapsed;
                autoAdvanceTimer.Elapsed += OnAutoAdvanceElapsed;
                // Default interval of 5 seconds. StartOrAdjustAutoRun overwrites it with Speed ×
                // 1000 ms when a row starts running.
                autoAdvanceTimer.Interval = 5000d;
                autoAdvanceTimer.Stop();
                // Clears the auto-running flag saved for items, matching the in-memory
                // isAutoRunning reset on the next line.
                DalUser.GetDbUser.ResetTasbeehAutoRunning();
                isAutoRunning = false;
                tickTimer = new AppTimer();
                tickTimer.Elapsed -= OnTickElapsed;
                tickTimer.Elapsed += OnTickElapsed;
                tickTimer.Interval = 1000d;
                tickTimer.Stop();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodInitialiseTimers()));
            }
        }

        /// <summary>
        /// Reports whether the filter setting equals the "on" value. Any exception while reading
        /// the setting counts as off.
        /// </summary>
        internal static bool IsSettingOn()
        {
            try
            {
                if (VelraVan.Code.Utilities.GetSettings(StringTable.SettingTasbeehFilter(), StringTable.SettingDefault()) == StringTable.SettingOnValue())
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private void LoadItems()
        {
            try
            {
                tasbeehItems = new System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh>(DalUser.GetDbUser.GetTasbeehCounters());
                // Taken as a whole, this keeps the counters only when the filter is on and there
                // is at least one counter. In every other case the list shows the history.
                if (!IsSettingOn() || IsSettingOn() && (tasbeehItems == null || tasbeehItems.Count == 0))
                {
                    tasbeehItems = new System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh>(DalUser.GetDbUser.GetTasbeehHistory());
                }
                tasbeehList.ItemsSource = tasbeehItems;
                // Passes no button and -1, so only the empty-state stack and the auto-run button
                // icon are updated.
                RefreshListState(null, -1, false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodLoadItems()));
            }
        }

        /// <summary>
        /// Reloads the counters to decide whether emptyStateStack is visible. When reload is true
        /// and there are no counters, the list is swapped to the history. It also sets the icon of
        /// the given button from isFavourite, and the icon of autoRunButton from the filter
        /// setting.
        /// </summary>
        private void RefreshListState(ImageButtonCustom button, int isFavourite, bool reload)
        {
            try
            {
                System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh> items = new System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh>(DalUser.GetDbUser.GetTasbeehCounters());
                if (items == null || items.Count == 0)
                {
                    emptyStateStack.IsVisible = false;
                    // Only the favourite path passes reload true. After a favourite toggle the
                    // list may need to change source when there are no counters left.
                    if (reload)
                    {
                        tasbeehItems = new System.Collections.ObjectModel.ObservableCollection<NorraTro.Peace.Models.Tasbeeh>(DalUser.GetDbUser.GetTasbeehHistory());
                        tasbeehList.ItemsSource = tasbeehItems;
                    }
                }
                else
                {
                    emptyStateStack.IsVisible = true;
                }
                // isFavourite 1 and any other value select different image resources. When button
                // is null, only the auto-run button icon changes.
                if (button != null && isFavourite == 1)
                {
                    Utilities.SetImageResource(button, VelraVan.Code.Utilities.GetResource(StringTable.StringAt915(), null));
                }
                else if (button != null)
                {
                    Utilities.SetImageResource(button, VelraVan.Code.Utilities.GetResource(StringTable.StringAt914(), null));
                }
                if (IsSettingOn())
                {
                    Utilities.SetImageResource(autoRunButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt915(), null));
                }
                else
                {
                    Utilities.SetImageResource(autoRunButton, VelraVan.Code.Utilities.GetResource(StringTable.StringAt914(), null));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodRefreshListState()));
            }
        }

        /// <summary>
        /// TryAdd keeps the first original seen for an Id, so later edits never overwrite the
        /// baseline. AddOrUpdate always stores the newest state. Any exception is swallowed, so a
        /// failed cache never blocks the count update.
        /// </summary>
        private void CacheChange(NorraTro.Peace.Models.Tasbeeh tasbeeh, NorraTro.Peace.Models.Tasbeeh oldtasbeeh)
        {
            try
            {
                if (oldtasbeeh != null)
                {
                    originalsById.TryAdd(oldtasbeeh.Id, oldtasbeeh);
                }
                changedItems.AddOrUpdate(tasbeeh.Id, tasbeeh, (id, existing) => tasbeeh);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies one action to the row's bound model, saves it, records the change for logging,
        /// and then pushes the new values into the row's gauge and labels found by name.
        /// </summary>
        private void ApplyAction(StackLayout control, EnmActionMode tasbeehPointer)
        {
            try
            {
                NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)control.BindingContext;
                NorraTro.Peace.Models.Tasbeeh oldtasbeeh = null;

                if (tasbeeh != null)
                {
                    try
                    {
                        // A clone is taken only the first time an Id is touched. Later calls pass
                        // null, so CacheChange keeps the earliest snapshot.
                        if (!originalsById.ContainsKey(tasbeeh.Id))
                        {
                            oldtasbeeh = (NorraTro.Peace.Models.Tasbeeh)tasbeeh.Clone();
                        }
                    }
                    catch { }

                    if (tasbeehPointer == EnmActionMode.CountsIncrease)
                    {
                        // Reaching the target starts a new cycle on the next count. For example,
                        // with target 33, increment 1 and current 33, current becomes 1 and the
                        // cycle goes up by 1. Otherwise current grows by Increment.
                        if (tasbeeh.CountsCurrent >= tasbeeh.CountsTarget)
                        {
                            tasbeeh.CountsCurrent = tasbeeh.Increment;
                            tasbeeh.CountsCycle += 1;
                        }
                        else
                        {
                            tasbeeh.CountsCurrent += tasbeeh.Increment;
                        }

                        tasbeeh.CountsTotal += tasbeeh.Increment;

                        // A zero lifetime count is seeded from the total. After that it grows by
                        // Increment, and instanceCount tracks the net delta for the change log.
                        tasbeeh.CountsLife = tasbeeh.CountsLife == 0L ? tasbeeh.CountsTotal : tasbeeh.CountsLife + tasbeeh.Increment;
                        instanceCount += tasbeeh.Increment;
                    }
                    else if (tasbeehPointer == EnmActionMode.CountsDecrease)
                    {
                        // Decrement applies only when current is at least 1. It lowers current,
                        // total and lifetime by Increment but never changes the cycle count.
                        if (tasbeeh.CountsCurrent >= 1L)
                        {
                            tasbeeh.CountsCurrent -= tasbeeh.Increment;

                            tasbeeh.CountsTotal -= tasbeeh.Increment;

                            tasbeeh.CountsLife = tasbeeh.CountsLife == 0L ? tasbeeh.CountsTotal : tasbeeh.CountsLife - tasbeeh.Increment;
                            instanceCount -= tasbeeh.Increment;
                        }
                    }
                    else if (tasbeehPointer == EnmActionMode.Favourite && tasbeeh.IsFavourite == 1)
                    {
                        // Favourite toggles between 1 and 0. The IsFavourite == 1 check must come
                        // before the plain Favourite branch, so a favourite item is turned off
                        // rather than set again.
                        tasbeeh.IsFavourite = 0;
                    }
                    else if (tasbeehPointer == EnmActionMode.Favourite)
                    {
                        tasbeeh.IsFavourite = 1;
                    }
                    else if (tasbeehPointer == EnmActionMode.CountsReset)
                    {
                        // Reset clears only the current count. Cycle, total and lifetime keep
                        // their values.
                        tasbeeh.CountsCurrent = 0L;
                    }
                    // Every path, including a decrement skipped at zero, stamps the modification
                    // time, saves, and caches the item.
                    tasbeeh.ModifiedOnUtc = DateTime.UtcNow.Ticks;
                    DalUser.GetDbUser.UpdateTasbeeh(tasbeeh);
                    this.CacheChange(tasbeeh, oldtasbeeh);

                    SfCircularGauge gCircular = control.FindByName(StringTable.NameGauge()) as SfCircularGauge;
                    RangePointer gaugeRangePointer = gCircular.FindByName(StringTable.NameRangePointer()) as RangePointer;
                    // The gauge pointer shows CountsGuage, and the gauge's first header shows the
                    // current count. The total and cycle labels sit inside the counts stack.
                    gaugeRangePointer.Value = tasbeeh.CountsGuage;
                    StackLayout lSelect = control.FindByName(StringTable.NameCountsStack()) as StackLayout;
                    (lSelect.FindByName(StringTable.NameTotalLabel()) as LabelDescription).Text = tasbeeh.CountsTotal.ToString();
                    (lSelect.FindByName(StringTable.NameCycleLabel()) as LabelDescription).Text = tasbeeh.CountsCycle.ToString();
                    gCircular.Headers[0].Text = tasbeeh.CountsCurrent.ToString();

                    if (tasbeehPointer == EnmActionMode.Favourite)
                    {
                        ImageButtonCustom btnFavourite = gCircular.FindByName(StringTable.NameFavouriteButton()) as ImageButtonCustom;
                        // Updates the row's favourite icon and may reload the list source.
                        this.RefreshListState(btnFavourite, tasbeeh.IsFavourite, true);
                    }

                    RefreshBinding();
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodApplyAction()));
            }
        }

        /// <summary>
        /// Adding and then removing a placeholder item raises two CollectionChanged notifications
        /// on tasbeehItems. This prompts the bound list to redraw after in-place model edits that
        /// would not otherwise notify it.
        /// </summary>
        private void RefreshBinding()
        {
            try
            {
                NorraTro.Peace.Models.Tasbeeh tasbeehToTemp = new NorraTro.Peace.Models.Tasbeeh()
                {
                    Id = 999999
                };

                tasbeehItems.Add(tasbeehToTemp);
                tasbeehItems.Remove(tasbeehToTemp);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodRefreshBinding()));
            }
        }

        private void Increment(StackLayout lPointer)
        {
            try
            {
                this.ApplyAction(lPointer, EnmActionMode.CountsIncrease);

                // During auto-run, a manual count restarts both timers and resets the tick count,
                // so the next automatic count waits a full interval from this tap.
                if (isAutoRunning)
                {
                    autoAdvanceTimer.Stop();
                    autoAdvanceTimer.Start();
                    autoTickCount = 0;

                    tickTimer.Stop();
                    tickTimer.Start();
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodIncrement()));
            }
        }

        private void OnIncrementClicked(object sender, System.EventArgs e)
        {
            try
            {
                // The button's parent stack is the row layout that carries the bound model and
                // named child controls.
                StackLayout lPointer = ((ImageButtonCustom)sender).Parent as StackLayout;
                NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)lPointer.BindingContext;

                this.Increment(lPointer);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnIncrementClicked()));
            }
        }

        private void OnDecrementClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Same row lookup as for increment. The parent of the button is the layout passed
                // to Decrement.
                StackLayout lPointer = ((ImageButtonCustom)sender).Parent as StackLayout;
                NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)lPointer.BindingContext;

                this.Decrement(lPointer);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnDecrementClicked()));
            }
        }

        /// <summary>
        /// Mirrors Increment: decreases the count and, during auto-run, restarts the timers so that
        /// a manual change delays the next automatic step.
        /// </summary>
        private void Decrement(StackLayout lPointer)
        {
            try
            {
                this.ApplyAction(lPointer, EnmActionMode.CountsDecrease);

                if (isAutoRunning)
                {
                    autoAdvanceTimer.Stop();
                    autoAdvanceTimer.Start();
                    autoTickCount = 0;

                    tickTimer.Stop();
                    tickTimer.Start();
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodDecrement()));
            }
        }

        /// <summary>
        /// System.Timers callbacks run off the main thread, so the increment is handed to the main
        /// thread before it touches UI controls.
        /// </summary>
        private void OnAutoAdvanceElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(ApplyIncrement);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnAutoAdvanceElapsed()));
            }
        }

        /// <summary>
        /// Gauge updates from the one-second timer are also handed to the main thread.
        /// </summary>
        private void OnTickElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(UpdateGaugeValue);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnTickElapsed()));
            }
        }

        /// <summary>
        /// Stops both timers, clears the running flag in memory and in the saved items, and
        /// restores the last running row's play and pause stacks. It leaves lastAutoRunId as it is.
        /// </summary>
        private void StopAutoRun()
        {
            try
            {
                tickTimer.Stop();
                autoAdvanceTimer.Stop();
                isAutoRunning = false;

                DalUser.GetDbUser.ResetTasbeehAutoRunning();

                // Runs only when a row has started auto-run since the page was built.
                if (autoRunningItem != null)
                {
                    StackLayout lMenu = autoRunningItem.FindByName(StringTable.NameMenuStack()) as StackLayout;
                    StackLayout lPlay = lMenu.FindByName(StringTable.NameRunningStack()) as StackLayout;
                    StackLayout lPause = lMenu.FindByName(StringTable.NameStoppedStack()) as StackLayout;
                    ImageButtonCustom btnPlay = lMenu.FindByName(StringTable.NameAutoButton()) as ImageButtonCustom;

                    Utilities.SetImageResource(btnPlay, VelraVan.Code.Utilities.GetResource(StringTable.StringAt818(), null));

                    lPlay.IsVisible = false;
                    lPause.IsVisible = true;
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodStopAutoRun()));
            }
        }

        /// <summary>
        /// Toggles auto-run for the tapped row. The sender is either an image button or a gauge,
        /// and in both cases its parent is the row layout.
        /// </summary>
        private void OnAutoRunClicked(object sender, System.EventArgs e)
        {
            try
            {
                StackLayout layout = null;
                ImageButtonCustom button = sender as ImageButtonCustom;
                if (button == null)
                {
                    layout = (sender as SfCircularGauge).Parent as StackLayout;
                }
                else
                {
                    layout = button.Parent as StackLayout;
                }
                if (layout != null)
                {
                    NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)layout.BindingContext;
                    // Logs the state before the toggle, together with the serialized item.
                    Actions.SAction(Screen.Tasbeeh, ActionType.Auto, isAutoRunning.ToString(), null, null, Utilities.SerializeTasbeeh(tasbeeh), null);
                    if (isAutoRunning)
                    {
                        StopAutoRun();
                    }
                    // Tracing the flow: first tap on row A starts it and remembers A. A second tap
                    // on A stops it, and because A matches, it resets to -1 without restarting.
                    // Tapping row B while A runs stops A and starts B. After a stop from
                    // RefreshPage, A is still remembered, so the first tap on A only clears it and
                    // a second tap starts it.
                    if (!isAutoRunning && tasbeeh.Id != lastAutoRunId)
                    {
                        this.StartOrAdjustAutoRun(sender, EnmActionMode.Auto);
                    }
                    else
                    {
                        lastAutoRunId = -1;
                    }
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnAutoRunClicked()));
            }
        }

        /// <summary>
        /// Handles three modes for the row that is the parent of the control: raising the speed,
        /// lowering it, or starting auto-run. A successful call always leaves that row running, so
        /// a speed button also starts a stopped row. It returns false when the speed is already at
        /// a limit or an exception occurs.
        /// </summary>
        private bool StartOrAdjustAutoRun(object control, EnmActionMode mode)
        {
            try
            {
                StackLayout layout = ((Element)control).Parent as StackLayout;
                NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)layout.BindingContext;
                StackLayout layoutMenu = layout.FindByName(StringTable.NameMenuStack()) as StackLayout;
                bool isValidCalculation = false;

                // Speed is kept in whole seconds from 1 to 30. A press at either limit changes
                // nothing and does not restart the timers.
                if (mode == EnmActionMode.SpeedIncrease && tasbeeh.Speed < 30)
                {
                    tasbeeh.Speed += 1;
                    tasbeeh.ModifiedOnUtc = DateTime.UtcNow.Ticks;

                    DalUser.GetDbUser.UpdateTasbeeh(tasbeeh);
                    isValidCalculation = true;
                }
                else if (mode == EnmActionMode.SpeedDecrease && tasbeeh.Speed > 1)
                {
                    tasbeeh.Speed -= 1;
                    tasbeeh.ModifiedOnUtc = DateTime.UtcNow.Ticks;

                    DalUser.GetDbUser.UpdateTasbeeh(tasbeeh);
                    isValidCalculation = true;
                }
                else if (mode == EnmActionMode.Auto)
                {
                    // Auto mode switches the row's menu to its running state: the play icon
                    // changes and the running stack replaces the stopped stack.
                    StackLayout lPlay = layoutMenu.FindByName(StringTable.NameRunningStack()) as StackLayout;
                    ImageButtonCustom btnPlay = layoutMenu.FindByName(StringTable.NameAutoButton()) as ImageButtonCustom;
                    StackLayout lPause = layoutMenu.FindByName(StringTable.NameStoppedStack()) as StackLayout;
                    Utilities.SetImageResource(btnPlay, VelraVan.Code.Utilities.GetResource(StringTable.StringAt819(), null));
                    lPlay.IsVisible = true;
                    lPause.IsVisible = false;
                    isValidCalculation = true;
                }

                if (isValidCalculation)
                {
                    // A missing or zero speed falls back to 5 seconds before the interval is set.
                    if (tasbeeh.Speed < 1)
                    {
                        tasbeeh.Speed = 5;
                    }

                    tasbeeh.IsAutoRunning = 1;
                    DalUser.GetDbUser.UpdateTasbeeh(tasbeeh);

                    autoRunningItem = layout;
                    lastAutoRunId = tasbeeh.Id;

                    autoAdvanceTimer.Stop();
                    // The interval is Speed in milliseconds. For example, speed 7 gives 7000 ms
                    // between automatic counts.
                    autoAdvanceTimer.Interval = tasbeeh.Speed * 1000;
                    autoAdvanceTimer.Start();
                    isAutoRunning = true;
                    autoTickCount = 0;
                    autoSpeed = tasbeeh.Speed;

                    tickTimer.Stop();
                    tickTimer.Start();

                    (layoutMenu.FindByName(StringTable.NameSpeedGauge()) as SfCircularGauge).Headers[0].Text = tasbeeh.Speed.ToString();

                    RefreshBinding();

                    return true;
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodStartOrAdjustAutoRun()));
            }

            return false;
        }

        /// <summary>
        /// Raises the row's speed by one second and, as a side effect, starts auto-run on that row.
        /// </summary>
        private void OnSpeedUpClicked(object sender, System.EventArgs e)
        {
            try
            {
                this.StartOrAdjustAutoRun(sender, EnmActionMode.SpeedIncrease);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnSpeedUpClicked()));
            }
        }

        /// <summary>
        /// Lowers the row's speed by one second, down to 1, and also starts auto-run on that row.
        /// </summary>
        private void OnSpeedDownClicked(object sender, System.EventArgs e)
        {
            try
            {
                this.StartOrAdjustAutoRun(sender, EnmActionMode.SpeedDecrease);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnSpeedDownClicked()));
            }
        }

        private void OnItemFavouriteClicked(object sender, System.EventArgs e)
        {
            try
            {
                StackLayout layout = ((ImageButtonCustom)sender).Parent as StackLayout;
                NorraTro.Peace.Models.Tasbeeh tasbeeh = (NorraTro.Peace.Models.Tasbeeh)layout.BindingContext;

                // The item is logged before the toggle, so the record shows its favourite state as
                // it was before the change.
                Actions.SAction(Screen.Tasbeeh, ActionType.Favourite, null, null, null, Utilities.SerializeTasbeeh(tasbeeh), null);
                this.ApplyAction(layout, EnmActionMode.Favourite);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnFavouriteClicked()));
            }
        }

        private void OnGaugeValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The helper returns a success flag and a value. lastRecordedValue changes only
                // when the flag is true.
                var result = Utilities.TryGetGaugeValue(sender, lastRecordedValue);
                if (result.Item1)
                {
                    lastRecordedValue = result.Item2;
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnGaugeValueChanged()));
            }
        }

        private void OnItemTapped(object sender, System.EventArgs e)
        {
            // Tapping a row adds one count only when the done button is not shown. The sender
            // itself is the row layout.
            if (!isDoneButtonShown)
            {
                try
                {
                    StackLayout lPointer = (StackLayout)sender;
                    this.Increment(lPointer);
                }
                catch (Exception exp)
                {
                    Utilities.WriteLog(exp, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.MethodOnItemTapped()));
                }
            }
        }
    }
}
