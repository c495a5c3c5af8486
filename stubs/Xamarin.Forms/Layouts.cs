// Stand-in for Xamarin.Forms' layouts: Layout, ContentView, Frame, ScrollView, StackLayout, Grid, AbsoluteLayout, FlexLayout, BindableLayout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface ILayoutController
    {
        IReadOnlyList<Element> Children { get; }
    }

    public abstract class Layout : View, ILayoutController
    {
        IReadOnlyList<Element> ILayoutController.Children => InternalChildren;
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Layout), default(Thickness));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create("IsClippedToBounds", typeof(bool), typeof(Layout), false);
        public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create("CascadeInputTransparent", typeof(bool), typeof(Layout), true);
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }

        public event EventHandler LayoutChanged;
        public void ForceLayout() { if (Width >= 0) LayoutChildren(0, 0, Width, Height); LayoutChanged?.Invoke(this, EventArgs.Empty); }
        protected void UpdateChildrenLayout() => ForceLayout();
        protected virtual void LayoutChildren(double x, double y, double width, double height) { }
        protected virtual void InvalidateLayout() { LayoutChanged?.Invoke(this, EventArgs.Empty); }
        protected virtual void OnChildMeasureInvalidated() { }
        protected virtual bool ShouldInvalidateOnChildAdded(View child) => true;
        protected virtual bool ShouldInvalidateOnChildRemoved(View child) => true;
        public void RaiseChild(View view) { if (InternalChildren.Remove(view)) { InternalChildren.Add(view); OnChildrenReordered(); } }
        public void LowerChild(View view) { if (InternalChildren.Remove(view)) { InternalChildren.Insert(0, view); OnChildrenReordered(); } }
        public static void LayoutChildIntoBoundingRegion(VisualElement child, Rectangle region) => child.Layout(region);

        internal override Size ChildArea => new Size(Math.Max(0, Width - Padding.HorizontalThickness), Math.Max(0, Height - Padding.VerticalThickness));

        internal override void LayoutChildrenInternal(double width, double height)
        {
            var p = Padding;
            base.LayoutChildrenInternal(Math.Max(0, width - p.HorizontalThickness), Math.Max(0, height - p.VerticalThickness));
            LayoutChildren(p.Left, p.Top, width - p.HorizontalThickness, height - p.VerticalThickness);
        }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        readonly ObservableCollection<T> _children = new ObservableCollection<T>();

        protected Layout()
        {
            _children.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Move)
                {
                    InternalChildren.RemoveAll(c => c is T);
                    InternalChildren.AddRange(_children);
                    OnChildrenReordered();
                    return;
                }
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (var c in InternalChildren.OfType<T>().ToList()) if (!_children.Contains(c)) { RemoveLogicalChild(c); OnRemoved(c); }
                }
                if (e.OldItems != null) foreach (T c in e.OldItems) { RemoveLogicalChild(c); OnRemoved(c); }
                if (e.NewItems != null)
                {
                    int i = e.NewStartingIndex;
                    foreach (T c in e.NewItems)
                    {
                        c.Parent?.RemoveLogicalChildFrom(c);
                        if (i >= 0 && i <= InternalChildren.Count) { InternalChildren.Insert(Math.Min(i, InternalChildren.Count), c); OnChildAdded(c); i++; }
                        else AddLogicalChild(c);
                        OnAdded(c);
                    }
                }
                InvalidateLayout();
            };
        }

        public new IList<T> Children => _children;
        protected virtual void OnAdded(T view) { }
        protected virtual void OnRemoved(T view) { }
    }

    internal static class ElementTreeHelpers
    {
        // takes a child out of whatever holds it before it moves to a new parent
        public static void RemoveLogicalChildFrom(this Element parent, Element child)
        {
            switch (parent)
            {
                case Layout<View> l: l.Children.Remove((View)child); break;
                case ContentView cv when cv.Content == child: cv.Content = null; break;
                case ScrollView sv when sv.Content == child: sv.Content = null; break;
                case ContentPage cp when cp.Content == child: cp.Content = null; break;
            }
        }
    }

    public class TemplatedView : Layout { }

    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).ContentChanged((View)o, (View)n));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        void ContentChanged(View oldView, View newView)
        {
            if (oldView != null) RemoveLogicalChild(oldView);
            if (newView != null) { if (newView.Parent != null && newView.Parent != this) newView.Parent.RemoveLogicalChildFrom(newView); AddLogicalChild(newView); }
            InvalidateLayout();
        }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create("HasShadow", typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(float), typeof(Frame), -1.0f);
        public Frame() { Padding = new Thickness(20); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        [Obsolete] public static readonly BindableProperty OutlineColorProperty = BorderColorProperty;
        [Obsolete] public Color OutlineColor { get => BorderColor; set => BorderColor = value; }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
        public double ScrollX { get; }
        public double ScrollY { get; }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) =>
            {
                var sv = (ScrollView)b;
                if (o is View ov) sv.RemoveLogicalChild(ov);
                if (n is View nv) sv.AddLogicalChild(nv);
            });
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create("Orientation", typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty ScrollXProperty = BindableProperty.Create("ScrollX", typeof(double), typeof(ScrollView), 0.0);
        public static readonly BindableProperty ScrollYProperty = BindableProperty.Create("ScrollY", typeof(double), typeof(ScrollView), 0.0);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double ScrollX => (double)GetValue(ScrollXProperty);
        public double ScrollY => (double)GetValue(ScrollYProperty);
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public Size ContentSize => new Size(Content?.Width ?? 0, Content?.Height ?? 0);
        public event EventHandler<ScrolledEventArgs> Scrolled;

        public Task ScrollToAsync(double x, double y, bool animated)
        {
            SetValueCore(ScrollXProperty, x, false);
            SetValueCore(ScrollYProperty, y, false);
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
            => ScrollToAsync(0, (element as VisualElement)?.Y ?? 0, animated);

        public void SetScrolledPosition(double x, double y) => ScrollToAsync(x, y, false);
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create("Spacing", typeof(double), typeof(StackLayout), 6.0);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create("Height", typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create("Width", typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition> { }

    public partial class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create("RowSpacing", typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create("ColumnSpacing", typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create("RowDefinitions", typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create("ColumnDefinitions", typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }

        GridElements _elements;
        public new IGridList<View> Children => _elements ?? (_elements = new GridElements(this));

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
            void AddHorizontal(IEnumerable<View> views);
            void AddHorizontal(View view);
            void AddVertical(IEnumerable<View> views);
            void AddVertical(View view);
        }

        sealed class GridElements : ChildListWrapper, IGridList<View>
        {
            public GridElements(Grid grid) : base(grid) { }
            public void Add(View view, int left, int top) { SetRow(view, top); SetColumn(view, left); L.Add(view); }
            public void Add(View view, int left, int right, int top, int bottom)
            { SetRow(view, top); SetColumn(view, left); SetRowSpan(view, Math.Max(1, bottom - top)); SetColumnSpan(view, Math.Max(1, right - left)); L.Add(view); }
            public void AddHorizontal(IEnumerable<View> views) { foreach (var v in views.ToList()) AddHorizontal(v); }
            public void AddHorizontal(View view) { int col = L.Count == 0 ? 0 : L.Max(v => GetColumn(v) + GetColumnSpan(v)); Add(view, col, 0); }
            public void AddVertical(IEnumerable<View> views) { foreach (var v in views.ToList()) AddVertical(v); }
            public void AddVertical(View view) { int row = L.Count == 0 ? 0 : L.Max(v => GetRow(v) + GetRowSpan(v)); Add(view, 0, row); }
        }
    }

    // a view of a Layout<View>'s children list with extra Add forms
    public abstract class ChildListWrapper : IList<View>
    {
        readonly Layout<View> _layout;
        protected ChildListWrapper(Layout<View> layout) { _layout = layout; }
        protected IList<View> L => ((Layout<View>)_layout).Children;
        public View this[int index] { get => L[index]; set => L[index] = value; }
        public int Count => L.Count;
        public bool IsReadOnly => false;
        public void Add(View item) => L.Add(item);
        public void Clear() => L.Clear();
        public bool Contains(View item) => L.Contains(item);
        public void CopyTo(View[] array, int arrayIndex) => L.CopyTo(array, arrayIndex);
        public IEnumerator<View> GetEnumerator() => L.GetEnumerator();
        public int IndexOf(View item) => L.IndexOf(item);
        public void Insert(int index, View item) => L.Insert(index, item);
        public bool Remove(View item) => L.Remove(item);
        public void RemoveAt(int index) => L.RemoveAt(index);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
        public static double AutoSize => -1;
        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);

        AbsoluteElements _elements;
        public new IAbsoluteList<View> Children => _elements ?? (_elements = new AbsoluteElements(this));

        public interface IAbsoluteList<T> : IList<T> where T : View
        {
            void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None);
            void Add(View view, Point position);
        }

        sealed class AbsoluteElements : ChildListWrapper, IAbsoluteList<View>
        {
            public AbsoluteElements(AbsoluteLayout layout) : base(layout) { }
            public void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None) { SetLayoutBounds(view, bounds); SetLayoutFlags(view, flags); L.Add(view); }
            public void Add(View view, Point position) { SetLayoutBounds(view, new Rectangle(position.X, position.Y, -1, -1)); L.Add(view); }
        }
    }

    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty GrowProperty = BindableProperty.CreateAttached("Grow", typeof(float), typeof(FlexLayout), 0f);
        public static readonly BindableProperty ShrinkProperty = BindableProperty.CreateAttached("Shrink", typeof(float), typeof(FlexLayout), 1f);
        public static readonly BindableProperty AlignSelfProperty = BindableProperty.CreateAttached("AlignSelf", typeof(FlexAlignSelf), typeof(FlexLayout), FlexAlignSelf.Auto);
        public static readonly BindableProperty OrderProperty = BindableProperty.CreateAttached("Order", typeof(int), typeof(FlexLayout), 0);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create("Direction", typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
        public static readonly BindableProperty WrapProperty = BindableProperty.Create("Wrap", typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create("JustifyContent", typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create("AlignItems", typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create("AlignContent", typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);
        public static float GetGrow(BindableObject b) => (float)b.GetValue(GrowProperty);
        public static void SetGrow(BindableObject b, float v) => b.SetValue(GrowProperty, v);
        public static float GetShrink(BindableObject b) => (float)b.GetValue(ShrinkProperty);
        public static void SetShrink(BindableObject b, float v) => b.SetValue(ShrinkProperty, v);
        public static FlexAlignSelf GetAlignSelf(BindableObject b) => (FlexAlignSelf)b.GetValue(AlignSelfProperty);
        public static void SetAlignSelf(BindableObject b, FlexAlignSelf v) => b.SetValue(AlignSelfProperty, v);
        public static int GetOrder(BindableObject b) => (int)b.GetValue(OrderProperty);
        public static void SetOrder(BindableObject b, int v) => b.SetValue(OrderProperty, v);
        public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }
        public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
        public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
        public FlexAlignContent AlignContent { get => (FlexAlignContent)GetValue(AlignContentProperty); set => SetValue(AlignContentProperty, value); }
    }


    // BindableLayout: a layout's children made from ItemTemplate for each ItemsSource item
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Attach((Layout<View>)b, (IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Rebuild((Layout<View>)b));
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Rebuild((Layout<View>)b));
        static readonly BindableProperty HandlerProperty = BindableProperty.CreateAttached("BindableLayoutHandler", typeof(NotifyCollectionChangedEventHandler), typeof(Layout<View>), null);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
        public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);

        static void Attach(Layout<View> layout, IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged o && layout.GetValue(HandlerProperty) is NotifyCollectionChangedEventHandler h) o.CollectionChanged -= h;
            if (newSource is INotifyCollectionChanged n)
            {
                NotifyCollectionChangedEventHandler nh = (s, e) => MainLoop.RunOrPost(() => Rebuild(layout));
                n.CollectionChanged += nh;
                layout.SetValue(HandlerProperty, nh);
            }
            Rebuild(layout);
        }

        static void Rebuild(Layout<View> layout)
        {
            var source = GetItemsSource(layout);
            layout.Children.Clear();
            if (source == null) return;
            foreach (var item in source)
            {
                var template = GetItemTemplateSelector(layout) ?? GetItemTemplate(layout);
                var content = template?.CreateFor(item, layout);
                View view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                layout.Children.Add(view);
            }
        }
    }
}

namespace Xamarin.Forms
{
    public static class LayoutControllerExtensions
    {
        // the logical children of a layout
        public static IEnumerable<Element> GetChildren(this ILayoutController layout) => layout.Children;
    }
}
