namespace NorraTro.Peace.UI
{
    /// <summary>
    /// A database the server offers for restore (its version, source and checksum) as the Settings page shows it,
    /// with the status of a restore that is running.
    /// </summary>
    internal class SettingValue
    {
        private string version = string.Empty;
        private string source = string.Empty;
        private string checksum = string.Empty;
        private string status = string.Empty;
        private bool busy;

        internal string Version() => version;
        internal string Source() => source;
        internal string Checksum() => checksum;

        /// <summary>Whether a restore can be offered: the server named a version and none is running.</summary>
        internal bool IsAvailable() => !busy && !string.IsNullOrEmpty(version);

        /// <summary>The line the Settings page shows: the restore's status, else the version offered.</summary>
        internal string DisplayText() => !string.IsNullOrEmpty(status) ? status : version;

        internal void SetStatus(string text) => status = text ?? string.Empty;

        internal void SetBusy(bool isBusy) => busy = isBusy;
    }
}
