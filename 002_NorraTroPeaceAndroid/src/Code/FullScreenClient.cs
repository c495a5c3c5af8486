/*
 * When a web page displays a video, a WebChromeClient must declare methods 
 * to show and hide it. The Android layout of your project should include a 
 * ViewGroup to host the video. 
*/

using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace NorraTro.Peace.Droid.Code
{
    /// <summary>
    /// Puts a page's full-screen view into parent and hides content until the page asks to hide it
    /// again.
    /// </summary>
    public class FullScreenClient : WebChromeClient
    {
        /// <summary>
        /// One instance is shared by every shown view, filling parent in both directions;
        /// FrameLayout params suit a FrameLayout parent.
        /// </summary>
        readonly FrameLayout.LayoutParams FullscreenLayoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        readonly ViewGroup parent;
        readonly ViewGroup content; // The visible content
        View customView;
        public FullScreenClient(ViewGroup parent, ViewGroup content)
        {
            try
            {
                // Save references
                this.parent = parent;
                this.content = content;
            }
            catch
            {
            }
        }
        /**
         * Show a custom view
         *
         * @param view The view to be displayed.
         * @param callback The callback to be invoked if and when
         *     the view is dismissed.
         */
        public override void OnShowCustomView(View view, ICustomViewCallback callback)
        {
            // The view is saved before it is added so OnHideCustomView removes the same instance.
            try
            {
                // Save the custom view
                customView = view;

                // Adjust layout params
                view.LayoutParameters = FullscreenLayoutParams;

                // Add the custom view to its container
                parent.AddView(view);

                // Hide the content view
                content.Visibility = ViewStates.Gone;
            }
            catch
            {
            }
        }

        /**
         * Called when a custom view should be hidden.
         */
        public override void OnHideCustomView()
        {
            try
            {
                // Show the content view again.
                content.Visibility = ViewStates.Visible;

                // Remove the custom view from its container.
                parent.RemoveView(customView);
                // Dropped so the removed view is not held; the next show saves a new one.
                customView = null;
            }
            catch
            {
            }
        }
    }
}
