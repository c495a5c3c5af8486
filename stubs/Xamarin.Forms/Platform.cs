// Stand-in for Xamarin.Forms.Xaml.Internals (service providers of compiled XAML), Xamarin.Forms.Shapes and Xamarin.Forms.PlatformConfiguration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Xaml.Internals
{
    public interface IProvideParentValues : IProvideValueTarget
    {
        IEnumerable<object> ParentObjects { get; }
    }

    public class SimpleValueTargetProvider : IProvideParentValues, IReferenceProvider
    {
        readonly object[] _objectAndParents;
        readonly INameScope _scope;
        internal Func<string, object> Finder;

        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty, INameScope scope)
        {
            _objectAndParents = objectAndParents ?? new object[0];
            TargetProperty = targetProperty;
            _scope = scope;
        }

        public object TargetObject => _objectAndParents.FirstOrDefault();
        public object TargetProperty { get; }
        public IEnumerable<object> ParentObjects => _objectAndParents;

        public object FindByName(string name)
        {
            var o = _scope?.FindByName(name) ?? Finder?.Invoke(name);
            if (o != null) return o;
            foreach (var p in _objectAndParents)
                if (p is BindableObject b && NameScope.GetNameScope(b) is INameScope ns && ns.FindByName(name) is object found) return found;
            return null;
        }
    }

    public class XamlServiceProvider : IServiceProvider
    {
        readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        public XamlServiceProvider() { }
        public void Add(Type type, object service) => _services[type] = service;
        public object GetService(Type serviceType) => _services.TryGetValue(serviceType, out var s) ? s : null;
        public IProvideValueTarget IProvideValueTarget { get => (IProvideValueTarget)GetService(typeof(IProvideValueTarget)); set => Add(typeof(IProvideValueTarget), value); }
        public IRootObjectProvider IRootObjectProvider { get => (IRootObjectProvider)GetService(typeof(IRootObjectProvider)); set => Add(typeof(IRootObjectProvider), value); }
        public IReferenceProvider IReferenceProvider { get => (IReferenceProvider)GetService(typeof(IReferenceProvider)); set => Add(typeof(IReferenceProvider), value); }
    }
}

namespace Xamarin.Forms.Shapes
{
    public abstract class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create("Fill", typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create("Stroke", typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create("StrokeThickness", typeof(double), typeof(Shape), 1.0);
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsElement = Xamarin.Forms.WebView;

    public enum ZoomControlsState { Enabled, Disabled }

    public static class WebView
    {
        public static readonly BindableProperty EnableZoomControlsProperty = BindableProperty.Create("EnableZoomControls", typeof(bool), typeof(FormsElement), false);
        public static readonly BindableProperty DisplayZoomControlsProperty = BindableProperty.Create("DisplayZoomControls", typeof(bool), typeof(FormsElement), true);
        public static bool GetEnableZoomControls(FormsElement element) => (bool)element.GetValue(EnableZoomControlsProperty);
        public static bool GetDisplayZoomControls(FormsElement element) => (bool)element.GetValue(DisplayZoomControlsProperty);
        public static IPlatformElementConfiguration<Android, FormsElement> EnableZoomControls(this IPlatformElementConfiguration<Android, FormsElement> config, bool value)
        { config.Element.SetValue(EnableZoomControlsProperty, value); return config; }
        public static IPlatformElementConfiguration<Android, FormsElement> DisplayZoomControls(this IPlatformElementConfiguration<Android, FormsElement> config, bool value)
        { config.Element.SetValue(DisplayZoomControlsProperty, value); return config; }
        public static bool ZoomControlsEnabled(this IPlatformElementConfiguration<Android, FormsElement> config) => GetEnableZoomControls(config.Element);
        public static bool ZoomControlsDisplayed(this IPlatformElementConfiguration<Android, FormsElement> config) => GetDisplayZoomControls(config.Element);
    }

    public enum ToolbarPlacement { Default, Top, Bottom }

    public static class TabbedPage
    {
        public static readonly BindableProperty ToolbarPlacementProperty = BindableProperty.Create("ToolbarPlacement", typeof(ToolbarPlacement), typeof(Xamarin.Forms.TabbedPage), ToolbarPlacement.Top);
        public static readonly BindableProperty IsSwipePagingEnabledProperty = BindableProperty.Create("IsSwipePagingEnabled", typeof(bool), typeof(Xamarin.Forms.TabbedPage), true);
        public static ToolbarPlacement GetToolbarPlacement(BindableObject element) => (ToolbarPlacement)element.GetValue(ToolbarPlacementProperty);
        public static void SetToolbarPlacement(BindableObject element, ToolbarPlacement value) => element.SetValue(ToolbarPlacementProperty, value);
        public static IPlatformElementConfiguration<Android, Xamarin.Forms.TabbedPage> SetToolbarPlacement(this IPlatformElementConfiguration<Android, Xamarin.Forms.TabbedPage> config, ToolbarPlacement value)
        { SetToolbarPlacement(config.Element, value); return config; }
        public static IPlatformElementConfiguration<Android, Xamarin.Forms.TabbedPage> SetIsSwipePagingEnabled(this IPlatformElementConfiguration<Android, Xamarin.Forms.TabbedPage> config, bool value)
        { config.Element.SetValue(IsSwipePagingEnabledProperty, value); return config; }
    }
}
