using Xamarin.Forms;

namespace VelraVan.UI
{
    // Resource keys and separators of the More page's developer tools.
    public static class Define
    {
        public const string All_Ok = "Ok";
        public const string All_Change_Password = "ChangePassword";
        public const string Screen_Back = "Back";
        public const string Screen_Download_Words = "DownloadWords";
        public const string Export_Database = "ExportDatabase";
        public const string Import_Database = "ImportDatabase";
        public const string Message_Export_Database = "MessageExportDatabase";
        public const string Message_Import_Database = "MessageImportDatabase";
        public const string Developer_Console = "DeveloperConsole";
        public const string Device_Info_Header = "Device: ";
        public const string Async_Lambda = "async lambda";
        public const string Line_BarBar_Border = "||";
        public const string Under = "_";
        public const string One_Space = ".";
    }

    // A page listing what the app knows of itself and the device.
    public class SystemInfo : ContentPage
    {
        public SystemInfo()
        {
            Title = "System Info";
            var stack = new StackLayout();
            string[] lines =
            {
                "Package: " + Code.AppInfo.Pkg,
                "Version: " + Code.AppInfo.AppVersionName + " (" + Code.AppInfo.AppVersionCode + ")",
                "SDK: " + Code.AppInfo.SdkNumber,
                "Identifier: " + Code.AppInfo.IdFier,
                "Time zone: " + Code.TimeInfo.TimeZoneDisplayName,
                "Storage: " + Code.Utilities.GetStgInfo(),
                Code.Utilities.GetLiveState()
            };
            foreach (string line in lines)
                stack.Children.Add(new Label { Text = line });
            Content = new ScrollView { Content = stack };
        }
    }
}
