/*
 * Shows the user's saved recent positions, newest first, and lets them open one, remove one or
 * clear them all. Each time the page appears, OnAppearing calls LoadEvents, which records an entry
 * action, applies the background, refills the list through FillList and re-registers two
 * MessagingCenter callbacks that show or hide ButtonSwitchPlay. The recentCount field is rewritten
 * by every FillList call, and the remove-all prompt reads it. The list and remove handlers refill
 * the list after changing stored data so the view and count match the database.
 */
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Action = NorraTro.Peace.Code.Actions;
using Color = Xamarin.Forms.Color;
using ListViewCustom = NorraTro.Peace.Controls.ListViewCustom;
using Setting = NorraTro.Peace.Data.Setting;
using StackLayout = Xamarin.Forms.StackLayout;
using StackLayoutCustom = NorraTro.Peace.Controls.StackLayoutCustom;
using Utilities = NorraTro.Peace.Code.Utilities;
using static VelraVan.Code.Utilities;
using static VelraVan.Code.Enums;
using static NorraTro.Peace.Code.Actions;
using static NorraTro.Peace.Code.Utilities;
using static NorraTro.Peace.Code.Defaults.Main;
using static NorraTro.Peace.Main;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Recents
    {
        /// <summary>
        /// Item count from the most recent FillList call; it is shown in the remove-all
        /// confirmation and included in that action's record.
        /// </summary>
        private int recentCount;

        /// <summary>
        /// The same localized title string is used both as the page title and as its automation id.
        /// </summary>
        public Recents()
        {
            InitializeComponent();
            Title = GetResourceLng(R.title_recent);
            Utilities.SetPageAutomationId(this, GetResourceLng(R.title_recent));
            IconImageSource = (ImageSource) VelraVan.Code.Utilities.GetResource(R.ic_menu_recent);
        }

        /// <summary>
        /// Runs on every appearance, so the list is rebuilt and the subscriptions renewed each
        /// time; any exception is logged instead of propagating.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.Recents);
                // Set our flag to preempt phone back button press from backgrounding app
                setBackButton = true;
                base.OnAppearing();

                LoadEvents();

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.Recents);
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Load events of Recents
        /// </summary>
        private void LoadEvents()
        {
            // Steps run in order inside one try block, so if one throws, the later ones are
            // skipped and the error is logged.
            try
            {
                // q Action
                Quran.SAction(Screen.Recents, true, ActionSubType.Enter);

                // apply background
                Utilities.ApplyStackLayoutBackground(scrollLayoutRecents);

                // fill list
                FillList();

                // add subscribes
                Subs();
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Add subscribes of Recent
        /// </summary>
        private void Subs()
        {
            // Unsubscribing first keeps the page from holding more than one registration per
            // message across repeated appearances.
            try
            {
                // unsubscribe
                MessagingCenter.Unsubscribe<object>(this, Config.OnRefreshImageButton);
                // sub
                MessagingCenter.Subscribe<object>(this, Config.OnRefreshImageButton, OnRefreshImageButtonCallback);

                // unsubscribe
                MessagingCenter.Unsubscribe<object>(this, "RemoveMenu");
                // sub
                MessagingCenter.Subscribe<object>(this, "RemoveMenu", OffRefreshImageButtonCallback);

            }
            catch (Exception ex)
            {
                WriteLog(ex, Screen.Recents);
            }
        }

        /// <summary>
        /// Fill recent list
        /// </summary>
        private void FillList()
        {
            // bring data
            var recents = DalUser.GetDbUser.GetActiveRecents();
            // Comparing r to l sorts descending, so a row with DateUtc 200 comes before one with
            // 100.
            recents.Sort((l, r) => r.DateUtc.CompareTo(l.DateUtc));
            // FillList has no try block of its own; each caller catches and logs its exceptions.
            recentCount = recents.Count;

            // fill listview
            lstRecent.ItemsSource = recents;
        }

        /// <summary>
        /// Click on Recent link
        /// </summary>
        private void lstRecent_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If nothing is selected, the cast yields null and the next line throws; the catch
                // below logs it.
                var recent = (Recent) ((ListView) sender).SelectedItem;
                // IsJuz equal to 1 opens by JuzId with the juz flag true; any other value opens by
                // SurahId with the flag false. The push is not awaited.
                Navigation.PushModalAsync(new AyatList(Screen.Recents, recent.IsJuz == 1 ? recent.JuzId : recent.SurahId, recent.IsJuz == 1, -1, recent.FocusId, recent.Configs));
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Fills the two labels of a cell from its Recent; a label is only written while its Text
        /// is still empty, so existing text is kept.
        /// </summary>
        private void lstRecent_OnItemBinding(object sender, EventArgs e)
        {
            try
            {
                var cell = sender as ViewCell;
                // Cells without a binding context are skipped.
                if (cell?.BindingContext == null) return;
                var context = cell.BindingContext as Recent;

                var lblRecent = cell.FindByName("lblRecent") as Label;
                if (lblRecent != null && lblRecent.Text == string.Empty)
                {
                    // In right-to-left layouts the second line is "id: name"; otherwise the
                    // English name is appended, as "id: name: nameEn".
                    var surah = SurahList.FindSurah((int) context.SurahId);
                    lblRecent.Text = $"{context.Type}: {context.TypeValue}" +
                                     Environment.NewLine +
                                     $"{(IsRtl() ? (surah.SurahId + ": " + surah.SurahName) : (surah.SurahId + ": " + surah.SurahName + ": " + surah.SurahNameEn))}";
                    // A third line is added only when the recent has a SubType.
                    if (context.SubType != null)
                    {
                        lblRecent.Text += $"{Environment.NewLine}{context.SubType}: {context.SubTypeValue}";
                    }
                }

                lblRecent = cell.FindByName("lblDateUtc") as Label;
                if (lblRecent != null && lblRecent.Text == string.Empty)
                {
                    // DateUtc is read as a tick count and formatted as is, with no conversion to
                    // local time.
                    var dt = new DateTime(context.DateUtc);
                    lblRecent.Text = dt.ToString(Qp);
                    // The Qp format is replaced by QP when the TimeFormat setting is HH12, which
                    // is also the default when the setting is absent.
                    if (GetSettings("TimeFormat", EnmTimeFormats.HH12.ToString()) == EnmTimeFormats.HH12.ToString())
                    {
                        lblRecent.Text = dt.ToString(QP);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        private void lstRecent_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
        }

        /// <summary>
        /// Click on remove recent item
        /// </summary>
        private void OnRemoveRecentClick(object sender, EventArgs e)
        {
            try
            {
                // The context-menu item carries the tapped Recent as its CommandParameter.
                var plan = (Recent) ((MenuItem) sender).CommandParameter;

                // The removal is recorded before the row is deleted.
                Action.SAction(Screen.Recents, ActionType.Recent, plan.Type,
                    ActionSubType.Remove, plan.SurahId.ToString(), plan.SubType, plan.SubTypeValue);

                DalUser.GetDbUser.DeleteRecent(plan);

                // Refilling also updates recentCount for a later remove-all prompt.
                FillList();
                ShowToast(string.Format(GetResourceLng(R.notification_removed), plan.RecentDisplay));
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Click on OnRemoveAllRecentClick
        /// </summary>
        private void OnRemoveAllRecentClick(object sender, EventArgs e)
        {
            try
            {
                // The alert is awaited inside a main-thread callback; errors thrown there are
                // caught by the inner handler, while the outer catch only covers scheduling the
                // callback.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var result = await DisplayAlert(GetResourceLng(R.title_notification), GetResourceLng(R.notification_remove_all, recentCount), GetResourceLng(R.label_yes), GetResourceLng(R.label_no));

                        // The action is recorded whether the user answers yes or no.
                        Action.SAction(Screen.Recents, ActionType.Recent, Attempt + recentCount, ActionSubType.RemoveAll,
                            null, null, null, null, null, null, ActionSubType.DisplayAlert.ToString());

                        if (result)
                        {
                            // Clearing and refilling happen only after a yes answer.
                            DalUser.GetDbUser.ClearRecentCategory(true);
                            FillList();
                            ShowToast(GetResourceLng(R.notification_remove_all_completed));
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog(ex, Screen.Recents, null, null, null, true);
                    }
                });
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Click on ButtonSwitchPlay
        /// </summary>
        private void OnBackButtonClick(object sender, EventArgs e)
        {
            try
            {
                // close menu
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Only on iOS is the last open context menu closed through the dependency
                    // service before the button is hidden.
                    Xamarin.Forms.DependencyService.Get<Code.IContextManager>().CloseLastContextMenu();
                }

                // The button is hidden on every platform.
                ButtonSwitchPlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Show info toast
        /// </summary>
        internal void ShowInfoToast(object sender, EventArgs e)
        {
            // Shows the help text for the recent list as a toast.
            ShowToast(GetResourceLng(R.label_help_recent_list));
        }

        #region CallBacks

        /// <summary>
        /// OnRefreshImageButton
        /// </summary>
        private void OnRefreshImageButtonCallback(object sender)
        {
            try
            {
                // Runs for the Config.OnRefreshImageButton message; any exception here is
                // discarded without logging.
                ButtonSwitchPlay.IsVisible = true;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// OffRefreshImageButton
        /// </summary>
        private void OffRefreshImageButtonCallback(object sender)
        {
            try
            {
                // Runs for the "RemoveMenu" message and hides the same button that the refresh
                // message shows.
                ButtonSwitchPlay.IsVisible = false;
            }
            catch
            {
                // ignored
            }
        }

        #endregion
    }
}
