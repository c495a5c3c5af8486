using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerController
    {
        /// <summary>The ayah page opened to play an ayah: the ayah shown (txtNum) of its surah plays.</summary>
        internal void SetPlayAyatId(bool playAyatId)
        {
            try
            {
                if (!playAyatId || this.CurrentSurahId == -1)
                    return;
                this.isGoToAyatClick = true;
                string ayat = string.IsNullOrEmpty(this.txtNumValue) ? Localization.StringTable.GetString226() : this.txtNumValue;
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.PlayAyat(ayat, this.CurrentSurahId.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(SetPlayAyatId)));
            }
        }
    }
}

namespace NorraTro.Peace.UI
{
    public partial class SurahList
    {
        /// <summary>Runs the download queue (a surah was queued).</summary>
        internal void RefreshDownloads()
        {
            AudioProcessor.A(Defaults.Screen.Surah, 0);
        }

        /// <summary>Marks the current reciter's surahs downloaded or not by the files kept.</summary>
        internal void GetOfflineSurahs()
        {
            AudioProcessor.A(Utilities.GetAudioVoiceSetting(), Defaults.Screen.Surah);
        }
    }
}
