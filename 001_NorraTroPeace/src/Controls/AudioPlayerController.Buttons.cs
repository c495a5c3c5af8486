using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerController
    {
        // the name the page's player answers to: back.png (Back_Clicked) looks it up on the page to hide the player
        private const string MinimizeName = "sliderMinSwitch";

        /// <summary>When the page shows its player, the player takes the name back.png looks for in the page's names.</summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != IsVisibleProperty.PropertyName || !IsVisible || Parent == null || Parent.FindByName(MinimizeName) != null)
                return;
            for (Element element = Parent; element != null; element = element.Parent)
            {
                if (NameScope.GetNameScope(element) == null && !(element is Page))
                    continue;
                if (NameScope.GetNameScope(element) == null)
                    NameScope.SetNameScope(element, new NameScope());
                NameScope.GetNameScope(element).RegisterName(MinimizeName, this);
                return;
            }
        }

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
