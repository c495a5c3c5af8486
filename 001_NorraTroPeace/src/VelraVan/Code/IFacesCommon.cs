using System.Collections.Generic;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;

namespace VelraVan.Code
{
    public interface IFacesCommon
    {
        string GetInternalStorageRootPath(bool getMediaPath = false);

        string GetStorageRootPath();

        string GetDestPath();

        string GetAllPaths();

        void CancelToast();

        void ShowToast(string message, EnmToastLength enmToastLength, bool forceShowToast = false, string actionButtonText = null, EnmActionIntent enmActionIntent = EnmActionIntent.None);

        void ShowSnackbar(string message, EnmToastLength enmToastLength, string actionButtonText = null, EnmActionIntent enmActionIntent = EnmActionIntent.None);

        bool CanRunRCmd();

        string RunRCmd(string cmd);

        bool CheckPathAccess(string path);

        string GetSrl();

        string GetDataFolderPath();

        string GetPersonalFolderPath();

        string GetMyDocumentsFolderPath();

        string GetDownloadsFolderPath();

        string GetAppVersionName();

        string GetAppVersionCode();

        string GetIdentifier();

        string GetAccounts();

        void KeepScreenOn(bool on);

        WifiInfo GetWifiInfo();

        bool HasPermissions(List<EnmPermisions> lstPermissions, bool requestMissingPermissions, bool ignoreSdkInPermission);

        (bool result, float fontScale) GetFontScale();

        string GetDisplayMetricsInfo();

        string GetScreenInfo();

        string GetPkg();

        (double usedInGigaBytes, double freeInGigaBytes, long usedInBytes, long freeInBytes) GetExternalStorageSpaceInfo();

        (double usedInGigaBytes, double freeInGigaBytes, long usedInBytes, long freeInBytes) GetInternalStorageSpaceInfo();

        void OpenAppSettings(EnmActionIntent enmActionIntent);

        bool IsAndroid11AndAbove();

        DevInfo GetDevInfo();

        bool IsLandscapeMode();

        bool BuildVersionIsKitkatAndAbove();

        List<Apps> ListApps(string matchType);

        string CopyFile(string source, string dest);

        void SetDefaultMsgApp();

        (bool, string) GetDefaultMsgApp();

        System.Threading.Tasks.Task ShowPermissionHelper(EnmActionIntent enmActionIntent);

        (double deviceTotalRamInGigaBytes, double deviceAvailableRamInGigaBytes, double deviceTotalRamInBytes, double deviceAvailableRamInBytes) GetMemoryInfo();

        int GetSdkNumber();
    }
}
