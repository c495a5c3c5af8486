using System;
using Android.Content;
using NorraTro.Peace.Code;
using Xamarin.Forms;

[assembly: Dependency(typeof(NorraTro.Peace.Droid.Code.AudioPlayerWrapper))]

namespace NorraTro.Peace.Droid.Code
{
    // The recitation's player (IAudioPlayer): a media player of its own, played in the audio service (AudioServiceBind),
    // which it binds when it starts playing.
    public partial class AudioPlayerWrapper : IAudioPlayer
    {
        private readonly AudioPlayer recitationPlayer = new AudioPlayer(false);
        private AudioServiceBindConnection serviceConnection;

        public event EventHandler PlaybackEnded
        {
            add => recitationPlayer.PlaybackEnded += value;
            remove => recitationPlayer.PlaybackEnded -= value;
        }

        public event EventHandler PlayerPrepared
        {
            add => recitationPlayer.PlayerPrepared += value;
            remove => recitationPlayer.PlayerPrepared -= value;
        }

        public bool Load(string fileName) => recitationPlayer.Load(fileName);

        public void Play(double? volumeLevel = null, bool bindService = true)
        {
            if (bindService)
            {
                ServiceBind(false);
            }
            recitationPlayer.Play(volumeLevel);
        }

        public void Pause() => recitationPlayer.Pause();

        public void Stop() => recitationPlayer.Stop();

        public void Seek(int position) => recitationPlayer.Seek(position);

        public void SetNotificationTitle(string title) => recitationPlayer.SetNotificationTitle(title);

        public void DeletePlayer() => recitationPlayer.DeletePlayer();

        public void ServiceBind(bool forceBind)
        {
            if (serviceConnection != null && !forceBind)
            {
                return;
            }
            serviceConnection = new AudioServiceBindConnection();
            Xamarin.Essentials.Platform.AppContext.BindService(AudioServiceBind.GetServiceIntent(), serviceConnection, Bind.AutoCreate);
        }

        public int Duration => recitationPlayer.Duration;

        public int CurrentPosition => recitationPlayer.CurrentPosition;

        public double Volume { get => recitationPlayer.Volume; set => recitationPlayer.Volume = value; }

        public double Balance { get => recitationPlayer.Balance; set => recitationPlayer.Balance = value; }

        public double Speed { get => recitationPlayer.Speed; set => recitationPlayer.Speed = value; }

        public bool IsPlaying => recitationPlayer.IsPlaying;

        public bool Loop { get => recitationPlayer.Loop; set => recitationPlayer.Loop = value; }

        public bool CanSeek => recitationPlayer.CanSeek;

        public void Dispose() => recitationPlayer.Dispose();
    }
}
