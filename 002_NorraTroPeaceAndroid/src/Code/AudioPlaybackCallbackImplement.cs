/*
 * Forwards every audio playback configuration change to the base
 * AudioManager.AudioPlaybackCallback handler. Any exception the base call raises is discarded, and
 * the class adds no behaviour of its own.
 */
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System.Collections.Generic;

namespace NorraTro.Peace.Droid.Code
{
    public class AudioPlaybackCallbackImplement : AudioManager.AudioPlaybackCallback
    {
        public override void OnPlaybackConfigChanged(IList<AudioPlaybackConfiguration> configs)
        {
            try
            {
                base.OnPlaybackConfigChanged(configs);
            }
            catch
            {
            }
        }
    }
}
