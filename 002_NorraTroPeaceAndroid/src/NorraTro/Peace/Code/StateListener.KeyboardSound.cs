using Android.Media;

namespace NorraTro.Peace.Code
{
    public partial class StateListener
    {
        // Gets the audio manager that the listener asks the audio focus from, and stops the keyboard's click
        // sounds while the app plays its audio.
        internal static void DeactivateKeyboardSound()
        {
            GetAudioManager();
            _audioManager?.UnloadSoundEffects();
        }
    }
}
