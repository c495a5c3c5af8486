// Stand-in for Xamarin.Forms' Application, Device, MessagingCenter and DependencyService.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme) { RequestedTheme = appTheme; }
        public OSAppTheme RequestedTheme { get; }
    }

    public class Application : Element
    {
        static Application _current;
        Page _mainPage;
        ResourceDictionary _resources;
        IDictionary<string, object> _properties;
        OSAppTheme _userTheme;
        internal readonly List<Page> ModalList = new List<Page>();
        readonly List<Page> _visible = new List<Page>();
        bool _updating, _again;
        internal bool Started;

        public Application()
        {
            Current = this;
        }

        public static Application Current
        {
            get => _current;
            set => _current = value;
        }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (_mainPage == value) return;
                OnPropertyChanging();
                if (_mainPage != null) RemoveLogicalChild(_mainPage);
                _mainPage = value;
                if (value != null) AddLogicalChild(value);
                OnPropertyChanged();
                UpdateVisiblePages();
            }
        }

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

        internal override IReadOnlyList<Element> LogicalChildrenList() => InternalChildren.Concat(ModalList).ToList();

        // kept in a JSON file in the app's data folder, as the platform does
        public IDictionary<string, object> Properties => _properties ?? (_properties = LoadProperties());

        static string PropertiesFile => Path.Combine(DeviceEnvironment.DataDirectory, "PropertyStore.forms");

        static IDictionary<string, object> LoadProperties()
        {
            var d = new Dictionary<string, object>();
            try
            {
                if (File.Exists(PropertiesFile))
                {
                    var raw = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, System.Text.Json.JsonElement>>(File.ReadAllText(PropertiesFile));
                    foreach (var kv in raw)
                        d[kv.Key] = kv.Value.ValueKind switch
                        {
                            System.Text.Json.JsonValueKind.String => kv.Value.GetString(),
                            System.Text.Json.JsonValueKind.Number => kv.Value.TryGetInt64(out var l) ? (object)l : kv.Value.GetDouble(),
                            System.Text.Json.JsonValueKind.True => true,
                            System.Text.Json.JsonValueKind.False => false,
                            _ => null,
                        };
                }
            }
            catch (Exception) { }
            return d;
        }

        public Task SavePropertiesAsync()
        {
            Directory.CreateDirectory(DeviceEnvironment.DataDirectory);
            File.WriteAllText(PropertiesFile, System.Text.Json.JsonSerializer.Serialize(Properties));
            return Task.CompletedTask;
        }

        public OSAppTheme RequestedTheme => _userTheme != OSAppTheme.Unspecified ? _userTheme : DeviceEnvironment.Theme;
        public OSAppTheme UserAppTheme
        {
            get => _userTheme;
            set { if (_userTheme == value) return; _userTheme = value; OnPropertyChanged(); RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(RequestedTheme)); }
        }

        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;
        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;
        public event EventHandler<ModalPushingEventArgs> ModalPushing;
        public event EventHandler<ModalPoppingEventArgs> ModalPopping;
        public event EventHandler<Page> PageAppearing;
        public event EventHandler<Page> PageDisappearing;

        public IReadOnlyList<Page> Modals => ModalList;

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        protected virtual void OnAppLinkRequestReceived(Uri uri) { }

        // called by the platform (LoadApplication / activity life cycle)
        public void SendStart()
        {
            if (Started) return;
            Started = true;
            OnStart();
            UpdateVisiblePages();
        }

        public void SendSleep() { OnSleep(); foreach (var p in _visible.AsEnumerable().Reverse().ToList()) p.SendDisappearing(); _visible.Clear(); }
        public void SendResume() { OnResume(); UpdateVisiblePages(); }
        public void SendOnAppLinkRequestReceived(Uri uri) => OnAppLinkRequestReceived(uri);

        internal void SendPageAppearing(Page p) => PageAppearing?.Invoke(this, p);
        internal void SendPageDisappearing(Page p) => PageDisappearing?.Invoke(this, p);

        internal void PushModal(Page page)
        {
            ModalPushing?.Invoke(this, new ModalPushingEventArgs(page));
            page.IsModalRoot = true;
            ModalList.Add(page);
            AddLogicalChild(page);
            UpdateVisiblePages();
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
        }

        internal Task<Page> PopModal()
        {
            if (ModalList.Count == 0) return Task.FromResult<Page>(null);
            var page = ModalList[ModalList.Count - 1];
            return Task.FromResult(RemoveModal(page) ? page : null);
        }

        // takes a page off the modal stack (also used by popups)
        public bool RemoveModal(Page page)
        {
            if (!ModalList.Contains(page)) return false;
            var args = new ModalPoppingEventArgs(page);
            ModalPopping?.Invoke(this, args);
            if (args.Cancel) return false;
            ModalList.Remove(page);
            UpdateVisiblePages();
            RemoveLogicalChild(page);
            page.IsModalRoot = false;
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return true;
        }

        // the page the device shows: the top modal, else MainPage
        public Page TopPage => ModalList.Count > 0 ? ModalList[ModalList.Count - 1] : MainPage;

        // sends Disappearing/Appearing to pages that stopped or started being shown
        public void UpdateVisiblePages()
        {
            if (!Started) return;
            if (_updating) { _again = true; return; }
            _updating = true;
            try
            {
                do { _again = false; UpdateVisiblePagesOnce(); } while (_again);
            }
            finally { _updating = false; }
        }

        void UpdateVisiblePagesOnce()
        {
            // the top page and, under overlays (popups), the page they cover
            var stack = new List<Page> { MainPage };
            stack.AddRange(ModalList);
            int bottom = stack.Count - 1;
            while (bottom > 0 && stack[bottom] is IOverlayPage) bottom--;
            var now = new List<Page>();
            for (int i = bottom; i < stack.Count; i++)
                for (var p = stack[i]; p != null; p = p.VisibleChildPages().FirstOrDefault()) now.Add(p);
            foreach (var p in _visible.Where(p => !now.Contains(p)).Reverse().ToList())
            {
                _visible.Remove(p);
                p.SendDisappearing();
                if (_again) return;
            }
            for (int i = bottom; i < stack.Count; i++) Registrar.CreateRenderers(stack[i]);
            foreach (var p in now.Where(p => !_visible.Contains(p)).ToList())
            {
                if (p.Width < 0) p.Layout(new Rectangle(0, 0, DeviceScreen.Width, DeviceScreen.Height));
                _visible.Add(p);
                p.SendAppearing();
                if (_again) return;
            }
        }

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform => new PlatformConfig<T, Application>(this);
    }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        public static string RuntimePlatform => Android;
        public static FlowDirection FlowDirection { get; set; } = FlowDirection.LeftToRight;
        public static bool IsInvokeRequired => !MainLoop.IsMainThread;

        public static void SetFlags(IReadOnlyList<string> flags) { }
        public static void SetFlowDirection(FlowDirection value) => FlowDirection = value;

        public static void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var tcs = new TaskCompletionSource<object>();
            MainLoop.Post(() => { try { action(); tcs.SetResult(null); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            MainLoop.Post(() => { try { tcs.SetResult(func()); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            var tcs = new TaskCompletionSource<object>();
            MainLoop.Post(async () => { try { await funcTask(); tcs.SetResult(null); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            var tcs = new TaskCompletionSource<T>();
            MainLoop.Post(async () => { try { tcs.SetResult(await funcTask()); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }

        public static Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() => Task.FromResult<SynchronizationContext>(MainLoop.Instance);

        // the callback runs on the main loop each interval of the device clock while it returns true
        public static void StartTimer(TimeSpan interval, Func<bool> callback) => DeviceClock.AddTimer(interval, callback);

        public static void OpenUri(Uri uri) => DeviceScreen.AddNotice("open " + uri);

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());
        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => GetNamedSize(size, targetElementType);
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return targetElementType == typeof(Button) ? 14 : 14;
            }
        }

        [Obsolete] public static T OnPlatform<T>(T iOS, T Android, T WinPhone) => Android;
        [Obsolete] public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null) => (Android ?? Default)?.Invoke();

        public static class Styles
        {
            public static readonly string TitleStyleKey = "TitleStyle";
            public static readonly string SubtitleStyleKey = "SubtitleStyle";
            public static readonly string BodyStyleKey = "BodyStyle";
            public static readonly string ListItemTextStyleKey = "ListItemTextStyle";
            public static readonly string ListItemDetailTextStyleKey = "ListItemDetailTextStyle";
            public static readonly string CaptionStyleKey = "CaptionStyle";
        }
    }

    public static class MessagingCenter
    {
        sealed class Sub
        {
            public object Subscriber; public Delegate Callback; public object Source;
        }

        static readonly Dictionary<(string, Type, Type), List<Sub>> _subs = new Dictionary<(string, Type, Type), List<Sub>>();
        static readonly object _lock = new object();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Send(sender, message, typeof(TSender), typeof(TArgs), args);
        public static void Send<TSender>(TSender sender, string message) where TSender : class => Send(sender, message, typeof(TSender), null, null);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), callback, source);
        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, callback, source);

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), typeof(TArgs));
        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), null);

        static void Add(object subscriber, string message, Type sender, Type args, Delegate callback, object source)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            lock (_lock)
            {
                if (!_subs.TryGetValue((message, sender, args), out var list)) _subs[(message, sender, args)] = list = new List<Sub>();
                list.Add(new Sub { Subscriber = subscriber, Callback = callback, Source = source });
            }
        }

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (_lock)
                if (_subs.TryGetValue((message, sender, args), out var list)) list.RemoveAll(s => s.Subscriber == subscriber);
        }

        static void Send(object sender, string message, Type senderType, Type argsType, object args)
        {
            List<Sub> copy;
            lock (_lock)
            {
                if (message == null || !_subs.TryGetValue((message, senderType, argsType), out var list)) return;
                copy = list.ToList();
            }
            foreach (var s in copy)
            {
                lock (_lock) if (!_subs[(message, senderType, argsType)].Contains(s)) continue;
                if (s.Source != null && !ReferenceEquals(s.Source, sender)) continue;
                if (argsType == null) s.Callback.DynamicInvoke(sender);
                else s.Callback.DynamicInvoke(sender, args);
            }
        }

        public static void ClearSubscribers() { lock (_lock) _subs.Clear(); }
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        static readonly object _lock = new object();

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (_lock)
            {
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && _instances.TryGetValue(typeof(T), out var inst)) return (T)inst;
                var impl = FindImplementation(typeof(T));
                if (impl == null) return null;
                var o = (T)Activator.CreateInstance(impl, true);
                if (fetchTarget == DependencyFetchTarget.GlobalInstance) _instances[typeof(T)] = o;
                return o;
            }
        }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class => Get<T>(fallbackFetchTarget);

        public static void Register<T>() where T : class { lock (_lock) _types[typeof(T)] = typeof(T); }
        public static void Register<T, TImpl>() where T : class where TImpl : class, T { lock (_lock) { _types[typeof(T)] = typeof(TImpl); _instances.Remove(typeof(T)); } }
        public static void RegisterSingleton<T>(T instance) where T : class { lock (_lock) { _types[typeof(T)] = instance.GetType(); _instances[typeof(T)] = instance; } }

        static Type FindImplementation(Type target)
        {
            if (_types.TryGetValue(target, out var t)) return t;
            Scan();
            if (_types.TryGetValue(target, out t)) return t;
            foreach (var impl in _types.Values.Distinct().ToList())
                if (target.IsAssignableFrom(impl)) { _types[target] = impl; return impl; }
            return null;
        }

        static void Scan()
        {
            foreach (var asm in Registrar.Assemblies())
            {
                if (!_scanned.Add(asm)) continue;
                foreach (var a in asm.GetCustomAttributes<DependencyAttribute>())
                    if (a.Implementor != null && !_types.ContainsKey(a.Implementor)) _types[a.Implementor] = a.Implementor;
            }
        }
    }
}
