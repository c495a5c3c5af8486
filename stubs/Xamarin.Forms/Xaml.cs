// Stand-in for Xamarin.Forms' XAML: the runtime loader (LoadFromXaml) and the markup extensions it understands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, Exception inner) : base(message, inner) { }
    }

    public interface IMarkupExtension { object ProvideValue(IServiceProvider serviceProvider); }
    public interface IMarkupExtension<out T> : IMarkupExtension { new T ProvideValue(IServiceProvider serviceProvider); }
    public interface IProvideValueTarget { object TargetObject { get; } object TargetProperty { get; } }
    public interface IRootObjectProvider { object RootObject { get; } }
    public interface IReferenceProvider { object FindByName(string name); }
    public interface IXamlTypeResolver { Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null); bool TryResolve(string qualifiedTypeName, out Type type); }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = XamlLoader.FindXaml(callingType);
            if (xaml == null) throw new XamlParseException("No embedded XAML with x:Class=\"" + callingType.FullName + "\" in " + callingType.Assembly.GetName().Name);
            XamlLoader.Load(view, xaml, callingType.Assembly);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml, view.GetType().Assembly);
            return view;
        }
    }

    // ---- markup extensions ----
    [ContentProperty("Key")]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null) throw new XamlParseException("you must specify a key in {StaticResource}");
            var parents = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideParentValues)?.ParentObjects;
            if (XamlLoader.TryFindResource(parents, Key, out var value)) return value;
            throw new XamlParseException("StaticResource not found for key " + Key);
        }
    }

    [ContentProperty("Key")]
    public sealed class DynamicResourceExtension : IMarkupExtension<DynamicResource>
    {
        public string Key { get; set; }
        public DynamicResource ProvideValue(IServiceProvider serviceProvider) => new DynamicResource(Key);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty("Path")]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
            => new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source) { TargetNullValue = TargetNullValue, FallbackValue = FallbackValue, UpdateSourceEventName = UpdateSourceEventName };
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty("Member")]
    public class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            int dot = Member.LastIndexOf('.');
            var type = resolver?.Resolve(Member.Substring(0, dot)) ?? XamlLoader.ResolveTypeName(Member.Substring(0, dot), null);
            return XamlLoader.StaticMember(type, Member.Substring(dot + 1));
        }
    }

    [ContentProperty("Name")]
    public class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var r = serviceProvider?.GetService(typeof(IReferenceProvider)) as IReferenceProvider;
            var o = r?.FindByName(Name);
            if (o == null) throw new XamlParseException("Can not find the object referenced by `" + Name + "`");
            return o;
        }
    }

    [ContentProperty("TypeName")]
    public class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }
        public Type ProvideValue(IServiceProvider serviceProvider)
        {
            var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            return resolver?.Resolve(TypeName) ?? XamlLoader.ResolveTypeName(TypeName, null);
        }
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    public class FontImageExtension : IMarkupExtension<ImageSource>
    {
        public string FontFamily { get; set; }
        public string Glyph { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; } = 30;
        public ImageSource ProvideValue(IServiceProvider serviceProvider) => new FontImageSource { FontFamily = FontFamily, Glyph = Glyph, Color = Color, Size = Size };
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object iOS { get; set; }
        public object UWP { get; set; }
        public object macOS { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var v = Android ?? Default;
            return Converter != null ? Converter.Convert(v, typeof(object), ConverterParameter, CultureInfo.CurrentUICulture) : v;
        }
    }

    public class OnIdiomExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Phone { get; set; }
        public object Tablet { get; set; }
        public object Desktop { get; set; }
        public object TV { get; set; }
        public object Watch { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var v = Phone ?? Default;
            return Converter != null ? Converter.Convert(v, typeof(object), ConverterParameter, CultureInfo.CurrentUICulture) : v;
        }
    }

    // ---- the loader ----
    public static class XamlLoader
    {
        public const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<Assembly, Dictionary<string, string>> _byClass = new Dictionary<Assembly, Dictionary<string, string>>();
        static readonly Dictionary<string, Type> _typeCache = new Dictionary<string, Type>();

        static bool IsX(string ns) => ns == X2009 || ns == X2006;

        internal static string FindXaml(Type callingType)
        {
            var asm = callingType.Assembly;
            Dictionary<string, string> map;
            lock (_byClass)
            {
                if (!_byClass.TryGetValue(asm, out map))
                {
                    map = new Dictionary<string, string>();
                    foreach (var name in asm.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using (var s = asm.GetManifestResourceStream(name))
                        using (var r = new StreamReader(s))
                        {
                            var text = r.ReadToEnd();
                            var m = Regex.Match(text, @"x:Class\s*=\s*""([^""]+)""");
                            if (m.Success && !map.ContainsKey(m.Groups[1].Value)) map[m.Groups[1].Value] = text;
                            map["@" + name] = text;
                        }
                    }
                    _byClass[asm] = map;
                }
            }
            return map.TryGetValue(callingType.FullName, out var xaml) ? xaml : null;
        }

        internal static string FindXamlBySource(Assembly asm, string source)
        {
            FindXaml(typeof(object));
            if (asm == null) return null;
            lock (_byClass)
            {
                if (!_byClass.TryGetValue(asm, out var map)) { FindXaml(asm.GetTypes().First()); map = _byClass[asm]; }
                var file = Path.GetFileName(source.Replace('\\', '/'));
                var hit = map.FirstOrDefault(kv => kv.Key.StartsWith("@") && kv.Key.EndsWith("." + file, StringComparison.OrdinalIgnoreCase));
                return hit.Value;
            }
        }

        public static void Load(object root, string xaml, Assembly assembly)
        {
            var doc = XDocument.Parse(xaml);
            var ctx = new Context { Root = root, Assembly = assembly ?? root.GetType().Assembly, Scope = new NameScope() };
            if (root is BindableObject rb) NameScope.SetNameScope(rb, ctx.Scope);
            if (root is Element re && NameScope.GetNameScope(re) is NameScope ns) ctx.Scope = ns;
            ctx.Build(doc.Root, root);
            foreach (var a in ctx.Deferred) a();
        }

        // ---- types ----
        public static Type ResolveTypeName(string qualified, XElement scope, Assembly local = null)
        {
            string prefix = "", name = qualified.Trim();
            int colon = name.IndexOf(':');
            if (colon >= 0) { prefix = name.Substring(0, colon); name = name.Substring(colon + 1); }
            string ns = scope == null ? FormsNs : (prefix == "" ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(prefix))?.NamespaceName ?? FormsNs;
            return ResolveType(ns, name, local);
        }

        internal static Type ResolveType(string ns, string name, Assembly local)
        {
            var key = ns + "|" + name;
            lock (_typeCache) if (_typeCache.TryGetValue(key, out var cached)) return cached;
            Type t = null;
            if (IsX(ns))
            {
                switch (name)
                {
                    case "String": t = typeof(string); break;
                    case "Double": t = typeof(double); break;
                    case "Single": t = typeof(float); break;
                    case "Int32": t = typeof(int); break;
                    case "Int64": t = typeof(long); break;
                    case "Boolean": t = typeof(bool); break;
                    case "Object": t = typeof(object); break;
                    case "Char": t = typeof(char); break;
                    case "TimeSpan": t = typeof(TimeSpan); break;
                    case "DateTime": t = typeof(DateTime); break;
                    case "Uri": t = typeof(Uri); break;
                    case "Static": t = typeof(StaticExtension); break;
                    case "Reference": t = typeof(ReferenceExtension); break;
                    case "Type": t = typeof(TypeExtension); break;
                    case "Null": t = typeof(NullExtension); break;
                }
                if (t == null) t = FindByName("Xamarin.Forms", name) ?? FindByName("Xamarin.Forms.Xaml", name);
            }
            else if (ns.StartsWith("clr-namespace:") || ns.StartsWith("using:"))
            {
                var parts = ns.Substring(ns.IndexOf(':') + 1).Split(';');
                var clrNs = parts[0].Trim();
                string asmName = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly="))?.Substring(9);
                var full = clrNs.Length > 0 ? clrNs + "." + name : name;
                if (asmName != null)
                {
                    var asm = Registrar.Assemblies().FirstOrDefault(a => a.GetName().Name == asmName);
                    if (asm == null) try { asm = Assembly.Load(asmName); } catch { }
                    t = asm?.GetType(full);
                }
                if (t == null) t = local?.GetType(full);
                if (t == null) t = AllTypes().FirstOrDefault(x => x.FullName == full);
                // a namespace that names no such type (e.g. clr-namespace: with nothing): the simple name wherever it is
                if (t == null) t = AllTypes().FirstOrDefault(x => x.Name == name && x.Assembly == local) ?? AllTypes().FirstOrDefault(x => x.Name == name);
            }
            else
            {
                t = FindByName("Xamarin.Forms", name) ?? FindByName("Xamarin.Forms.Xaml", name) ?? FindByName("Xamarin.Forms.Shapes", name);
                if (t == null && ns != FormsNs) t = AllTypes().FirstOrDefault(x => x.Name == name);
            }
            lock (_typeCache) _typeCache[key] = t;
            return t;
        }

        static Type FindByName(string ns, string name)
        {
            var asm = typeof(XamlLoader).Assembly;
            return asm.GetType(ns + "." + name) ?? asm.GetTypes().FirstOrDefault(t => t.Namespace == ns && t.IsGenericTypeDefinition && t.Name.StartsWith(name + "`"));
        }

        static IEnumerable<Type> AllTypes()
        {
            foreach (var a in Registrar.Assemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { ts = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var t in ts) yield return t;
            }
        }

        internal static object StaticMember(Type type, string member)
        {
            if (type == null) throw new XamlParseException("x:Static: type not found for " + member);
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (f != null) return f.GetValue(null);
                var p = t.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (p != null) return p.GetValue(null);
            }
            throw new XamlParseException("x:Static: " + type.FullName + "." + member + " not found");
        }

        internal static BindableProperty FindBindableProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null && f.FieldType == typeof(BindableProperty)) return (BindableProperty)f.GetValue(null);
                if (f != null && f.FieldType == typeof(BindablePropertyKey)) return ((BindablePropertyKey)f.GetValue(null)).BindableProperty;
            }
            return null;
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p;
            }
            return null;
        }

        // resources seen from the objects being built (innermost first), then the application
        internal static bool TryFindResource(IEnumerable<object> parents, string key, out object value)
        {
            if (parents != null)
                foreach (var p in parents)
                {
                    var rd = p as ResourceDictionary ?? (p as VisualElement)?.ResourcesIfAny ?? (p as Application)?.ResourcesIfAny;
                    if (rd != null && rd.TryGetValue(key, out value)) return true;
                    if (p is Element e && e.Parent != null && ResourceLookup.TryFind(e.Parent, key, out value)) return true;
                }
            return ResourceLookup.TryFind(null, key, out value);
        }

        // ---- one load ----
        sealed class Context
        {
            public object Root;
            public Assembly Assembly;
            public NameScope Scope;
            public Context Outer;
            public readonly List<object> Stack = new List<object>();
            public List<Action> Deferred = new List<Action>();
            public Type SetterTarget;

            public object FindName(string name)
            {
                for (var c = this; c != null; c = c.Outer)
                {
                    var o = c.Scope.FindByName(name);
                    if (o != null) return o;
                }
                return null;
            }

            IEnumerable<object> Parents()
            {
                for (int i = Stack.Count - 1; i >= 0; i--) yield return Stack[i];
                if (Outer != null) foreach (var o in Outer.Parents()) yield return o;
            }

            public void Build(XElement el, object target)
            {
                Stack.Add(target);
                try
                {
                    if (target is Style st) SetterTarget = st.TargetType;
                    foreach (var a in el.Attributes()) ApplyAttribute(el, target, a);
                    var content = new List<XElement>();
                    foreach (var child in el.Elements())
                    {
                        if (child.Name.LocalName.Contains(".")) ApplyPropertyElement(el, target, child);
                        else content.Add(child);
                    }
                    if (content.Count > 0) ApplyContent(el, target, content);
                    if (!string.IsNullOrWhiteSpace(el.Value) && content.Count == 0 && !el.HasElements) ApplyText(target, el.Value.Trim());
                }
                finally { Stack.RemoveAt(Stack.Count - 1); }
            }

            void ApplyText(object target, string text)
            {
                var cp = ContentPropertyOf(target.GetType());
                if (cp != null) SetMember(target, cp, text, null);
            }

            public object Create(XElement el)
            {
                var type = ResolveType(el.Name.NamespaceName, el.Name.LocalName, Assembly);
                if (type == null) throw new XamlParseException("Type " + el.Name.LocalName + " not found in xmlns " + el.Name.NamespaceName);
                var typeArgs = el.Attribute(XName.Get("TypeArguments", X2009)) ?? el.Attribute(XName.Get("TypeArguments", X2006));
                if (type.IsGenericTypeDefinition && typeArgs != null)
                    type = type.MakeGenericType(typeArgs.Value.Split(',').Select(s => ResolveTypeName(s.Trim(), el, Assembly)).ToArray());
                if (type.IsPrimitive || type == typeof(string) || type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Uri) || type == typeof(Color) || type == typeof(Thickness))
                    return TypeConversion.FromString(el.Value.Trim(), type);
                if (type == typeof(Style) || type.IsSubclassOf(typeof(TriggerBase)))
                {
                    var tt = el.Attribute("TargetType")?.Value;
                    var target = tt == null ? typeof(VisualElement) : ResolveTypeName(tt, el, Assembly);
                    var style = Activator.CreateInstance(type, target);
                    var saved = SetterTarget;
                    Build(el, style);
                    SetterTarget = saved;
                    return style;
                }
                if (typeof(DataTemplate).IsAssignableFrom(type) && !typeof(DataTemplateSelector).IsAssignableFrom(type))
                {
                    var dt = (DataTemplate)Activator.CreateInstance(type);
                    var body = el.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains("."));
                    if (body != null)
                    {
                        var outer = this;
                        var parents = Stack.ToList();
                        dt.Creator = () =>
                        {
                            var inner = new Context { Root = outer.Root, Assembly = outer.Assembly, Scope = new NameScope(), Outer = outer, SetterTarget = outer.SetterTarget };
                            inner.Stack.AddRange(parents);
                            inner.Stack.Add(dt);
                            var o = inner.Create(body);
                            if (o is BindableObject b) NameScope.SetNameScope(b, inner.Scope);
                            inner.Stack.RemoveRange(0, parents.Count + 1);
                            foreach (var a in inner.Deferred) a();
                            return o;
                        };
                    }
                    return dt;
                }
                object obj;
                try { obj = Activator.CreateInstance(type, true); }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    // the constructor's own exception, as compiled XAML would let it through
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
                Build(el, obj);
                if (obj is IMarkupExtension me && !(obj is DynamicResourceExtension)) obj = me.ProvideValue(ServiceProvider(null, null, el));
                var gt = obj?.GetType();
                if (gt != null && gt.IsGenericType && (gt.GetGenericTypeDefinition() == typeof(OnPlatform<>) || gt.GetGenericTypeDefinition() == typeof(OnIdiom<>)))
                    obj = gt.GetMethod("op_Implicit").Invoke(null, new[] { obj });
                return obj;
            }

            // ---- attributes ----
            void ApplyAttribute(XElement el, object target, XAttribute a)
            {
                if (a.IsNamespaceDeclaration) return;
                var ns = a.Name.NamespaceName;
                var local = a.Name.LocalName;
                if (IsX(ns))
                {
                    if (local == "Name") RegisterName(a.Value, target);
                    return;
                }
                // design-time and other tool namespaces (d:, mc:) are not the app's
                if (ns != "" && ns != FormsNs && !ns.StartsWith("clr-namespace:") && !ns.StartsWith("using:") && !local.Contains(".")) return;
                if (target is Style || target is TriggerBase) { if (local == "TargetType") return; }
                if (target is Setter setter && local == "Property") { setter.Property = ResolveSetterProperty(el, a.Value); return; }
                if (target is Setter setter2 && local == "Value") { setter2.Value = ValueOf(a.Value, el, setter2, setter2.Property?.ReturnType, null); return; }
                if (local.Contains("."))
                {
                    int dot = local.LastIndexOf('.');
                    var ownerName = local.Substring(0, dot);
                    var prop = local.Substring(dot + 1);
                    var owner = string.IsNullOrEmpty(ns) ? ResolveTypeName(ownerName, el, Assembly) : ResolveType(ns, ownerName, Assembly);
                    if (owner != null && owner.IsInstanceOfType(target) && FindProperty(target.GetType(), prop) != null) { SetMember(target, prop, a.Value, el); return; }
                    var bp = owner == null ? null : FindBindableProperty(owner, prop);
                    if (bp == null || !(target is BindableObject bo)) { Warn("attached property " + local + " not found"); return; }
                    SetBindable(bo, bp, a.Value, el);
                    return;
                }
                SetMember(target, local, a.Value, el);
            }

            void RegisterName(string name, object target)
            {
                ((INameScope)Scope).RegisterName(name, target);
                if (target is Element e && e.StyleId == null) e.StyleId = name;
                if (target is VisualState vs && vs.Name == null) vs.Name = name;
                if (target is VisualStateGroup vg && vg.Name == null) vg.Name = name;
            }

            BindableProperty ResolveSetterProperty(XElement el, string name)
            {
                if (name.Contains("."))
                {
                    int dot = name.LastIndexOf('.');
                    var owner = ResolveTypeName(name.Substring(0, dot), el, Assembly);
                    return owner == null ? null : FindBindableProperty(owner, name.Substring(dot + 1));
                }
                var bp = FindBindableProperty(SetterTarget ?? typeof(VisualElement), name);
                if (bp == null) Warn("setter property " + name + " not found on " + SetterTarget?.Name);
                return bp;
            }

            void SetMember(object target, string name, string value, XElement el)
            {
                var type = target.GetType();
                var ev = type.GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
                if (ev != null) { WireEvent(target, ev, value); return; }
                if (target is BindableObject bo)
                {
                    var bp = FindBindableProperty(type, name);
                    if (bp != null) { SetBindable(bo, bp, value, el); return; }
                }
                var pi = FindProperty(type, name);
                if (pi == null) { Warn(type.Name + "." + name + " not found"); return; }
                var v = ValueOf(value, el, target, pi.PropertyType, pi);
                if (v is DynamicResource dr && target is Setter) { pi.SetValue(target, new DynamicResourceExtension { Key = dr.Key }); return; }
                AssignClr(target, pi, v);
            }

            void AssignClr(object target, PropertyInfo pi, object v)
            {
                if (v is DynamicResource dr) { if (TryFindResource(Parents(), dr.Key, out var rv)) v = rv; else return; }
                if (pi.CanWrite) { pi.SetValue(target, TypeConversion.To(v, pi.PropertyType)); return; }
                if (pi.GetValue(target) is IList list && v is IEnumerable items && !(v is string)) { foreach (var i in items) list.Add(i); return; }
                Warn(target.GetType().Name + "." + pi.Name + " is read-only");
            }

            void SetBindable(BindableObject bo, BindableProperty bp, string value, XElement el)
            {
                var v = ValueOf(value, el, bo, bp.ReturnType, bp);
                AssignBindable(bo, bp, v);
            }

            static void AssignBindable(BindableObject bo, BindableProperty bp, object v)
            {
                if (v is DynamicResource dr) bo.SetDynamicResource(bp, dr.Key);
                else if (v is BindingBase b && bp.ReturnType != typeof(BindingBase)) bo.SetBinding(bp, b);
                else if (v is Unresolved) { }
                else bo.SetValue(bp, v);
            }

            void WireEvent(object target, EventInfo ev, string handlerName)
            {
                MethodInfo m = null;
                for (var t = Root.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == handlerName && x.GetParameters().Length == 2);
                if (m == null) { Warn("event handler " + handlerName + " not found on " + Root.GetType().Name); return; }
                Delegate handler;
                try { handler = Delegate.CreateDelegate(ev.EventHandlerType, Root, m); }
                catch (ArgumentException) { Warn("event handler " + handlerName + " does not fit " + ev.Name); return; }
                ev.AddEventHandler(target, handler);
            }

            // the value of an attribute: text, or a markup extension's result
            object ValueOf(string text, XElement el, object target, Type targetType, object property)
            {
                if (text.StartsWith("{}")) return text.Substring(2);
                if (!text.StartsWith("{")) return targetType == null ? text : TypeConversion.FromString(text, targetType);
                return Markup(text, el, target, property, targetType);
            }

            object Markup(string text, XElement el, object target, object property, Type targetType)
            {
                var body = text.Trim();
                body = body.Substring(1, body.Length - 2).Trim();
                int sp = 0;
                while (sp < body.Length && !char.IsWhiteSpace(body[sp]) && body[sp] != ',') sp++;
                var extName = body.Substring(0, sp);
                var args = SplitArgs(body.Substring(sp));
                var ext = CreateExtension(extName, el);
                var positional = args.Where(a => a.Key == null).Select(a => a.Value).ToList();
                var cp = ContentPropertyOf(ext.GetType()) ?? (ext is BindingExtension ? "Path" : null);
                foreach (var p in positional) if (cp != null) SetExtensionMember(ext, cp, p, el);
                foreach (var a in args.Where(a => a.Key != null)) SetExtensionMember(ext, a.Key, a.Value, el);

                switch (ext)
                {
                    case DynamicResourceExtension dre: return new DynamicResource(dre.Key);
                    case StaticResourceExtension sre:
                        if (TryFindResource(Parents(), sre.Key, out var res)) return res;
                        Warn("StaticResource " + sre.Key + " not found");
                        return Unresolved.Value;
                    case ReferenceExtension re:
                        var found = FindName(re.Name);
                        if (found != null) return found;
                        if (target is BindableObject tb && property is BindableProperty tp)
                            Deferred.Add(() => { var o = FindName(re.Name); if (o != null) tb.SetValue(tp, o); });
                        return Unresolved.Value;
                    case StaticExtension se:
                        int sd = se.Member.LastIndexOf('.');
                        return StaticMember(ResolveTypeName(se.Member.Substring(0, sd), el, Assembly), se.Member.Substring(sd + 1));
                    case TypeExtension te:
                        return ResolveTypeName(te.TypeName, el, Assembly);
                    case OnPlatformExtension ope:
                        var pv = ope.ProvideValue(null);
                        return pv is string s && targetType != null ? TypeConversion.FromString(s, targetType) : pv;
                    case OnIdiomExtension oie:
                        var iv = oie.ProvideValue(null);
                        return iv is string s2 && targetType != null ? TypeConversion.FromString(s2, targetType) : iv;
                }
                return ((IMarkupExtension)ext).ProvideValue(ServiceProvider(target, property, el));
            }

            sealed class TypeResolver : IXamlTypeResolver
            {
                public XElement Scope; public Assembly Local;
                public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null) => ResolveTypeName(qualifiedTypeName, Scope, Local);
                public bool TryResolve(string qualifiedTypeName, out Type type) => (type = Resolve(qualifiedTypeName)) != null;
            }

            IServiceProvider ServiceProvider(object target, object property, XElement el = null)
            {
                var sp = new XamlServiceProvider();
                var parents = Parents().ToArray();
                var vt = new SimpleValueTargetProvider(target == null ? parents : new[] { target }.Concat(parents).ToArray(), property, null);
                vt.Finder = FindName;
                sp.Add(typeof(IProvideValueTarget), vt);
                sp.Add(typeof(IReferenceProvider), vt);
                sp.Add(typeof(IRootObjectProvider), new RootProvider { RootObject = Root });
                if (el != null) sp.Add(typeof(IXamlTypeResolver), new TypeResolver { Scope = el, Local = Assembly });
                return sp;
            }

            sealed class RootProvider : IRootObjectProvider { public object RootObject { get; set; } }

            object CreateExtension(string name, XElement el)
            {
                switch (name)
                {
                    case "Binding": return new BindingExtension();
                    case "StaticResource": return new StaticResourceExtension();
                    case "DynamicResource": return new DynamicResourceExtension();
                    case "OnPlatform": return new OnPlatformExtension();
                    case "OnIdiom": return new OnIdiomExtension();
                    case "FontImage": return new FontImageExtension();
                }
                string prefix = "", local = name;
                int colon = name.IndexOf(':');
                if (colon >= 0) { prefix = name.Substring(0, colon); local = name.Substring(colon + 1); }
                var ns = (prefix == "" ? el.GetDefaultNamespace() : el.GetNamespaceOfPrefix(prefix))?.NamespaceName ?? FormsNs;
                var t = ResolveType(ns, local + "Extension", Assembly) ?? ResolveType(ns, local, Assembly);
                if (t == null) throw new XamlParseException("Markup extension " + name + " not found");
                return Activator.CreateInstance(t);
            }

            void SetExtensionMember(object ext, string name, string value, XElement el)
            {
                var pi = FindProperty(ext.GetType(), name);
                if (pi == null) { Warn(ext.GetType().Name + "." + name + " not found"); return; }
                object v;
                bool quoted = value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'");
                if (quoted) value = value.Substring(1, value.Length - 2);
                if (!quoted && value.StartsWith("{") && !value.StartsWith("{}")) v = Markup(value, el, ext, pi, pi.PropertyType);
                else v = pi.PropertyType == typeof(object) ? (object)value : TypeConversion.FromString(value.StartsWith("{}") ? value.Substring(2) : value, pi.PropertyType);
                if (v is Unresolved) return;
                if (v is DynamicResource dr) { if (!TryFindResource(Parents(), dr.Key, out v)) return; }
                pi.SetValue(ext, TypeConversion.To(v, pi.PropertyType));
            }

            static List<KeyValuePair<string, string>> SplitArgs(string s)
            {
                var list = new List<KeyValuePair<string, string>>();
                int depth = 0; bool quote = false; var cur = new StringBuilder();
                void Flush()
                {
                    var part = cur.ToString().Trim(); cur.Clear();
                    if (part.Length == 0) return;
                    int eq = -1, d = 0;
                    for (int i = 0; i < part.Length; i++)
                    {
                        if (part[i] == '{') d++; else if (part[i] == '}') d--;
                        else if (part[i] == '=' && d == 0) { eq = i; break; }
                    }
                    string key = null, val = part;
                    if (eq > 0 && !part.StartsWith("{") && !part.StartsWith("'")) { key = part.Substring(0, eq).Trim(); val = part.Substring(eq + 1).Trim(); }
                    list.Add(new KeyValuePair<string, string>(key, val));
                }
                foreach (var c in s)
                {
                    if (c == '\'' && depth == 0) quote = !quote;
                    if (!quote) { if (c == '{') depth++; else if (c == '}') depth--; }
                    if (c == ',' && depth == 0 && !quote) { Flush(); continue; }
                    cur.Append(c);
                }
                Flush();
                return list;
            }

            // ---- child elements ----
            void ApplyPropertyElement(XElement parentEl, object target, XElement propEl)
            {
                var local = propEl.Name.LocalName;
                int dot = local.LastIndexOf('.');
                var ownerName = local.Substring(0, dot);
                var name = local.Substring(dot + 1);
                var children = propEl.Elements().ToList();
                var pi = FindProperty(target.GetType(), name);
                var bp = target is BindableObject ? FindBindableProperty(target.GetType(), name) : null;
                if (pi == null && bp == null)
                {
                    var owner = ResolveType(propEl.Name.NamespaceName, ownerName, Assembly);
                    bp = owner == null ? null : FindBindableProperty(owner, name);
                    if (bp == null || !(target is BindableObject)) { Warn("property element " + local + " not found"); return; }
                }
                if (target is Setter st && name == "Value") { st.Value = children.Count > 0 ? Create(children[0]) : propEl.Value; return; }

                var savedSetterTarget = SetterTarget;
                if (name == "VisualStateGroups" && !(target is Setter)) SetterTarget = target.GetType();
                try { ApplyPropertyValue(target, name, bp, pi, propEl, children); }
                finally { SetterTarget = savedSetterTarget; }
            }

            void ApplyPropertyValue(object target, string name, BindableProperty bp, PropertyInfo pi, XElement propEl, List<XElement> children)
            {
                object current = bp != null ? ((BindableObject)target).GetValue(bp) : pi.CanRead ? pi.GetValue(target) : null;
                var propType = bp?.ReturnType ?? pi.PropertyType;

                if (current is ResourceDictionary rd)
                {
                    if (children.Count == 1 && children[0].Name.LocalName == "ResourceDictionary" && IsPlainDictionary(children[0]))
                    {
                        var newRd = (ResourceDictionary)Create(children[0]);
                        if (pi != null && pi.CanWrite) pi.SetValue(target, newRd); else rd.MergedDictionaries.Add(newRd);
                        return;
                    }
                    Stack.Add(target);
                    try { AddToDictionary(rd, children); } finally { Stack.RemoveAt(Stack.Count - 1); }
                    return;
                }
                bool isCollection = current != null && (current is IList || ImplementsCollection(current.GetType())) && !(current is string) && !(propType == typeof(object));
                if (isCollection && !(children.Count == 1 && propType.IsAssignableFrom(ResolveType(children[0].Name.NamespaceName, children[0].Name.LocalName, Assembly) ?? typeof(void))))
                {
                    Stack.Add(target);
                    try
                    {
                        foreach (var c in children) AddToCollection(current, Create(c));
                    }
                    finally { Stack.RemoveAt(Stack.Count - 1); }
                    return;
                }
                if (children.Count == 0) { if (bp != null) AssignBindable((BindableObject)target, bp, TypeConversion.FromString(propEl.Value.Trim(), bp.ReturnType)); else AssignClr(target, pi, propEl.Value.Trim()); return; }
                Stack.Add(target);
                object value;
                try { value = Create(children[0]); } finally { Stack.RemoveAt(Stack.Count - 1); }
                if (bp != null) AssignBindable((BindableObject)target, bp, value);
                else AssignClr(target, pi, value);
            }

            static bool IsPlainDictionary(XElement el) => el.Attribute(XName.Get("Class", X2009)) != null || el.Attribute("Source") != null || el.Elements().Any(e => e.Name.LocalName == "ResourceDictionary.MergedDictionaries") || true;

            static bool ImplementsCollection(Type t) => t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));

            static void AddToCollection(object collection, object item)
            {
                if (item is Unresolved) return;
                if (collection is IList list) { list.Add(item); return; }
                var add = collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item));
                if (add == null) throw new XamlParseException("Cannot add " + item?.GetType().Name + " to " + collection.GetType().Name);
                add.Invoke(collection, new[] { item });
            }

            void AddToDictionary(ResourceDictionary rd, IEnumerable<XElement> children)
            {
                Stack.Add(rd);
                try
                {
                    foreach (var c in children)
                    {
                        if (c.Name.LocalName.Contains(".")) { ApplyPropertyElement(c.Parent, rd, c); continue; }
                        var key = c.Attribute(XName.Get("Key", X2009))?.Value ?? c.Attribute(XName.Get("Key", X2006))?.Value;
                        var o = Create(c);
                        if (o is Unresolved) continue;
                        if (key != null) rd.Add(key, o);
                        else if (o is Style s) rd.Add(s);
                        else if (o is ResourceDictionary m) rd.MergedDictionaries.Add(m);
                        else Warn("resource without x:Key: " + c.Name.LocalName);
                    }
                }
                finally { Stack.RemoveAt(Stack.Count - 1); }
            }

            void ApplyContent(XElement el, object target, List<XElement> children)
            {
                switch (target)
                {
                    case ResourceDictionary rd: AddToDictionary(rd, children); return;
                    case Style style: foreach (var c in children) { var o = Create(c); if (o is Setter s) style.Setters.Add(s); } return;
                    case VisualStateGroupList vsgl: foreach (var c in children) vsgl.Add((VisualStateGroup)Create(c)); return;
                    case VisualStateGroup vsg: foreach (var c in children) vsg.States.Add((VisualState)Create(c)); return;
                    case VisualState vs: foreach (var c in children) vs.Setters.Add((Setter)Create(c)); return;
                    case FormattedString fs: foreach (var c in children) fs.Spans.Add((Span)Create(c)); return;
                    case Layout<View> layout: foreach (var c in children) { var v = Create(c); if (v is View view) layout.Children.Add(view); } return;
                    case TabbedPage tp: foreach (var c in children) tp.Children.Add((Page)Create(c)); return;
                    case Application app: foreach (var c in children) { var o = Create(c); if (o is ResourceDictionary r) app.Resources = r; } return;
                }
                var name = ContentPropertyOf(target.GetType());
                if (name == null)
                {
                    if (FindProperty(target.GetType(), "Children")?.GetValue(target) is object ch) { foreach (var c in children) AddToCollection(ch, Create(c)); return; }
                    if (target is IList il) { foreach (var c in children) il.Add(Create(c)); return; }
                    name = FindProperty(target.GetType(), "Content") != null ? "Content" : null;
                }
                if (name == null) { Warn("no content property on " + target.GetType().Name); return; }
                var bp = target is BindableObject ? FindBindableProperty(target.GetType(), name) : null;
                var pi = FindProperty(target.GetType(), name);
                var current = bp != null ? ((BindableObject)target).GetValue(bp) : pi?.GetValue(target);
                if (current != null && (current is IList || ImplementsCollection(current.GetType())) && !(current is string))
                {
                    foreach (var c in children) AddToCollection(current, Create(c));
                    return;
                }
                var value = Create(children[0]);
                if (bp != null) AssignBindable((BindableObject)target, bp, value);
                else if (pi != null) AssignClr(target, pi, value);
            }

            static string ContentPropertyOf(Type t)
            {
                for (; t != null; t = t.BaseType)
                {
                    var a = t.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == "ContentPropertyAttribute");
                    if (a != null) return (string)a.GetType().GetProperty("Name").GetValue(a);
                }
                return null;
            }

            static void Warn(string message) => TypeConversion.WarnOnce("xaml: " + message);
        }

        // marks a value that could not be resolved now (the property is left as it is)
        sealed class Unresolved { public static readonly Unresolved Value = new Unresolved(); }
    }
}

