using System;
using System.Diagnostics;
using System.IO;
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

        // the server, answering GET /api/NAME from the given files (NAME.json)
        static Process StartServer(int port, params (string name, string json)[] answers)
        {
            var dir = Path.Combine(Path.GetTempPath(), "peace-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "api"));
            foreach (var (name, json) in answers)
                File.WriteAllText(Path.Combine(dir, "api", name + ".json"), json);
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { typeof(Server.Program).Assembly.Location, "--port", port.ToString(), "--data", dir })
                psi.ArgumentList.Add(arg);
            var server = Process.Start(psi);
            server.StandardOutput.ReadLine(); // "listening on ..."
            _ = server.StandardOutput.ReadToEndAsync(); // what it records is read and dropped
            return server;
        }

        static void Stop(Process server)
        {
            server.Kill(true);
            server.WaitForExit();
            server.Dispose();
        }

        [Fact]
        public void ASyncerRunsOnceOnTheQuranDatabase()
        {
            int port = FreePort();
            var server = StartServer(port, ("syncers", "[{ \"IdSync\": \"s1\", \"TypeSync\": \"v_2_6_4\", \"VersionApsCode\": 1, "
                + "\"Que\": \"UPDATE Surah SET SurahNameEn = SurahNameEn || '+' WHERE SurahId = 1\" }]"));
            try
            {
                var data = NewData(port);
                Phone.Run(data, "wait 6"); // the first run (intro): the syncer is fetched, stored and run
                Phone.Run(data, "wait 6"); // stored as done: not run again
                var output = Phone.Run(data, "screen");
                Assert.Contains("Label - Al-Fatihah+\n", output);
            }
            finally { Stop(server); }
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
                var output = Phone.Run(data, "wait 55\ntap Settings\ntoggle tgdPlayStartClicked\npick pkrTranslationTrans1LangReciter Pickthall");
                Assert.DoesNotContain("\n! ", output);
                Assert.Contains("pkrTranslationTrans1LangReciter Pickthall\n", output);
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
