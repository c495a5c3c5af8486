using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelraVan.Code;
using NorraTro.Peace.Models;

namespace NorraTro.Peace
{
    public partial class App : Application
    {
        // the second copy of OnStart (it tells the server this install started): OnStart (src/App.xaml.cs) calls it
        private async void OnStartNotifyServer()
        {
            try
            {
                // Handle when your app starts
                await Task.Delay(Defaults.DelayTaskMillisecond);
                WayServiceApp.B();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, HttpStatusCode: null, Return: null, ShowInDebug: true, FileWrite: false, SettingsKey: null, SettingsValue: null);
            }
        }

        #region Check for updates from server

        async void CheckForAppUpdate()
        {
            try
            {
                List<ApsMsgs> aps = await WayServiceApp.a();
                if (aps != null && aps.Count > 0)
                {
                    bool forceUpdate = false;
                    string msg = string.Empty;
                    string strDn = AppInfo.Dnm ?? "null"; string strIdFier = AppInfo.IdFier ?? "null";
                    string strTimeZone = TimeInfo.TimeZoneDisplayName ?? "null";
                    string strVersion = AppInfo.Version ?? "null";
                    string strVersionApp = AppInfo.AppVersionName ?? "null";
                    string strVersionCode = AppInfo.AppVersionCode ?? "null";
                    string strAppId = VelraVan.Code.Utilities.GetSettings(Defaults.SE.AppId, string.Empty);

                    int checkGapHours = 24;
                    int checkGapCounts = 2;
                    foreach (var item in aps)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(item.Msg) && (!string.IsNullOrEmpty(item.AppId) || !string.IsNullOrEmpty(item.Dn) || !string.IsNullOrEmpty(item.IdFier) || !string.IsNullOrEmpty(item.TimeZoneDN) || !string.IsNullOrEmpty(item.Version) || !string.IsNullOrEmpty(item.VersionAps) || !string.IsNullOrEmpty(item.VersionApsCode)) && (item.AppId == strAppId || string.IsNullOrEmpty(item.AppId)) && (item.Dn == strDn || string.IsNullOrEmpty(item.Dn)) && (item.IdFier == strIdFier || string.IsNullOrEmpty(item.IdFier)) && (item.TimeZoneDN == strTimeZone || string.IsNullOrEmpty(item.TimeZoneDN)) && (item.Version == strVersion || string.IsNullOrEmpty(item.Version)) && (item.VersionAps == strVersionApp || string.IsNullOrEmpty(item.VersionAps)) && (item.VersionApsCode == strVersionCode || string.IsNullOrEmpty(item.VersionApsCode)))
                            {
                                forceUpdate = true;
                                checkGapCounts = item.CheckGapCounts;
                                checkGapHours = item.CheckGapHours;
                                msg = item.Msg;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), HttpStatusCode: null, Return: null, ShowInDebug: true, FileWrite: false, SettingsKey: null, SettingsValue: null);
                        }
                    }

                    if (forceUpdate && !string.IsNullOrEmpty(msg))
                    {
                        string timeBack = VelraVan.Code.Utilities.GetSettings(Defaults.SE.AppUpdateTime, DateTime.UtcNow.AddHours(-checkGapHours).ToString(Defaults.Qc));
                        int countCheck = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(Defaults.SE.AppUpdateCount, "0"));
                        countCheck++;
                        if (countCheck <= checkGapCounts)
                        {
                            DateTime dtBack = VelraVan.Code.Utilities.ParseToDateTime(timeBack);
                            if (dtBack.AddHours(checkGapHours) < DateTime.UtcNow)
                            {
                                VelraVan.Code.Utilities.SetSettings(Defaults.SE.AppUpdateCount, countCheck.ToString());
                                if (countCheck == checkGapCounts)
                                {
                                    VelraVan.Code.Utilities.SetSettings(Defaults.SE.AppUpdateTime, DateTime.UtcNow.ToString(Defaults.Qc));
                                    VelraVan.Code.Utilities.SetSettings(Defaults.SE.AppUpdateCount, "0");
                                }
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        bool update = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Peace.Resources.AppResources.AppUpdateAvailable, msg + Environment.NewLine + Peace.Resources.AppResources.DoYouWantToUpdate, Peace.Resources.AppResources.Yes, Peace.Resources.AppResources.No);
                                        Actions.SAction(Defaults.Screen.App, Defaults.ActionType.Alert, msg, Defaults.ActionSubType.AppUpdate, update.ToString(), DateTime.UtcNow.ToString(Defaults.Qc), AppInfo.Pkg, AppInfo.AppVersionCode, string.Join(",", aps), strAppId, strDn, VelraVan.Code.Utilities.ParseToDateTime(strIdFier).ToString(), aps.Count.ToString());
                                        if (update)
                                        {
                                            await DependencyService.Get<IFaces>().NavigateAppOrWeb(Peace.Resources.AppResources.PlayStoreNorraTroMessenger, Defaults.PlayStoreLink);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, HttpStatusCode: null, Return: null, ShowInDebug: true, FileWrite: false, SettingsKey: null, SettingsValue: null);
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, HttpStatusCode: null, Return: null, ShowInDebug: true, FileWrite: false, SettingsKey: null, SettingsValue: null);
            }
        }

        #endregion
    }
}
