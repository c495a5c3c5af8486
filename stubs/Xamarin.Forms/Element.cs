// Stand-in for Xamarin.Forms' element tree: Element, VisualElement, View, gestures and effects attached to elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface IElementController
    {
        void SetValueFromRenderer(BindableProperty property, object value);
        void SetValueFromRenderer(BindablePropertyKey propertyKey, object value);
    }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    public interface IConfigPlatform { }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement> where TPlatform : IConfigPlatform where TElement : Element { }
    public interface IConfigElement<out T> where T : Element { T Element { get; } }

    internal sealed class PlatformConfig<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformConfig(TElement element) { Element = element; }
        public TElement Element { get; }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public abstract class Element : BindableObject, IElementController, INameScope
    {
        Element _parent;
        internal readonly List<Element> InternalChildren = new List<Element>();
        IList<Effect> _effects;
        string _styleId;

        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create("ClassId", typeof(string), typeof(Element), null);
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create("AutomationId", typeof(string), typeof(Element), null);

        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string StyleId { get => _styleId; set { if (_styleId == value) return; _styleId = value; OnPropertyChanged(); } }
        public Guid Id { get; } = Guid.NewGuid();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler<ElementEventArgs> DescendantAdded;
        public event EventHandler<ElementEventArgs> DescendantRemoved;
        public event EventHandler ParentChanged;
        public event EventHandler ParentChanging;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                ParentChanging?.Invoke(this, EventArgs.Empty);
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                if (value != null) SetInheritedBindingContext(this, value.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
                ParentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Element RealParent => _parent;

        protected virtual void OnParentSet()
        {
            ResourcesChanged();
        }

        // re-resolves dynamic resources and implicit styles for this element and its descendants
        internal virtual void ResourcesChanged()
        {
            RefreshDynamicResources();
            (this as VisualElement)?.ApplyImplicitStyle();
            foreach (var c in LogicalChildrenList()) c.ResourcesChanged();
        }

        public IReadOnlyList<Element> LogicalChildren => LogicalChildrenList();

        internal virtual IReadOnlyList<Element> LogicalChildrenList() => InternalChildren;

        internal IEnumerable<Element> Descendants()
        {
            foreach (var c in LogicalChildrenList().ToList())
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        public IEnumerable<Element> VisualDescendants() => Descendants();

        protected internal void AddLogicalChild(Element child)
        {
            if (child == null || InternalChildren.Contains(child)) return;
            InternalChildren.Add(child);
            OnChildAdded(child);
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !InternalChildren.Remove(child)) return;
            OnChildRemoved(child, InternalChildren.Count);
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            if (this is VisualElement me && me.Width >= 0 && child is VisualElement ce && ce.Width < 0)
                VisualElement.LayoutOne(ce, me.ChildArea.Width, me.ChildArea.Height);
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
            for (var e = this; e != null; e = e.Parent) e.DescendantAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            if (child.Parent == this) child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
            for (var e = this; e != null; e = e.Parent) e.DescendantRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var c in LogicalChildrenList().ToList()) SetInheritedBindingContext(c, ctx);
            foreach (var e in Effects) (e as Effect)?.SendOnElementPropertyChanged(new PropertyChangedEventArgs("BindingContext"));
            base.OnBindingContextChanged();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (_effects != null)
                foreach (var e in _effects.ToList()) e.SendOnElementPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public IList<Effect> Effects
        {
            get
            {
                if (_effects == null)
                {
                    var list = new ObservableCollection<Effect>();
                    list.CollectionChanged += (s, e) =>
                    {
                        if (e.OldItems != null) foreach (Effect x in e.OldItems) x.ClearEffect();
                        if (e.NewItems != null) foreach (Effect x in e.NewItems) x.AttachTo(this);
                    };
                    _effects = list;
                }
                return _effects;
            }
        }

        public void SetValueFromRenderer(BindableProperty property, object value) => SetValueCore(property, value, false);
        public void SetValueFromRenderer(BindablePropertyKey propertyKey, object value) => SetValueCore(propertyKey.BindableProperty, value, false);

        // name scopes
        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var ns = NameScope.GetNameScope(e);
                if (ns != null) return ns.FindByName(name);
            }
            return null;
        }

        void INameScope.RegisterName(string name, object scopedElement)
        {
            var ns = NameScope.GetNameScope(this) as INameScope;
            if (ns == null) NameScope.SetNameScope(this, ns = new NameScope());
            ns.RegisterName(name, scopedElement);
        }

        void INameScope.UnregisterName(string name) => (NameScope.GetNameScope(this) as INameScope)?.UnregisterName(name);

        public virtual string KindName => GetType().Name;
    }

    public abstract class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create("Style", typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).StyleChanged((Style)o, (Style)n));

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public IList<string> StyleClass { get; set; }
        public IList<string> @class { get => StyleClass; set => StyleClass = value; }

        internal virtual void StyleChanged(Style oldStyle, Style newStyle)
        {
            oldStyle?.Unapply(this);
            newStyle?.Apply(this);
        }

        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                    if (e is Page p && (p.Parent == null || p.Parent is Application || p.Parent is NavigationPage || p.Parent is MultiPageBase || p.IsModalRoot))
                        return p.NavigationProxy;
                return this is Page pg ? pg.NavigationProxy : NavigationProxy.Detached;
            }
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public partial class VisualElement : NavigableElement
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create("Background", typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create("IsVisible", typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create("Opacity", typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create("WidthRequest", typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create("HeightRequest", typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create("MinimumWidthRequest", typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create("MinimumHeightRequest", typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create("InputTransparent", typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create("Rotation", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty RotationXProperty = BindableProperty.Create("RotationX", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty RotationYProperty = BindableProperty.Create("RotationY", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create("Scale", typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty ScaleXProperty = BindableProperty.Create("ScaleX", typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty ScaleYProperty = BindableProperty.Create("ScaleY", typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create("TranslationX", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create("TranslationY", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create("AnchorX", typeof(double), typeof(VisualElement), 0.5);
        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create("AnchorY", typeof(double), typeof(VisualElement), 0.5);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create("FlowDirection", typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        public static readonly BindableProperty VisualProperty = BindableProperty.Create("Visual", typeof(object), typeof(VisualElement), null);
        public static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly("IsFocused", typeof(bool), typeof(VisualElement), false,
            propertyChanged: (b, o, n) => ((VisualElement)b).FocusChanged((bool)n));
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;
        public static readonly BindableProperty XProperty = BindableProperty.Create("X", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty YProperty = BindableProperty.Create("Y", typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty WidthProperty = BindableProperty.Create("Width", typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty HeightProperty = BindableProperty.Create("Height", typeof(double), typeof(VisualElement), -1.0);

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double RotationX { get => (double)GetValue(RotationXProperty); set => SetValue(RotationXProperty, value); }
        public double RotationY { get => (double)GetValue(RotationYProperty); set => SetValue(RotationYProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
        public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
        public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public object Visual { get => GetValue(VisualProperty); set => SetValue(VisualProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);
        public double X => (double)GetValue(XProperty);
        public double Y => (double)GetValue(YProperty);
        public double Width => (double)GetValue(WidthProperty);
        public double Height => (double)GetValue(HeightProperty);
        public Rectangle Bounds => new Rectangle(X, Y, Width, Height);
        ObservableCollection<Behavior> _behaviors;
        public IList<Behavior> Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new ObservableCollection<Behavior>();
                    _behaviors.CollectionChanged += (s, e) =>
                    {
                        if (e.OldItems != null) foreach (Behavior b in e.OldItems) b.DetachFrom(this);
                        if (e.NewItems != null) foreach (Behavior b in e.NewItems) b.AttachTo(this);
                    };
                }
                return _behaviors;
            }
        }
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        ResourceDictionary _resources;
        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null) { _resources = new ResourceDictionary(); _resources.Owner = this; }
                return _resources;
            }
            set { _resources = value; if (value != null) value.Owner = this; ResourcesChanged(); }
        }
        internal ResourceDictionary ResourcesIfAny => _resources;

        public event EventHandler SizeChanged;
        public event EventHandler MeasureInvalidated;
        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler ChildrenReordered;
        public event EventHandler<FocusRequestArgs> FocusChangeRequested;

        // renderer made for this element by the platform (Registrar.CreateRenderer)
        internal bool RendererCreated;
        public object Renderer { get; set; }

        void FocusChanged(bool focused)
        {
            if (focused) Focused?.Invoke(this, new FocusEventArgs(this, true));
            else Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        public bool Focus()
        {
            if (!IsEnabled || !IsVisible) return false;
            FocusChangeRequested?.Invoke(this, new FocusRequestArgs { Focus = true });
            SetValueCore(IsFocusedProperty, true, false);
            return true;
        }

        public void Unfocus()
        {
            FocusChangeRequested?.Invoke(this, new FocusRequestArgs { Focus = false });
            SetValueCore(IsFocusedProperty, false, false);
        }

        Style _implicitStyle;
        internal void ApplyImplicitStyle()
        {
            Style found = null;
            for (var t = GetType(); t != null && t != typeof(Element) && found == null; t = t.BaseType)
                if (ResourceLookup.TryFind(this, t.FullName, out var v) && v is Style st && (t == GetType() || st.ApplyToDerivedTypes))
                    found = st;
            if (found == _implicitStyle) return;
            _implicitStyle?.Unapply(this);
            _implicitStyle = found;
            found?.Apply(this);
            if (Style != null) Style.Apply(this);
        }

        // layout: elements get sizes when their page is shown; nothing is drawn
        public void Layout(Rectangle bounds)
        {
            bool changed = bounds.Width != Width || bounds.Height != Height;
            SetValueCore(XProperty, bounds.X, false);
            SetValueCore(YProperty, bounds.Y, false);
            SetValueCore(WidthProperty, bounds.Width, false);
            SetValueCore(HeightProperty, bounds.Height, false);
            if (changed)
            {
                OnSizeAllocated(bounds.Width, bounds.Height);
                SizeChanged?.Invoke(this, EventArgs.Empty);
            }
            LayoutChildrenInternal(bounds.Width, bounds.Height);
        }

        internal virtual void LayoutChildrenInternal(double width, double height)
        {
            foreach (var c in LogicalChildrenList().OfType<VisualElement>().ToList()) LayoutOne(c, width, height);
        }

        internal static void LayoutOne(VisualElement c, double width, double height)
        {
            var m = (c as View)?.Margin ?? default;
            double w = c.WidthRequest >= 0 ? c.WidthRequest : Math.Max(0, width - m.HorizontalThickness);
            double h = c.HeightRequest >= 0 ? c.HeightRequest : Math.Max(0, c is Layout || c is ItemsViewBase || c is ScrollView || c is Page ? height - m.VerticalThickness : 40);
            c.Layout(new Rectangle(m.Left, m.Top, w, h));
        }

        // the room this element gives its children (after padding)
        internal virtual Size ChildArea => new Size(Width, Height);

        protected virtual void OnSizeAllocated(double width, double height) { }

        public virtual SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
        {
            double w = WidthRequest >= 0 ? WidthRequest : Math.Min(Width >= 0 ? Width : widthConstraint, widthConstraint);
            double h = HeightRequest >= 0 ? HeightRequest : Math.Min(Height >= 0 ? Height : 40, heightConstraint);
            return new SizeRequest(new Size(w, h));
        }

        [Obsolete] public virtual SizeRequest GetSizeRequest(double widthConstraint, double heightConstraint) => Measure(widthConstraint, heightConstraint);
        protected virtual SizeRequest OnMeasure(double widthConstraint, double heightConstraint) => Measure(widthConstraint, heightConstraint);

        protected void InvalidateMeasure() => MeasureInvalidated?.Invoke(this, EventArgs.Empty);
        protected virtual void InvalidateMeasureOverride() => InvalidateMeasure();
        protected virtual void OnChildrenReordered() => ChildrenReordered?.Invoke(this, EventArgs.Empty);

        public void BatchBegin() { }
        public void BatchCommit() { }

        public class VisibilityConverter : TypeConverter
        {
            public override object ConvertFromInvariantString(string value)
                => value.Trim().Equals("Collapse", StringComparison.OrdinalIgnoreCase) || value.Trim().Equals("Hidden", StringComparison.OrdinalIgnoreCase) ? false
                   : value.Trim().Equals("Visible", StringComparison.OrdinalIgnoreCase) || bool.Parse(value.Trim());
        }

        public class FocusRequestArgs : EventArgs
        {
            public bool Focus { get; set; }
            public bool Result { get; set; }
        }
    }

    [Flags] public enum MeasureFlags { None = 0, IncludeMargins = 1 }

    public partial class View : VisualElement, IViewController
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create("HorizontalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create("VerticalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create("Margin", typeof(Thickness), typeof(View), default(Thickness));

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

        readonly ObservableCollection<IGestureRecognizer> _gestures = new ObservableCollection<IGestureRecognizer>();
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;

        public View()
        {
            _gestures.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (var g in e.NewItems.OfType<GestureRecognizer>()) { g.Parent = this; }
                if (e.OldItems != null) foreach (var g in e.OldItems.OfType<GestureRecognizer>()) if (g.Parent == this) g.Parent = null;
            };
        }

        internal override IReadOnlyList<Element> LogicalChildrenList()
        {
            if (_gestures.Count == 0) return InternalChildren;
            return InternalChildren.Concat(_gestures.OfType<Element>()).ToList();
        }
    }

    public interface IViewController { }

    // animations run to their end at once: nothing is drawn
    public static class ViewExtensions
    {
        static Task<bool> Done() => Task.FromResult(true);
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null) { view.Opacity = opacity; return Done(); }
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null) { view.Scale = scale; return Done(); }
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null) { view.TranslationX = x; view.TranslationY = y; return Done(); }
    }

    public class Easing
    {
        readonly Func<double, double> _f;
        public Easing(Func<double, double> easingFunc) { _f = easingFunc; }
        public double Ease(double v) => _f(v);
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2 + 0.5);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2, 3) / 2 : (Math.Pow((x - 1) * 2, 3) + 2) / 2);
    }




    public abstract class Brush : Element
    {
        public static Brush Default => new SolidColorBrush(Color.Default);
        public static Brush Transparent => new SolidColorBrush(Color.Transparent);
        public virtual bool IsEmpty => true;
        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
    }

    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(SolidColorBrush), Color.Default);
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public override bool IsEmpty => Color.IsDefault;
    }

    public abstract class Behavior : BindableObject
    {
        public BindableObject AssociatedObject { get; private set; }
        internal void AttachTo(BindableObject bindable) { AssociatedObject = bindable; OnAttachedTo(bindable); }
        internal void DetachFrom(BindableObject bindable) { OnDetachingFrom(bindable); AssociatedObject = null; }
        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
        protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
        protected virtual void OnAttachedTo(T bindable) { }
        protected virtual void OnDetachingFrom(T bindable) { }
    }

    public abstract class TriggerBase : BindableObject
    {
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }


}
