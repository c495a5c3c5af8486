/*
 * Custom renderer for TabbedPageCustom. It switches the Material TabLayout to scrollable mode as
 * soon as the base renderer adds it, so tabs scroll sideways instead of being squeezed into the
 * page width.
 */
using Android.Content;
using Android.Views;
using Google.Android.Material.Tabs;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.TabbedPageCustom), typeof(PrayerAlarms.TabbedPageRendererExtended))]

namespace PrayerAlarms
{
    internal class TabbedPageRendererExtended : TabbedPageRenderer
    {
        public TabbedPageRendererExtended(Context context)
          : base(context)
        {
        }

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            try
            {
                if (child is Google.Android.Material.Tabs.TabLayout _TabLayout)
                {
                    _TabLayout.TabMode = TabLayout.ModeScrollable;
                }
            }
            catch { }
        }
    }
}
