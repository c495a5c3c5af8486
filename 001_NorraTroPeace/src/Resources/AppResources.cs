// What App.CheckForAppUpdate (src/App.NotifyServer.cs) calls: the AppResources texts it reads as
// Peace.Resources.AppResources, and NavigateAppOrWeb with the store's app and web links only (not waiting after opening,
// as the app's other update prompt opens the store).
namespace NorraTro.Peace.Resources
{
    internal static class AppResources
    {
        internal static string AppUpdateAvailable => NorraTro.Peace.Code.Utilities.GetResourceLng(nameof(AppUpdateAvailable));
        internal static string DoYouWantToUpdate => NorraTro.Peace.Code.Utilities.GetResourceLng(nameof(DoYouWantToUpdate));
        internal static string PlayStoreNorraTroMessenger => NorraTro.Peace.Code.Utilities.GetResourceLng(nameof(PlayStoreNorraTroMessenger));
        internal static string Yes => NorraTro.Peace.Code.Utilities.GetResourceLng(nameof(Yes));
        internal static string No => NorraTro.Peace.Code.Utilities.GetResourceLng(nameof(No));
    }
}

namespace NorraTro.Peace.Code
{
    internal static class FacesUpdate
    {
        internal static System.Threading.Tasks.Task<bool> NavigateAppOrWeb(this IFaces faces, string linkShort, string linkFull)
            => faces.NavigateAppOrWeb(linkShort, linkFull, false);
    }
}
