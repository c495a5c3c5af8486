namespace NorraTro.Peace.Code
{
    internal static partial class AudioProcessor
    {
        // the address of the azkaar audio files, made once from the server's address
        internal static string CachedAzkaarAudioUrl = string.Empty;

        /// <summary>An address below the server's address, made once and kept in cachedUrl.</summary>
        internal static string GetCachedValue(string format, ref string cachedUrl)
        {
            if (string.IsNullOrEmpty(cachedUrl))
                cachedUrl = VelraVan.Code.Constants.GetApiBaseUrl() + format;
            return cachedUrl;
        }
    }
}
