using System.Linq;
using Xamarin.Forms;

namespace NorraTro.Peace.Code.DataModels
{
    // Texts of the pages in several languages (imported with using static; nothing of it is named yet).
    public static class MultiLanguages
    {
    }

    // How a page's form moves: the position panel asks the page on screen to scroll up or down to show it.
    public static class ScreenFormFlow
    {
        private const double ScrollStep = 120;

        public static void HandleScrollUp() => ScrollBy(-ScrollStep);

        public static void HandleScrollDown() => ScrollBy(ScrollStep);

        private static void ScrollBy(double delta)
        {
            var page = Utilities.GetRootPage().page as ContentPage;
            var scroll = page?.Content as ScrollView ?? (page?.Content as Layout<View>)?.Children.OfType<ScrollView>().FirstOrDefault();
            if (scroll != null)
                _ = scroll.ScrollToAsync(scroll.ScrollX, System.Math.Max(0, scroll.ScrollY + delta), true);
        }
    }
}
