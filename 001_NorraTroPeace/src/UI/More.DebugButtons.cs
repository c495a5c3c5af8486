/*
 * Holds the More page's debug and maintenance handlers and two nested helpers that open a screen
 * on the page's behalf. Each helper awaits the shared navigation call with its own title and
 * content. It then clears the owner's isLoading flag and hides its busy indicator, so the owner is
 * expected to set those before starting one. Some button handlers push a diagnostic page, guarded
 * by isLoading against repeated taps. Others ask for confirmation, hand the user database to the
 * platform service for export or import, and show the returned message as a toast and in a label.
 */
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using VelraVan.Code;
using VelraVan.UI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class More : BasePage
    {
        #region Nested
        #region < LinkedPageContext >
        private sealed partial class LinkedPageContext
        {
            /// <summary>
            /// Runs as async void, so this try/catch is the only place a navigation error can be
            /// handled; it is logged with the lambda marker rather than rethrown.
            /// </summary>
            internal async void Open()
            {
                try
                {
                    await Utilities.NavigateToScreenAsync(Owner.Navigation, Defaults.Screen.More, Utilities.GetResourceLng(Define.All_Change_Password, LangId), Title, true, true, Body, false, false, false);

                    // Cleared only after the awaited navigation finishes, so handlers that test
                    // isLoading stay blocked until then.
                    Owner.isLoading = false;
                    Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Define.Async_Lambda);
                }
            }
        }
        #endregion
        #region < PrayerLoader >
        private sealed class PrayerLoader
        {
            public More Owner;
            /// <summary>
            /// Screen title passed to navigation; Owner must be set before Start runs, since Start
            /// reads it for navigation and loading state.
            /// </summary>
            public string Subject;

            internal async void Start()
            {
                try
                {
                    // The extra header is the device-info prefix joined with the user agent from
                    // BuildUserAgent(true), and the developer mode flag is passed through from
                    // Defaults.
                    await Utilities.NavigateToScreenAsync(Owner.Navigation, Defaults.Screen.More, Utilities.GetResourceLng(Define.Screen_Download_Words, LangId), Subject, true, false, Define.Device_Info_Header + Utilities.BuildUserAgent(true), false, false, Defaults.IsDeveloperMode);

                    Owner.isLoading = false;
                    Owner.busyIndicator.IsVisible = Owner.busyIndicator.IsRunning = false;
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Define.Async_Lambda);
                }
            }
        }
        #endregion
        #endregion

        #region Events
        #region < async Button_System_Info_Clicked >
        private async void Button_System_Info_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Returns at once while a load is in progress, so quick repeated taps push only
                // one SystemInfo page.
                if (isLoading) return;
                isLoading = true;
                suppressEnterLog = true;

                await Utilities.PushPageAsync(Navigation, new SystemInfo());

                isLoading = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
        #region < async Button_Export_Database_Clicked >
        private async void Button_Export_Database_Clicked(object sender, EventArgs e)
        {
            try
            {
                // DisplayAlert returns true only for the OK button, so choosing Back leaves the
                // database untouched.
                if (await DisplayAlert(Utilities.GetResourceLng(Define.Export_Database, LangId),
                                       Utilities.GetResourceLng(Define.Message_Export_Database, LangId),
                                       Utilities.GetResourceLng(Define.All_Ok, LangId),
                                       Utilities.GetResourceLng(Define.Screen_Back, LangId)))
                {
                    // The name is the enum member's text with each Define.Under separator replaced
                    // by Define.One_Space.
                    string strDbName = Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace(Define.Under, Define.One_Space);
                    // The platform service performs the export and returns a status message; the
                    // notify switch state is passed along with the name.
                    string strMessage = DependencyService.Get<IFaces>().Export(strDbName, notifySwitch.IsToggled);

                    VelraVan.Code.Utilities.ShowToast(strMessage, Enums.EnmToastLength.Long);
                    dateLabel2.Text = strMessage;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
        #region < async Button_Import_Database_Clicked >
        private async void Button_Import_Database_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert(Utilities.GetResourceLng(Define.Import_Database, LangId),
                                       Utilities.GetResourceLng(Define.Message_Import_Database, LangId),
                                       Utilities.GetResourceLng(Define.All_Ok, LangId),
                                       Utilities.GetResourceLng(Define.Screen_Back, LangId)))
                {
                    string strDbName = Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace(Define.Under, Define.One_Space);
                    string strMessage = DependencyService.Get<IFaces>().Import(strDbName, notifySwitch.IsToggled);

                    // Any non-empty message clears the cached DalUser instance, so the handle held
                    // before the import is no longer kept there; an empty or null message leaves
                    // it as is.
                    if (!string.IsNullOrEmpty(strMessage))
                    {
                        DalUser.DbUserInstance = null;
                    }

                    // The toast and label show the message whether or not it is empty.
                    VelraVan.Code.Utilities.ShowToast(strMessage, Enums.EnmToastLength.Long);
                    dateLabel2.Text = strMessage;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
        #region < async Button_Tester_Clicked >
        private async void Button_Tester_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same guard as the system info handler, so a burst of taps pushes one Tester
                // page.
                if (isLoading) return;
                isLoading = true;
                suppressEnterLog = true;

                await Utilities.PushPageAsync(Navigation, new Tester());

                isLoading = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion
        #endregion
    }
}
