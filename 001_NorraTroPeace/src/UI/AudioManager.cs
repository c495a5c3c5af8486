namespace NorraTro.Peace.UI
{
    /// <summary>
    /// The audio manager screen the player's manager button opens: the recitation page (its queue, downloads and player)
    /// opened on its own, over the tabs. What the players last queued for it: the flag and the reciter.
    /// </summary>
    public class AudioManager : Audio
    {
        internal static bool ty;
        internal static string tZ;

        public AudioManager()
        {
            setBackButton = true;
        }
    }
}
