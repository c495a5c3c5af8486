// Stand-in for Xamarin.Forms' pages and navigation: ContentPage, NavigationPage, TabbedPage, the modal stack, alerts answered by the device.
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
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class ModalEventArgs : EventArgs
    {
        public ModalEventArgs(Page modal) { Modal = modal; }
        public Page Modal { get; }
    }
    public class ModalPushedEventArgs : ModalEventArgs { public ModalPushedEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppedEventArgs : ModalEventArgs { public ModalPoppedEventArgs(Page modal) : base(modal) { } }
    public class ModalPushingEventArgs : ModalEventArgs { public ModalPushingEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppingEventArgs : ModalEventArgs { public ModalPoppingEventArgs(Page modal) : base(modal) { } public bool Cancel { get; set; } }

    // the navigation of a page: its NavigationPage's stack, and the application's modal stack
    public class NavigationProxy : INavigation
    {
        internal static readonly NavigationProxy Detached = new NavigationProxy(null);
        readonly Page _owner;
        internal NavigationProxy(Page owner) { _owner = owner; }

        NavigationPage NavPage
        {
            get
            {
                for (Element e = _owner; e != null; e = e.Parent) if (e is NavigationPage np) return np;
                return null;
            }
        }

        public IReadOnlyList<Page> ModalStack => Application.Current?.Modals ?? (IReadOnlyList<Page>)new Page[0];
        public IReadOnlyList<Page> NavigationStack => NavPage?.Stack.ToList() ?? (_owner != null ? new List<Page> { _owner } : new List<Page>());

        public void InsertPageBefore(Page page, Page before) => NavPage?.InsertPageBefore(page, before);
        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated) => NavPage != null ? NavPage.PopAsync(animated) : PopModalAsync(animated);
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated) => Application.Current?.PopModal() ?? Task.FromResult<Page>(null);
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => NavPage?.PopToRootAsync(animated) ?? Task.CompletedTask;
        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => NavPage != null ? NavPage.PushAsync(page, animated) : PushModalAsync(page, animated);
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated) { Application.Current?.PushModal(page); return Task.CompletedTask; }
        public void RemovePage(Page page) { if (NavPage != null) NavPage.RemovePage(page); else Application.Current?.RemoveModal(page); }
    }

    public class Page : VisualElement, ILayout
    {
        public const string BusySetSignalName = "Xamarin.BusySet";
        public const string AlertSignalName = "Xamarin.SendAlert";
        public const string ActionSheetSignalName = "Xamarin.ShowActionSheet";

        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(Page), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create("IconImageSource", typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Page), default(Thickness));

        readonly ObservableCollection<ToolbarItem> _toolbarItems = new ObservableCollection<ToolbarItem>();
        internal readonly NavigationProxy NavigationProxy;
        internal bool IsModalRoot;
        internal bool HasAppeared;

        public Page()
        {
            NavigationProxy = new NavigationProxy(this);
            _toolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (ToolbarItem t in e.OldItems) RemoveLogicalChild(t);
                if (e.NewItems != null) foreach (ToolbarItem t in e.NewItems) AddLogicalChild(t);
            };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        [Obsolete] public FileImageSource Icon { get => IconImageSource as FileImageSource; set => IconImageSource = value; }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        [Obsolete] public string BackgroundImage { get => (BackgroundImageSource as FileImageSource)?.File; set => BackgroundImageSource = value; }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public IList<ToolbarItem> ToolbarItems => _toolbarItems;
        public Rectangle ContainerArea { get; set; }
        public bool IgnoresContainerArea { get; set; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler LayoutChanged;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;
        protected virtual void LayoutChildren(double x, double y, double width, double height) { }
        public void ForceLayout() { if (Width >= 0) LayoutChildrenInternal(Width, Height); LayoutChanged?.Invoke(this, EventArgs.Empty); }
        protected void UpdateChildrenLayout() => ForceLayout();

        public void SendAppearing()
        {
            if (HasAppeared) return;
            HasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.SendPageAppearing(this);
        }

        public void SendDisappearing()
        {
            if (!HasAppeared) return;
            HasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.SendPageDisappearing(this);
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public Task DisplayAlert(string title, string message, string cancel) => Dialogs.Show(new Dialog(DialogKind.Alert, title, message, cancel, null, null));

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var d = new Dialog(DialogKind.Alert, title, message, cancel, null, accept == null ? null : new[] { accept });
            return Dialogs.Show(d).ContinueWith(t => accept != null && t.Result == accept, TaskScheduler.Default);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel, FlowDirection flowDirection) => DisplayAlert(title, message, accept, cancel);

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var all = new List<string>();
            if (destruction != null) all.Add(destruction);
            if (buttons != null) all.AddRange(buttons.Where(b => b != null));
            return Dialogs.Show(new Dialog(DialogKind.ActionSheet, title, null, cancel, null, all.ToArray()));
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, FlowDirection flowDirection, params string[] buttons)
            => DisplayActionSheet(title, cancel, destruction, buttons);

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
        {
            var d = new Dialog(DialogKind.Prompt, title, message, cancel, accept, new[] { accept }) { Text = initialValue ?? "", Placeholder = placeholder };
            return Dialogs.Show(d).ContinueWith(t => t.Result == accept ? d.Text : null, TaskScheduler.Default);
        }

        internal virtual IEnumerable<Page> VisibleChildPages() { yield break; }
    }

    public interface ILayout { event EventHandler LayoutChanged; }

    public class TemplatedPage : Page { }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) =>
            {
                var p = (ContentPage)b;
                if (o is View ov) p.RemoveLogicalChild(ov);
                if (n is View nv) { if (nv.Parent != null && nv.Parent != p) nv.Parent.RemoveLogicalChildFrom(nv); p.AddLogicalChild(nv); }
            });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(Page), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(Page), null);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create("BarBackgroundColor", typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create("BarTextColor", typeof(Color), typeof(NavigationPage), Color.Default);

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        internal readonly List<Page> Stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => Stack.LastOrDefault();
        public Page RootPage => Stack.FirstOrDefault();

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        void Push(Page page)
        {
            Stack.Add(page);
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated)
        {
            Push(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            Application.Current?.UpdateVisiblePages();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            if (Stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            page.SendDisappearing();
            RemoveLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            Popped?.Invoke(this, new NavigationEventArgs(page));
            Application.Current?.UpdateVisiblePages();
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public async Task PopToRootAsync(bool animated)
        {
            while (Stack.Count > 1) await PopAsync(animated);
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
        }

        internal void InsertPageBefore(Page page, Page before)
        {
            int i = Stack.IndexOf(before);
            if (i < 0) throw new ArgumentException("before must be in the navigation stack");
            Stack.Insert(i, page);
            AddLogicalChild(page);
        }

        internal void RemovePage(Page page)
        {
            if (page == CurrentPage) { PopAsync(); return; }
            if (Stack.Remove(page)) RemoveLogicalChild(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (Stack.Count > 1) { PopAsync(); return true; }
            return false;
        }

        internal override IEnumerable<Page> VisibleChildPages() { if (CurrentPage != null) yield return CurrentPage; }
    }

    public abstract class MultiPageBase : Page { }

    public abstract class MultiPage<T> : MultiPageBase where T : Page
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(MultiPage<>), null,
            propertyChanged: (b, o, n) => ((MultiPage<T>)b).BuildFromSource());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(MultiPage<>), null,
            propertyChanged: (b, o, n) => ((MultiPage<T>)b).BuildFromSource());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(MultiPage<>), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((MultiPage<T>)b).SelectedItemChanged(n));

        readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        T _current;

        protected MultiPage()
        {
            _children.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (T p in e.OldItems) RemoveLogicalChild(p);
                if (e.NewItems != null) foreach (T p in e.NewItems) AddLogicalChild(p);
                if (e.Action == NotifyCollectionChangedAction.Reset) foreach (var p in InternalChildren.OfType<T>().ToList()) if (!_children.Contains(p)) RemoveLogicalChild(p);
                if (e.Action == NotifyCollectionChangedAction.Move) { InternalChildren.RemoveAll(x => x is T); InternalChildren.AddRange(_children); }
                if (_current == null || !_children.Contains(_current)) CurrentPage = _children.FirstOrDefault();
                OnPagesChanged(e);
            };
        }

        public IList<T> Children => _children;
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (_current == value) return;
                OnPropertyChanging();
                _current = value;
                OnPropertyChanged();
                OnCurrentPageChanged();
                if (value != null && ItemsSource == null) SetValueCore(SelectedItemProperty, value, false);
                Application.Current?.UpdateVisiblePages();
            }
        }

        public event EventHandler CurrentPageChanged;
        public event NotifyCollectionChangedEventHandler PagesChanged;
        protected virtual void OnCurrentPageChanged() => CurrentPageChanged?.Invoke(this, EventArgs.Empty);
        protected virtual void OnPagesChanged(NotifyCollectionChangedEventArgs e) => PagesChanged?.Invoke(this, e);
        protected virtual T CreateDefault(object item) => null;

        void BuildFromSource()
        {
            if (ItemsSource == null) return;
            _children.Clear();
            foreach (var item in ItemsSource)
            {
                var page = (ItemTemplate?.CreateFor(item, this) as T) ?? CreateDefault(item);
                if (page == null) continue;
                page.BindingContext = item;
                _children.Add(page);
            }
        }

        void SelectedItemChanged(object item)
        {
            if (item is T page && _children.Contains(page)) { CurrentPage = page; return; }
            var match = _children.FirstOrDefault(p => Equals(p.BindingContext, item));
            if (match != null) CurrentPage = match;
        }

        protected override bool OnBackButtonPressed() => CurrentPage?.SendBackButtonPressed() ?? false;

        internal override IEnumerable<Page> VisibleChildPages() { if (CurrentPage != null) yield return CurrentPage; }
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create("BarBackgroundColor", typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create("BarTextColor", typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create("SelectedTabColor", typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create("UnselectedTabColor", typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarBackgroundProperty = BindableProperty.Create("BarBackground", typeof(Brush), typeof(TabbedPage), null);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Color SelectedTabColor { get => (Color)GetValue(SelectedTabColorProperty); set => SetValue(SelectedTabColorProperty, value); }
        public Color UnselectedTabColor { get => (Color)GetValue(UnselectedTabColorProperty); set => SetValue(UnselectedTabColorProperty, value); }
        public Brush BarBackground { get => (Brush)GetValue(BarBackgroundProperty); set => SetValue(BarBackgroundProperty, value); }
        protected override Page CreateDefault(object item) => new Page { Title = item?.ToString() };
        public IPlatformElementConfiguration<T, TabbedPage> On<T>() where T : IConfigPlatform => new PlatformConfig<T, TabbedPage>(this);
    }


}
