/*
 * Connects Android audio focus to IStateListener. RequestAudioGain asks the system AudioManager
 * for full media focus. Later focus changes come back through OnAudioFocusChange and reach
 * RequestAudioFocus subscribers as a Results holding a granted flag and the focus name.
 * GetAudioManager must run first, because the request uses the static manager without checking it.
 */
using Android.Media;
using System;
using VelraVan.Code;
using NorraTro.Peace.Models;
using Utilities = NorraTro.Peace.Code.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Code.StateListener))]

namespace NorraTro.Peace.Code
{
    public partial class StateListener : Java.Lang.Object, IStateListener, AudioManager.IOnAudioFocusChangeListener
    {
        public event EventHandler<bool> StateChanged;

        private EventHandler<Results> _requestAudioFocus;
        public event EventHandler<Results> RequestAudioFocus
        {
            add
            {
                // Removing first means a handler subscribed twice is still called once per change.
                _requestAudioFocus -= value;
                _requestAudioFocus += value;
            }
            remove
            {
                _requestAudioFocus -= value;
            }
        }

        /// <summary>
        /// Shared by all instances; fetched once from the application context.
        /// </summary>
        internal static AudioManager _audioManager;
        internal static void GetAudioManager()
        {
            try
            {
                if (_audioManager == null)
                {
                    _audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);                    
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public void OnAudioFocusChange([Android.Runtime.GeneratedEnum] AudioFocus focusChange)
        {
            try
            {
                if (_requestAudioFocus != null)
                {
                    // Only Gain maps to true; any loss or ducking change maps to false with the
                    // enum name, for example Results(false, "LossTransient").
                    if (focusChange == AudioFocus.Gain)
                    {
                        _requestAudioFocus(this, new Results(true, focusChange.ToString()));
                    }
                    else
                    {
                        _requestAudioFocus(this, new Results(false, focusChange.ToString()));
                    }
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        (bool, string) IStateListener.RequestAudioGain()
        {
            AudioFocusRequest result = AudioFocusRequest.Granted;
            try
            {
                // API 26 and later take a request object for music media. Accepting delayed gain
                // lets the call return Delayed, reported as (false, "Delayed"), with the later
                // grant arriving as Gain in OnAudioFocusChange.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
                {
                    result = _audioManager.RequestAudioFocus(
                        new AudioFocusRequestClass.Builder(AudioFocus.Gain)
                            .SetAudioAttributes(new AudioAttributes.Builder()
                                .SetUsage(AudioUsageKind.Media)
                                .SetContentType(AudioContentType.Music)
                                .Build())
                            .SetAcceptsDelayedFocusGain(true)
                            .SetOnAudioFocusChangeListener(this)
                            .Build());
                }
                else
                {
                    result = _audioManager.RequestAudioFocus(this, Android.Media.Stream.Music, AudioFocus.Gain);
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod());
            }


            // True only for Granted; the text is the enum name.
            return (result == AudioFocusRequest.Granted, result.ToString());
        }
    }
}
