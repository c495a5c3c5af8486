/*
 * Android renderer for EntryCustom. Its only change is, in the dark theme, to tint the native
 * entry's background with a colour from the app resources: a tint list on API 21 and later, and a
 * SrcAtop colour filter on the background drawable before that. Errors are swallowed, so the entry
 * keeps its default look.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using StringResources = global::Data.StringResources;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.EntryCustom), typeof(NorraTro.Peace.Droid.Renderer.EntryRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class EntryRendererExtended : EntryRenderer
    {
        public EntryRendererExtended(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            try
            {
                base.OnElementChanged(e);

                // The NewElement check skips the tint when the renderer is being detached from its
                // element.
                if (Control == null || Element == null || e.NewElement == null)
                {
                    return;
                }

                if (Constants.AppThemer == Themer.Dark)
                {
                    Android.Graphics.Color color = Xamarin.Forms.Color.FromHex(Utilities.GetResource(StringResources.GetString186())).ToAndroid();
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                    {
                        Control.BackgroundTintList = ColorStateList.ValueOf(color);
                    }
                    else
                    {
                        Control.Background.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
