using System;
using Localization;
using NorraTro.Peace.Code;

namespace NorraTro.Peace.Controls
{
    /// <summary>The player's resource keys (images and texts), the names its actions log, and the texts of its share.</summary>
    internal static class ResourceConstants
    {
        // images (app resources)
        internal const string CROSS = "ImgClose";
        internal const string PLUS = "ImgPlus";
        internal const string BOOKMARK_FILLED = "ImgFavouriteOn";
        internal const string BOOKMARK_EMPTY = "ImgFavourite";

        // texts (AppResources keys)
        internal const string transliteration_SLASH = "ShareSurah";
        internal const string ENGLISH = "English";
        internal const string R_RECITATION = "QuranAudioShareReciter";
        internal const string L_RECITATION = "QuranAudioShareReciterSurah";
        internal const string OF = "SharedVia";

        // the action log's words
        internal const string RELAX_AUDIO_EXPANDED = "AudioExpanded";
        internal const string RELAX_AUDIO_COLLAPSED = "AudioCollapsed";
        internal const string ACTION_SHARE_1 = "Recitation:";
        internal const string ACTION_SHARE_2 = "Surah:";
        internal const string AYAT_START = "AyatMode:";
        internal const string EVERY_AYAT_CONTINUITY = "AyatPlaying:";
        internal const string CONTINUITY = "SurahPlaying:";
        internal const string SURAH = "Surah";
        internal const string AYAT_TRACK = "Ayat";
        internal const string HIFZ_ID = "ReciterId";
        internal const string HIFZ_TRACK = "AudioKey";
        internal const string VERSE_AUDIO_TIMING_MARKERS_ONLY = "AyatOnly:";

        // the methods errors are logged under
        internal const string EXCEPTION_ARG1 = "BuildStateText";
        internal const string EXCEPTION_ARG2 = "ApplyExpandState";
        internal const string EXCEPTION_ARG3 = "OnShareClicked";
        internal const string EXCEPTION_ARG4 = "OnShareClickedMainThread";
        internal const string EXCEPTION_ARG5 = "OnAppearing";
        internal const string EXCEPTION_ARG6 = "OnRefreshClicked";
        internal const string EXCEPTION_ARG8 = "OnRetryClicked";
        internal const string EXCEPTION_ARG9 = "ToggleFavourite";
        internal const string EXCEPTION_ARG10 = "UpdateFavouriteIcon";
        internal const string EXCEPTION_ARG11 = "OnFavouriteClicked";
        internal const string EXCEPTION_ARG12 = "OnSurahListChanged";
    }

    internal static class StringConstants
    {
        // the expand button's automation name: the one it starts with (collapsed), and the one it has expanded
        internal const string IMAGE_COLLAPSE = "expandButton";
        internal const string IMAGE_EXPAND = "collapseButton";
        internal const string Comma = ", ";
        internal const string Space = " ";
    }

    /// <summary>The messages the audio page listens to after a favourite changes.</summary>
    internal static class CustomEvent
    {
        internal static string ForceRefreshOfFavourites => StringTable.Yh();
        internal static string ForceRefreshOfResumeQueue => StringTable.YI();
    }

    /// <summary>The AppResources keys of the player's popups.</summary>
    internal static class LanguageResource
    {
        internal const string mdtSearchAudioSurahTitle = "SelectSurahToListen";
        internal const string mOpenAyat = "SelectAyatToListen";
        internal const string mrplSurah = "Surah";
        internal const string mavAlbum = "StartedListening";
        internal const string mavSifat = " ...";
        internal const string mmWritingLog = "AudioPlayerCustom";
    }

    /// <summary>The reciter's address of the surah that plays (what a share hands on).</summary>
    internal sealed class AlbumArtist
    {
        internal string Address { get; }

        internal AlbumArtist()
        {
            var player = UI.SurahList.sharedAudioPlayer;
            int surahId = player != null && player.SurahId != -1 ? player.SurahId : 1;
            string reciterNumber = AudioProcessor.B(AudioPlayerCustom.ReciterKey);
            Address = string.Format(AudioProcessor.b(reciterNumber), surahId.ToString(), reciterNumber);
        }
    }

    /// <summary>Shares the recitation: the reciter, the surah and its address.</summary>
    internal sealed class AlbumArt
    {
        internal async void SaveShareContent(string title, string text, AlbumArtist artist, Defaults.Screen screen)
        {
            try
            {
                await VelraVan.Code.Utilities.ShareUri(text + Environment.NewLine + title + Environment.NewLine + artist.Address, title, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), screen.ToString());
            }
        }
    }

    public partial class AudioPlayerCustom
    {
        // the default text of the resources the player reads
        private static string Lng => StringTable.GetString18();
    }
}
