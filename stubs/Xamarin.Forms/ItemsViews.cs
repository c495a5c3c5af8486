// Stand-in for Xamarin.Forms' templates, cells and ListView: items are made from their templates for each source item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [Obsolete] public interface IDataTemplate { Func<object> LoadTemplate { get; set; } }

    public class ElementTemplate : IDataTemplate
    {
        Func<object> IDataTemplate.LoadTemplate { get => Creator ?? _create; set => Creator = value; }
        readonly Func<object> _create;
        internal Type LoadType;
        protected ElementTemplate() { }
        protected ElementTemplate(Type type) { LoadType = type; _create = () => Activator.CreateInstance(type); }
        protected ElementTemplate(Func<object> createTemplate) { _create = createTemplate; }
        internal Func<object> Creator;
        public object CreateContent()
        {
            var o = (Creator ?? _create)?.Invoke();
            return o;
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
        internal readonly Dictionary<BindableProperty, object> Values = new Dictionary<BindableProperty, object>();
        internal readonly Dictionary<BindableProperty, BindingBase> Bindings = new Dictionary<BindableProperty, BindingBase>();
        public void SetBinding(BindableProperty property, BindingBase binding) => Bindings[property] = binding;
        public void SetValue(BindableProperty property, object value) => Values[property] = value;

        internal object CreateFor(object item, BindableObject container)
        {
            var template = this is DataTemplateSelector sel ? sel.SelectTemplate(item, container) : this;
            var content = template?.CreateContent();
            if (content is BindableObject bo)
            {
                foreach (var kv in template.Values) bo.SetValue(kv.Key, kv.Value);
                foreach (var kv in template.Bindings) bo.SetBinding(kv.Key, kv.Value);
            }
            return content;
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            while (t is DataTemplateSelector s) t = s.OnSelectTemplate(item, container);
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(Cell), true);
        public const int DefaultCellHeight = 40;
        readonly ObservableCollection<MenuItem> _contextActions = new ObservableCollection<MenuItem>();
        public Cell()
        {
            _contextActions.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (MenuItem m in e.NewItems) { m.Parent = this; }
            };
        }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public IList<MenuItem> ContextActions => _contextActions;
        public bool HasContextActions => _contextActions.Count > 0;
        public double Height { get; set; } = -1;
        public double RenderHeight => Height;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler Tapped;
        public event EventHandler ForceUpdateSizeRequested;
        public void ForceUpdateSize() => ForceUpdateSizeRequested?.Invoke(this, EventArgs.Empty);
        protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
        public void SendAppearing() => OnAppearing();
        public void SendDisappearing() => OnDisappearing();
        public void OnTappedCore() => OnTapped();
        internal override IReadOnlyList<Element> LogicalChildrenList() => _contextActions.Count == 0 ? (IReadOnlyList<Element>)InternalChildren : InternalChildren.Concat(_contextActions).ToList();
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View _view;
        public View View
        {
            get => _view;
            set
            {
                if (_view == value) return;
                OnPropertyChanging();
                if (_view != null) RemoveLogicalChild(_view);
                _view = value;
                if (value != null) AddLogicalChild(value);
                if (value != null && Parent is ItemsViewBase list && list.Width >= 0) VisualElement.LayoutOne(value, list.Width, list.RowHeightHint);
                OnPropertyChanged();
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create("Detail", typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(TextCell), Color.Default);
        public static readonly BindableProperty DetailColorProperty = BindableProperty.Create("DetailColor", typeof(Color), typeof(TextCell), Color.Default);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TextCell), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TextCell), null);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color DetailColor { get => (Color)GetValue(DetailColorProperty); set => SetValue(DetailColorProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        protected override void OnTapped()
        {
            base.OnTapped();
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }



    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex = -1) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex = -1) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ItemVisibilityEventArgs : EventArgs
    {
        public ItemVisibilityEventArgs(object item, int itemIndex = -1) { Item = item; ItemIndex = itemIndex; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class ScrollToRequestedEventArgs : EventArgs
    {
        public ScrollToRequestedEventArgs(object item, object group, ScrollToPosition position, bool shouldAnimate) { Item = item; Group = group; Position = position; ShouldAnimate = shouldAnimate; }
        public object Item { get; }
        public object Group { get; }
        public ScrollToPosition Position { get; }
        public bool ShouldAnimate { get; }
    }

    // shared by ListView and CollectionView: realized item views made from the templates
    public abstract class ItemsViewBase : View
    {
        internal readonly List<(object item, Element view, object group)> Realized = new List<(object, Element, object)>();
        internal readonly List<Element> GroupHeaders = new List<Element>();
        INotifyCollectionChanged _observed;
        readonly List<INotifyCollectionChanged> _observedGroups = new List<INotifyCollectionChanged>();
        bool _pending;

        internal abstract IEnumerable SourceItems { get; }
        internal abstract DataTemplate Template { get; }
        internal virtual bool Grouped => false;
        internal virtual DataTemplate GroupTemplate => null;

        internal void SourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (_observed != null) _observed.CollectionChanged -= OnCollectionChanged;
            _observed = newSource as INotifyCollectionChanged;
            if (_observed != null) _observed.CollectionChanged += OnCollectionChanged;
            Realize();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_pending) return;
            _pending = true;
            MainLoop.RunOrPost(() => { _pending = false; Realize(); });
        }

        internal void Realize()
        {
            var old = Realized.Select(r => r.view).Concat(GroupHeaders).ToList();
            var reuse = new Dictionary<object, Element>(ReferenceEqualityComparer.Instance);
            foreach (var r in Realized) if (r.item != null && !reuse.ContainsKey(r.item)) reuse[r.item] = r.view;
            Realized.Clear(); GroupHeaders.Clear();
            foreach (var g in _observedGroups) g.CollectionChanged -= OnCollectionChanged;
            _observedGroups.Clear();
            var src = SourceItems;
            var used = new HashSet<Element>();
            if (src != null)
            {
                int index = 0;
                foreach (var entry in src.Cast<object>().ToList())
                {
                    if (Grouped && entry is IEnumerable group && !(entry is string))
                    {
                        if (entry is INotifyCollectionChanged ncc) { ncc.CollectionChanged += OnCollectionChanged; _observedGroups.Add(ncc); }
                        var header = GroupTemplate?.CreateFor(entry, this) as Element;
                        if (header != null) { header.BindingContext = entry; GroupHeaders.Add(header); AddLogicalChild(header); Realized.Add((entry, header, null)); }
                        foreach (var item in group.Cast<object>().ToList()) Add(item, entry, index++, reuse, used);
                    }
                    else Add(entry, null, index++, reuse, used);
                }
            }
            foreach (var v in old) if (!used.Contains(v)) { RemoveLogicalChild(v); (v as Cell)?.SendDisappearing(); }
            OnItemsRealized();
        }

        void Add(object item, object group, int index, Dictionary<object, Element> reuse, HashSet<Element> used)
        {
            Element view;
            // a kept row is bound again when the list changes, as Android's adapter does: its cell appears again
            if (item != null && reuse.TryGetValue(item, out var existing) && !used.Contains(existing)) { view = existing; (view as Cell)?.SendAppearing(); }
            else
            {
                view = MakeItem(item);
                if (view == null) return;
                view.BindingContext = item;
                AddLogicalChild(view);
                if (Width >= 0 && view is ViewCell vc && vc.View != null) LayoutOne(vc.View, Width, RowHeightHint);
                (view as Cell)?.SendAppearing();
                OnItemAppearing(item, index);
            }
            used.Add(view);
            Realized.Add((item, view, group));
        }

        // cells are not views: their views get the list's width and a row's height
        internal override void LayoutChildrenInternal(double width, double height)
        {
            base.LayoutChildrenInternal(width, height);
            foreach (var r in Realized) if (r.view is ViewCell vc && vc.View != null) LayoutOne(vc.View, width, RowHeightHint);
        }

        internal virtual double RowHeightHint => Cell.DefaultCellHeight;

        internal virtual Element MakeItem(object item)
        {
            var content = Template?.CreateFor(item, this);
            if (content is Element e) return e;
            return new TextCell { Text = item?.ToString() };
        }

        internal virtual void OnItemAppearing(object item, int index) { }
        internal virtual void OnItemsRealized() { }
        internal abstract void TapItem(object item, object group, int index);
    }

    public class ListView : ItemsViewBase
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).SourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realize());
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create("GroupHeaderTemplate", typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realize());
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create("IsGroupingEnabled", typeof(bool), typeof(ListView), false,
            propertyChanged: (b, o, n) => ((ListView)b).Realize());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, ((ListView)b).IndexOf(n))));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create("SelectionMode", typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create("HasUnevenRows", typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create("RowHeight", typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create("SeparatorColor", typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create("SeparatorVisibility", typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create("IsPullToRefreshEnabled", typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing", typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create("RefreshCommand", typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create("RefreshControlColor", typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).HeaderFooterChanged(o, n));
        public static readonly BindableProperty FooterProperty = BindableProperty.Create("Footer", typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).HeaderFooterChanged(o, n));
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create("HeaderTemplate", typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create("FooterTemplate", typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        public ListView() { }
        public ListView(ListViewCachingStrategy cachingStrategy) { CachingStrategy = cachingStrategy; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public Color RefreshControlColor { get => (Color)GetValue(RefreshControlColorProperty); set => SetValue(RefreshControlColorProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ListViewCachingStrategy CachingStrategy { get; private set; }
        public BindingBase GroupDisplayBinding { get; set; }
        public BindingBase GroupShortNameBinding { get; set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
        public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;
        public event EventHandler<ScrolledEventArgs> Scrolled;
        public event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;
        public event EventHandler Refreshing;

        internal override IEnumerable SourceItems => ItemsSource;
        internal override DataTemplate Template => ItemTemplate;
        internal override bool Grouped => IsGroupingEnabled;
        internal override DataTemplate GroupTemplate => GroupHeaderTemplate;
        internal override double RowHeightHint => RowHeight > 0 ? RowHeight : Cell.DefaultCellHeight;

        internal Element HeaderElement, FooterElement;

        void HeaderFooterChanged(object o, object n)
        {
            if (o is Element oe) RemoveLogicalChild(oe);
            if (n is Element ne) AddLogicalChild(ne);
            HeaderElement = Header as Element;
            FooterElement = Footer as Element;
        }

        internal int IndexOf(object item)
        {
            int i = 0;
            foreach (var r in Realized) { if (Equals(r.item, item)) return i; i++; }
            return -1;
        }

        internal override void OnItemAppearing(object item, int index) => ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, index));

        internal override void TapItem(object item, object group, int index)
        {
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            var cell = Realized.FirstOrDefault(r => Equals(r.item, item)).view as Cell;
            cell?.OnTappedCore();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(group, item, index));
        }

        public void ScrollTo(object item, ScrollToPosition position, bool animated) => ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(item, null, position, animated));
        public void ScrollTo(object item, object group, ScrollToPosition position, bool animated) => ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(item, group, position, animated));
        public void BeginRefresh() { IsRefreshing = true; if (RefreshCommand != null && RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null); Refreshing?.Invoke(this, EventArgs.Empty); }
        public void EndRefresh() => IsRefreshing = false;
        public void SendScrolled(double x, double y) => Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));

        // the cells made for the source items
        public IEnumerable<Cell> TemplatedCells => Realized.Select(r => r.view).OfType<Cell>();
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection) { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }



    // ---- menu and toolbar items ----
    public class MenuItem : BaseMenuItem
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(MenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(MenuItem), null);
        public static readonly BindableProperty IsDestructiveProperty = BindableProperty.Create("IsDestructive", typeof(bool), typeof(MenuItem), false);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create("IconImageSource", typeof(ImageSource), typeof(MenuItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(MenuItem), true);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool IsDestructive { get => (bool)GetValue(IsDestructiveProperty); set => SetValue(IsDestructiveProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        [Obsolete] public FileImageSource Icon { get => IconImageSource as FileImageSource; set => IconImageSource = value; }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public event EventHandler Clicked;
        protected virtual void OnClicked() => Clicked?.Invoke(this, EventArgs.Empty);
        public void Activate()
        {
            if (!IsEnabled) return;
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            OnClicked();
        }
    }

    public abstract class BaseMenuItem : Element { }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem() { }
        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name; if (icon != null) IconImageSource = icon; if (activated != null) Clicked += (s, e) => activated(); Order = order; Priority = priority;
        }
        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }
    }
}
