namespace Localization
{
    // AppResources keys of the Audio page's download-all and cancel-all questions
    internal partial class StringTable
    {
        public static string Nn() => "ConfirmDownloadAllAudio";
        public static string nU() => "DownloadAllAudioOf";
        public static string Nw() => "DownloadWillStartNowPleaseWait";
        public static string NM() => "ConfirmCancelDownloading";
        public static string mx() => "CancelAllDownloadingAudio";
    }
}
