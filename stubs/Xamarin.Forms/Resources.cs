// Stand-in for Xamarin.Forms' resources, styles, name scopes, visual states, gestures, commands and effects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();
        internal object Owner;
        internal ResourceDictionary ParentDictionary;
        Type _mergedWith;
        Uri _source;

        // raised for any change of any dictionary: elements re-resolve their dynamic resources
        internal static event Action<string> AnyChanged;

        public ResourceDictionary()
        {
            _merged.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (ResourceDictionary d in e.NewItems) d.ParentDictionary = this;
                Changed(null);
            };
        }

        // key null: anything may have changed
        internal void Changed(string key)
        {
            AnyChanged?.Invoke(key);
            if (key == null || _inner.TryGetValue(key, out var v) && v is Style)
            {
                // implicit styles may have changed: elements look theirs up again
                var d = this;
                while (d.Owner == null && d.ParentDictionary != null) d = d.ParentDictionary;
                (d.Owner as Element)?.ResourcesChanged();
            }
        }

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;

        public Type MergedWith
        {
            get => _mergedWith;
            set { _mergedWith = value; if (value != null) _merged.Add((ResourceDictionary)Activator.CreateInstance(value)); }
        }

        public Uri Source { get => _source; set => _source = value; }
        // loads the dictionary of the .xaml at resourcePath in assembly (its x:Class when it has one) and merges it into this one
        public void SetAndLoadSource(Uri value, string resourcePath, Assembly assembly, object lineInfo)
        {
            _source = value;
            var xaml = Xaml.XamlLoader.FindXamlBySource(assembly, resourcePath);
            if (xaml == null) throw new Xaml.XamlParseException("No embedded XAML at " + resourcePath);
            var cls = System.Text.RegularExpressions.Regex.Match(xaml, @"x:Class\s*=\s*""([^""]+)""");
            var type = cls.Success ? assembly.GetType(cls.Groups[1].Value) : null;
            ResourceDictionary loaded;
            if (type != null) loaded = (ResourceDictionary)Activator.CreateInstance(type);
            else { loaded = new ResourceDictionary(); Xaml.XamlLoader.Load(loaded, xaml, assembly); }
            _merged.Add(loaded);
        }

        public void Add(string key, object value) { _inner[key] = value; Changed(key); }
        public void Add(Style style) => Add(style.Class ?? style.TargetType.FullName, style);
        public void Add(ResourceDictionary mergedResourceDictionary) => _merged.Add(mergedResourceDictionary);

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException("The resource '" + key + "' is not present in the dictionary.");
            }
            set { _inner[key] = value; Changed(key); }
        }

        public bool TryGetValue(string key, out object value)
        {
            if (key != null && _inner.TryGetValue(key, out value)) return true;
            for (int i = _merged.Count - 1; i >= 0; i--)
                if (_merged[i] != null && _merged[i].TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) { var r = _inner.Remove(key); if (r) Changed(key); return r; }
        public void Clear() { _inner.Clear(); Changed(null); }
        public int Count => _inner.Count;
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public bool IsReadOnly => false;
        public void Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        public bool Remove(KeyValuePair<string, object> item) => Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // finds a resource key from an element up its parents to the application
    internal static class ResourceLookup
    {
        public static bool TryFind(object start, string key, out object value)
        {
            for (var e = start as Element; e != null; e = e.Parent)
            {
                var rd = (e as VisualElement)?.ResourcesIfAny ?? (e as Application)?.ResourcesIfAny;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current;
            if (app?.ResourcesIfAny != null && app.ResourcesIfAny.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        internal void Apply(BindableObject target)
        {
            if (Property == null) return;
            var t = target;
            if (TargetName != null && target is Element el) t = el.FindByName(TargetName) as BindableObject ?? target;
            if (Value is Xaml.DynamicResourceExtension dr) t.SetDynamicResource(Property, dr.Key);
            else if (Value is BindingBase b) t.SetBinding(Property, b);
            else t.SetValueCore(Property, Value, false);
        }
    }

    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public bool CanCascade { get; set; }
        public string Class { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        internal void Apply(BindableObject target)
        {
            var baseStyle = BasedOn;
            if (baseStyle == null && BaseResourceKey != null && ResourceLookup.TryFind(target, BaseResourceKey, out var b)) baseStyle = b as Style;
            baseStyle?.Apply(target);
            foreach (var s in Setters)
            {
                // a value set on the element itself wins over the style
                if (s.Property != null && target.IsSet(s.Property) && !target.GetSlot(s.Property, true).FromStyle) continue;
                s.Apply(target);
                if (s.Property != null) target.GetSlot(s.Property, true).FromStyle = true;
            }
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var s in Setters)
                if (s.Property != null && target.GetSlot(s.Property, false)?.FromStyle == true) { target.ClearValue(s.Property); target.GetSlot(s.Property, true).FromStyle = false; }
        }
    }

    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) { if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value); }

        public object FindByName(string name) => name != null && _names.TryGetValue(name, out var o) ? o : null;
        void INameScope.RegisterName(string name, object scopedElement) { _names[name] = scopedElement; }
        void INameScope.UnregisterName(string name) { _names.Remove(name); }
        public void RegisterName(string name, object scopedElement) { _names[name] = scopedElement; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            var o = element.FindByName(name);
            return o is T t ? t : default;
        }
    }

    public class VisualStateManager
    {
        public static class CommonStates
        {
            public const string Normal = "Normal";
            public const string Disabled = "Disabled";
            public const string Focused = "Focused";
            public const string Selected = "Selected";
        }
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
            defaultValueCreator: b => new VisualStateGroupList());
        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);

        public static bool GoToState(VisualElement visualElement, string name)
        {
            if (!visualElement.IsSet(VisualStateGroupsProperty)) return false;
            foreach (var g in GetVisualStateGroups(visualElement))
            {
                var st = g.States.FirstOrDefault(s => s.Name == name);
                if (st == null) continue;
                g.CurrentState = st;
                foreach (var s in st.Setters) s.Apply(visualElement);
                return true;
            }
            return false;
        }
    }

    public class VisualStateGroupList : List<VisualStateGroup> { }

    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; internal set; }
        public Type TargetType { get; set; }
    }

    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Type TargetType { get; set; }
    }

    // ---- commands ----
    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;
        public Command(Action<object> execute) { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { _canExecute = canExecute; }
        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute()) { }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);
        public void Execute(object parameter) => _execute(parameter);
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute(o == null ? default : (T)TypeConversion.To(o, typeof(T)))) { }
        public Command(Action<T> execute, Func<T, bool> canExecute)
            : base(o => execute(o == null ? default : (T)TypeConversion.To(o, typeof(T))), o => canExecute(o == null ? default : (T)TypeConversion.To(o, typeof(T)))) { }
    }

    // ---- gestures ----
    public interface IGestureRecognizer : INotifyPropertyChanged { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create("NumberOfTapsRequired", typeof(int), typeof(TapGestureRecognizer), 1);
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }
        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }







    // ---- effects ----
    public abstract class Effect
    {
        public Element Element { get; internal set; }
        public bool IsAttached { get; private set; }
        public string ResolveId { get; internal set; }

        protected abstract void OnAttached();
        protected abstract void OnDetached();

        internal void AttachTo(Element element)
        {
            Element = element;
            SendAttached();
        }

        internal void ClearEffect()
        {
            if (IsAttached) SendDetached();
            Element = null;
        }

        public virtual void SendAttached()
        {
            if (IsAttached) return;
            OnAttached();
            IsAttached = true;
        }

        public virtual void SendDetached()
        {
            if (!IsAttached) return;
            OnDetached();
            IsAttached = false;
        }

        public virtual void SendOnElementPropertyChanged(PropertyChangedEventArgs args) { }

        public static Effect Resolve(string name)
        {
            var t = Registrar.GetEffectType(name);
            Effect e = t != null ? (Effect)Activator.CreateInstance(t) : new NullEffect();
            e.ResolveId = name;
            return e;
        }
    }

    internal sealed class NullEffect : Effect
    {
        protected override void OnAttached() { }
        protected override void OnDetached() { }
    }

    public class RoutingEffect : Effect
    {
        internal readonly Effect Inner;
        protected RoutingEffect(string effectId) { Inner = Resolve(effectId); ResolveId = effectId; }

        protected override void OnAttached() { }
        protected override void OnDetached() { }

        public override void SendAttached()
        {
            Inner.Element = Element;
            Inner.SendAttached();
            base.SendAttached();
        }

        public override void SendDetached()
        {
            Inner.SendDetached();
            base.SendDetached();
        }

        public override void SendOnElementPropertyChanged(PropertyChangedEventArgs args) => Inner.SendOnElementPropertyChanged(args);
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { ShortName = name; }
        public string ShortName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName) { Type = effectType; Id = uniqueName; }
        public Type Type { get; }
        public string Id { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : this(handler, target) { }
        public Type Handler { get; }
        public Type Target { get; }
    }
}
