/*
 * Hosts the Xamarin.Forms application as the portrait-locked launcher activity and connects
 * Android lifecycle events to the shared code through MessagingCenter. OnCreate attaches global
 * unhandled-exception handlers, fills shared constants, starts the plugins, loads the App, routes
 * any deep-link intent and then subscribes to messages. Those messages switch orientation and
 * layout direction, bind, unbind or stop the audio service, request notification permission and
 * set Crashlytics collection. OnDestroy broadcasts shutdown messages, removes the subscriptions
 * and handlers, and unregisters the receiver. Most steps sit in their own try block, so one
 * failing step is logged or ignored and the rest still run.
 */
using System;
using System.Runtime;
using System.Security.Cryptography;

using Android;
using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Media;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.Core;

using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Navigation;
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using Google.Android.Material.BottomNavigation;

using NorraTro.Peace.Code;
using NorraTro.Peace.Droid.Code;
using NorraTro.Peace.Droid.Code.Receivers;
using static NorraTro.Peace.Code.Defaults;
using Helpers = NorraTro.Peace.Code;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TranslateResourceManager = NorraTro.Peace.Code.TranslateResourceManager;

using Plugin.FirebasePushNotification; 
using Xamarin.Essentials;
using Firebase.Analytics;
using Rg.Plugins.Popup;

using VelraVan.Code;
using VelraVan.Droid.Code;

using Data;

using Android.Icu.Util; 

namespace NorraTro.Peace.Droid
{
    /// <summary>
    /// SingleTop delivers a launch aimed at this activity, while it is on top, to OnNewIntent
    /// instead of creating a second instance. The listed ConfigurationChanges are handled in place,
    /// so rotation or keyboard changes do not recreate the activity or rerun OnCreate.
    /// </summary>
    [Activity(
            Label = "Quran Hadith القرآن والحديث",
            Icon = "@drawable/icon",
            Theme = "@style/splashscreen",
            MainLauncher = true,
            LaunchMode = LaunchMode.SingleTop,
            ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize,
            ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Created lazily by StartAudioReceiver and reused for every later bind and unbind; it
        /// stays null until the first start-audio message arrives.
        /// </summary>
        AudioServiceBindConnection audioServiceBindConnection;
        /// <summary>
        /// Static, so it outlives a single activity instance. StartAudioReceiver sets it only while
        /// it has no value, and both audio error paths report it.
        /// </summary>
        static DateTime? StartRecieverSendTime;
        /// <summary>
        /// Per-instance time of the most recent start-audio message, overwritten on each call and
        /// reported next to the static send time when an error occurs.
        /// </summary>
        DateTime? StartRecieverReceiveTime;
        /// <summary>
        /// Assigned in OnCreate and visible to the rest of the assembly; it stays null if the setup
        /// block throws before reaching the assignment.
        /// </summary>
        internal static FirebaseAnalytics firebaseAnalytics;

        /// <summary>
        /// Order matters here: the theme and window-feature calls must come before base.OnCreate,
        /// and Forms.Init must come before LoadApplication. Deep-link routing and subscriptions run
        /// only after the App exists.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try { 

                // Removing before adding means this instance's handler is attached at most once,
                // even if this code runs twice.
                AppDomain.CurrentDomain.UnhandledException -= AppDomain_UnhandledException;
                AppDomain.CurrentDomain.UnhandledException += AppDomain_UnhandledException;

                AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

                // Forces light mode for all AppCompat content, whatever the system dark setting
                // is.
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;

                // API 18 and below (Android 4.3 and earlier) need this compat flag to inflate
                // vector drawables from resources.
                if ((int)Android.OS.Build.VERSION.SdkInt <= 18)
                {
                    AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
                } 
            }
            catch
            {

            }


            // Sits outside both try blocks because it catches its own errors.
            InitializeChannelConstants();


            // These must be set before base.OnCreate so that Forms inflates these layouts for its
            // tab bar and toolbar.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;


            // RequestFeature must come before any content is set, which base.OnCreate and
            // LoadApplication do. SetTheme replaces the splash-screen theme named in the attribute
            // with the main theme.
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MainTheme);
            base.OnCreate(savedInstanceState);
            
            Forms.Init(this, savedInstanceState);

