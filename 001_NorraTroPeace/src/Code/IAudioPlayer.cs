using System;

namespace NorraTro.Peace.Code
{
    public interface IAudioPlayer : IDisposable
    {
        // Events
        event EventHandler PlaybackEnded;
        event EventHandler PlayerPrepared;

        // Methods
        // fileName: file name with extension. Exp: Test.mp3 or Test.wav.
        //           Make the file exists in native platform projects.
        bool Load(string fileName);

        void Play(double? volumeLevel = null, bool bindService = true);

        void Pause();

        void Stop();

        // position: start position in milliseconds.
        void Seek(int position);

        void SetNotificationTitle(string title);

        void DeletePlayer();

        void ServiceBind(bool forceBind);

        // Properties

        // Total duration of the sound. The unit is Milliseconds.
        int Duration { get; }

        // Current position of the played sound. The unit is Milliseconds.
        int CurrentPosition { get; }

        // Volume of the sound. The min value is 0.0 and the max value is 1.0.
        double Volume { get; set; }

        // Balance levels for each of the channels. Default value is 0.0.
        // Use this for stereo panning.
        // -100 = left, 100 = right
        double Balance { get; set; }

        // Playback speed. The normal speed is 1.0.
        double Speed { get; set; }

        // Return true, if the player is playing the sound.
        bool IsPlaying { get; }

        // Return true, if the player loops through the playing.
        bool Loop { get; set; }

        // Return true, if the player audio seeking is supported.
        bool CanSeek { get; }
    }
}
