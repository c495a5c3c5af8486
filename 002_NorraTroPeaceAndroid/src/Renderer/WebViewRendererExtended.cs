/*
 * Renderer for WebViewCustom. When an element is first attached, it makes the Android WebView
 * background transparent and copies the element's AllowContentAccess and AllowFileAccess values
 * into the WebView settings.
 */
using Android.Content;
using Android.Webkit;
using Xamarin.Forms.Platform.Android;
using NorraTro.Peace.Controls;
using Xamarin.Forms;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.WebViewCustom), typeof(NorraTro.Peace.Droid.Renderer.WebViewRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class WebViewRendererExtended : WebViewRenderer
    {
        public WebViewRendererExtended(Context context)
          : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            try
            {
                base.OnElementChanged(e);
                // Returns when an old element is being replaced or the element is removed, so the
                // settings are applied only on first attach. Later changes to the two properties
                // are not pushed to the WebView.
                if (e.OldElement != null || Element == null)
                {
                    return;
                }

                if (Control != null && e.NewElement != null)
                {
                    Android.Webkit.WebView nativeControl = Control;
                    var _WebView = e.NewElement as WebViewCustom;
                    nativeControl.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    nativeControl.Settings.AllowContentAccess = _WebView.AllowContentAccess;
                    nativeControl.Settings.AllowFileAccess = _WebView.AllowFileAccess;
                }
            }
            catch { }
        }
    }
}
