/*
 * Shows a rating and contact popup whose buttons each log a choice and then run an async action,
 * keeping one action in flight at a time. Every tap handler checks and sets a shared busy flag,
 * shows the activity indicator and queues its action on the main thread; the action clears the
 * flag and hides the indicator once its awaited call finishes. Tap handlers also set a one-shot
 * flag so that the next OnAppearing skips its Enter action record. OnAppearing hides the Huawei
 * and Samsung rows in release builds unless the device manufacturer matches.
 */
using System;
using VelraVan.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.UI.Views;
using Rg.Plugins.Popup.Services;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MarketPopup : PopupPage
	{
		/// <summary>
		/// Busy flag shared by every tap handler and action: while true, further taps are ignored,
		/// so a double tap cannot start two actions at once.
		/// </summary>
		bool tapGestureRecognizer_OnTapped_is_processing = false;
		/// <summary>
		/// One-shot flag: a tap sets it, and the next runActionFirst clears it instead of recording
		/// Enter, so the popup appearing again after a tap is not logged as a new entry.
		/// </summary>
		bool do_not_insert_first_screen_action = false;
		/// <summary>
		/// Sent as text with the Enter action; stays Screen.MarketPopup when the parameterless
		/// constructor is used.
		/// </summary>
		Screen screen = Screen.MarketPopup;

		public MarketPopup()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the XAML through the parameterless constructor, then stores the given screen for
		/// the Enter record.
		/// </summary>
		public MarketPopup(Screen screen) : this()
        {
			this.screen = screen;
		}

		#region methods
		/// <summary>
		/// Brackets base.OnAppearing and runActionFirst with in and out log entries; any exception
		/// is logged, so appearing never throws.
		/// </summary>
		protected override void OnAppearing()
        {
			try
			{
				Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.MarketPopup);

				base.OnAppearing();

				runActionFirst();

				Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.MarketPopup);
			}
			catch (Exception Exc)
			{
				Utilities.WriteLog(Exc, VelraVan.Code.Utilities.GetCurrentMethod(nameof(OnAppearing)), null, null, null);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
		#region actions
		/// <summary>
		/// Resets the indicator, records Enter unless a tap has just set the skip flag, and sets
		/// which store rows are visible.
		/// </summary>
		private void runActionFirst()
        {
			try
			{
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;

				if (!do_not_insert_first_screen_action)
				{
					UI.Quran.SAction(Screen.MarketPopup, false, ActionSubType.Enter, screen.ToString());
				}
				else
                    do_not_insert_first_screen_action = false;

				// In debug builds both rows keep their XAML visibility. In release, a row is
				// hidden when the lower-cased manufacturer lacks its constant, so a device
				// matching neither shows neither row.
				if (!VelraVan.Code.Utilities.isDebug && !AppInfo.Man.ToLower().Contains(Defaults.PHUAWEI))
					fmc_huawei.IsVisible = false;

				if (!VelraVan.Code.Utilities.isDebug && !AppInfo.Man.ToLower().Contains(Defaults.SAMSUNG))
					fmc_samsung.IsVisible = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(runActionFirst)));

			}
		}
		#endregion actions

		#endregion methods

		#region actions
		/// <summary>
		/// Logs a NavigationOut contact action, awaits CloseToast, then clears the busy state so
		/// the popup accepts taps again.
		/// </summary>
		private async void actionContact()
		{
			try
			{
				Actions.SAction(Screen.MarketPopup, ActionType.NavigationOut, Pr, ActionSubType.Contact);
				await Utilities.CloseToast(Pr, true);

				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(contact_Tapped)));
			}
		}

		/// <summary>
		/// Awaits the Google rating call with the market app and web links, then clears the busy
		/// state.
		/// </summary>
		private async void actionRate()
        {
			try
			{
				await Utilities.LogActionAsync(Screen.MarketPopup, Defaults.AppLinkMarket, Defaults.AppLinkMarketWeb, PS, Defaults.EnmRateType.Google, ActionSubType.Rate);

				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRate_Click)));
			}
		}

		/// <summary>
		/// Works like actionRate but passes the Samsung rate type and its own link arguments.
		/// </summary>
		private async void actionRateSamsung()
        {
			try
			{
				await Utilities.LogActionAsync(Screen.MarketPopup, Pt, PU, PS, Defaults.EnmRateType.Samsung, ActionSubType.Rate);

				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRateSamsung_Click)));
			}
		}

		/// <summary>
		/// Works like actionRate but passes the Huawei rate type and its own link arguments.
		/// </summary>
		private async void actionRateHuawei()
        {
			try
			{
				await Utilities.LogActionAsync(Screen.MarketPopup, Ps, PT, PS, Defaults.EnmRateType.Huawei, ActionSubType.Rate);

				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRateHuawei_Click)));
			}
        }

		/// <summary>
		/// Awaits ShowScreenAsync for this popup with true, then clears the busy state.
		/// </summary>
		private async void actionNotNow()
		{
			try
			{
				await Utilities.ShowScreenAsync(Screen.MarketPopup, true);

				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(notNow_Tapped)));
			}
		}

		/// <summary>
		/// Removes this page from the popup stack with animation; failures are only logged.
		/// </summary>
		private async void closePopup()
		{
			try
			{
				await PopupNavigation.Instance.RemovePageAsync(this, true);
			}
			catch (Exception ex)
			{
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(closePopup)));
			}
		}

        #endregion actions

        #region UI events
        /// <summary>
        /// Tap pattern shared by the handlers below: ignore the tap while busy, otherwise set the
        /// busy and skip flags, show the indicator and queue the action.
        /// </summary>
        private void btnRate_Click(object sender, EventArgs e)
		{
			try
			{
				if (!tapGestureRecognizer_OnTapped_is_processing)
				{
					tapGestureRecognizer_OnTapped_is_processing = true;
					do_not_insert_first_screen_action = true;

					MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = true;

					// Queuing returns the handler at once; the async void action catches and logs
					// its own exceptions, as none reach this catch.
					Device.BeginInvokeOnMainThread(() => this.actionRate());
				}
			}
			catch (Exception ex)
			{
				// Reached only if setting the flags or queuing throws; it undoes the busy state so
				// the next tap can run.
				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRate_Click)));
			}
		}

		/// <summary>
		/// Same guard pattern, running the Huawei rating action.
		/// </summary>
		private void btnRateHuawei_Click(object sender, EventArgs e)
        {
			try
			{
				if (!tapGestureRecognizer_OnTapped_is_processing)
				{
					tapGestureRecognizer_OnTapped_is_processing = true;
					do_not_insert_first_screen_action = true;

					MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = true;

					Device.BeginInvokeOnMainThread(() => this.actionRateHuawei());
				}
			}
			catch (Exception ex)
			{
				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRateHuawei_Click)));
			}
		}

        /// <summary>
        /// Same guard pattern, running the Samsung rating action.
        /// </summary>
        private void btnRateSamsung_Click(object sender, EventArgs e)
        {
			try
			{
				if (!tapGestureRecognizer_OnTapped_is_processing)
				{
					tapGestureRecognizer_OnTapped_is_processing = true;
					do_not_insert_first_screen_action = true;

					MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = true;

					Device.BeginInvokeOnMainThread(() => this.actionRateSamsung());
				}
			}
			catch (Exception ex)
			{
				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnRateSamsung_Click)));
			}
		}

		/// <summary>
		/// Same guard pattern, running the contact action.
		/// </summary>
		private void contact_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (!tapGestureRecognizer_OnTapped_is_processing)
				{
					tapGestureRecognizer_OnTapped_is_processing = true;
					do_not_insert_first_screen_action = true;

					MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = true;

					Device.BeginInvokeOnMainThread(() => this.actionContact());
				}
			}
			catch (Exception ex)
			{
				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(contact_Tapped)));
			}
		}

		/// <summary>
		/// Same guard pattern, running the not-now action.
		/// </summary>
		private void notNow_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (!tapGestureRecognizer_OnTapped_is_processing)
				{
					tapGestureRecognizer_OnTapped_is_processing = true;
					do_not_insert_first_screen_action = true;

					MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = true;

					Device.BeginInvokeOnMainThread(() => this.actionNotNow());
				}
			}
			catch (Exception ex)
			{
				tapGestureRecognizer_OnTapped_is_processing = false;
				MyActivityIndicator.IsVisible = MyActivityIndicator.IsRunning = false;
				Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(notNow_Tapped)));
			}
		}

		/// <summary>
		/// Closes the popup directly, without the busy check, so closing works even while another
		/// action is in flight.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			try
			{
				this.closePopup();
			}
			catch (Exception Exc)
			{
				Utilities.WriteLog(Exc, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnClose_Click)));
			}
		}
		#endregion UI events
	}
}
