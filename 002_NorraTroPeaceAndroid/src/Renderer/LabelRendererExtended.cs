/*
 * Android renderer for LabelCustom that can pad the native text view and, on API 26 and later,
 * turns inter-word justification on or off from two app-wide defaults. Settings are applied when
 * the element is attached, and failures are swallowed.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using VelraVan.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.LabelCustom), typeof(NorraTro.Peace.Droid.Renderer.LabelRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class LabelRendererExtended : LabelRenderer
    {
        /// <summary>
        /// These values go straight to Android's SetPadding, so they are raw pixels, not
        /// density-independent units.
        /// </summary>
        private const int LabelPaddingLeft = 15;
        private const int LabelPaddingTop = 10;
        private const int LabelPaddingRight = 15;
        private const int LabelPaddingBottom = 10;

        public LabelRendererExtended(Context context) : base(context)
        {
        }

        /// <summary>
        /// Constructor signature the Xamarin.Android runtime uses when it creates a managed wrapper
        /// for an existing Java object.
        /// </summary>
        [Obsolete]
        public LabelRendererExtended(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (Control == null || Element == null)
                {
                    return;
                }

                if ((Element as LabelCustom).SetPadding)
                {
                    Control.SetPadding(LabelPaddingLeft, LabelPaddingTop, LabelPaddingRight, LabelPaddingBottom);
                }

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    // Justification changes only when EnableJustifiedText is true.
                    // UseJustifiedAyatText then chooses InterWord or None, and None is written
                    // only if the view is currently InterWord. With EnableJustifiedText false, the
                    // existing mode is left alone.
                    if (Defaults.EnableJustifiedText && Defaults.UseJustifiedAyatText && Control.JustificationMode != global::Android.Text.JustificationMode.InterWord)
                    {
                        Control.JustificationMode = global::Android.Text.JustificationMode.InterWord;
                    }
                    else if (Defaults.EnableJustifiedText && !Defaults.UseJustifiedAyatText && Control.JustificationMode == global::Android.Text.JustificationMode.InterWord)
                    {
                        Control.JustificationMode = global::Android.Text.JustificationMode.None;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
