/*
 * Shows a full-screen loading overlay on Android that the user cannot cancel, and hides it on
 * request or after 15 seconds. ShowLoadingPage first hides any earlier overlay. It then renders
 * the shared LoadingDialog page into a native view through GetOrCreateRenderer, places that view
 * in a Dialog on the current activity, and starts the timer. HideLoadingPage and the timer
 * callback share the dialog and timer fields.
 */
using NorraTro.Peace.Code;
using Android.App;
using Android.Views;
using Android.Graphics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;
using VelraVan.Code;
using System.Timers;
using Utilities = NorraTro.Peace.Code.Utilities;
using Utilities_Droid = NorraTro.Peace.Droid.Code.Utilities;
using NorraTro.Peace.UI;
using Android.Graphics.Drawables;
using PrayerAlarms;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.LoadingDialogServiceDroid))]

namespace NorraTro.Peace.Droid
{

    public class LoadingDialogServiceDroid : ILoadingDialogService 
    {
        /// <summary>
        /// The dialog now on screen, replaced on each show; HideLoadingPage dismisses whichever one
        /// it holds.
        /// </summary>
        Dialog dialog;
        /// <summary>
        /// Created on first show and reused; it runs only between a dialog being shown and the next
        /// hide.
        /// </summary>
        Timer timer;

        /// <summary>
        /// Runs on a thread-pool thread 15 seconds after a show and swallows exceptions so the
        /// timer thread never faults.
        /// </summary>
        void onTimed(object sender, ElapsedEventArgs e)
        {
            try
            {
                HideLoadingPage();
            }
            catch (Exception)
            {

            }
        }


        public void ShowLoadingPage()
        {

            try
            {
                // Hiding first leaves only one overlay and restarts the 15-second countdown, so an
                // older countdown cannot close the new dialog early.
                HideLoadingPage();
                if (timer == null)
                {
                    timer = new Timer();
                    // Removing before adding keeps onTimed attached once.
                    timer.Elapsed -= onTimed;
                    timer.Elapsed += onTimed;
                    timer.Interval = 15000;
                    timer.Stop();
                }
                else
                {
                    timer.Stop();
                }
                


                ContentPage page = new LoadingDialog();
                if (page != null && App.Current.MainPage != null)
                {
                    // Parenting to MainPage and laying out at its width and height gives the page
                    // real bounds before its native renderer is built.
                    page.Parent = App.Current.MainPage;
                    page.Layout(new Rectangle(0, 0, App.Current.MainPage.Width, App.Current.MainPage.Height));
                    var renderer = page.GetOrCreateRenderer();
                    if (renderer != null)
                    {
                        Android.Views.View view = renderer.View;

                        var activity = Xamarin.Essentials.Platform.CurrentActivity;
                        if (activity != null)
                        {
                            dialog = new Dialog(activity);

                            // No title, no cancel by back button or outside touch, a full-window
                            // size, no dimming and a transparent background make the rendered page
                            // itself the whole visible overlay.
                            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                            dialog.SetCancelable(false);
                            dialog.SetContentView(view); ;

                            var window = dialog.Window;
                            window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                            window.ClearFlags(WindowManagerFlags.DimBehind);
                            window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent)); 
                            // Lets the dialog window paint the status and navigation bars, which
                            // the next calls colour to match the app.
                            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                            Utilities_Droid.ApplyNavigationBarTheme(window);

                            if(Defaults.StatusBarHexColor != null)
                            {
                                Utilities_Droid.SetStatusBarColor(Defaults.StatusBarHexColor);
                            }

                            dialog.Show();
                            // Started only after Show, so the automatic hide fires 15000 ms later.
                            timer.Start();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public void HideLoadingPage()
        {
            try
            {

                if (dialog != null)
                {
                    dialog.Dismiss();
                }

                if (timer != null)
                {
                    timer.Stop();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}

namespace PrayerAlarms
{
    internal static class RenderExtensions
    {
        /// <summary>
        /// Returns the renderer already attached to the element, or builds one with the current
        /// activity as context and attaches it so later calls reuse it. Yields null when there is
        /// no current activity or when the lookup or creation throws.
        /// </summary>
        public static IVisualElementRenderer GetOrCreateRenderer(this VisualElement self)
        {
            try
            {
                var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(self);
                if (renderer == null)
                {

                    var activity = Xamarin.Essentials.Platform.CurrentActivity;
                    if (activity != null)
                    {
                        renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(self, activity);
                        Xamarin.Forms.Platform.Android.Platform.SetRenderer(self, renderer);
                    }
                }
                return renderer;
            }
            catch (Exception)
            {
            }

            return null;

        }
    }
}
