/*
 * Plays audio tracks through one lazily created, shared AudioPlayer and keeps playback alive under
 * an Android foreground service. AudioPlayerWrapper stores the loop flag and start point in static
 * fields, loads a resolved track URL, and starts playback from the PlayerPrepared handler using
 * those stored values. AudioServiceBindConnection receives AudioServiceBind through
 * AudioServiceBinder, starts the service, raises it to the foreground with a notification, then
 * sends one message right away and another after a delay. ContextManager is registered as a
 * Xamarin.Forms dependency and finishes the last recorded action modes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Droid.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Actions;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Code.ContextManager))]

namespace NorraTro.Peace.Droid.Code
{
    public partial class AudioPlayerWrapper
    {
        /// <summary>
        /// Shared player, created on first access by InThread; it stays null if construction
        /// throws, which is why callers check for null.
        /// </summary>
        private static AudioPlayer AudioPlayer;
        /// <summary>
        /// Passed to the player's constructor only at creation; afterwards it matters only through
        /// the Play call made when the player is prepared.
        /// </summary>
        private static bool LoopMode = true;
        /// <summary>
        /// Start position in seconds handed to Play; null unless LoadTrack supplies one.
        /// </summary>
        private static double? LoopModeStartPointInSecond = null;

        /// <summary>
        /// Returns the shared player, creating it first if needed, so even a null check can
        /// construct the player.
        /// </summary>
        private static AudioPlayer GetAudioPlayer()
        {
            InThread();
            return AudioPlayer;
        }

        /// <summary>
        /// Exceptions from the constructor are logged and swallowed, leaving the field null so the
        /// next call tries again.
        /// </summary>
        private static void InThread()
        {
            try
            {
                if (AudioPlayer == null)
                {
                    AudioPlayer = new AudioPlayer(LoopMode);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Prefers an existing file found by FindExistingFilePath and falls back to customTimeUrl
        /// only when that lookup is empty; for example, an empty lookup with customTimeUrl "a.mp3"
        /// loads "a.mp3". Returns the URL used, or an empty string when nothing was found.
        /// </summary>
        internal static string LoadTrack(bool loopMode, bool isCustomTime, string language, string gospel, ActionType actionType, string customTimeUrl = null, double? loopModeStartPointInSecond = null)
        {
            string url = string.Empty;
            try
            {
                // Stored before Load because the prepared handler reads these values to start
                // playback.
                LoopMode = loopMode;
                LoopModeStartPointInSecond = loopModeStartPointInSecond;
                url = Utilities.FindExistingFilePath(isCustomTime, language, gospel, actionType);
                if (string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(customTimeUrl))
                {
                    url = customTimeUrl;
                }

                if (!string.IsNullOrEmpty(url) && GetAudioPlayer() != null)
                {
                    GetAudioPlayer().Load(url);
                    // Removing the handler before adding it keeps a single subscription across
                    // repeated loads, so one prepare event triggers one Play.
                    GetAudioPlayer().PlayerPrepared -= AudioPlayer_PlayerPrepared;
                    GetAudioPlayer().PlayerPrepared += AudioPlayer_PlayerPrepared;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return url;
        }

        /// <summary>
        /// Updates the loop flag read by the next prepared playback, then pauses the player,
        /// creating it if absent.
        /// </summary>
        internal static void PausePlayback(bool loopMode)
        {
            try
            {
                LoopMode = loopMode;
                if (GetAudioPlayer() != null)
                {
                    GetAudioPlayer().Pause();
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Starts playback with the start point and loop flag stored by the latest LoadTrack or
        /// PausePlayback call.
        /// </summary>
        private static void AudioPlayer_PlayerPrepared(object sender, EventArgs e)
        {
            try
            {
                GetAudioPlayer().Play(LoopModeStartPointInSecond, LoopMode);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }

    /// <summary>
    /// Declares the media playback service type, the same type passed to StartForeground on SDK
    /// versions above 33.
    /// </summary>
    [Service(ForegroundServiceType = Android.Content.PM.ForegroundService.TypeMediaPlayback)]
    public class AudioServiceBind : Service
    {
        /// <summary>
        /// Cached explicit intent reused by every start call; built once by GetServiceIntent.
        /// </summary>
        internal static Intent serviceIntent = null;
        private AudioServiceBinder AudioServiceBinder;

        public AudioServiceBind()
        {
        }

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Each bind creates a new binder that hands the connection this service instance.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            try
            {
                AudioServiceBinder = new AudioServiceBinder(this);
                return AudioServiceBinder;
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return null;
            }
        }

        public override bool OnUnbind(Intent intent)
        {
            return base.OnUnbind(intent);
        }

        /// <summary>
        /// base.OnDestroy runs even when the flag reset or the logging throws, since it sits
        /// outside the try block.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                // Clears the static notification flag on the AudioPlayer type.
                AudioPlayer.IsNotification = false;
                SAction(Screen.AudioServiceBindConnection, ActionType.OnServiceConnected, Logger.AudioServiceBindOnDestroy, ActionSubType.SdkVersion, Build.VERSION.SdkInt.ToString(), DateTime.UtcNow.ToString());
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Builds the intent once, restricted to the app's own package; if building throws, the
        /// field stays null, null is returned, and the next call retries.
        /// </summary>
        internal static Intent GetServiceIntent()
        {
            try
            {
                if (serviceIntent == null)
                {
                    serviceIntent = new Intent(Platform.AppContext, typeof(AudioServiceBind));
                    serviceIntent.SetPackage(Platform.AppContext.PackageName);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return serviceIntent;
        }
    }

    /// <summary>
    /// Gives in-process clients direct access to the bound service object.
    /// </summary>
    public class AudioServiceBinder : Binder
    {
        private AudioServiceBind Service;

        public AudioServiceBinder(AudioServiceBind service)
        {
            try
            {
                Service = service;
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public AudioServiceBind GetService()
        {
            return Service;
        }
    }

    public class AudioServiceBindConnection : Java.Lang.Object, IServiceConnection
    {
        /// <summary>
        /// Does nothing unless the binder is an AudioServiceBinder holding a service.
        /// </summary>
        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // Captured once so the delayed timer log can report the connection time alongside its
            // own time.
            DateTime utc;
            try
            {
                AudioServiceBinder audioServiceBinder = service as AudioServiceBinder;
                if (audioServiceBinder != null)
                {
                    var audioService = audioServiceBinder.GetService();
                    if (audioService != null)
                    {
                        utc = DateTime.UtcNow;
                        SAction(Screen.AudioServiceBindConnection, ActionType.OnServiceConnected, Logger.AudioServiceBindConnection, ActionSubType.SdkVersion, Build.VERSION.SdkInt.ToString(), DateTime.UtcNow.ToString(), utc.ToString());
                        Notification notification = Utilities.GetNotification(false);
                        // From SDK 26 the service is started with StartForegroundService; older
                        // versions use StartService.
                        if ((int)Build.VERSION.SdkInt >= 26)
                        {
                            Xamarin.Essentials.Platform.AppContext.StartForegroundService(AudioServiceBind.GetServiceIntent());
                        }
                        else
                        {
                            Xamarin.Essentials.Platform.AppContext.StartService(AudioServiceBind.GetServiceIntent());
                        }

                        // Up to SDK 33 the two-argument overload is used; later versions pass the
                        // media playback type explicitly.
                        if ((int)Build.VERSION.SdkInt <= 33)
                        {
                            audioService.StartForeground(VelraVan.Code.Constants.NotificationId, notification);
                        }
                        else
                        {
                            audioService.StartForeground(VelraVan.Code.Constants.NotificationId, notification, Android.Content.PM.ForegroundService.TypeMediaPlayback);
                        }
                        // Tells Xamarin.Forms subscribers that the service is connected and in the
                        // foreground.
                        MessagingCenter.Send<object>(this, VelraVan.Code.Constants.AudioServiceBindOnServiceConnected);

                        // The callback returns false, so the timer fires only once, after
                        // UnbindAudioServiceBindConnectionWaitSecond seconds; its work runs on the
                        // thread pool and logs its own failures.
                        Device.StartTimer(TimeSpan.FromSeconds(NorraTro.Peace.Code.Defaults.UnbindAudioServiceBindConnectionWaitSecond), () =>
                        {
                            Task.Run(() =>
                            {
                                try
                                {
                                    MessagingCenter.Send<object>(this, VelraVan.Code.Constants.AudioServiceBindConnectionOnServiceConnectedTimerBody);
                                    SAction(Screen.AudioServiceBindConnection, ActionType.OnServiceConnected, Logger.AudioServiceBindConnectionTimerBody, ActionSubType.SdkVersion, Build.VERSION.SdkInt.ToString(), DateTime.UtcNow.ToString(), utc.ToString());
                                }
                                catch (Exception ex)
                                {
                                    WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Logger.AudioServiceBindConnectionTimerBodyException);
                                }
                            });
                            return false;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Left empty, so a lost connection triggers no action here.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
        }
    }

    /// <summary>
    /// Both action modes are static, so any instance finishes the same last recorded menus.
    /// </summary>
    public class ContextManager : IContextManager
    {
        private static AndroidX.AppCompat.View.ActionMode lastActionModeSupport;
        private static Android.Views.ActionMode lastActionMode;


        public static AndroidX.AppCompat.View.ActionMode LastActionModeSupport { get => lastActionModeSupport; set => lastActionModeSupport = value; }
        public static Android.Views.ActionMode LastActionMode { get => lastActionMode; set => lastActionMode = value; }

        /// <summary>
        /// Finishes whichever action mode is set; the references are not cleared, so a later call
        /// finishes them again.
        /// </summary>
        public void CloseLastContextMenu()
        {
            try
            {
                LastActionModeSupport?.Finish();
                LastActionMode?.Finish();
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
