/*
 * Android renderer for ListViewCustom that links the shared control and the native ListView in
 * both directions. Outward, native scroll and long-click events are copied into properties on the
 * ListViewCustom before the matching callback on it is invoked. Inward, the control's events ask
 * the renderer to scroll smoothly, jump, scroll by pixels, restore an exact position, enable
 * nested scrolling or report whether more content lies below. Subscriptions move with the element
 * on each OnElementChanged, and every handler swallows its own exceptions.
 */
using System;
using Android.Content;
using Android.Widget;
using NorraTro.Peace.Controls;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using AListView = global::Android.Widget.ListView;
using Xamarin.Essentials;
using NorraTro.Peace.Code;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.ListViewCustom), typeof(NorraTro.Peace.Droid.Renderer.ListViewRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class ListViewRendererExtended : ListViewRenderer
    {
        /// <summary>
        /// First visible item seen by the previous scroll event, reported as the previous value on
        /// the next event; it is -1 until the first event.
        /// </summary>
        private int previousFirstItem = -1;

        /// <summary>
        /// Set to Element as ListViewCustom. The scroll and long-click handlers use it and are
        /// subscribed only when the new element is a ListViewCustom.
        /// </summary>
        private ListViewCustom lvc;

        public ListViewRendererExtended(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (Control == null)
                {
                    return;
                }

                lvc = Element as ListViewCustom;

                // Detaches from the replaced element so it no longer drives this renderer. The
                // native Scroll handler is removed here and added again below only if the new
                // element is a ListViewCustom.
                if (e.OldElement != null && e.OldElement is ListViewCustom)
                {
                    var oldLvc = (ListViewCustom)e.OldElement;
                    Control.Scroll -= Control_Scroll;

                    oldLvc.OnScrollToLvc -= ScrollToPosition;
                    oldLvc.OnScrollToTopLvc -= ScrollToTop;
                    oldLvc.OnScrollToTopDirectLvc -= Lvc_OnScrollToTopDirectLvc;
                    oldLvc.OnScrollToPositionLvc -= Lvc_OnScrollToPositionLvc;
                    oldLvc.OnEnableNestedListViewScrollLvc -= EnableNestedListViewScroll;
                    oldLvc.OnCanScrollLvc -= Lvc_OnCanScrollLvc;
                    oldLvc.OnScrollToPositionExactLvc -= Lvc_OnScrollToPositionExactLvc;

                    Control.ItemLongClick -= Control_ItemLongClick;
                }

                if (e.NewElement != null && e.NewElement is ListViewCustom)
                {
                    // Each subscription is removed before it is added, so repeated element changes
                    // never attach a handler twice.
                    Control.Scroll -= Control_Scroll;
                    Control.Scroll += Control_Scroll;

                    lvc.OnScrollToLvc -= ScrollToPosition;
                    lvc.OnScrollToLvc += ScrollToPosition;

                    lvc.OnScrollToTopLvc -= ScrollToTop;
                    lvc.OnScrollToTopLvc += ScrollToTop;

                    lvc.OnScrollToTopDirectLvc -= Lvc_OnScrollToTopDirectLvc;
                    lvc.OnScrollToTopDirectLvc += Lvc_OnScrollToTopDirectLvc;

                    lvc.OnScrollToPositionLvc -= Lvc_OnScrollToPositionLvc;
                    lvc.OnScrollToPositionLvc += Lvc_OnScrollToPositionLvc;

                    lvc.OnEnableNestedListViewScrollLvc -= EnableNestedListViewScroll;
                    lvc.OnEnableNestedListViewScrollLvc += EnableNestedListViewScroll;

                    lvc.OnCanScrollLvc -= Lvc_OnCanScrollLvc;
                    lvc.OnCanScrollLvc += Lvc_OnCanScrollLvc;

                    lvc.OnScrollToPositionExactLvc -= Lvc_OnScrollToPositionExactLvc;
                    lvc.OnScrollToPositionExactLvc += Lvc_OnScrollToPositionExactLvc;

                    // Long-click handling is attached only if the element enables it at this
                    // point.
                    if (lvc.EnableLongClickLvc)
                    {
                        Control.ItemLongClick -= Control_ItemLongClick;
                        Control.ItemLongClick += Control_ItemLongClick;
                    }

                    if (!lvc.EnableRippleOnTap)
                    {
                        // Without a ripple, the default tap selector is replaced by the app's
                        // list_selector resource.
                        Control.SetSelector(Resource.Layout.list_selector);
                    }

                    // The focus-clearing scroll handler is attached only on Android versions up to
                    // Defaults.SdkEnableScrollFocusEntryCheck.
                    if (lvc.EnableScrollFocusEntryCheck && (int)global::Android.OS.Build.VERSION.SdkInt <= Defaults.SdkEnableScrollFocusEntryCheck)
                    {
                        Control.ScrollStateChanged -= Control_ScrollStateChanged;
                        Control.ScrollStateChanged += Control_ScrollStateChanged;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// When the user starts dragging the list, clears focus from whichever view holds it in the
        /// current activity.
        /// </summary>
        private void Control_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            try
            {
                if (e.ScrollState == ScrollState.TouchScroll)
                {
                    var activity = Xamarin.Essentials.Platform.CurrentActivity;
                    if (activity != null)
                    {
                        var focus = activity.CurrentFocus;
                        if (focus != null)
                        {
                            focus.ClearFocus();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stores the pressed row's position before raising OnLongClickedLvc, so listeners can read
        /// LongClickedPositionLvc in their callback.
        /// </summary>
        private void Control_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                lvc.LongClickedPositionLvc = e.Position;
                lvc.OnLongClickedLvc();
            }
            catch
            {

            }
        }

        private bool Lvc_OnCanScrollLvc()
        {
            return CanScrollVertically();
        }

        /// <summary>
        /// Answers whether the list can still scroll down (direction 1). It returns false only on
        /// API 19 and later when the list is at its bottom. With no control, an older API or an
        /// exception, it reports true.
        /// </summary>
        private bool CanScrollVertically()
        {
            try
            {
                if (Control != null && (int)global::Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    if (!Control.CanScrollVertically(1))
                    {
                        return false;
                    }
                }
            }
            catch
            {

            }

            return true;
        }

        private void Control_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            try
            {
                if (Control != null)
                {
                    //position/index of very first visible item
                    lvc.PreviousFirstVisibleItemLvc = previousFirstItem;
                    lvc.FirstVisibleItemLvc = e.FirstVisibleItem;
                    lvc.VisibleItemCountLvc = e.VisibleItemCount;
                    lvc.TotalItemCountLvc = e.TotalItemCount;
                    lvc.ScrollYLvc = e.View.ScrollY;
                    previousFirstItem = e.FirstVisibleItem;

                    Android.Views.View firstChild = Control.GetChildAt(0);
                    // Offset of the first visible row's top from the list's inner top edge,
                    // negative when the row is partly scrolled off. For example, if row 12 is
                    // first with its top 40 px above the padding, the pair is (12, -40), which
                    // Lvc_OnScrollToPositionExactLvc can pass to SetSelectionFromTop to return to
                    // the same spot. With no rows the offset is 0.
                    int topY = firstChild == null ? 0 : firstChild.Top - Control.PaddingTop;

                    lvc.ScrollToPositionExactValueLvc = (Control.FirstVisiblePosition, topY);

                    //execute delegate in the main shared lv control
                    lvc.OnScrolledLvc();
                }
            }
            catch
            {

            }
        }

        private void ScrollToPosition(int index)
        {
            try
            {
                if (Control != null)
                {
                    Control.SmoothScrollToPosition(index);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Animated scroll to the top, unlike Lvc_OnScrollToTopDirectLvc, which jumps there at once
        /// with SetSelection(0).
        /// </summary>
        private void ScrollToTop(object sender, EventArgs e)
        {
            try
            {
                if (Control != null)
                {
                    Control.SmoothScrollToPositionFromTop(0, 0);
                }
            }
            catch
            {

            }
        }

        private void Lvc_OnScrollToTopDirectLvc(object sender, System.EventArgs e)
        {
            try
            {
                if (Control != null)
                {
                    Control.SetSelection(0);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Scrolls the list by a pixel distance; positive values move toward later items. On API 19
        /// and later it scrolls only if the list can move in that direction, and otherwise does
        /// nothing. Older versions use SmoothScrollBy with zero duration.
        /// </summary>
        private void Lvc_OnScrollToPositionLvc(int pixels)
        {
            try
            {
                if (Control != null)
                {
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 19 && Control.CanScrollVertically(pixels))
                    {
                        Control.ScrollListBy(pixels);
                    }
                    else if ((int)global::Android.OS.Build.VERSION.SdkInt < 19)
                    {
                        Control.SmoothScrollBy(pixels, 0);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Restores a position captured in ScrollToPositionExactValueLvc: index becomes the first
        /// visible row, and top is its pixel offset from the list's top edge inside the padding.
        /// </summary>
        private void Lvc_OnScrollToPositionExactLvc(int index, int top)
        {
            try
            {
                if (Control != null)
                {
                    Control.SetSelectionFromTop(index, top);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Lets the native list take part in nested scrolling when the element raises its event.
        /// </summary>
        private void EnableNestedListViewScroll(object sender, EventArgs e)
        {
            try
            {
                if (Control != null)
                {
                    Control.NestedScrollingEnabled = true;
                }
            }
            catch
            {

            }
        }
    }
}
