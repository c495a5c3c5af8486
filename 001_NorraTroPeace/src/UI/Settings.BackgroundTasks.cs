// Settings members that its partial files call and none holds (the bodies were lost). Each runs where its caller posts it
// (the main thread, after the caller showed its busy indicator) and frees the caller's flags and indicator when done:
// loading the values into the views, applying the chosen language, checking and syncing with the server, backing up,
// restoring, exporting, importing and deleting the user database, the night-mode switch's save, the end of the resend
// countdown. Also the page's appearing (it loads the views), the settings keys the font choices read, the texts of the
// restart and copy alerts, and the ChoicesGroups other partial files name differently (ddlUI, ddlEpisodeAutoPlay, ddlTimeFormat).
using System;
using System.IO;
using System.Threading.Tasks;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using Xamarin.Forms;
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    // settings keys of the Quran font choices and the Quran font size
    internal static class ConstantsCommon
    {
        internal const string KeyEnableFont7 = "EnableFont7";
        internal const string KeyEnableNaskhB = "EnableNaskhB";
        internal const string KeyEnableFontKufi = "EnableFontKufi";
        internal const string KeyEnableAmiriQuran = "EnableAmiriQuran";
        internal const string KeyEnableAmiriQuranColored = "EnableAmiriQuranColored";
        internal const string KeyEnableHira = "EnableHira";
        internal const string KeyEnableSystem = "EnableSystem";
        internal static string KeyFontSizeQuran => StringTable.agV();
    }

    public partial class Settings
    {
        private ChoicesGroup ddlUI => lvChoiceLang;
        private ChoicesGroup ddlEpisodeAutoPlay => lvChoiceAutoPlay;
        private ChoicesGroup ddlTimeFormat => scTimeFormat;

        protected override void OnAppearing()
        {
            try
            {
                Code.Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.Settings);
                base.OnAppearing();
                UpdateExpandAllLabel();
                RefreshSettingsView();
                ShowResetSettingsLastDate();
                Code.Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.Settings);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // the time the Reset button saved, under the button
        private void ShowResetSettingsLastDate()
        {
            lblResetSettingsLastDate.Text = Defaults.GetResetDateText(VelraVan.Code.Utilities.GetSettings(BaseResourceKeys.ResetSettingsLastDate, string.Empty));
        }

        // the user database's file, or its backup's, in the app's files folder (no backup ships among the assets to copy)
        private static string UserDbPath(Defaults.DbName db)
        {
            return Path.Combine(DependencyService.Get<IFaces>().GetPersonalFolderPath(), db.ToString().Replace("_", " "));
        }

        private static void Toast(string key)
        {
            VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(key), VelraVan.Code.Enums.EnmToastLength.Long);
        }

        // the night-mode switch (RunToggleTaskAsync): saved and applied on the main thread
        private void __Toggled_Direct(object sender, ToggledEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => StartToggleSave(sender, e));
        }

        // the resend countdown is over (or the page left): its panel and animation stop
        private async void RunCleanupAsync()
        {
            try
            {
                resendSecondsLeft = -1;
                retrySecondsLeft = -1;
                grdLogout.IsVisible = false;
                animationViewSignOut.IsAnimationPlaying = false;
                resendButton.Text = Code.Utilities.GetResourceLng(StringTable.ResendLabel(), StringTable.GetString18());
                await Task.Delay(Defaults.DelayTaskMillisecond);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                SetLoadingIndicator(false);
                SetControlsEnabled(true);
            }
        }

        // "Load All": the saved values into the views
        private void LoadDataAsync()
        {
            try
            {
                LoadAllSettings();
                RefreshBullets();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                EndListBusy();
            }
        }

        // the language chosen in the language list becomes the app's language; the tab titles and the lists follow it
        private void ApplyLanguageAsync()
        {
            try
            {
                string previous = VelraVan.Code.Utilities.GetSettings(StringTable.afy(), Defaults.Languages.En);
                var choice = lvChoiceLang.GetSelected(Defaults.ChoiceCategory.Language);
                if (choice != null && choice.TitleKey != previous)
                {
                    TranslateResourceManager.Instance.SetCulture(choice.TitleKey);
                    TranslateResourceManager.LoadLocalization(false, true, choice.TitleKey);
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, choice.TitleKey, Defaults.ActionSubType.Language, previous);
                    Code.Utilities.MarkPagesForReload();
                    Code.Utilities.RefreshLists();
                    RefreshTabPages();
                    LoadAllSettings();
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                ddlUI.IsEnabled = true;
                SetLoadingIndicator(false);
                EndListBusy();
            }
        }

        // "Sync": asks the server for newer content and hadith databases and fetches them
        private async void CheckUpdatesAsync()
        {
            try
            {
                bool pending = await DbMaintenance.CheckQuranUpdatesAsync(false, false);
                if (pending)
                    await DbMaintenance.CheckQuranUpdatesAsync(true, false);
                HadithsList.SyncHadithDatabase(Defaults.ActionSubType.Sync.ToString());
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Check, pending.ToString(), Defaults.ActionSubType.Update);
                Toast(pending ? "UpdateInProgress" : "UpdateCompleted");
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                EndListBusy();
            }
        }

        // "Show Busy Then Reload": the translators and the azkaar synced with the server, then the views reloaded
        private async void SyncAsync()
        {
            try
            {
                await Task.Run(() =>
                {
                    DbMaintenance.SyncTranslators(Defaults.Screen.Settings);
                    Azkaar.SyncFromServer(Defaults.Screen.Settings);
                });
                VelraVan.Code.Utilities.SetSettings(StringTable.aZn(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Sync, null, Defaults.ActionSubType.Sync);
                LoadAllSettings();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                EndListBusy();
            }
        }

        // the translators synced once (PopulatePicker, when they never were), then the save panel shown
        private async void ResendCodeAsync()
        {
            try
            {
                await Task.Run(() => DbMaintenance.SyncTranslators(Defaults.Screen.Settings));
                VelraVan.Code.Utilities.SetSettings(StringTable.aZn(), DateTime.UtcNow.ToString(Defaults.DateTimeFormat));
                LoadPickerSettings();
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private void EndListBusy()
        {
            lvOn = false;
            isBusy = false;
            ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = false;
        }

        // "Loading Started": the user database copied to the backup database
        private async void BackupAsync()
        {
            try
            {
                string user = UserDbPath(Defaults.DbName.NorraTro_Peace_User_db);
                string bak = UserDbPath(Defaults.DbName.NorraTro_Peace_User_Bak_db);
                DalUser.DbUserBakInstance = null;
                await Task.Run(() => File.Copy(user, bak, true));
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.DBUser, bak, Defaults.ActionSubType.BackupRestore, new FileInfo(bak).Length.ToString());
                Toast("GenericDataUpdated");
            }
            catch (Exception ex)
            {
                Toast("SorryUpdateDBBackupFailed");
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                _IsMenuLoading = false;
                actLoading.IsVisible = actLoading.IsRunning = false;
            }
        }

        // "Request Refresh": the user database taken back from the backup database
        private async void RestoreAsync()
        {
            try
            {
                string bak = UserDbPath(Defaults.DbName.NorraTro_Peace_User_Bak_db);
                if (!File.Exists(bak) || new FileInfo(bak).Length == 0)
                {
                    Toast("SorryUpdateDBBackupFailed");
                    return;
                }
                string user = UserDbPath(Defaults.DbName.NorraTro_Peace_User_db);
                DalUser.DbUserInstance = null;
                await Task.Run(() => File.Copy(bak, user, true));
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.DBUser, user, Defaults.ActionSubType.RestoreBakupAndMove);
                Code.Utilities.RefreshLists();
                LoadAllSettings();
                Toast("UpdateCompleted");
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // "Show Busy Indicator": the backup database deleted, once confirmed
        private async void DeleteDataAsync()
        {
            try
            {
                bool confirmed = await DisplayAlert(Code.Utilities.GetResourceLng("GenericDataDelete"), Code.Utilities.GetResourceLng("ConfirmDelete"),
                    Code.Utilities.GetResourceLng("Yes"), Code.Utilities.GetResourceLng("No"));
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Alert, confirmed.ToString(), Defaults.ActionSubType.DeleteBackup);
                if (confirmed)
                {
                    string bak = UserDbPath(Defaults.DbName.NorraTro_Peace_User_Bak_db);
                    DalUser.DbUserBakInstance = null;
                    if (File.Exists(bak))
                        File.Delete(bak);
                    Toast("GenericDataDelete");
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                isBusy = false;
                aiBusy.IsVisible = aiBusy.IsRunning = false;
            }
        }

        // "Refresh": the user database imported from the exported file
        private void SubmitAsync()
        {
            try
            {
                string message = DependencyService.Get<IFaces>().Import(Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace("_", " "), false);
                if (!string.IsNullOrEmpty(message))
                {
                    DalUser.DbUserInstance = null;
                    Code.Utilities.RefreshLists();
                }
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.DBUser, message, Defaults.ActionSubType.BackupRestore);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                EndImportBusy();
            }
        }

        // "Expand": the user database exported to a file the user can keep
        private void ExportAsync()
        {
            try
            {
                string message = DependencyService.Get<IFaces>().Export(Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace("_", " "), false);
                Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.DBUser, message, Defaults.ActionSubType.ExportBackupFilesPrivateToExternalPublic);
                if (!string.IsNullOrEmpty(message))
                    VelraVan.Code.Utilities.ShowToast(message, VelraVan.Code.Enums.EnmToastLength.Long);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                EndImportBusy();
            }
        }

        private void EndImportBusy()
        {
            IsRoadSetings = false;
            IsImportState = false;
            BusyIndicator.IsVisible = BusyIndicator.IsRunning = false;
        }
    }
}

namespace NorraTro.Peace.Resources
{
    // AppResources keys of the restart alert
    internal static class Settings
    {
        internal const string RestartAppTitle = "RestartApp";
        internal const string RestartAppMessage = "AreYouSureToRestartApp";
        internal const string RestartButtonTitle = "Restart";
        internal const string CancelButtonTitle = "Cancel";
    }

    // AppResources key of the copy toast
    internal static class MainPage
    {
        internal const string Copied = "NoteCopiedToClipboard";
    }
}

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        // the text of key; the pages that pass whether the layout is right-to-left get the text of the app's language
        internal static string GetResourceLng(string key, bool rightToLeft) => GetResourceLng(key);

        // shows view when visible is true, hides it otherwise
        internal static void A(VisualElement view, bool visible)
        {
            if (view != null)
                view.IsVisible = visible;
        }
    }
}