namespace Xamarin.Forms
{
    // a {DynamicResource} reference
    public sealed class DynamicResource
    {
        public DynamicResource(string key) { Key = key; }
        public string Key { get; }
    }

    public static class AutomationProperties
    {
        public static readonly BindableProperty NameProperty = BindableProperty.CreateAttached("Name", typeof(string), typeof(AutomationProperties), null);
        public static readonly BindableProperty HelpTextProperty = BindableProperty.CreateAttached("HelpText", typeof(string), typeof(AutomationProperties), null);
        public static readonly BindableProperty IsInAccessibleTreeProperty = BindableProperty.CreateAttached("IsInAccessibleTree", typeof(bool?), typeof(AutomationProperties), null);
        public static readonly BindableProperty LabeledByProperty = BindableProperty.CreateAttached("LabeledBy", typeof(VisualElement), typeof(AutomationProperties), null);
        public static string GetName(BindableObject b) => (string)b.GetValue(NameProperty);
        public static void SetName(BindableObject b, string v) => b.SetValue(NameProperty, v);
        public static string GetHelpText(BindableObject b) => (string)b.GetValue(HelpTextProperty);
        public static void SetHelpText(BindableObject b, string v) => b.SetValue(HelpTextProperty, v);
        public static bool? GetIsInAccessibleTree(BindableObject b) => (bool?)b.GetValue(IsInAccessibleTreeProperty);
        public static void SetIsInAccessibleTree(BindableObject b, bool? v) => b.SetValue(IsInAccessibleTreeProperty, v);
    }

    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        public OnPlatform() { Platforms = new List<On>(); }
        public T Default { get; set; }
        public T Android { get; set; }
        public T iOS { get; set; }
        public IList<On> Platforms { get; private set; }
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            foreach (var on in onPlatform.Platforms)
                if (on.Platform != null && on.Platform.Contains(Device.Android)) return (T)TypeConversion.To(on.Value, typeof(T));
            return onPlatform.Android != null && !Equals(onPlatform.Android, default(T)) ? onPlatform.Android : onPlatform.Default;
        }
    }

    [ContentProperty("Value")]
    public class On
    {
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    public class OnIdiom<T>
    {
        public T Phone { get; set; }
        public T Tablet { get; set; }
        public T Desktop { get; set; }
        public T Default { get; set; }
        public static implicit operator T(OnIdiom<T> onIdiom) => onIdiom.Phone != null && !Equals(onIdiom.Phone, default(T)) ? onIdiom.Phone : onIdiom.Default;
    }
}