            try
            {
                // Essentials needs the activity for permission requests;
                // OnRequestPermissionsResult forwards the results back to it.
                Xamarin.Essentials.Platform.Init(this, savedInstanceState);

                // Set only after both Forms and Essentials have initialised. If Essentials throws,
                // the flag keeps its previous value and the rest of this block is skipped.
                Defaults.IsFormsInitialized = true;

                // Both destination paths are built from resource strings, and the first has the
                // package value appended.
                UtilitiesCommon.destPath = StringResources.GetString107() + VelraVan.Code.DAI.Pkg;
                UtilitiesCommon.destPath11 = StringResources.GetString16();

                VelraVan.Code.Utilities.InitializeVariables();
                VelraVan.Code.Utilities.EnableLog = false;// default false ;

                // Runs before SetCalendar and InitConstants, and before the popup and push plugins
                // start.
                Code.Utilities.StopStateListener();
                SetCalendar();
                InitConstants();
                Popup.Init(this);

                // Passes the launching intent to the push plugin, so a notification tap that
                // started the app is processed; OnNewIntent does the same for later intents.
                FirebasePushNotificationManager.ProcessIntent(this, Intent);
                firebaseAnalytics = Firebase.Analytics.FirebaseAnalytics.GetInstance(this);

                // Paired with AppReceiver.Unregister in OnDestroy.
                AppReceiver.Register();
            }
            catch
            {

            } 


            // Runs even if the setup block above failed, because that block swallows its
            // exceptions.
            LoadApplication(new App());

            NavigateDeepLink(Intent);

