// Stand-in for Android.Widget of Mono.Android: text views, edit texts, buttons, switches, radio groups, lists and
// search views holding their state; toasts (shown by the device as "toast: ..."); remote views for app widgets.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Xamarin.Forms.Internals;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView() { }

        public string Text
        {
            get => text;
            set
            {
                var old = text;
                text = value ?? "";
                if (old != text) AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
            }
        }
        public string Hint { get; set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public JustificationMode JustificationMode { get; set; }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Typeface Typeface { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public IInputFilter[] Filters { get; private set; } = new IInputFilter[0];

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetTypeface(Typeface typeface, TypefaceStyle style) { Typeface = typeface; TypefaceStyle = style; }
        public void SetSingleLine() => MaxLines = 1;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetLines(int lines) => MaxLines = lines;
        public void SetFilters(IInputFilter[] filters) => Filters = filters ?? new IInputFilter[0];
        public void SetText(string value, BufferType type) => Text = value;
    }

    public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText() { }
        public bool SelectAllOnFocus { get; private set; }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;

        // Typing keeps to the length filters, as Android's edit text does.
        public void Type(string value)
        {
            foreach (var f in Filters.OfType<InputFilterLengthFilter>())
                if (value != null && value.Length > f.Max) value = value.Substring(0, f.Max);
            Text = value;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button() { }
    }

    public class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton() { }
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void Toggle() => Checked = !Checked;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Drawable TrackDrawable { get; set; } = new ColorDrawable(Color.Gray);
        public Drawable ThumbDrawable { get; set; } = new ColorDrawable(Color.White);
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView() { }
        public int ImageResource { get; private set; }
        public Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) { ImageResource = resId; Drawable = null; }
        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout() { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public int CheckedRadioButtonId { get; private set; } = -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override void OnViewAdded(View child)
        {
            if (child is RadioButton b) b.CheckedChange += (s, e) => { if (e.IsChecked) Check(b.Id); };
        }

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId) return;
            CheckedRadioButtonId = id;
            foreach (var b in Children.OfType<RadioButton>()) b.Checked = b.Id == id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public void ClearCheck() => Check(-1);

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
    }

    // A list's items as the adapter hands them out.
    public class ItemsAdapter : Java.Lang.Object, IListAdapter
    {
        readonly Func<IList<object>> items;
        public ItemsAdapter(Func<IList<object>> items) { this.items = items; }
        public int Count => items()?.Count ?? 0;
        public Java.Lang.Object GetItem(int position)
        {
            var list = items();
            return list != null && position >= 0 && position < list.Count ? new Android.Runtime.JavaObject(list[position]) : null;
        }
    }

    public class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public AdapterView(Context context) : base(context) { }
        public IListAdapter Adapter { get; set; }
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemLongClick(int position)
        {
            var e = new ItemLongClickEventArgs(true, this, GetChildAt(position), position, position);
            ItemLongClick?.Invoke(this, e);
            return ItemLongClick != null;
        }

        public void PerformItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, position));

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    // A list whose rows are all on the screen (the device shows every item): one child view a row, scrolled by position.
    public class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context) { }
        public int FirstVisiblePosition { get; private set; }
        public int SelectorResource { get; private set; }
        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        // One row view for each of the adapter's items.
        internal void SyncRows()
        {
            var count = Adapter?.Count ?? 0;
            while (ChildCount > count) RemoveView(GetChildAt(ChildCount - 1));
            while (ChildCount < count) AddView(new View(Context));
            for (var i = 0; i < count; i++) { GetChildAt(i).Top = i; GetChildAt(i).Tag = i; }
        }

        public int GetPositionForView(View view) => view?.Tag is int p ? p : InvalidPosition;
        public void SetSelector(int resId) => SelectorResource = resId;
        public bool CanScrollVertically(int direction) =>
            direction < 0 ? FirstVisiblePosition > 0 : FirstVisiblePosition < Math.Max(0, (Adapter?.Count ?? 0) - 1);

        public void SetSelection(int position) => ScrollTo(position);
        public void SetSelectionFromTop(int position, int y) => ScrollTo(position);
        public void SmoothScrollToPosition(int position) => ScrollTo(position);
        public void SmoothScrollToPositionFromTop(int position, int offset) => ScrollTo(position);
        public void ScrollListBy(int y) => ScrollTo(FirstVisiblePosition + Math.Sign(y));
        public void SmoothScrollBy(int distance, int duration) => ScrollTo(FirstVisiblePosition + Math.Sign(distance));

        void ScrollTo(int position)
        {
            SyncRows();
            var count = Adapter?.Count ?? 0;
            FirstVisiblePosition = Math.Max(0, Math.Min(position, count - 1));
            ScrollY = FirstVisiblePosition;
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.TouchScroll));
            Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, count - FirstVisiblePosition, count));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState state) { View = view; ScrollState = state; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
            // Its parts, found by the framework's ids as on Android.
            AddView(new ImageView(context) { Id = Android.Content.Res.Resources.FrameworkIds["android:id/search_mag_icon"] });
            var plate = new LinearLayout(context) { Id = Android.Content.Res.Resources.FrameworkIds["android:id/search_plate"] };
            plate.AddView(new EditText(context) { Id = Android.Content.Res.Resources.FrameworkIds["android:id/search_src_text"] });
            plate.AddView(new ImageView(context) { Id = Android.Content.Res.Resources.FrameworkIds["android:id/search_close_btn"] });
            AddView(plate);
        }
        public bool Iconified { get; set; }
        public bool IconifiedByDefault { get; private set; } = true;
        public void SetIconifiedByDefault(bool iconified) => IconifiedByDefault = iconified;
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => DeviceScreen.AddNotice("toast: " + text);
        public void Cancel() { }
    }

    // The views of an app widget's layout and what the app sets on them; the widget manager shows them.
    public class RemoteViews : Java.Lang.Object
    {
        internal readonly SortedDictionary<int, string> Texts = new SortedDictionary<int, string>();
        internal readonly Dictionary<int, ViewStates> Visibility = new Dictionary<int, ViewStates>();
        internal readonly Dictionary<(int, string), int> Ints = new Dictionary<(int, string), int>();
        internal readonly Dictionary<int, Color> TextColors = new Dictionary<int, Color>();
        internal readonly Dictionary<int, Android.App.PendingIntent> ClickIntents = new Dictionary<int, Android.App.PendingIntent>();

        public RemoteViews(string packageName, int layoutId) { Package = packageName; LayoutId = layoutId; }
        public string Package { get; }
        public int LayoutId { get; }

        public void SetTextViewText(int viewId, string text) => Texts[viewId] = text ?? "";
        public void SetTextColor(int viewId, Color color) => TextColors[viewId] = color;
        public void SetInt(int viewId, string methodName, int value) => Ints[(viewId, methodName)] = value;
        public void SetViewVisibility(int viewId, ViewStates visibility) => Visibility[viewId] = visibility;
        public void SetOnClickPendingIntent(int viewId, Android.App.PendingIntent pendingIntent) => ClickIntents[viewId] = pendingIntent;

        // The texts on the views that are not hidden, in the order of their ids (the layout's order).
        internal string Describe() =>
            string.Join(" | ", Texts.Where(t => !Visibility.TryGetValue(t.Key, out var v) || v == ViewStates.Visible)
                .Select(t => t.Value.Replace("\r", "").Replace("\n", " / ")));
    }
}
