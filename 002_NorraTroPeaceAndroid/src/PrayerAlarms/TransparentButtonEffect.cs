/*
 * Effect that sets the background of a native ImageButton to transparent when attached. Any other
 * control is left untouched, and detaching does not restore the original background.
 */
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(PrayerAlarms.TransparentButtonEffect), "ImageButtonRoutingEffect")]

namespace PrayerAlarms
{
    internal class TransparentButtonEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                if (Control is not ImageButton ImgBtn)
                {
                    return;
                }
                ImgBtn.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());
            }
            catch { }
        }

        protected override void OnDetached()
        {
        }
    }
}
