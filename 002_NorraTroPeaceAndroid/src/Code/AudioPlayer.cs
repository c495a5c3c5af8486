using System;
using Android.Media;
using NorraTro.Peace.Code;
using Xamarin.Forms;

[assembly: Dependency(typeof(NorraTro.Peace.Droid.Code.AudioPlayer))]

namespace NorraTro.Peace.Droid.Code
{
    // The Android audio player (IAudioPlayerAzkaar) over a MediaPlayer: azkaar sounds, and the azan through AudioPlayerWrapper.
    public class AudioPlayer : IAudioPlayerAzkaar
    {
        // Whether the player's notification is up (the audio service clears it when it ends).
        internal static bool IsNotification;

        private MediaPlayer player;
        private double volume = 1.0;
        private double balance;
        private double speed = 1.0;
        private bool loop;

        public event EventHandler PlaybackEnded;
        public event EventHandler PlayerPrepared;

        public AudioPlayer()
        {
        }

        public AudioPlayer(bool loop)
        {
            this.loop = loop;
        }

        public string NotificationTitle { get; private set; }

        public bool Load(string fileName)
        {
            try
            {
                DeletePlayer();
                player = new MediaPlayer();
                player.Prepared += (s, e) => PlayerPrepared?.Invoke(this, EventArgs.Empty);
                player.Completion += (s, e) => PlaybackEnded?.Invoke(this, EventArgs.Empty);
                player.SetDataSource(fileName);
                player.Looping = loop;
                ApplyVolume();
                player.PrepareAsync();
                return true;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                DeletePlayer();
                return false;
            }
        }

        public void Play(double? volumeLevel = null)
        {
            Play(volumeLevel, loop);
        }

        public void Play(double? volumeLevel, bool loopMode)
        {
            if (player == null)
            {
                return;
            }
            Loop = loopMode;
            if (volumeLevel.HasValue)
            {
                // a level of the music stream (the azan's slider, 1 to the stream's maximum), played as that part of full volume
                int maxLevel = DependencyService.Get<IFaces>().GetStreamVolume().Item2;
                Volume = maxLevel > 0 ? volumeLevel.Value / maxLevel : 1.0;
            }
            player.Start();
            ApplySpeed();
        }

        public void Pause()
        {
            player?.Pause();
        }

        public void Stop()
        {
            if (player == null)
            {
                return;
            }
            player.Pause();
            player.SeekTo(0);
        }

        public void Seek(int position)
        {
            player?.SeekTo(position);
        }

        public void SetNotificationTitle(string title)
        {
            NotificationTitle = title;
            IsNotification = !string.IsNullOrEmpty(title);
        }

        public void DeletePlayer()
        {
            if (player == null)
            {
                return;
            }
            player.Stop();
            player.Release();
            player = null;
        }

        public int Duration => player == null ? 0 : Math.Max(0, player.Duration);

        public int CurrentPosition => player == null ? 0 : player.CurrentPosition;

        public double Volume
        {
            get => volume;
            set
            {
                volume = Math.Max(0, Math.Min(1, value));
                ApplyVolume();
            }
        }

        public double Balance
        {
            get => balance;
            set
            {
                balance = Math.Max(-100, Math.Min(100, value));
                ApplyVolume();
            }
        }

        // kept for the files loaded after it; a playing file changes speed at once
        public double Speed
        {
            get => speed;
            set
            {
                speed = value;
                ApplySpeed();
            }
        }

        public bool IsPlaying => player != null && player.IsPlaying;

        public bool Loop
        {
            get => loop;
            set
            {
                loop = value;
                if (player != null)
                {
                    player.Looping = value;
                }
            }
        }

        public bool CanSeek => player != null;

        private void ApplyVolume()
        {
            var left = balance > 0 ? volume * (1 - balance / 100) : volume;
            var right = balance < 0 ? volume * (1 + balance / 100) : volume;
            player?.SetVolume((float)left, (float)right);
        }

        private void ApplySpeed()
        {
            if (player != null && player.IsPlaying)
            {
                player.PlaybackParams = player.PlaybackParams.SetSpeed((float)speed);
            }
        }

        public void Dispose()
        {
            DeletePlayer();
        }
    }
}
