namespace NorraTro.Peace.Code
{
    // Names and texts of the audio pages: messages, settings keys, the names of the views of the audio list's
    // template, resource keys, and the method names given to the log.
    public static partial class Constant
    {
        // MessagingCenter messages of the player
        public const string AUDIOQUEUE = "AudioQueue";
        public const string AUDIO_CONTINUE = "AudioContinue";
        public const string AUDIO_D = "AudioDownloaded";
        public const string AUDIO_POSITION_CONTINUE = "AudioPositionContinue";
        public const string AUDIO_REFRESH = "AudioRefresh";
        public const string AYAT_KEY = "ayat";
        public const string Android = "Android";

        // settings
        public const string A5 = "AudioDownloadCheck";
        public const string Disable = "Disable";
        public static readonly string[] GetSetting = { "Enable", "Disable" };
        public static bool CheckNoCacheImages;

        // log details
        public const string CALL_FROM_CONSTRUCTOR = "CalledFromConstructor";
        public const string CALL_FROM_MAIN_THREAD = "CalledFromMainThread";
        public const string BA = "OnAudioDownloaded";
        public const string BD = "OnAudioRefresh";
        public const string F5 = "OnAudioContinue";
        public const string YE = "OnFavouriteAll";
        public const string Yv = "OnDownloadAll";
        public const string rG = "OnCancelQueuedClicked";
        public const string ZJ = "OnItemTapped";
        public const string ZQ = "OnPlayTapped";
        public const string aD = "OnDownloadTapped";
        public const string acA = "OnDeleteTapped";
        public const string fD = "OnFavouriteTapped";
        public const string frR = "OnQueueTapped";
        public const string gP = "OnSearchChanged";
        public const string gW = "OnSortChanged";
        public const string sB = "OnAppearing";

        // views of the audio list's item template (the names AudioCapture.BuildLayout registers)
        public const string L47 = "titleLabel";
        public const string btnAudioDownload = "downloadButton";
        public const string btnAudioDownloadCheck = "syncButton";
        public const string btnAudioPlayerPlayAct = "playButton";
        public const string cprgAudio = "progressBar";
        public const string imgAudioInQueue = "queueImage";
        public const string imgSurahFavouriteParent = "itemPlayButton";

        // images and resource keys
        public const string D7 = "IconFavouriteAll";
        public const string D8 = "IconFavouriteAllOff";
        public const string img_DarkGreen_PlayerPauseIcon = "IconPause";
        public const string img_DarkGreen_PlayerPlayIcon = "IconPlay";
        public const string fw_20_images = "File: ";
        public const string d03 = "AudioDownloadStarted";
        public const string d06 = "DownloadWillStartNowPleaseConnectOrCheckStorage";
        public const string search = "Search:";

        public static class ACTION
        {
            public const string SurahID = "Surah:";
            public const string AyatID = "|Ayat:";
            public const string AyatIDNew = "|AyatNew:";
            public const string AyatIDOld = "|AyatOld:";
            public const string Display = "|Display:";
            public const string MinAudioSlider = "|Min:";
            public const string Value = "|Value:";
            public const string ShareText = "Quran Hadith";
        }

        // (a member can't be named as its class: C.C and SUR.SUR are read through instances)
        public static readonly LinkTexts C = new LinkTexts();

        public class LinkTexts
        {
            public string C => Defaults.PlayStoreLink;
        }

        public static class CommonStrings
        {
            public const string MsgPlayItem = "Playing: ";
            public const string MsgPlayItemAr = "جارٍ التشغيل: ";
            public const string MsgPlayItemFr = "Lecture : ";
        }

        public static class DefaultValues
        {
            public const string True = "True";
            public const string False = "False";
            public const bool ExpandCollAudioSettings = false;
        }

        public static class PCONSTANT
        {
            public const string ExpandCollAudioSettings = "ExpandAudioControl";
        }

        public static readonly SurahTexts SUR = new SurahTexts();

        public class SurahTexts
        {
            public string SUR => "Surah";
            public string SUR_END => "SurahEnd";
            public string FAV => "Favourite";
        }

        public static class SpecialChar
        {
            public const string Hyphen = " - ";
        }

        public static class TITLES
        {
            public const string GO_TO = "GoTo";
        }

        // resource keys of the audio texts
        public static class TXT
        {
            public const string AppName = "AppName";
            public const string AssalaAlaikum = "AssalaAlaikum";
            public const string AudioReciter = "AudioReciter";
            public const string SeriousContent = "SeriousContent";
            public const string audio_checkout = "audio_checkout";
            public const string audio_surah_checkout = "audio_surah_checkout";
            public const string ayat_none = "ayat_none";
            public const string ayat_notavailable = "ayat_notavailable";
            public const string collapseMore = "collapseMore";
            public const string expandMore = "expandMore";
            public const string package_audio = "package_audio";
            public const string play_item = "play_item";
        }
    }

    public partial class Utilities
    {
        // A text of a screen's resources (the screen names no other table here).
        public static string GetResourceLng(string key, Defaults.Screen screen) => GetResourceLng(key);
    }
}
