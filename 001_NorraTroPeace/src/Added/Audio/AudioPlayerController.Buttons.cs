using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerController
    {
        /// <summary>The auto-play icon: steps the player's auto-play (next, repeat, stop); the icon shows the mode.</summary>
        private void btnAudioIcon_Clicked(object sender, EventArgs e)
        {
            try
            {
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.OnAutoPlayClicked(sender, e);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioIcon_Clicked)));
            }
        }

        /// <summary>Play ayah: the ayah shown (txtNum, the first when none) of the surah the player has.</summary>
        private void btnAudioPlayerPlayAyat_Clicked(object sender, EventArgs e)
        {
            try
            {
                int surahId = this.CurrentSurahId != -1 ? this.CurrentSurahId : this.PlayingSurahId;
                if (surahId == -1)
                    return;
                this.isGoToAyatClick = true;
                string ayat = string.IsNullOrEmpty(this.txtNumValue) ? Localization.StringTable.GetString226() : this.txtNumValue;
                SurahList.sharedAudioPlayer.CurrentScreen = this.CurrentScreen;
                SurahList.sharedAudioPlayer.PlayAyat(ayat, surahId.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(nameof(btnAudioPlayerPlayAyat_Clicked)));
            }
        }
    }
}
