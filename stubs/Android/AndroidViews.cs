// Stand-in for Android.Views of Mono.Android: views and view groups holding their state (nothing is drawn),
// clicks raised as their events, the window with its flags and colours, action modes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum LayoutDirection { Ltr = 0, Rtl = 1, Inherit = 2, Locale = 3 }
    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LightNavigationBar = 16, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096, LightStatusBar = 8192 }

    public enum WindowFeatures { OptionsPanel = 0, NoTitle = 1, Progress = 2, ActionBar = 8, ActionBarOverlay = 9, ActionModeOverlay = 10 }

    [Flags]
    public enum WindowManagerFlags { DimBehind = 2, KeepScreenOn = 128, Fullscreen = 1024, ForceNotFullscreen = 2048, TranslucentStatus = 67108864, TranslucentNavigation = 134217728, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }

    public class View : Java.Lang.Object
    {
        static int nextId = 0x00100000;

        public View(Context context) { Context = context; }
        public View() : this(Android.App.Application.Context) { }

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? Resources.System;
        public int Id { get; set; } = ++nextId;
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public LayoutDirection LayoutDirection { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; } = true;
        public bool FocusableInTouchMode { get; set; }
        public bool IsFocused { get; private set; }
        public bool NestedScrollingEnabled { get; set; }
        public Drawable Background { get; set; } = new ColorDrawable(Android.Graphics.Color.Transparent);
        public ColorStateList BackgroundTintList { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Top { get; internal set; }
        public int ScrollY { get; set; }
        public object Tag { get; set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resId) => Background = new ColorDrawable(Android.Graphics.Color.Transparent) { ResourceId = resId };
        public bool RequestFocus() { if (!Focusable) return false; IsFocused = true; return true; }
        public void ClearFocus() => IsFocused = false;
        public View FindFocus() => IsFocused ? this : (this as ViewGroup)?.Children.Select(c => c.FindFocus()).FirstOrDefault(f => f != null);

        public View FindViewById(int id) => FindViewById<View>(id);
        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id) return this as T;
            if (this is ViewGroup g)
                foreach (var c in g.Children)
                {
                    var found = c.FindViewById<T>(id);
                    if (found != null) return found;
                }
            return null;
        }

        // A click or long click as the user makes it: the listeners run (and a clickable view's own action).
        public bool PerformClick()
        {
            var handler = Click;
            if (handler == null) return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            var handler = LongClick;
            if (handler == null) return false;
            var e = new LongClickEventArgs(true);
            handler(this, e);
            return e.Handled;
        }

        public virtual IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup g)
                foreach (var c in g.Children)
                    foreach (var d in c.Descendants()) yield return d;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup() { }

        internal IReadOnlyList<View> Children => children;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child)
        {
            child.Parent?.RemoveView(child);
            children.Add(child);
            child.Parent = this;
            OnViewAdded(child);
        }

        public void AddView(View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView(child); }

        public void RemoveView(View child)
        {
            if (children.Remove(child)) { child.Parent = null; OnViewRemoved(child); }
        }

        public void RemoveAllViews()
        {
            foreach (var c in children.ToList()) RemoveView(c);
        }

        public virtual void OnViewAdded(View child) { }
        public virtual void OnViewRemoved(View child) { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class Window : Java.Lang.Object
    {
        public ViewGroup DecorView { get; } = new ViewGroup();
        public WindowManagerFlags Flags { get; private set; }
        public Android.Graphics.Color StatusBarColor { get; private set; }
        public Android.Graphics.Color NavigationBarColor { get; private set; }
        public Drawable BackgroundDrawable { get; private set; }
        public HashSet<WindowFeatures> Features { get; } = new HashSet<WindowFeatures>();
        public (int width, int height) Layout { get; private set; }

        public bool RequestFeature(WindowFeatures feature) => Features.Add(feature) || true;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
        public void SetNavigationBarColor(Android.Graphics.Color color) => NavigationBarColor = color;
        public void SetLayout(int width, int height) => Layout = (width, height);
        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
    }

    public class ActionMode : Java.Lang.Object
    {
        public bool Finished { get; private set; }
        public virtual void Finish() => Finished = true;
    }
}

namespace Android.Views.InputMethods { internal static class Namespace { } }
