/*
 * Requests and releases transient audio focus on the music stream through a static AudioManager
 * that callers assign. RequestFocus creates a new listener and returns true only when focus is
 * granted. AbandonFocus releases focus using that same listener. The listener takes no action on
 * focus changes.
 */
using System;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.App;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AOut = Android.App.Activity;

namespace PrayerAlarms
{
    internal class AudioFocusHelper
    {
        /// <summary>
        /// Must be set before RequestFocus or AbandonFocus. A null value throws inside their try
        /// blocks, so RequestFocus returns false and AbandonFocus does nothing.
        /// </summary>
        public static AudioManager AudioManager;
        static AOut currentActivity;
        AudioManager.IOnAudioFocusChangeListener focusChangeListener;

        public static void SetActivity(AOut activity)
        {
            currentActivity = activity;
        }

        public bool RequestFocus()
        {
            try
            {
                focusChangeListener = new AudioFocusChangeListener();
                // GainTransientMayDuck asks for short-lived focus and lets other audio keep
                // playing at a lowered volume.
                AudioFocusRequest _AFR = AudioManager.RequestAudioFocus(focusChangeListener, Stream.Music, AudioFocus.GainTransientMayDuck);
                if (_AFR == AudioFocusRequest.Granted)
                {
                    return true;
                }
                if (_AFR == AudioFocusRequest.Failed)
                {
                    return false;
                }
            }
            catch
            {
            }
            return false;
        }

        public void AbandonFocus()
        {
            try
            {
                // A null listener means RequestFocus has not run yet, so there is no focus to give
                // up.
                if (focusChangeListener != null)
                {
                    AudioManager.AbandonAudioFocus(focusChangeListener);
                }
            }
            catch
            {
            }
        }

        private class AudioFocusChangeListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
        {
            public void OnAudioFocusChange(AudioFocus focusChange)
            {
            }
        }
    }
}
