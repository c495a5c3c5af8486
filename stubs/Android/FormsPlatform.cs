// Stand-in for Xamarin.Forms.Platform.Android (with .AppCompat): the Forms activity that loads the app, Forms.Init
// (which hands the Forms stand-in its renderer factory), renderers made for the elements of a shown page (the one
// exported with [assembly: ExportRenderer] for the element's most derived type, else the platform's own for its
// kind) whose OnElementChanged runs with a native control, platform effects with their Control/Container/Element,
// and the colour conversion. Nothing is drawn: the native controls hold the state the renderers give them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Registrar.CreateRenderer = element => Platform.GetOrCreateRenderer(element, Context);
            IsInitialized = true;
        }
    }

    public class FormsAppCompatActivity : AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Xamarin.Forms.Application application;

        // The app becomes Application.Current and starts; the device shows its MainPage.
        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            if (!Forms.IsInitialized) throw new InvalidOperationException("Call Forms.Init() before LoadApplication");
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.Current = application;
            application.SendStart();
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            application?.SendSleep();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (paused) application?.SendResume();
            paused = false;
        }

        protected internal override void OnStop() { base.OnStop(); paused = true; }

        bool paused;

        // Back goes to the Forms app first (popping its pages); with nothing left to pop the app goes to the background.
        public override void OnBackPressed()
        {
            if (DeviceScreen.Back() != null) base.OnBackPressed();
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class FormsViewGroup : AViewGroup
    {
        public FormsViewGroup(Context context) : base(context) { }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= ElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null) Element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        void ElementPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            if (control != null) AddView(control);
        }

        protected virtual TNativeView CreateNativeControl() => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null) SetNativeControl(control);
            }
            if (e.NewElement != null && Control != null) UpdateNative();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Control != null && Element != null) UpdateNative();
        }

        // The native control takes the element's state.
        internal virtual void UpdateNative()
        {
            Control.Visibility = Element.IsVisible ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
        }
    }

    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context) { }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }
        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);
        internal override void UpdateNative() { base.UpdateNative(); Control.Text = Element.Text; }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context) { }
        protected LabelRenderer() : base(Forms.Context) { }
        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);
        internal override void UpdateNative() { base.UpdateNative(); Control.Text = Element.Text; }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        internal override void UpdateNative() { base.UpdateNative(); Control.Text = Element.Text; Control.Hint = Element.Placeholder; }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        internal override void UpdateNative() { base.UpdateNative(); Control.Text = Element.Text; Control.Hint = Element.Placeholder; }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer(Context context) : base(context) { }
        protected override global::Android.Widget.SearchView CreateNativeControl() => new global::Android.Widget.SearchView(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }
        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);
        internal override void UpdateNative()
        {
            base.UpdateNative();
            if (Element.Source is UrlWebViewSource url && url.Url != Control.Url) Control.LoadUrl(url.Url);
        }
    }

    public class SwitchRenderer : ViewRenderer<Switch, AndroidX.AppCompat.Widget.SwitchCompat>
    {
        public SwitchRenderer(Context context) : base(context) { }
        protected override AndroidX.AppCompat.Widget.SwitchCompat CreateNativeControl()
        {
            var s = new AndroidX.AppCompat.Widget.SwitchCompat(Context);
            s.CheckedChange += (o, e) => { if (Element != null && Element.IsToggled != e.IsChecked) ((IElementController)Element).SetValueFromRenderer(Switch.IsToggledProperty, e.IsChecked); };
            return s;
        }
        internal override void UpdateNative() { base.UpdateNative(); Control.Checked = Element.IsToggled; }
    }

    public class ImageButtonRenderer : ViewRenderer<ImageButton, global::Android.Widget.ImageButton>
    {
        public ImageButtonRenderer(Context context) : base(context) { }
        protected override global::Android.Widget.ImageButton CreateNativeControl() => new global::Android.Widget.ImageButton(Context);
    }

    // The list's native rows: one for each item of the element's ItemsSource.
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.ListView CreateNativeControl()
        {
            var list = new global::Android.Widget.ListView(Context);
            list.Adapter = new global::Android.Widget.ItemsAdapter(Items);
            return list;
        }

        IList<object> Items()
        {
            var source = Element?.ItemsSource;
            if (source == null) return new List<object>();
            var items = new List<object>();
            foreach (var x in source)
            {
                // A grouped list shows each group's items.
                if (Element.IsGroupingEnabled && x is IEnumerable group && !(x is string)) foreach (var y in group) items.Add(y);
                else items.Add(x);
            }
            return items;
        }

        System.Collections.Specialized.INotifyCollectionChanged watched;

        internal override void UpdateNative()
        {
            base.UpdateNative();
            if (!ReferenceEquals(watched, Element.ItemsSource))
            {
                if (watched != null) watched.CollectionChanged -= ItemsChanged;
                watched = Element.ItemsSource as System.Collections.Specialized.INotifyCollectionChanged;
                if (watched != null) watched.CollectionChanged += ItemsChanged;
            }
            Control.SyncRows();
        }

        void ItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => MainLoop.RunOrPost(() => Control?.SyncRows());
    }

    public class PlatformEffect<TContainer, TControl> : Effect where TContainer : AViewGroup where TControl : AView
    {
        // The native views of the element's renderer (made now if the page has not been shown yet).
        IVisualElementRenderer Renderer => Element is VisualElement v ? Platform.GetOrCreateRenderer(v, Forms.Context) : null;
        public TContainer Container => Renderer?.View as TContainer;
        public TControl Control => Renderer?.View is AView view ? ControlOf(view) as TControl : null;

        static AView ControlOf(AView rendererView)
        {
            var p = rendererView.GetType().GetProperty("Control", BindingFlags.Public | BindingFlags.Instance);
            return p?.GetValue(rendererView) as AView;
        }

        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView> { }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        static readonly Dictionary<Type, Type> builtIn = new Dictionary<Type, Type>
        {
            [typeof(Button)] = typeof(ButtonRenderer),
            [typeof(Label)] = typeof(LabelRenderer),
            [typeof(Entry)] = typeof(EntryRenderer),
            [typeof(Editor)] = typeof(EditorRenderer),
            [typeof(SearchBar)] = typeof(SearchBarRenderer),
            [typeof(WebView)] = typeof(WebViewRenderer),
            [typeof(Switch)] = typeof(SwitchRenderer),
            [typeof(ImageButton)] = typeof(ImageButtonRenderer),
            [typeof(ListView)] = typeof(ListViewRenderer),
            [typeof(Picker)] = typeof(AppCompat.PickerRenderer),
            [typeof(TabbedPage)] = typeof(AppCompat.TabbedPageRenderer),
        };

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            element != null && renderers.TryGetValue(element, out var r) ? r : null;

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.AddOrUpdate(element, renderer);
            element.Renderer = renderer;
        }

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var type = RendererType(element.GetType());
            var ctor = type.GetConstructor(new[] { typeof(Context) });
            var renderer = (IVisualElementRenderer)(ctor != null ? ctor.Invoke(new object[] { context }) : Activator.CreateInstance(type, true));
            renderer.SetElement(element);
            return renderer;
        }

        internal static IVisualElementRenderer GetOrCreateRenderer(VisualElement element, Context context)
        {
            var renderer = GetRenderer(element);
            if (renderer != null) return renderer;
            renderer = CreateRendererWithContext(element, context ?? global::Android.App.Application.Context);
            SetRenderer(element, renderer);
            return renderer;
        }

        static Dictionary<Type, Type> exports;

        // The renderer exported for the element's most derived type, else the platform's own for its kind.
        // ([assembly: ExportRenderer(typeof(Element), typeof(Renderer))]: of its two types, the renderer is the one that renders.)
        static Type RendererType(Type elementType)
        {
            exports ??= Registrar.Assemblies()
                .SelectMany(a => { try { return a.GetCustomAttributes<ExportRendererAttribute>(); } catch { return Enumerable.Empty<ExportRendererAttribute>(); } })
                .Select(e => typeof(IVisualElementRenderer).IsAssignableFrom(e.Target) ? (element: e.Handler, renderer: e.Target) : (element: e.Target, renderer: e.Handler))
                .GroupBy(e => e.element).ToDictionary(g => g.Key, g => g.Last().renderer);
            for (var t = elementType; t != null; t = t.BaseType)
            {
                if (exports.TryGetValue(t, out var exported)) return exported;
                if (builtIn.TryGetValue(t, out var own)) return own;
            }
            return typeof(DefaultRenderer);
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault) return global::Android.Graphics.Color.Black;
            return new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context) { Focusable = true };
        internal override void UpdateNative()
        {
            base.UpdateNative();
            Control.Text = Element.SelectedIndex >= 0 && Element.SelectedIndex < Element.Items.Count ? Element.Items[Element.SelectedIndex] : "";
            Control.Hint = Element.Title;
        }
    }

    // The tabs of the page: a tab layout added as the renderer's child, one tab for each child page.
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            var tabs = Children.OfType<Google.Android.Material.Tabs.TabLayout>().FirstOrDefault();
            if (tabs == null)
            {
                tabs = new Google.Android.Material.Tabs.TabLayout(Context);
                AddView(tabs);
            }
            tabs.SetTabs(e.NewElement.Children.Select(p => p.Title));
        }
    }
}
