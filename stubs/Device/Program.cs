// The phone: plays Android's part and no more. It starts the app from 002's MainLauncher activity, reads commands
// one a line from standard input, and prints the screen after each (see README, "The device").
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Device
{
    public static class Program
    {
        static readonly TimeSpan Settle = TimeSpan.FromSeconds(5);

        public static int Main(string[] args)
        {
            string data = null, time = null;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--time") time = args[++i];
            }
            if (time != null && Environment.GetEnvironmentVariable("DEVICE_CLOCK_FILE") == null && FakeTimeLibrary() != null)
                return RunWithPhoneClock(args, DateTime.Parse(time, CultureInfo.InvariantCulture));
            return Run(data, time, Console.In, Console.Out);
        }

        // The phone's clock: with --time the app's own DateTime.Now must read the phone's time, so the device runs
        // itself again under Debian's libfaketime, whose offset from the machine's clock it keeps in a file that
        // `wait` moves on.
        static string FakeTimeLibrary() => !Directory.Exists("/usr/lib") ? null :
            Directory.GetDirectories("/usr/lib").Select(d => Path.Combine(d, "faketime", "libfaketimeMT.so.1")).FirstOrDefault(File.Exists);

        static int RunWithPhoneClock(string[] args, DateTime time)
        {
            string clockFile = Path.GetTempFileName();
            long offset = (long)(time - DateTime.Now).TotalSeconds;
            File.WriteAllText(clockFile, (offset >= 0 ? "+" : "") + offset);
            var psi = new ProcessStartInfo(Environment.ProcessPath ?? "dotnet") { UseShellExecute = false };
            if (Path.GetFileNameWithoutExtension(psi.FileName) == "dotnet") psi.ArgumentList.Add(typeof(Program).Assembly.Location);
            foreach (var a in args) psi.ArgumentList.Add(a);
            psi.Environment["LD_PRELOAD"] = FakeTimeLibrary();
            psi.Environment["FAKETIME_TIMESTAMP_FILE"] = clockFile;
            psi.Environment["FAKETIME_NO_CACHE"] = "1";
            // the monotonic clock moves with it: libfaketime shifts timed waits by the offset, so with a real monotonic clock
            // a Task.Delay (e.g. SearchPopup's item tap) never ends when --time is in the past
            psi.Environment["FAKETIME_DONT_FAKE_MONOTONIC"] = "0";
            psi.Environment["DEVICE_CLOCK_FILE"] = clockFile;
            psi.Environment["DEVICE_CLOCK_OFFSET"] = offset.ToString(CultureInfo.InvariantCulture);
            using var child = Process.Start(psi);
            child.WaitForExit();
            File.Delete(clockFile);
            return child.ExitCode;
        }

        /// <summary>Starts the app and runs the commands read from input, writing each screen to output.</summary>
        public static int Run(string data, string time, TextReader input, TextWriter output)
        {
            if (data != null)
            {
                Directory.CreateDirectory(data);
                DeviceEnvironment.DataDirectory = Path.GetFullPath(data);
            }
            if (time != null)
            {
                var start = DateTime.Parse(time, CultureInfo.InvariantCulture);
                DeviceClock.Set(start);
                string clockFile = Environment.GetEnvironmentVariable("DEVICE_CLOCK_FILE");
                if (clockFile != null)
                {
                    long offset = long.Parse(Environment.GetEnvironmentVariable("DEVICE_CLOCK_OFFSET"), CultureInfo.InvariantCulture);
                    DeviceClock.Moved += now =>
                    {
                        long moved = offset + (long)(now - start).TotalSeconds;
                        File.WriteAllText(clockFile, (moved >= 0 ? "+" : "") + moved);
                    };
                }
            }

            var loop = new MainLoop();
            SynchronizationContext.SetSynchronizationContext(loop);
            var app = typeof(NorraTro.Peace.Droid.MainActivity).Assembly;
            MainLoop.Post(() => Android.App.DeviceHost.Start(app));
            MainLoop.RunUntilIdle(Settle);
            output.WriteLine(DeviceScreen.Render());

            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                string error = null;
                MainLoop.Post(() =>
                {
                    try { error = Execute(line); }
                    catch (Exception ex) { error = ex.GetType().Name + ": " + ex.Message; }
                });
                MainLoop.RunUntilIdle(Settle);
                if (error != null) output.WriteLine("! " + error);
                output.WriteLine(DeviceScreen.Render());
            }
            // the phone does not kill the app in the middle of its background work (a database copy): quit waits for it
            var waitEnd = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < waitEnd && BusyWorkers() > 0) Thread.Sleep(50);
            return 0;
        }

        static int BusyWorkers()
        {
            ThreadPool.GetMaxThreads(out int max, out _);
            ThreadPool.GetAvailableThreads(out int available, out _);
            return max - available;
        }

        static string Execute(string line)
        {
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string first = rest, second = "";
            int sp2 = rest.IndexOf(' ');
            if (sp2 >= 0) { first = rest.Substring(0, sp2); second = rest.Substring(sp2 + 1).Trim(); }
            switch (cmd)
            {
                case "screen": return null;
                case "tap": return DeviceScreen.Tap(rest);
                case "tab": return DeviceScreen.Tab(rest);
                case "type": return DeviceScreen.Type(first, second);
                case "submit": return DeviceScreen.Submit(rest);
                case "toggle": return DeviceScreen.Toggle(rest);
                case "pick": return DeviceScreen.Pick(first, second);
                case "drag":
                    int to = rest.LastIndexOf(' ');
                    return to < 0 ? "drag TEXT POSITION" : DeviceScreen.Drag(rest.Substring(0, to), int.Parse(rest.Substring(to + 1), CultureInfo.InvariantCulture));
                case "slide": return DeviceScreen.Slide(first, double.Parse(second, CultureInfo.InvariantCulture));
                case "answer": return DeviceScreen.Answer(rest);
                case "font": return DeviceScreen.Font(rest);
                case "back": Android.App.DeviceHost.Back(); return null;
                case "wait":
                    DeviceClock.Advance(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    return null;
                case "broadcast":
                    DeviceScreen.AddNotice("broadcast " + rest + ": " + Android.App.DeviceHost.Broadcast(rest) + " receiver(s)");
                    return null;
                case "push":
                    // KEY=VALUE pairs; a word without '=' goes on with the value before it
                    var push = new System.Collections.Generic.Dictionary<string, object>();
                    string key = null;
                    foreach (var word in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        int eq = word.IndexOf('=');
                        if (eq > 0) push[key = word.Substring(0, eq)] = word.Substring(eq + 1);
                        else if (key != null) push[key] += " " + word;
                    }
                    Plugin.FirebasePushNotification.FirebasePushNotificationManager.DeliverForDevice(push);
                    return null;
                case "location":
                    Xamarin.Essentials.DeviceFeed.SetLocation(double.Parse(first, CultureInfo.InvariantCulture), double.Parse(second, CultureInfo.InvariantCulture));
                    return null;
                case "heading":
                    Xamarin.Essentials.DeviceFeed.SetHeading(double.Parse(rest, CultureInfo.InvariantCulture));
                    return null;
                default: return "unknown command: " + cmd;
            }
        }
    }
}
