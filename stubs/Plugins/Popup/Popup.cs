// Stand-in for Rg.Plugins.Popup: popup pages are content pages pushed on the app's modal stack, so the device shows the top
// popup as the current page; as overlays they leave the page under them shown (it neither disappears when a popup opens
// nor appears again when it closes). PopupNavigation pushes and removes them, Popup.SendBackPressed gives Android's back key to the top one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // the Android activity is handed in; popups are pages here, so there is nothing to set up
        public static void Init(object context) { }

        // the back key: the top popup handles it (or is closed); with no popup the activity's own handler runs
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top != null)
            {
                if (!top.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(top);
                return true;
            }
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage, Xamarin.Forms.Internals.IOverlayPage { }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        sealed class PopupNavigationImpl : IPopupNavigation
        {
            // the popups are the modal pages that are popups, bottom first
            public IReadOnlyList<PopupPage> PopupStack
                => (Application.Current?.MainPage?.Navigation.ModalStack ?? new Page[0]).OfType<PopupPage>().ToList();

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                var current = Application.Current?.TopPage ?? throw new InvalidOperationException("No page is shown to push a popup on");
                return current.Navigation.PushModalAsync(page, animate);
            }

            public Task PopAsync(bool animate = true)
            {
                var top = PopupStack.LastOrDefault() ?? throw new IndexOutOfRangeException("No popup page is shown");
                return RemovePageAsync(top, animate);
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (page == null) throw new ArgumentNullException(nameof(page));
                if (!PopupStack.Contains(page)) return Task.CompletedTask; // closed already
                var modals = page.Navigation.ModalStack;
                if (modals.Count > 0 && modals[modals.Count - 1] == page) return page.Navigation.PopModalAsync(animate);
                Application.Current.RemoveModal(page);
                return Task.CompletedTask;
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
