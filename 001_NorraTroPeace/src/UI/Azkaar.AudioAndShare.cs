// Azkaar members that its partial files call and none holds (the bodies were lost): playing an azkaar's audio file
// (fetched from the azkaar's audio path first when it is not on the device) and sharing an azkaar's text.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class Azkaar
    {
        // the outcome of a share: whether the share sheet was shown, and the error if not
        private sealed class OutputPermission
        {
            internal bool Granted;
            internal string Message;
        }

        private static string AzkaarAudioPath(string fileName)
        {
            return Path.Combine(DependencyService.Get<VelraVan.Code.IFacesCommon>().GetDestPath(), Code.Defaults.ExternalFolderName, Code.Defaults.AzkaarPathInAssets, fileName);
        }

        // the audio of an azkaar: downloaded into the azkaar folder when missing, then played
        private async void HitAPI(int azkaarId, string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName)) return;
                var azkaar = azkaarList?.FirstOrDefault(x => x.AzkaarId == azkaarId) ?? global::Data.MoreDatabase.GetInstance().GetAzkaarById(azkaarId);
                if (azkaar != null && !string.IsNullOrEmpty(azkaar.AudioPath) && !File.Exists(AzkaarAudioPath(fileName)))
                {
                    string link = azkaar.AudioPath.EndsWith(fileName, StringComparison.OrdinalIgnoreCase) ? azkaar.AudioPath : azkaar.AudioPath.TrimEnd('/') + "/" + fileName;
                    var result = await Task.Run(() => EnsureFileDownloaded(link, fileName));
                    Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Audio, result.messages, Code.Defaults.ActionSubType.Play, link, result.async.ToString());
                }
                Play(azkaarId, fileName);
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // loads the file into the azkaar player; its PlayerPrepared starts the playback (OnPlayerPrepared)
        private void Play(int azkaarId, string fileName)
        {
            try
            {
                selectedAzkaarId = azkaarId;
                screenTitle = fileName;
                var azkaar = azkaarList?.FirstOrDefault(x => x.AzkaarId == azkaarId);
                if (azkaar != null)
                    currentAzkaar = azkaar;

                var player = GetAudioPlayer();
                player.PlayerPrepared -= OnPlayerPrepared;
                player.PlayerPrepared += OnPlayerPrepared;
                player.PlaybackEnded -= OnAudioFinished;
                player.PlaybackEnded += OnAudioFinished;

                string path = AzkaarAudioPath(fileName);
                if (!File.Exists(path))
                    path = Path.Combine(Code.Defaults.AzkaarPathInAssets, fileName);
                player.SetNotificationTitle(currentAzkaar != null ? currentAzkaar.HeaderAr : fileName);
                if (!player.Load(path))
                {
                    ShowStopped();
                    VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(Code.LanguageKeys.LangFocusAudioErr, Code.LanguageKeys.LangInfo));
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // the share sheet with the azkaar's text; the page is freed afterwards
        private async void ShareAsync(OutputPermission output, string text)
        {
            try
            {
                await VelraVan.Code.Utilities.ShareUri(text, Code.Utilities.GetResourceLng("Share"));
                output.Granted = true;
            }
            catch (Exception ex)
            {
                output.Message = ex.Message;
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            finally
            {
                isLoading = false;
                expandButton.IsVisible = true;
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
            }
        }
    }
}
