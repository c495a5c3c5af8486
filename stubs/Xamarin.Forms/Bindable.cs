// Stand-in for Xamarin.Forms' bindable objects, properties and bindings (not served here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; }
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public static readonly object UnsetValue = new object();

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        internal BindingPropertyChangedDelegate PropertyChanged;
        internal BindingPropertyChangingDelegate PropertyChanging;
        internal CoerceValueDelegate CoerceValue;
        internal CreateDefaultValueDelegate DefaultValueCreator;

        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode,
            BindingPropertyChangedDelegate changed, BindingPropertyChangingDelegate changing, CoerceValueDelegate coerce,
            CreateDefaultValueDelegate creator, bool readOnly)
        {
            PropertyName = name; ReturnType = returnType; DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            DefaultValue = defaultValue;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            PropertyChanged = changed; PropertyChanging = changing; CoerceValue = coerce; DefaultValueCreator = creator; IsReadOnly = readOnly;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));

        public static BindablePropertyKey CreateAttachedReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => CreateReadOnly(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged, IDynamicResourceHandler
    {
        internal sealed class Slot
        {
            public object Value; public bool IsSet; public BindingExpression Binding; public string DynamicKey; public bool FromStyle;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        bool _contextSetExplicitly;

        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create("BindingContext", typeof(object), typeof(BindableObject), null,
                propertyChanged: (b, o, n) => b.BindingContextPropertyChanged());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set { _contextSetExplicitly = true; SetValue(BindingContextProperty, value); }
        }

        void BindingContextPropertyChanged()
        {
            foreach (var kv in new List<KeyValuePair<BindableProperty, Slot>>(_slots))
                if (kv.Key != BindingContextProperty && kv.Value.Binding != null && kv.Value.Binding.Binding.Source == null)
                    kv.Value.Binding.Apply();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        internal bool BindingContextIsInherited => !_contextSetExplicitly && !(_slots.TryGetValue(BindingContextProperty, out var s) && s.Binding != null);

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null || !bindable.BindingContextIsInherited) return;
            bindable.SetValueCore(BindingContextProperty, value, false);
        }

        internal Slot GetSlot(BindableProperty p, bool create)
        {
            if (!_slots.TryGetValue(p, out var s) && create) _slots[p] = s = new Slot();
            return s;
        }

        public object GetValue(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s != null && s.IsSet) return s.Value;
            if (property.DefaultValueCreator != null)
            {
                s = GetSlot(property, true);
                s.Value = property.DefaultValueCreator(this); s.IsSet = true;
                return s.Value;
            }
            return property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => GetSlot(property, false)?.IsSet == true;

        public void SetValue(BindableProperty property, object value)
        {
            if (property == BindingContextProperty) _contextSetExplicitly = true;
            SetValueCore(property, value, true);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value) => SetValueCore(propertyKey.BindableProperty, value, true);

        public void ClearValue(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s == null || !s.IsSet) return;
            var old = s.Value;
            var nv = property.DefaultValue;
            property.PropertyChanging?.Invoke(this, old, nv);
            OnPropertyChanging(property.PropertyName);
            s.IsSet = false; s.Value = null;
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, nv);
        }

        public void ClearValue(BindablePropertyKey propertyKey) => ClearValue(propertyKey.BindableProperty);

        internal void SetValueCore(BindableProperty property, object value, bool fromUser, bool fromBinding = false)
        {
            value = TypeConversion.To(value, property.ReturnType);
            if (value == null && property.ReturnType.IsValueType && Nullable.GetUnderlyingType(property.ReturnType) == null) value = property.DefaultValue;
            if (value != null && !property.ReturnType.IsInstanceOfType(value))
            {
                if (fromBinding) { TypeConversion.WarnOnce("binding: " + value.GetType().Name + " value does not fit " + property.PropertyName); return; }
                throw new ArgumentException("Value of type " + value.GetType().Name + " is not of type " + property.ReturnType.Name + " for " + property);
            }
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);
            var s = GetSlot(property, true);
            var old = s.IsSet ? s.Value : GetValue(property);
            if (fromUser && !fromBinding)
            {
                s.DynamicKey = null; s.FromStyle = false;
                if (s.Binding != null && (s.Binding.Binding.Mode == BindingMode.OneWay || s.Binding.Binding.Mode == BindingMode.OneTime
                    || s.Binding.Binding.Mode == BindingMode.Default && property.DefaultBindingMode == BindingMode.OneWay))
                { s.Binding.Detach(); s.Binding = null; }
            }
            if (Equals(old, value)) { s.Value = value; s.IsSet = true; return; }
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            s.Value = value; s.IsSet = true;
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
            if (!fromBinding && s.Binding != null) s.Binding.TargetChanged();
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null || binding == null) return;
            var s = GetSlot(targetProperty, true);
            s.Binding?.Detach();
            var b = binding as Binding ?? (binding as TemplateBindingProxy)?.Inner;
            if (b == null) return;
            s.Binding = new BindingExpression(this, targetProperty, b);
            s.Binding.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s?.Binding == null) return;
            s.Binding.Detach(); s.Binding = null;
        }

        public BindingBase GetBinding(BindableProperty property) => GetSlot(property, false)?.Binding?.Binding;

        public void SetDynamicResource(BindableProperty property, string key)
        {
            var s = GetSlot(property, true);
            s.DynamicKey = key;
            lock (_dynamicUsers)
            {
                if (!_dynamicUsers.TryGetValue(key, out var list)) _dynamicUsers[key] = list = new List<WeakReference<BindableObject>>();
                list.Add(new WeakReference<BindableObject>(this));
            }
            ApplyDynamicResource(property, s);
        }

        // objects with a {DynamicResource}, by key: they re-resolve it when a dictionary changes
        static readonly Dictionary<string, List<WeakReference<BindableObject>>> _dynamicUsers = new Dictionary<string, List<WeakReference<BindableObject>>>();

        static BindableObject()
        {
            ResourceDictionary.AnyChanged += key =>
            {
                var users = new List<BindableObject>();
                lock (_dynamicUsers)
                {
                    foreach (var kv in _dynamicUsers)
                    {
                        if (key != null && kv.Key != key) continue;
                        kv.Value.RemoveAll(w => !w.TryGetTarget(out _));
                        foreach (var w in kv.Value) if (w.TryGetTarget(out var b) && !users.Contains(b)) users.Add(b);
                    }
                }
                foreach (var b in users) b.RefreshDynamicResources();
            };
        }

        internal void ApplyDynamicResource(BindableProperty property, Slot s)
        {
            if (s.DynamicKey == null) return;
            if (ResourceLookup.TryFind(this, s.DynamicKey, out var v)) SetValueCore(property, v, false, true);
        }

        internal void RefreshDynamicResources()
        {
            foreach (var kv in new List<KeyValuePair<BindableProperty, Slot>>(_slots))
                if (kv.Value.DynamicKey != null) ApplyDynamicResource(kv.Key, kv.Value);
        }

        internal bool HasDynamicResource(BindableProperty property) => GetSlot(property, false)?.DynamicKey != null;

        protected void ApplyBindings()
        {
            foreach (var s in new List<Slot>(_slots.Values)) s.Binding?.Apply();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        public void UnapplyBindings()
        {
            foreach (var s in _slots.Values) s.Binding?.Detach();
        }

        internal IEnumerable<BindableProperty> SetProperties()
        {
            foreach (var kv in _slots) if (kv.Value.IsSet) yield return kv.Key;
        }
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
        public static void EnableCollectionSynchronization(IEnumerable collection, object context, CollectionSynchronizationCallback callback) { }
        public static void DisableCollectionSynchronization(IEnumerable collection) { }
    }

    public delegate void CollectionSynchronizationCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess);

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }
        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
    }

    // wraps a binding whose source is resolved elsewhere (kept for TemplateBinding-like uses)
    internal sealed class TemplateBindingProxy : BindingBase { public Binding Inner; }

    // A live binding between a target property and a path on the source (BindingContext unless Source is given).
    internal sealed class BindingExpression
    {
        readonly BindableObject _target;
        readonly BindableProperty _property;
        public readonly Binding Binding;
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler h)> _subs = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        readonly List<(System.Collections.Specialized.INotifyCollectionChanged obj, System.Collections.Specialized.NotifyCollectionChangedEventHandler h)> _csubs = new List<(System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Specialized.NotifyCollectionChangedEventHandler)>();
        object _leafOwner; string _leafPart; bool _updating;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            _target = target; _property = property; Binding = binding;
        }

        BindingMode Mode => Binding.Mode == BindingMode.Default ? _property.DefaultBindingMode : Binding.Mode;

        object Source => Binding.Source ?? _target.BindingContext;

        public void Detach()
        {
            foreach (var (o, h) in _subs) o.PropertyChanged -= h;
            foreach (var (o, h) in _csubs) o.CollectionChanged -= h;
            _subs.Clear(); _csubs.Clear();
        }

        public void Apply()
        {
            Detach();
            if (Mode == BindingMode.OneWayToSource) { _leafOwner = null; Walk(Source, false, out _); TargetChanged(); return; }
            var src = Source;
            object value;
            bool ok = Walk(src, Mode != BindingMode.OneTime, out value);
            if (!ok || value == null && src == null)
            {
                if (Binding.FallbackValue != null) value = Binding.FallbackValue;
                else if (!ok) value = _property.DefaultValue;
            }
            if (Binding.Converter != null)
                value = Binding.Converter.Convert(value, _property.ReturnType, Binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == null && Binding.TargetNullValue != null) value = Binding.TargetNullValue;
            if (Binding.StringFormat != null && value != null) value = string.Format(Binding.StringFormat, value);
            if (value == BindableProperty.UnsetValue) value = _property.DefaultValue;
            _updating = true;
            try { _target.SetValueCore(_property, value, false, true); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                TypeConversion.WarnOnce("binding " + Binding.Path + " -> " + _property.PropertyName + ": " + ex.Message);
            }
            finally { _updating = false; }
        }

        static string[] Split(string path)
        {
            path = (path ?? ".").Trim();
            if (path == "." || path == "") return new string[0];
            var parts = new List<string>();
            foreach (var raw in path.Split('.'))
            {
                var p = raw.Trim();
                int i = p.IndexOf('[');
                if (i < 0) { if (p.Length > 0) parts.Add(p); continue; }
                if (i > 0) parts.Add(p.Substring(0, i));
                while (i >= 0)
                {
                    int j = p.IndexOf(']', i);
                    parts.Add(p.Substring(i, j - i + 1));
                    i = p.IndexOf('[', j);
                }
            }
            return parts.ToArray();
        }

        bool Walk(object obj, bool subscribe, out object value)
        {
            var parts = Split(Binding.Path);
            value = obj;
            _leafOwner = null; _leafPart = null;
            for (int i = 0; i < parts.Length; i++)
            {
                if (obj == null) { value = null; return false; }
                if (subscribe) Subscribe(obj, parts[i]);
                if (i == parts.Length - 1) { _leafOwner = obj; _leafPart = parts[i]; }
                if (!TryGet(obj, parts[i], out obj)) { value = null; return false; }
            }
            value = obj;
            return true;
        }

        void Subscribe(object obj, string part)
        {
            if (obj is INotifyPropertyChanged npc)
            {
                string name = part.StartsWith("[") ? null : part;
                PropertyChangedEventHandler h = (s, e) =>
                {
                    if (_updating) return;
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || name == null && (e.PropertyName == "Item[]" || e.PropertyName.StartsWith("Item")))
                        MainLoop.RunOrPost(Apply);
                };
                npc.PropertyChanged += h; _subs.Add((npc, h));
            }
            if (part.StartsWith("[") && obj is System.Collections.Specialized.INotifyCollectionChanged ncc)
            {
                System.Collections.Specialized.NotifyCollectionChangedEventHandler h = (s, e) => MainLoop.RunOrPost(Apply);
                ncc.CollectionChanged += h; _csubs.Add((ncc, h));
            }
        }

        internal static bool TryGet(object obj, string part, out object result)
        {
            result = null;
            if (obj == null) return false;
            if (part.StartsWith("["))
            {
                var key = part.Substring(1, part.Length - 2);
                if (obj is IList list && int.TryParse(key, out int idx)) { if (idx < 0 || idx >= list.Count) return false; result = list[idx]; return true; }
                var idxProp = FindIndexer(obj.GetType());
                if (idxProp == null) return false;
                var pt = idxProp.GetIndexParameters()[0].ParameterType;
                try { result = idxProp.GetValue(obj, new[] { TypeConversion.To(key, pt) }); return true; } catch { return false; }
            }
            var prop = obj.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
                ?? FindProperty(obj.GetType(), part);
            if (prop != null && prop.GetIndexParameters().Length == 0) { try { result = prop.GetValue(obj); } catch (TargetInvocationException) { return false; } return true; }
            var field = obj.GetType().GetField(part, BindingFlags.Public | BindingFlags.Instance);
            if (field != null) { result = field.GetValue(obj); return true; }
            return false;
        }

        static PropertyInfo FindProperty(Type t, string name)
        {
            try { return t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance); }
            catch (AmbiguousMatchException)
            {
                for (var c = t; c != null; c = c.BaseType)
                {
                    var p = c.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (p != null) return p;
                }
                return null;
            }
        }

        static PropertyInfo FindIndexer(Type t)
        {
            foreach (var p in t.GetProperties()) if (p.GetIndexParameters().Length == 1) return p;
            return null;
        }

        public void TargetChanged()
        {
            if (_updating) return;
            var mode = Mode;
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            if (_leafOwner == null || _leafPart == null) return;
            var value = _target.GetValue(_property);
            var prop = _leafPart.StartsWith("[") ? null : FindProperty(_leafOwner.GetType(), _leafPart);
            if (prop == null || !prop.CanWrite) return;
            if (Binding.Converter != null) value = Binding.Converter.ConvertBack(value, prop.PropertyType, Binding.ConverterParameter, CultureInfo.CurrentUICulture);
            _updating = true;
            try { prop.SetValue(_leafOwner, TypeConversion.To(value, prop.PropertyType)); }
            catch (Exception) { }
            finally { _updating = false; }
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

        public static T GetPropertyIfSet<T>(this BindableObject bindableObject, BindableProperty bindableProperty, T returnIfNotSet)
            => bindableObject.IsSet(bindableProperty) ? (T)bindableObject.GetValue(bindableProperty) : returnIfNotSet;
    }
}
