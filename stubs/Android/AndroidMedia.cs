// Stand-in for Android.Media of Mono.Android: the audio manager (volumes, ringer mode, audio focus handed between
// its holders) and a media player that plays a file for its length, at its playback speed, as the device's clock moves (a WAV file's length
// read from its header, any other sound taken as 5 seconds; an address is fetched, and one that cannot be read reports an
// error); nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms.Internals;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
    public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }
    public enum AudioFocus { Gain = 1, GainTransient = 2, GainTransientMayDuck = 3, GainTransientExclusive = 4, Loss = -1, LossTransient = -2, LossTransientCanDuck = -3, None = 0 }
    public enum AudioFocusRequest { Failed = 0, Granted = 1, Delayed = 2 }
    public enum AudioUsageKind { Unknown = 0, Media = 1, Alarm = 4, Notification = 5 }
    public enum AudioContentType { Unknown = 0, Speech = 1, Music = 2, Movie = 3, Sonification = 4 }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioUsageKind Usage { get; private set; }
        public AudioContentType ContentType { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AudioAttributes attributes = new AudioAttributes();
            public Builder SetUsage(AudioUsageKind usage) { attributes.Usage = usage; return this; }
            public Builder SetContentType(AudioContentType contentType) { attributes.ContentType = contentType; return this; }
            public AudioAttributes Build() => attributes;
        }
    }

    public class AudioFocusRequestClass : Java.Lang.Object
    {
        public AudioFocus FocusGain { get; private set; }
        public AudioAttributes AudioAttributes { get; private set; }
        public bool AcceptsDelayedFocusGain { get; private set; }
        internal AudioManager.IOnAudioFocusChangeListener Listener { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AudioFocusRequestClass request = new AudioFocusRequestClass();
            public Builder(AudioFocus focusGain) { request.FocusGain = focusGain; }
            public Builder SetAudioAttributes(AudioAttributes attributes) { request.AudioAttributes = attributes; return this; }
            public Builder SetAcceptsDelayedFocusGain(bool accepts) { request.AcceptsDelayedFocusGain = accepts; return this; }
            public Builder SetOnAudioFocusChangeListener(AudioManager.IOnAudioFocusChangeListener listener) { request.Listener = listener; return this; }
            public AudioFocusRequestClass Build() => request;
        }
    }

    public class AudioPlaybackConfiguration : Java.Lang.Object { }

    public class AudioManager : Java.Lang.Object
    {
        readonly Dictionary<Stream, int> volumes = new Dictionary<Stream, int> { [Stream.Music] = 8, [Stream.Alarm] = 5, [Stream.Notification] = 5, [Stream.Ring] = 5 };
        IOnAudioFocusChangeListener focusHolder;

        internal AudioManager() { }

        public RingerMode RingerMode { get; set; } = RingerMode.Normal;
        public bool SoundEffectsLoaded { get; private set; } = true;
        public void LoadSoundEffects() => SoundEffectsLoaded = true;
        public void UnloadSoundEffects() => SoundEffectsLoaded = false;
        public int GetStreamVolume(Stream stream) => volumes.TryGetValue(stream, out var v) ? v : 5;
        public int GetStreamMaxVolume(Stream stream) => stream == Stream.Music ? 15 : 7;
        public void SetStreamVolume(Stream stream, int index, int flags) => volumes[stream] = Math.Max(0, Math.Min(index, GetStreamMaxVolume(stream)));

        // The focus goes to the one asking; the one holding it before is told that it lost it.
        AudioFocusRequest Take(IOnAudioFocusChangeListener listener, AudioFocus gain)
        {
            var previous = focusHolder;
            focusHolder = listener;
            if (previous != null && previous != listener)
                previous.OnAudioFocusChange(gain == AudioFocus.Gain ? AudioFocus.Loss : gain == AudioFocus.GainTransientMayDuck ? AudioFocus.LossTransientCanDuck : AudioFocus.LossTransient);
            return AudioFocusRequest.Granted;
        }

        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener listener, Stream streamType, AudioFocus durationHint) => Take(listener, durationHint);
        public AudioFocusRequest RequestAudioFocus(AudioFocusRequestClass request) => Take(request.Listener, request.FocusGain);

        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener listener)
        {
            if (focusHolder == listener) focusHolder = null;
            return AudioFocusRequest.Granted;
        }

        public AudioFocusRequest AbandonAudioFocusRequest(AudioFocusRequestClass request) => AbandonAudioFocus(request.Listener);

        public interface IOnAudioFocusChangeListener
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }

        public abstract class AudioPlaybackCallback : Java.Lang.Object
        {
            public virtual void OnPlaybackConfigChanged(IList<AudioPlaybackConfiguration> configs) { }
        }
    }

    public class PlaybackParams : Java.Lang.Object
    {
        public float Speed { get; private set; } = 1f;
        public PlaybackParams SetSpeed(float speed) { Speed = speed; return this; }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        enum State { Idle, Initialized, Prepared, Started, Paused, Stopped, Completed, Released }

        State state = State.Idle;
        string source;
        int duration;
        int position;
        DateTime startedAt;

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<ErrorEventArgs> Error;

        public bool Looping { get; set; }
        public float VolumeLeft { get; private set; } = 1f;
        public float VolumeRight { get; private set; } = 1f;
        public string DataSource => source;
        public bool IsPlaying => state == State.Started;
        public int Duration => state == State.Idle || state == State.Initialized ? -1 : duration;
        public int CurrentPosition => state == State.Started ? Math.Min(duration, position + (int)((DeviceClock.Now - startedAt).TotalMilliseconds * speed)) : position;

        // the speed the clock moves the position at; a new speed goes on from the position reached
        float speed = 1f;
        public PlaybackParams PlaybackParams
        {
            get => new PlaybackParams().SetSpeed(speed);
            set { position = CurrentPosition; startedAt = DeviceClock.Now; speed = value.Speed; }
        }

        public void SetDataSource(string path)
        {
            if (state != State.Idle) throw new Java.Lang.IllegalStateException("SetDataSource in state " + state);
            source = path;
            state = State.Initialized;
        }

        public void SetDataSource(Android.Content.Context context, Android.Net.Uri uri) => SetDataSource(uri.ToString());

        public void SetAudioAttributes(AudioAttributes attributes) { }
        public void SetAudioStreamType(Stream stream) { }

        public void Prepare()
        {
            if (state != State.Initialized && state != State.Stopped) throw new Java.Lang.IllegalStateException("Prepare in state " + state);
            duration = ReadDuration(source);
            position = 0;
            state = State.Prepared;
        }

        public void PrepareAsync()
        {
            if (state != State.Initialized && state != State.Stopped) throw new Java.Lang.IllegalStateException("PrepareAsync in state " + state);
            MainLoop.Post(() =>
            {
                try { Prepare(); }
                catch (Exception) { state = State.Idle; Error?.Invoke(this, new ErrorEventArgs(MediaError.Unknown, 0)); return; }
                Prepared?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Start()
        {
            if (state == State.Started) return;
            if (state != State.Prepared && state != State.Paused && state != State.Completed) throw new Java.Lang.IllegalStateException("Start in state " + state);
            if (state == State.Completed) position = 0;
            startedAt = DeviceClock.Now;
            state = State.Started;
            DeviceClock.Moved -= Tick;
            DeviceClock.Moved += Tick;
        }

        public void Pause()
        {
            if (state != State.Started) return;
            position = CurrentPosition;
            state = State.Paused;
            DeviceClock.Moved -= Tick;
        }

        public void Stop()
        {
            if (state == State.Started) position = CurrentPosition;
            DeviceClock.Moved -= Tick;
            state = State.Stopped;
        }

        public void SeekTo(int msec)
        {
            position = Math.Max(0, Math.Min(msec, duration));
            if (state == State.Started) startedAt = DeviceClock.Now;
        }

        // the device shows a volume set below full, with the file it plays
        public void SetVolume(float left, float right)
        {
            VolumeLeft = left; VolumeRight = right;
            if (Math.Max(left, right) < 1f)
                DeviceScreen.AddNotice("media volume: " + Math.Max(left, right).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " " + Path.GetFileName(source ?? string.Empty));
        }

        public void Reset() { DeviceClock.Moved -= Tick; state = State.Idle; source = null; position = 0; duration = 0; }
        public void Release() { DeviceClock.Moved -= Tick; state = State.Released; }

        // Playing ends when the clock passes the start plus what was left to play; a looping player starts over.
        void Tick(DateTime now)
        {
            if (state != State.Started) return;
            if (position + (now - startedAt).TotalMilliseconds * speed < duration) return;
            if (Looping)
            {
                position = 0;
                startedAt = now;
                return;
            }
            position = duration;
            state = State.Completed;
            DeviceClock.Moved -= Tick;
            Completion?.Invoke(this, EventArgs.Empty);
        }

        // A WAV file's length from its header (data size / bytes per second); any other sound: 5 seconds.
        static int ReadDuration(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new Java.IO.IOException("No data source");
            var isUrl = path.Contains("://") && !path.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (isUrl) return ReadDuration(Fetch(path));
            var file = path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(path).LocalPath : path;
            if (!File.Exists(file)) throw new Java.IO.IOException("Cannot open " + path);
            using (var stream = File.OpenRead(file))
                return ReadDuration(stream);
        }

        // A stream from an address is read as it is served; an address that cannot be read is an I/O error.
        static System.IO.Stream Fetch(string url)
        {
            try
            {
                using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode) throw new Java.IO.IOException("Cannot open " + url + ": " + (int)response.StatusCode);
                    return new MemoryStream(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                }
            }
            catch (System.Net.Http.HttpRequestException ex) { throw new Java.IO.IOException("Cannot open " + url + ": " + ex.Message); }
            catch (System.Threading.Tasks.TaskCanceledException) { throw new Java.IO.IOException("Cannot open " + url + ": timed out"); }
        }

        static int ReadDuration(System.IO.Stream stream)
        {
            using (var r = new BinaryReader(stream))
            {
                if (r.BaseStream.Length < 12 || new string(r.ReadChars(4)) != "RIFF") return 5000;
                r.ReadInt32();
                if (new string(r.ReadChars(4)) != "WAVE") return 5000;
                int byteRate = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    var id = new string(r.ReadChars(4));
                    var size = r.ReadInt32();
                    if (id == "fmt ")
                    {
                        r.ReadInt16(); r.ReadInt16(); r.ReadInt32();
                        byteRate = r.ReadInt32();
                        r.BaseStream.Seek(size - 12, SeekOrigin.Current);
                    }
                    else if (id == "data")
                    {
                        return byteRate > 0 ? (int)(size * 1000L / byteRate) : 5000;
                    }
                    else r.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                }
                return 5000;
            }
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(MediaError what, int extra) { What = what; Extra = extra; }
            public MediaError What { get; }
            public int Extra { get; }
            public bool Handled { get; set; }
        }
    }

    public enum MediaError { Unknown = 1, ServerDied = 100 }
}

namespace Java.IO
{
    public class IOException : System.IO.IOException { public IOException(string message) : base(message) { } }
}

namespace Java.Lang
{
    public class IllegalStateException : InvalidOperationException { public IllegalStateException(string message) : base(message) { } }
}
