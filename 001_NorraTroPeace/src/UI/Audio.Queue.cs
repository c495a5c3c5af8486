using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    /// <summary>The recitation page's queue: its rows' template, its reciter, and playing a row of it next.</summary>
    public partial class Audio
    {
        private enum ItemPlayStatus
        {
            None,
            IsManualNext
        }

        // how the item that plays now was started (a tap on a row stops the one before it)
        private ItemPlayStatus tH = ItemPlayStatus.None;

        private static IAudioPlayer MediaPlayer => AudioPlayerCustom.GetAudioPlayer();

        private sealed partial class AudioCapture
        {
            // the elements whose resources the row's static resources are looked up in (the page), before the app's
            internal object[] Values = new object[0];
        }

        /// <summary>The queue's rows are made by AudioCapture (the page's XAML leaves its item template empty).</summary>
        private void CreateRowTemplate()
        {
            var capture = new AudioCapture { Owner = this, Values = new object[] { this } };
            audioList.ItemTemplate = new DataTemplate(capture.BuildLayout);
        }

        /// <summary>The reciter the page shows: the one chosen in the settings.</summary>
        private static string GetReciterKey()
        {
            return Utilities.GetAudioVoiceSetting();
        }

        /// <summary>With storage allowed the downloads go on after a moment (the queue runs in the background).</summary>
        private void StopAudioServiceWithDelay()
        {
            AudioProcessor.A(Defaults.Screen.Audio, 1000);
        }

        /// <summary>The queue row of the reciter and surah (a new row when the surah was never queued).</summary>
        private AudioQueue SurahId(AudioQueue item)
        {
            var row = DalUser.GetDbUser.GetAudioByReciterAndSurah(item.ReciterKey, item.SurahId);
            if (row != null)
                return row;
            var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(item.ReciterKey);
            return reciter != null ? CreateAudioQueueItem(reciter, item.SurahId.ToString(), nameof(SurahId)) : null;
        }

        /// <summary>Shows the values on the page's player.</summary>
        private void A(AudioPlayerValues values)
        {
            ActivePlayer?.ApplyPlayerValues(values);
        }

        /// <summary>Plays the row through the app's player, as its play button does.</summary>
        private void PlayNext(AudioQueue item)
        {
            SetPlayerVisible(true);
            var button = new ImageButtonCustom { CommandParameter = item };
            SurahList.sharedAudioPlayer.PlayFromButton(button, false);
            tH = ItemPlayStatus.None;
            RefreshQueueList(true);
        }
    }
}
