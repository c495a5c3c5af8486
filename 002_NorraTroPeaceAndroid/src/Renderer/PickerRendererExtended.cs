/*
 * Renderer for PickerCustom that can centre the picker text, tints its background with a colour
 * taken from app resources, and stops the native control from taking focus. OnElementChanged
 * applies all three. After that, a property change repaints the tint only when the element's
 * PickerCustomRendererActivation flag is set, and the renderer clears the flag so each request
 * repaints once.
 */
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DU = Data.StringResources;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using VelraVan.Code;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.PickerCustom), typeof(NorraTro.Peace.Droid.Renderer.PickerRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class PickerRendererExtended : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public PickerRendererExtended(Context context)
          : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            try
            {
                base.OnElementChanged(e);

                SetAlignAlignment();

                SetBackgroundColor();

                RemoveFocusableResource();
            }
            catch { }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                if (Control != null && Element != null)
                {
                    PickerCustom _Picker = Element as PickerCustom;

                    // The flag acts as a one-shot request: shared code sets it to true, and the
                    // renderer resets it here after refreshing the tint.
                    if (_Picker.PickerCustomRendererActivation)
                    {
                        _Picker.PickerCustomRendererActivation = false;

                        SetBackgroundColor();
                    }
                }
            }
            catch { }
        }

        void RemoveFocusableResource()
        {
            try
            {
                if (Control != null && Element != null)
                {
                    // Turning off both focus flags keeps the native view from taking focus, either
                    // by keyboard navigation or by touch.
                    Control.Focusable = false;

                    Control.FocusableInTouchMode = false;
                }
            }
            catch { }
        }

        void SetAlignAlignment()
        {
            try
            {
                if (Control != null && Element != null)
                {
                    PickerCustom DeviceControl = Element as PickerCustom;

                    // Only a true AlignTextCenter changes alignment. False leaves the current
                    // settings, so clearing it later does not undo an earlier centring.
                    if (DeviceControl.AlignTextCenter)
                    {
                        Control.Gravity = GravityFlags.CenterHorizontal;

                        Control.TextAlignment = Android.Views.TextAlignment.Center;
                    }
                }
            }
            catch { }
        }

        void SetBackgroundColor()
        {
            try
            {
                if (Control != null && Element != null)
                {
                    // The colour is a hex string from Utilities.GetResource, looked up under a key
                    // taken from the string resources.
                    var _color = Xamarin.Forms.Color.FromHex(Utilities.GetResource(DU.GetString188()));

                    Android.Graphics.Color _resultColor = _color.ToAndroid();

                    // API 29 and above set a background tint list. Older levels put a SrcAtop
                    // colour filter on the background drawable, which paints the colour over its
                    // opaque pixels.
                    if ((int)Build.VERSION.SdkInt >= 29)
                    {
                        Control.BackgroundTintList = ColorStateList.ValueOf(_resultColor);
                    }
                    else
                    {
                        Control.Background.SetColorFilter(_resultColor, PorterDuff.Mode.SrcAtop);
                    }
                }
            }
            catch { }
        }
    }
}
