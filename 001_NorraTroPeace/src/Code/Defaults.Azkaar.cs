namespace NorraTro.Peace.Code
{
    // The azkaar audio check (Azkaar.SyncAudioFromServer): whether it runs, the address of an azkaar's audio file below the
    // server's address ({0} the file, {1} its version; the user agent follows), and the pause between two downloads.
    public static partial class Defaults
    {
        public static bool IsAzkaarAudioSyncEnabled = true;
        public const string AzkaarAudioUrlKey = "azkaar/{0}?v={1}&ua=";
        public static bool IsDownloadDelayEnabled = true;
        public static int DownloadDelay = 500;
    }
}
