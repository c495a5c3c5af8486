/*
 * Android renderer for ButtonCustom. Once the native button exists, it removes all of the button's
 * padding when the element's SetZeroPadding flag is true, and leaves the default styling
 * otherwise. Exceptions are swallowed.
 */
using Android.Content;
using VelraVan.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.ButtonCustom), typeof(NorraTro.Peace.Droid.Renderer.ButtonRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class ButtonRendererExtended : ButtonRenderer
    {
        public ButtonRendererExtended(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            try
            {
                base.OnElementChanged(e);

                // There is nothing to adjust until both the native button and its element exist.
                if (Control == null || Element == null)
                {
                    return;
                }

                if ((Element as ButtonCustom).SetZeroPadding)
                {
                    Control.SetPadding(0, 0, 0, 0);
                }
            }
            catch
            {

            }
        }
    }
}
