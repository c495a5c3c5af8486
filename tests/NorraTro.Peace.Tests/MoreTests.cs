using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class MoreTests
    {
        [Fact]
        public void MoreListsItsPagesAndRateOpensTheMarketPopup()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            var more = Phone.Run(data, "tap More");
            Assert.Contains("Label - Hijri calendar", more);
            Assert.Contains("HijriCalendar:ContentPage", Phone.Run(data, "tap More\ntap Hijri calendar"));
            Assert.Contains("QiblaDirection:ContentPage", Phone.Run(data, "tap More\ntap Qibla"));
            // Reload tabs: the main page builds its tabs again, from the first, when it shows next
            var reload = Phone.Run(data, "tap More\ntap Reload tabs\ntap Recents\nback");
            Assert.Contains("\nQuran:TabbedPage - [Surah]", reload.Substring(reload.LastIndexOf("Recents:ContentPage")));
            // the Offline audio switch stays on when More is opened again; the debug row's Tester page finds its font
            Phone.Run(data, "tap More\ntoggle offlineSwitch");
            var again = Phone.Run(data, "tap More\ntoggle debugSwitch\ntap Tester");
            Assert.Contains("Switch offlineSwitch on", again);
            Assert.Contains("Tester:ContentPage", again);
            Assert.DoesNotContain("xaml:", again);

            var rate = Phone.Run(data, "tap More\ntap rateButton\ntap fmc_google");
            Assert.Contains("MarketPopup:ContentPage", rate);
            Assert.Contains("NOTICE Launcher: market://details/?id=com.norratro.peace", rate);
            var notNow = Phone.Run(data, "tap More\ntap rateButton\ntap Not now").Split("\n\n");
            Assert.StartsWith("MarketPopup:ContentPage", notNow[2]);
            Assert.DoesNotContain("MarketPopup:ContentPage", notNow[3]);
        }

        [Fact]
        public void ExportThenImportRestoresTheUserDatabaseFromTheExportedFile()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            var output = Phone.Run(data, "tab More\ntap backupButton\nanswer OK\ntap restoreButton\nanswer OK");
            var copy = Path.Combine(data, "external", "Android", "data", "com.norratro.peace", "files", "Export_NorraTro Peace User db");
            Assert.Contains("toast: Exported to: " + copy + " | From: " + Path.Combine(data, "files", "NorraTro Peace User db"), output);
            Assert.Contains("toast: Imported to: " + Path.Combine(data, "files", "NorraTro Peace User db") + " | From: " + copy, output);
            Assert.True(File.Exists(copy));
        }

        [Fact]
        public void MoresWebPagesLoadFromTheServerUnderTheirTitlesAndTheStartAndMoreLogNoException()
        {
            int port = FreePort();
            var server = ServerTests.StartServer(port); // the stand-in's own pages
            string log;
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "preferences.json"), "{ \"ApiBaseUrl\": \"http://127.0.0.1:" + port + "\" }");
                Phone.Run(data, "screen");
                var share = Phone.Run(data, "tab More\ntap shareButton\nwait 2\nback\ntap feedbackButton\nback\ntap donateButton\nback\ntap privacyButton"
                    + "\nback\ntap aboutButton\nback\ntap helpButton\nback\ntap Invite friends\nback\ntap themeButton\nback\ntap Download words");
                Assert.Contains("WebView webView Share Quran Hadith (http://127.0.0.1:" + port + "/pages/share.html?NorraTroPeace/1/", share);
                foreach (var title in new[] { "Share", "Feedback", "Rate app", "Privacy policy", "About", "Help", "Invite friends", "Links", "Download words" })
                    Assert.Contains("WebViewBrowser:ContentPage - " + title + "\n", share);
                Assert.Contains("webView Invite friends to Quran Hadith", share);
                var appLog = Path.Combine(data, "files", "log.txt");
                Assert.False(File.Exists(appLog) && File.ReadAllText(appLog).Contains("Exception"), appLog);
                // no Facebook app on the phone: its page opens in the browser
                Assert.Contains("NOTICE launcher: http://127.0.0.1:" + port + "/pages/facebook.html?", Phone.Run(data, "tab More\ntap Facebook\nwait 2"));
            }
            finally { log = ServerTests.Stop(server); }
            Assert.Contains("GET /pages/share.html?", log);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TheWebPageShowsTheTitleOfThePageTheServerSettingPointsAt()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var site = Path.Combine(Path.GetTempPath(), "peace-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "pages"));
            File.WriteAllText(Path.Combine(site, "status.xml"), "<result status=\"ok\"><pc value=\"http://127.0.0.1:" + port + "/pages/contribute.html?\" /></result>");
            File.WriteAllText(Path.Combine(site, "pages", "contribute.html"), "<html><head><title>Contribute to Quran Hadith</title></head><body /></html>");
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { typeof(Server.Program).Assembly.Location, "--port", port.ToString(), "--data", site })
                psi.ArgumentList.Add(arg);
            using var server = Process.Start(psi);
            try
            {
                server.StandardOutput.ReadLine();
                _ = server.StandardOutput.ReadToEndAsync();
                var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "preferences.json"), "{ \"ApiBaseUrl\": \"http://127.0.0.1:" + port + "\" }");
                Phone.Run(data, "screen");
                var page = Phone.Run(data, "wait 5\ntap Settings\ntap Contribute\nwait 2");
                Assert.Contains("WebView webView Contribute to Quran Hadith (http://127.0.0.1:" + port + "/pages/contribute.html?", page);
            }
            finally
            {
                server.Kill(true);
                server.WaitForExit();
            }
        }
    }
}
