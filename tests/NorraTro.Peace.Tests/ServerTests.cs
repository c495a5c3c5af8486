using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace NorraTro.Peace.Tests
{
    /// <summary>The app's server jobs: each test runs stubs/Server on a free port, answering from the files the test writes.</summary>
    [Collection("device")]
    public class ServerTests
    {
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // a phone data folder whose setting points the app at 127.0.0.1:port
        static string NewData(int port)
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "preferences.json"), "{ \"ApiBaseUrl\": \"http://127.0.0.1:" + port + "\" }");
            return data;
        }

        static readonly Dictionary<Process, Task<string>> logs = new Dictionary<Process, Task<string>>();

        // the server, answering GET /api/NAME from the given files (NAME.json); with no answers, from its own data folder
        internal static Process StartServer(int port, params (string name, string json)[] answers)
        {
            var args = new List<string> { typeof(Server.Program).Assembly.Location, "--port", port.ToString() };
            if (answers.Length > 0)
            {
                var dir = Path.Combine(Path.GetTempPath(), "peace-server-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(dir, "api"));
                foreach (var (name, json) in answers)
                    File.WriteAllText(Path.Combine(dir, "api", name + ".json"), json);
                args.AddRange(new[] { "--data", dir });
            }
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in args)
                psi.ArgumentList.Add(arg);
            var server = Process.Start(psi);
            server.StandardOutput.ReadLine(); // "listening on ..."
            lock (logs) logs[server] = server.StandardOutput.ReadToEndAsync(); // what it records (requests, posted bodies)
            return server;
        }

        // stops the server; its log
        internal static string Stop(Process server)
        {
            server.Kill(true);
            server.WaitForExit();
            Task<string> log;
            lock (logs) { log = logs[server]; logs.Remove(server); }
            server.Dispose();
            return log.Result;
        }

        [Fact]
        public void ASyncersChangeToTheQuranDatabaseSurvivesRestarts()
        {
            int port = FreePort();
            var server = StartServer(port, ("syncers", "[{ \"IdSync\": \"s1\", \"TypeSync\": \"v_2_6_4\", \"VersionApsCode\": 1, "
                + "\"Que\": \"UPDATE Surah SET SurahNameEn = SurahNameEn || '+' WHERE SurahId = 1\" }]"));
            try
            {
                var data = NewData(port);
                // the first run (intro): the syncer is fetched, stored and run (5 s) while the database check (20 s) runs too
                Phone.Run(data, "wait 65");
                Phone.Run(data, "wait 25"); // stored as done: not run again; the database check keeps the changed file
                var output = Phone.Run(data, "screen");
                Assert.Contains("Label - Al-Fatihah+\n", output);
            }
            finally { Stop(server); }
        }

        [Fact]
        public void AHadithSyncerRunsOnTheHadithDatabase()
        {
            int port = FreePort();
            var server = StartServer(port, ("syncerhadiths", "[{ \"IdSync\": \"h1\", \"TypeSync\": \"v_2_6_4\", \"Ver\": \"1\", \"VersionHadithMin\": 1, "
                + "\"VersionHadithMax\": 1, \"Que\": \"UPDATE Collections SET TitleEn = TitleEn || '+' WHERE CollectionId = 1\" }]"));
            string log;
            try
            {
                var data = NewData(port);
                Phone.Run(data, "screen"); // the intro of the first run
                // the hadith syncers are fetched 20 s after the start; the device settles each second a while, so the answer comes
                Phone.Run(data, "wait 25" + string.Concat(Enumerable.Repeat("\nwait 1", 10)));
                Phone.Run(data, "wait 1\nwait 1\nwait 1"); // the action stored after running it is posted (if not yet)
            }
            finally { log = Stop(server); }
            Assert.Contains("IdSync=h1;TypeSync=v_2_6_4;Q=1;", log); // the action the app posts after running it: one row changed
        }

        [Fact]
        public void SyncersThatChangeNothingAreCountedOnceAStartAndLogNothing()
        {
            int port = FreePort();
            var server = StartServer(port,
                ("syncers", "[{ \"IdSync\": \"s0\", \"TypeSync\": \"v_2_6_4\", \"VersionApsCode\": 1, "
                    + "\"Que\": \"UPDATE Surah SET SurahNameEn = 'x' WHERE SurahId = 200\" }]"), // no such surah
                ("syncerhadiths", "[{ \"IdSync\": \"h0\", \"TypeSync\": \"v_2_6_4\", \"Ver\": \"1\", \"VersionHadithMin\": 2, "
                    + "\"VersionHadithMax\": 3, \"Que\": \"UPDATE Collections SET TitleEn = 'x'\" }]")); // not for hadith database 1
            string log, data = NewData(port);
            try
            {
                Phone.Run(data, "screen"); // the intro of the first run
                var start = "wait 25" + string.Concat(Enumerable.Repeat("\nwait 1", 10));
                Phone.Run(data, start);
                Phone.Run(data, start);
                Phone.Run(data, "wait 1\nwait 1\nwait 1"); // the actions stored after running them are posted (if not yet)
            }
            finally { log = Stop(server); }
            // each start runs them once: the second posts the count the first left
            Assert.Contains("IdSync=s0;TypeSync=v_2_6_4;Q=0;Count=1", log);
            Assert.Contains("IdSync=h0;TypeSync=v_2_6_4;Q=0;Count=1", log);
            Assert.DoesNotContain("Count=2", log);
            var appLog = Path.Combine(data, "files", "log.txt");
            Assert.DoesNotContain("no such column", log + (File.Exists(appLog) ? File.ReadAllText(appLog) : "")); // their update logs no fault
        }

        [Fact]
        public void TheActionsPostedAreDeletedByTheIdsTheServerAnswers()
        {
            int port = FreePort();
            var server = StartServer(port, ("version", "[\"1\"]"));
            string log;
            try
            {
                var data = NewData(port);
                Phone.Run(data, "wait 3");
                Phone.Run(data, "tab More\ntap Hijri calendar\nwait 3");
                Phone.Run(data, "tab Tasbeeh\nwait 3");
            }
            finally { log = Stop(server); }
            // each action is posted once: after the server's answer the app deleted it
            var ids = log.Split('\n').Where(line => line.StartsWith("[{")).SelectMany(line => JArray.Parse(line).Select(a => (int)a["Id"])).ToList();
            Assert.True(ids.Count > 10, log);
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }

        [Fact]
        public void ANewerRequiredVersionShowsTheMarketPopup()
        {
            int port = FreePort();
            var server = StartServer(port, ("version", "[\"2\", \"2020-01-01\", \"30\", \"\", \"\", \"\", \"\", \"\", \"\", \"\", \"\"]"));
            try
            {
                Assert.StartsWith("MarketPopup:ContentPage", Phone.Run(NewData(port), "screen"));
            }
            finally { Stop(server); }
        }

        [Fact]
        public void ANewTranslatorFromTheServerIsListedInSettings()
        {
            int port = FreePort();
            var server = StartServer(port, ("translators", "[{ \"TranslatorId\": 2, \"TranslatorKey\": \"en.pickthall\", \"TranslatorEn\": \"Pickthall\", "
                + "\"TranslatorVer\": \"1\", \"Language\": \"en\", \"IsActive\": 1, \"OrderNo\": 2 }]"));
            try
            {
                var data = NewData(port);
                Phone.Run(data, "screen"); // the intro of the first run
                // the translators are synced 50 s after the start
                var output = Phone.Run(data, "wait 55\ntap Settings\ntoggle tgdOption5\ntoggle tgdPlayStartClicked\npick pkrTranslationTrans1LangReciter Pickthall\nback\ntab Surah\ntap Al-Fatihah\n" +
                    "tap ayatMenuCopy\npick ayatMenuCombo 2 - الحمد لله.");
                Assert.DoesNotContain("\n! ", output);
                Assert.Contains("pkrTranslationTrans1LangReciter Pickthall\n", output);
                // the database holds no text of Pickthall's: the ayat show none, not Saheeh International's, nor does their Copy
                var ayat = output.Substring(output.LastIndexOf("AyatList:ContentPage", StringComparison.Ordinal));
                Assert.Contains("الْحَمْدُ لِلَّهِ رَبِّ الْعَالَمِينَ", ayat);
                Assert.Contains("NOTICE Clipboard: الْحَمْدُ لِلَّهِ رَبِّ الْعَالَمِينَ", ayat);
                Assert.Contains("(Pickthall)", ayat);
                Assert.DoesNotContain("Lord of the worlds", ayat);
            }
            finally { Stop(server); }
        }

        [Fact]
        public void ADeliveredPushIsShown()
        {
            var data = NewData(FreePort());
            Phone.Run(data, "screen");
            Assert.Contains("toast: Eid Mubarak to all\n", Phone.Run(data, "push title=Eid body=Eid Mubarak to all"));
        }

        [Fact]
        public void WithTheServerDownStartReachesTheMainPage()
        {
            var data = NewData(FreePort());
            Phone.Run(data, "screen");
            var output = Phone.Run(data, "wait 65");
            Assert.Equal(2, output.Split("Quran:TabbedPage").Length - 1); // at the start and 65 s later
        }
    }
}