            MessageSubscription();
        }
         
        /// <summary>
        /// Compares the intent action with three deep-link actions in turn and sends one message
        /// for the first match only. A null intent, an empty action or an action that matches none
        /// of the three sends nothing. For example, an action equal to the HadithText name fails
        /// the first test, sends the second message and returns.
        /// </summary>
        void NavigateDeepLink(Intent intent)
        {
            try
            {

                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(IntentActions.DeepLink_QuranText.ToString()))
                    {
                        MessagingCenter.Send<object>(this, StringResources.GetString108());


                        return;
                    }
                }

                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(IntentActions.DeepLink_HadithText.ToString()))
                    {
                        MessagingCenter.Send<object>(this, StringResources.GetString109());


                        return;
                    }
                }

                if (intent != null && !string.IsNullOrEmpty(intent.Action))
                {
                    if (intent.Action.Equals(IntentActions.DeepLink_TopicsText.ToString()))
                    {
                        MessagingCenter.Send<object>(this, StringResources.GetString110());


                        return;
                    }
                }
                  
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }
        }


        /// <summary>
        /// Being static, it needs no activity instance. It copies the general channel name and
        /// description into the first Constants pair and the prayer channel values into the second
        /// pair, before Forms starts.
        /// </summary>
        internal static void InitializeChannelConstants()
        {
            try
            {
                Constants.ChannelName = Defaults.ChannelName;
                Constants.ChannelDescription = Defaults.ChannelDescription;
                Constants.ChannelName2 = Defaults.ChannelNamePrayer;
                Constants.ChannelDescription2 = Defaults.ChannelDescriptionPrayer;
            }
            catch
            {


            }
        }
         
        /// <summary>
        /// Copies generated Resource ids into Constants: one colour, the snackbar text view, the
        /// notification icon background and the play, pause and cancel drawables.
        /// </summary>
        void InitConstants()
        {
            try
            {
                 
                Constants.resourceId_help_set_permission = Resource.Color.permission_set_text;
            Constants.resourceId_snackbar_text = Resource.Id.snackbar_text;
            Constants.resourceId_icon = Resource.Drawable.notification_template_icon_bg;


            Constants.resourceId_play = Resource.Drawable.play_dark;
            Constants.resourceId_pause = Resource.Drawable.pause_dark;
            Constants.resourceId_cancel = Resource.Drawable.cancel;
            }
            catch
            {


            }
        }

        // Audio
        void InitializeAudioConnection()
        {
            try
            {

            // Only constructs the connection; binding happens in StartAudioReceiver.
            audioServiceBindConnection = new AudioServiceBindConnection();

            }
            catch
            {


            }
        }

        /// <summary>
        /// Removes all ten subscriptions that MessageSubscription adds and detaches both exception
        /// handlers. OnDestroy calls it, and after that this activity no longer receives those
        /// messages or exception callbacks.
        /// </summary>
        void UnSubscribeMessages()
        {
            try
            {

                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString112());
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString113());

                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString114());
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString115());
                
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString116());
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString117());

                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString118());
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString119());

                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString120());
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString121());

                AppDomain.CurrentDomain.UnhandledException -= AppDomain_UnhandledException;
                AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringResources.GetString123());
            }
        }

        /// <summary>
        /// Each key is unsubscribed before it is subscribed, so a repeated call leaves one handler
        /// per key for this subscriber. Each pair has its own try, so one failure does not block
        /// the later subscriptions.
        /// </summary>
        void MessageSubscription()
        {


            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString124());
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString114());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString114(),
                  (object obj) => {

                      try
                      {
                          // Sensor lets the rotation sensor choose the orientation, which lifts
                          // the portrait lock from the Activity attribute. The next two handlers
                          // force landscape and portrait.
                          if (RequestedOrientation != ScreenOrientation.Sensor)
                          {
                              RequestedOrientation = ScreenOrientation.Sensor;
                          }
                      }
                      catch
                      {

                      }
                  });
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString112());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString112(),
                  (object obj) => {

                      try
                      {
                          if (RequestedOrientation != ScreenOrientation.Landscape)
                          {
                              RequestedOrientation = ScreenOrientation.Landscape;
                          }
                      }
                      catch
                      {

                      }
                  });
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString113());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString113(),
                  (object obj) => {

                      try
                      {
                          if (RequestedOrientation != ScreenOrientation.Portrait)
                          {
                              RequestedOrientation = ScreenOrientation.Portrait;
                          }
                      }
                      catch
                      {

                      }
                  });
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString115());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString115(),
                  (object obj) => {
                       
                      try
                      {
                          // Changes the layout direction of the whole window to right-to-left; the
                          // next handler switches it back to left-to-right.
                          if (Window.DecorView.LayoutDirection != Android.Views.LayoutDirection.Rtl)
                          {
                              Window.DecorView.LayoutDirection = Android.Views.LayoutDirection.Rtl;
                          }
                      }
                      catch
                      {

                      }
                  });
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString116());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString116(),
                  (object obj) => {
                       
                      try
                      {
                          if (Window.DecorView.LayoutDirection != Android.Views.LayoutDirection.Ltr)
                          {
                              Window.DecorView.LayoutDirection = Android.Views.LayoutDirection.Ltr;
                          }
                      }
                      catch
                      {

                      }
                  });
            }
            catch
            {

            }

            // The remaining keys map to method groups: start and stop audio binding, stop the
            // audio service, request notification permission and set Crashlytics collection.
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString117());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString117(),
                  StartAudioReceiver);
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString118());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString118(),
                  StopAudioReceiver);
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString119());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString119(),
                  StopAudioService);
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString120());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString120(),
                  RequestNotificationPermission);
            }
            catch
            {

            }

            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringResources.GetString121());
                MessagingCenter.Subscribe<object>(this, StringResources.GetString121(),
                  EnableCrashlytics);
            }
            catch
            {

            }
              
        }

        /// <summary>
        /// Creates the connection on first use, records the receive time, records the send time
        /// only once and then binds. Bind.AutoCreate creates the service if it is not running, for
        /// as long as the binding exists. Each message binds the same connection again.
        /// </summary>
        void StartAudioReceiver(object obj)
        {
            try
            {
                if (audioServiceBindConnection == null)
                {
                    InitializeAudioConnection();
                }

                // Checked again because InitializeAudioConnection swallows construction errors and
                // can leave the field null.
                if (audioServiceBindConnection != null)
                {
                    StartRecieverReceiveTime = DateTime.UtcNow;

                    if (!StartRecieverSendTime.HasValue)
                    {
                        StartRecieverSendTime = DateTime.UtcNow;
                    }

                    BindService(AudioServiceBind.GetServiceIntent(), audioServiceBindConnection, Bind.AutoCreate);
                }
            }
            catch (Exception ex)
            {
                // Error reports carry both times, with a resource placeholder string in place of
                // any time that has no value.
                string receiveTime = StartRecieverReceiveTime.HasValue ? StartRecieverReceiveTime.ToString() : StringResources.GetString159();
                string sendTime = StartRecieverSendTime.HasValue ? StartRecieverSendTime.ToString() : StringResources.GetString159();

                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringResources.GetString117(), receiveTime, sendTime);
                Helpers.Actions.SAction(Screen.Main, ActionType.Error, StringResources.GetString117(), ActionSubType.AudioService,
                    Android.OS.Build.VERSION.SdkInt.ToString(), receiveTime, sendTime, VelraVan.Code.Utilities.GetException(ex));
            }
        }

        /// <summary>
        /// Unbinds only if a connection was ever created; a stop message that arrives before any
        /// start does nothing.
        /// </summary>
        void StopAudioReceiver(object obj)
        {
            try
            {
                if (audioServiceBindConnection != null)
                {
                    UnbindService(audioServiceBindConnection);
                }
            }
            catch (Exception ex)
            {
                string receiveTime = StartRecieverReceiveTime.HasValue ? StartRecieverReceiveTime.ToString() : StringResources.GetString159();
                string sendTime = StartRecieverSendTime.HasValue ? StartRecieverSendTime.ToString() : StringResources.GetString159();

                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringResources.GetString118(), receiveTime, sendTime);
                Helpers.Actions.SAction(Screen.Main, ActionType.Error, StringResources.GetString118(), ActionSubType.AudioService,
                    Android.OS.Build.VERSION.SdkInt.ToString(), receiveTime, sendTime, VelraVan.Code.Utilities.GetException(ex));
            }
        }

        /// <summary>
        /// Static because it uses only the application context. It stops the service only while
        /// ShowAudioNotificationActions is on. OnDestroy sends this key before unsubscribing, so
        /// the same rule applies when the activity is destroyed.
        /// </summary>
        static void StopAudioService(object obj)
        {
            try
            {
                if (Defaults.ShowAudioNotificationActions)
                {
                    Xamarin.Essentials.Platform.AppContext.StopService(AudioServiceBind.GetServiceIntent());
                }
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), StringResources.GetString119());
                Helpers.Actions.SAction(Screen.Main, ActionType.Error, StringResources.GetString119(), ActionSubType.AudioService,
                    Android.OS.Build.VERSION.SdkInt.ToString(), null, null, VelraVan.Code.Utilities.GetException(ex));
            }
        }

        static void RequestNotificationPermission(object obj)
        {
            try
            {
                // API 33 is Android 13, the first level at which notification permission is
                // requested at runtime. Earlier versions return here without doing anything.
                if ((int)Android.OS.Build.VERSION.SdkInt < 33)
                {
                    return;
                }

                UtilitiesCommon.A(Enums.GetEnmListNotification(), true, false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads a stored setting and converts it to a boolean for Crashlytics collection. If the
        /// value cannot be converted, the exception is swallowed and the collection setting stays
        /// as it was.
        /// </summary>
        static void EnableCrashlytics(object obj)
        {
            try
            {
                Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(
                    Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringResources.GetString360(), StringResources.GetString193())));
            }
            catch
            {

            }
        }

        /// <summary>
        /// OnRestart runs when the activity comes back from the stopped state. If either
        /// settings-open flag is set, it logs both flags and the UnityCommon.A results for the
        /// location and storage lists. Then it clears each flag that is set and sends that flag's
        /// message.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
             
            try
            {
                 
                if (UtilitiesCommon.IsSettingActivityOpenStorage || UtilitiesCommon.IsSettingActivityOpenLocation)
                {
                    bool locationPermissionEnabled = UtilitiesCommon.A(Enums.GetEnmListLocation(), false, false);
                    bool storagePermissionEnabled = UtilitiesCommon.A(Enums.GetEnmListStorage(), false, true);

                    Helpers.Actions.SAction(Screen.Main, ActionType.ShowNotification, StringResources.GetString70(), ActionSubType.OnRestart,
                        StringResources.GetString125() + UtilitiesCommon.IsSettingActivityOpenStorage.ToString()
                       , StringResources.GetString126() + storagePermissionEnabled.ToString(),
                        StringResources.GetString127() + UtilitiesCommon.IsSettingActivityOpenLocation.ToString(),
                        StringResources.GetString128() + locationPermissionEnabled.ToString()); 
                }

                // The flag is cleared before its message is sent, so a later restart does not
                // resend it unless something sets the flag again.
                if (UtilitiesCommon.IsSettingActivityOpenStorage)
                {
                    UtilitiesCommon.IsSettingActivityOpenStorage = false;
                    
                    MessagingCenter.Send<object>(this, StringResources.GetString129()); 

                 
                }
                if (UtilitiesCommon.IsSettingActivityOpenLocation)
                {
                    UtilitiesCommon.IsSettingActivityOpenLocation = false;
                    MessagingCenter.Send<object>(this, StringResources.GetString130());

                }
                  
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }
        }

        /// <summary>
        /// With SingleTop, a new intent for the activity already on top arrives here instead of in
        /// OnCreate. The Intent property is not replaced, so the new intent is passed explicitly to
        /// deep-link routing and to the push plugin. Start actions and localization run again
        /// first.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

          
            try
            {
                App.OnStartActivityActions(); 
                TranslateResourceManager.LoadLocalization(false, true);

                NavigateDeepLink(intent);

                FirebasePushNotificationManager.ProcessIntent(this, intent);
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }
        }

       

        /// <summary>
        /// Handles Android-side unhandled exceptions. Handled is not set, so the exception keeps
        /// propagating after it has been logged.
        /// </summary>
        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            try
            {
                SendLastUnhandledException(e.Exception, StringResources.GetString133());
            }
            catch
            {

            }
        }

        /// <summary>
        /// ExceptionObject may not be an Exception; in that case the cast gives null and null is
        /// passed on.
        /// </summary>
        private void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                SendLastUnhandledException(e.ExceptionObject as Exception, StringResources.GetString134());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Detaches the handlers from the process-wide events. If UnSubscribeMessages already
        /// removed them, removing them again does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException -= AppDomain_UnhandledException;
                AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            }
            catch
            {

            }
             
            base.Dispose(disposing);
        }

        /// <summary>
        /// An exception from base.OnResume is swallowed instead of ending the process.
        /// </summary>
        protected override void OnResume()
        {  
            try
            {
                base.OnResume();
            }
            catch
            {

            }

        }




        /// <summary>
        /// Turns logging on only around this one write, so the crash is recorded even though
        /// logging is normally off. The second argument names the calling handler. It then runs
        /// App.CheckTasksLogs and, when enabled, shows a toast of UnhandledExceptionMsg with a
        /// resource separator string replaced by line breaks.
        /// </summary>
        void SendLastUnhandledException(Exception exception, string FUNC_SendLastUnhandledException)
        {
            try
            {

                VelraVan.Code.Utilities.EnableLog = true;
                Helpers.Utilities.WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(), FUNC_SendLastUnhandledException);
                VelraVan.Code.Utilities.EnableLog = false;

                App.CheckTasksLogs(false);

                if (Defaults.UnhandledExceptionMsgShow)
                {
                    VelraVan.Code.Utilities.ShowToast(Defaults.UnhandledExceptionMsg.Replace(StringResources.GetString136(), Environment.NewLine));
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Counts the request as fully granted only when the results array is non-empty and holds
        /// no Denied entry. An empty array counts as refused. Example: for {Granted, Denied} the
        /// flag becomes false at the second entry and the loop stops.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {

                var allPermsAreOK = true;

                if (grantResults != null && grantResults.Length == 0)
                {
                    allPermsAreOK = false;

                }
                else
                {
                    foreach (var res in grantResults)
                    {
                        if (res == Permission.Denied)
                        {
                            allPermsAreOK = false;
                            break;
                        }
                    }
                }

                // The shared handler receives only the combined flag, while Essentials below
                // receives the full arrays.
                VelraVan.Code.Utilities.PermissionResponse(requestCode, allPermsAreOK);

                //must pass results or any currently used dependency service not get detailed results 
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }

            // Outside the try, so the base class receives the results even if the forwarding above
            // throws.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {

            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Sends the start message before the base creates the mode, then stores the mode in
        /// ContextManager. On failure it logs and returns a mode from the base call directly.
        /// </summary>
        public override AndroidX.AppCompat.View.ActionMode StartSupportActionMode(AndroidX.AppCompat.View.ActionMode.ICallback callback)
        {
            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString138());
                var mode = base.StartSupportActionMode(callback);
                ContextManager.LastActionModeSupport = mode;
                return mode;

            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                return base.StartSupportActionMode(callback);
            }
        }



        /// <summary>
        /// Uses the same finish key as OnActionModeFinished, so listeners get one start/finish
        /// signal pair for either kind of action mode.
        /// </summary>
        public override void OnSupportActionModeFinished(AndroidX.AppCompat.View.ActionMode mode)
        {
            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString140());
                ContextManager.LastActionModeSupport = null;
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }

            base.OnSupportActionModeFinished(mode);
        }


        /// <summary>
        /// Framework action modes go into a separate ContextManager field from the support-library
        /// mode above, with the same start key.
        /// </summary>
        public override void OnActionModeStarted(ActionMode mode)
        {
            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString138());
                ContextManager.LastActionMode = mode;
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }
            base.OnActionModeStarted(mode);
        }

        public override void OnActionModeFinished(ActionMode mode)
        {
            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString140());
                ContextManager.LastActionMode = null;
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }
            base.OnActionModeFinished(mode);

        }

        /// <summary>
        /// Sends shutdown messages, including the stop-audio key that StopAudioService handles,
        /// while this activity's subscriptions are still active. It then unsubscribes, cancels the
        /// notification, records the exit, hides the loading page and unregisters the receiver. The
        /// last three messages go out after unsubscribing, so this activity's own handlers do not
        /// get them.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                MessagingCenter.Send<object>(this, StringResources.GetString144());
                MessagingCenter.Send<object>(this, StringResources.GetString145());

                MessagingCenter.Send<object>(this, StringResources.GetString119());

                MessagingCenter.Send<object>(this, StringResources.GetString146());
                MessagingCenter.Send<object>(this, StringResources.GetString147());
                MessagingCenter.Send<object>(this, StringResources.GetString148());
                MessagingCenter.Send<object>(this, StringResources.GetString149());
                MessagingCenter.Send<object>(this, StringResources.GetString150());
                MessagingCenter.Send<object>(this, StringResources.GetString151());

                UnSubscribeMessages();

                VelraVan.Droid.Code.UtilitiesCommon.CancelNotification();

                Helpers.Actions.SAction(Screen.Main, ActionType.Exit, StringResources.GetString152());

                MessagingCenter.Send<object>(this, StringResources.GetString153());
                MessagingCenter.Send<object>(this, StringResources.GetString154());

                DependencyService.Get<ILoadingDialogService>().HideLoadingPage();

                AppReceiver.Unregister();

                MessagingCenter.Send<object>(this, StringResources.GetString155());
                MessagingCenter.Send<object>(this, StringResources.GetString156());
                MessagingCenter.Send<object>(this, StringResources.GetString157());
            }
            catch (Exception ex)
            {
                Helpers.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());

            }

            // Outside the try, so base teardown runs even when a step above throws.
            base.OnDestroy();
        }

        /// <summary>
        /// The popup plugin gets the back press first; base.OnBackPressed is passed as the action
        /// to run when no popup handles it.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Popup.SendBackPressed(base.OnBackPressed);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Runs its body only when the process's current directory equals a resource string. Any
        /// exception is ignored.
        /// </summary>
        void SetCalendar()
        {
            try
            {
                if (System.Environment.CurrentDirectory == StringResources.GetString158())
                {
                    var cc1 = new System.Globalization.ChineseLunisolarCalendar();
                    var cc2 = new System.Globalization.HebrewCalendar();
                    var cc3 = new System.Globalization.HijriCalendar();
                    var cc4 = new System.Globalization.JapaneseCalendar();
                    var cc5 = new System.Globalization.JapaneseLunisolarCalendar();
                    var cc6 = new System.Globalization.JulianCalendar();
                    var cc7 = new System.Globalization.KoreanCalendar();
                    var cc8 = new System.Globalization.KoreanLunisolarCalendar();
                    var cc9 = new System.Globalization.PersianCalendar();
                    var cc10 = new System.Globalization.TaiwanCalendar();
                    var cc11 = new System.Globalization.TaiwanLunisolarCalendar();
                    var cc12 = new System.Globalization.ThaiBuddhistCalendar();
                    var cc13 = new System.Globalization.UmAlQuraCalendar();
                    var CalendarCultureSpecific = new System.Globalization.JulianCalendar();
                    var CalendarInvariant = new System.Globalization.GregorianCalendar();


                    var c1 = new Android.Icu.Util.EthiopicCalendar();
                    var c2 = new Android.Icu.Util.BuddhistCalendar();
                    var c3 = new Android.Icu.Util.ChineseCalendar();
                    var c4 = new Android.Icu.Util.CopticCalendar();
                    var c5 = new Android.Icu.Util.GregorianCalendar();
                    var c6 = new Android.Icu.Util.HebrewCalendar();
                    var c7 = new Android.Icu.Util.IndianCalendar();
                    var c8 = new Android.Icu.Util.IslamicCalendar();
                    var c9 = new Android.Icu.Util.JapaneseCalendar();
                    var c10 = new Android.Icu.Util.TaiwanCalendar();



                }


            }
            catch
            {

            }
        }
         
    }
}
