// Stand-in for Syncfusion.ListView.XForms (SfListView) and Syncfusion.Data's DataSource: the list view is a plain layout whose
// children are made from ItemTemplate for each item of ItemsSource, in the order of DataSource.DisplayItems; MoveItem is a drag
// and drop of one item (ItemDragging Start, then Drop), which reorders the displayed items as the real control does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.Data
{
    public class DataSource
    {
        internal readonly List<object> Items = new List<object>();
        public IReadOnlyList<object> DisplayItems => Items;
    }
}

namespace Syncfusion.ListView.XForms
{
    [Flags] public enum DragStartMode { None = 0, OnHold = 1, OnDragIndicator = 2 }
    public enum DragAction { Start, Dragging, Drop }

    public class ItemDraggingEventArgs : EventArgs
    {
        public DragAction Action { get; internal set; }
        public object ItemData { get; internal set; }
        public int OldIndex { get; internal set; }
        public int NewIndex { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class SfListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).Realize());
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty DragStartModeProperty = BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView), DragStartMode.None);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public DragStartMode DragStartMode { get => (DragStartMode)GetValue(DragStartModeProperty); set => SetValue(DragStartModeProperty, value); }
        public DataSource DataSource { get; } = new DataSource();

        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged o) o.CollectionChanged -= OnSourceCollectionChanged;
            if (newSource is INotifyCollectionChanged n) n.CollectionChanged += OnSourceCollectionChanged;
            OnSourceCollectionChanged(null, null);
        }

        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DataSource.Items.Clear();
            if (ItemsSource != null) DataSource.Items.AddRange(ItemsSource.Cast<object>());
            Realize();
        }

        // one view per displayed item, made from the template with the item as its binding context
        void Realize()
        {
            Children.Clear();
            if (ItemTemplate == null) return;
            foreach (var item in DataSource.Items)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null) continue;
                view.BindingContext = item;
                Children.Add(view);
            }
        }

        // drags the item at fromIndex and drops it at toIndex
        public void MoveItem(int fromIndex, int toIndex)
        {
            var item = DataSource.Items[fromIndex];
            var start = new ItemDraggingEventArgs { Action = DragAction.Start, ItemData = item, OldIndex = fromIndex, NewIndex = fromIndex };
            ItemDragging?.Invoke(this, start);
            if (start.Cancel) return;
            var drop = new ItemDraggingEventArgs { Action = DragAction.Drop, ItemData = item, OldIndex = fromIndex, NewIndex = toIndex };
            ItemDragging?.Invoke(this, drop);
            if (drop.Cancel) return;
            DataSource.Items.RemoveAt(fromIndex);
            DataSource.Items.Insert(toIndex, item);
            Realize();
        }
    }

    // the handle shown in an item that starts a drag of it
    public class DragIndicatorView : ContentView
    {
        public static readonly BindableProperty ListViewProperty = BindableProperty.Create(nameof(ListView), typeof(SfListView), typeof(DragIndicatorView), null);
        public SfListView ListView { get => (SfListView)GetValue(ListViewProperty); set => SetValue(ListViewProperty, value); }
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class SfListViewHelper
    {
        // the layout that holds the item views: here the list view itself
        public static View GetVisualContainer(SfListView listView) => listView;
    }
}
