// Stand-in for the phone under Xamarin.Forms: the main loop, the device clock and timers, the data folders, alerts, and the platform registrar.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Internals
{
    // single-threaded SynchronizationContext of the device's UI thread
    public sealed class MainLoop : SynchronizationContext
    {
        public static readonly MainLoop Instance = new MainLoop(false);
        // one queue for the device's UI thread, whichever instance is installed
        static readonly ConcurrentQueue<(SendOrPostCallback cb, object state)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        static readonly AutoResetEvent _signal = new AutoResetEvent(false);
        static int _mainThreadId = -1;
        static int _operations;

        // made by the device on its UI thread, which becomes the main thread
        public MainLoop() : this(true) { }

        MainLoop(bool onMainThread)
        {
            if (onMainThread) _mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        // makes the calling thread the main thread
        public static void Install()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SetSynchronizationContext(Instance);
        }

        public static bool IsMainThread => _mainThreadId < 0 || Thread.CurrentThread.ManagedThreadId == _mainThreadId;

        public static void Post(Action action)
        {
            if (action == null) return;
            Instance.Post(_ => action(), null);
        }

        public static void RunOrPost(Action action)
        {
            if (IsMainThread) action();
            else Post(action);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Enqueue((d, state));
            _signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(s => { try { d(s); } catch (Exception ex) { error = ex; } finally { done.Set(); } }, state);
                done.Wait();
                if (error != null) throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref _operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        // runs what is queued now; returns how many items ran
        public static int Drain()
        {
            int n = 0;
            var prev = Current;
            if (!(prev is MainLoop)) SetSynchronizationContext(Instance);
            try
            {
                while (_queue.TryDequeue(out var w))
                {
                    n++;
                    try { w.cb(w.state); }
                    catch (Exception ex) { Console.Error.WriteLine("main loop: " + ex); }
                }
            }
            finally { SetSynchronizationContext(prev); }
            return n;
        }

        // runs queued work, waiting briefly for background work that posts back, until nothing is left or max has passed
        public static void RunUntilIdle(TimeSpan max)
        {
            if (_mainThreadId < 0) _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            var end = DateTime.UtcNow + max;
            while (true)
            {
                Drain();
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero) return;
                int quiet = Volatile.Read(ref _operations) > 0 && !Dialogs.Pending ? 600 : 100;
                if (!_signal.WaitOne(TimeSpan.FromMilliseconds(Math.Min(quiet, left.TotalMilliseconds))) && _queue.IsEmpty) return;
            }
        }
    }

    // the device's clock: moves only when the device says so, running due timers
    public static class DeviceClock
    {
        sealed class Timer { public TimeSpan Interval; public Func<bool> Callback; public DateTime Due; }
        static readonly List<Timer> _timers = new List<Timer>();
        static DateTime? _now;

        public static DateTime Now => _now ?? (_now = DateTime.Now).Value;
        public static event Action<DateTime> Moved;

        public static void Set(DateTime now)
        {
            _now = now;
            lock (_timers) foreach (var t in _timers) t.Due = now + t.Interval;
        }

        internal static void AddTimer(TimeSpan interval, Func<bool> callback)
        {
            if (interval < TimeSpan.FromMilliseconds(1)) interval = TimeSpan.FromMilliseconds(1);
            lock (_timers) _timers.Add(new Timer { Interval = interval, Callback = callback, Due = Now + interval });
        }

        public static void Advance(TimeSpan span)
        {
            var target = Now + span;
            while (true)
            {
                Timer next;
                lock (_timers) next = _timers.Where(t => t.Due <= target).OrderBy(t => t.Due).FirstOrDefault();
                if (next == null) break;
                if (next.Due > Now) { _now = next.Due; Moved?.Invoke(Now); }
                bool again;
                try { again = next.Callback(); }
                catch (Exception ex) { Console.Error.WriteLine("timer: " + ex); again = false; }
                lock (_timers)
                {
                    if (again) next.Due = Now + next.Interval;
                    else _timers.Remove(next);
                }
                MainLoop.Drain();
            }
            _now = target;
            Moved?.Invoke(Now);
            MainLoop.Drain();
        }
    }

    public static class DeviceEnvironment
    {
        static string _data, _assets;

        public static string DataDirectory
        {
            get
            {
                if (_data == null)
                {
                    _data = Path.Combine(Path.GetTempPath(), "norratro-device-" + Guid.NewGuid().ToString("N").Substring(0, 8));
                    Directory.CreateDirectory(_data);
                }
                return _data;
            }
            set { _data = value; if (value != null) Directory.CreateDirectory(value); }
        }

        public static string AssetsDirectory
        {
            get => _assets ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            set => _assets = value;
        }

        public static OSAppTheme Theme { get; set; } = OSAppTheme.Light;
    }

    public enum DialogKind { Alert, ActionSheet, Prompt }

    public sealed class Dialog
    {
        public Dialog(DialogKind kind, string title, string message, string cancel, string accept, string[] buttons)
        {
            Kind = kind; Title = title; Message = message; Cancel = cancel; Accept = accept; Buttons = buttons ?? new string[0];
        }
        public DialogKind Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public string Cancel { get; }
        public string Accept { get; }
        public string[] Buttons { get; }
        public string Text { get; set; }
        public string Placeholder { get; set; }
        // a dialog made of several fields (a native view): typing and picking by the field's name, its lines on the screen
        public Func<string, string, bool> TypeField { get; set; }
        public Func<string, string, bool> PickField { get; set; }
        public Func<IEnumerable<string>> FieldLines { get; set; }
        internal readonly TaskCompletionSource<string> Result = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        public IEnumerable<string> AllButtons => Buttons.Concat(Cancel != null ? new[] { Cancel } : new string[0]);
    }

    // alerts, action sheets and prompts waiting for the user
    public static class Dialogs
    {
        static readonly List<Dialog> _open = new List<Dialog>();
        public static bool Pending { get { lock (_open) return _open.Count > 0; } }
        public static Dialog Top { get { lock (_open) return _open.FirstOrDefault(); } }

        public static Task<string> Show(Dialog d)
        {
            lock (_open) _open.Add(d);
            return d.Result.Task;
        }

        public static void Close(Dialog d, string answer)
        {
            lock (_open) _open.Remove(d);
            d.Result.TrySetResult(answer);
        }
    }

    // the platform's registrations: [assembly: Dependency], ExportEffect, ExportRenderer
    public static class Registrar
    {
        static List<Assembly> _assemblies;
        static Dictionary<string, Type> _effects;

        // set by the Android platform (Forms.Init): makes the renderer of an element
        public static Func<VisualElement, object> CreateRenderer;

        static readonly object _lock = new object();

        public static IEnumerable<Assembly> Assemblies()
        {
            lock (_lock)
            {
                var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !IsSystem(a.GetName().Name)).ToList();
                if (_assemblies == null)
                {
                    _assemblies = new List<Assembly>();
                    var entry = Assembly.GetEntryAssembly();
                    if (entry != null) Walk(entry);
                }
                foreach (var a in loaded) if (!_assemblies.Contains(a)) _assemblies.Add(a);
                return _assemblies.ToList();
            }
        }

        static bool IsSystem(string name) => name.StartsWith("System") || name.StartsWith("Microsoft") || name == "mscorlib" || name == "netstandard"
            || name.StartsWith("xunit") || name.StartsWith("testhost") || name.StartsWith("Newtonsoft") || name.StartsWith("SQLite") || name.StartsWith("Humanizer");

        static void Walk(Assembly a)
        {
            if (_assemblies.Contains(a)) return;
            _assemblies.Add(a);
            foreach (var r in a.GetReferencedAssemblies())
            {
                if (IsSystem(r.Name)) continue;
                try { Walk(Assembly.Load(r)); } catch (Exception) { }
            }
        }

        public static Type GetEffectType(string name)
        {
            lock (_lock)
            {
                if (_effects == null || !_effects.ContainsKey(name))
                {
                    var map = new Dictionary<string, Type>();
                    foreach (var asm in Assemblies())
                    {
                        string group;
                        try { group = asm.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName; } catch { continue; }
                        foreach (var e in asm.GetCustomAttributes<ExportEffectAttribute>())
                            map[group == null ? e.Id : group + "." + e.Id] = e.Type;
                    }
                    _effects = map;
                }
                return _effects.TryGetValue(name, out var t) ? t : null;
            }
        }

        // called when a page is shown: each element gets its renderer once
        public static void CreateRenderers(Element root)
        {
            if (CreateRenderer == null || root == null) return;
            var all = new List<Element> { root };
            all.AddRange(root.Descendants());
            foreach (var e in all.OfType<VisualElement>())
            {
                if (e.RendererCreated) continue;
                e.RendererCreated = true;
                try { e.Renderer = CreateRenderer(e); }
                catch (Exception ex) { Console.Error.WriteLine("renderer for " + e.GetType().Name + ": " + ex.Message); }
            }
        }
    }

    public interface IDynamicResourceHandler
    {
        void SetDynamicResource(BindableProperty property, string key);
    }

    // a stand-in list control whose item views are its logical children: a tap on an item view selects that item
    public interface IItemsHost
    {
        bool TapItemView(Element itemView);
    }

    // a page shown over another without hiding it (a popup): the page under it does not disappear
    public interface IOverlayPage { }

    // text an element shows on the device screen (for stand-in controls that are not Forms controls)
    public interface IScreenText
    {
        string ScreenText { get; }
    }
}
