using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class AzkaarTests
    {
        static string NewData()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen"); // the intro of the first run
            return data;
        }

        [Fact]
        public void TheTwoCategoriesListTheirItemsAndATapCountsDown()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Azkaar\ntap Glory is to Allah and praise is to Him.\ntap Glory is to Allah and praise is to Him.");
            var hadith = output.Substring(output.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal));
            Assert.Contains("SfRadioButton:Button - Dua Azkaar (x)", hadith);
            Assert.Contains("Label - Glory is to Allah and praise is to Him.\n                  Label lblCountBtn 98", hadith);

            var quran = Phone.Run(data, "tap Azkaar\ntap From Quran ( )");
            quran = quran.Substring(quran.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal));
            Assert.Contains("SfRadioButton:Button - From Quran (x)", quran);
            Assert.Contains("Say, He is Allah, the One.", quran);
            Assert.DoesNotContain("Glory is to Allah and praise is to Him.", quran);
        }

        [Fact]
        public void PlusAndMinusChangeTheTextSizeAndTheSizeIsKept()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Azkaar\nfont lblCount\ntap plus.png\ntap plus.png\nfont lblCount\ntap minus.png\nfont lblCount");
            Assert.Equal(new[] { "14", "16", "15" }, Regex.Matches(output, @"NOTICE font: (\d+)").Select(m => m.Groups[1].Value));
            Assert.Contains("NOTICE font: 15", Phone.Run(data, "tap Azkaar\nfont lblCount"));
        }

        [Fact]
        public void AnItemIsResetCopiedAndShown()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Azkaar\ntap ImgReset\nanswer Yes\ntap Copy\ntap Text");
            Assert.Contains("ALERT Are you sure?: Reset the count of this dhikr? [Yes] [No]", output);
            Assert.DoesNotContain("xaml:", output);
            Assert.Contains("Label lblCountBtn\n", output.Substring(output.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal)));
            Assert.Contains("NOTICE Clipboard: أذكار الصباح", output);
            var popup = output.Substring(output.LastIndexOf("TextPopup:ContentPage", StringComparison.Ordinal));
            Assert.Contains("EditorCustom:Editor txtEditor \"أَصْبَحْنَا", popup);
            Assert.Contains("Label lblHeading Dhikr text", popup);
            Assert.Contains("ButtonCustom:Button btnBack Close", popup);
        }

        [Fact]
        public void TheBottomBarScrollsExpandsAndCyclesAutoPlayOnTheFirstTap()
        {
            var data = NewData();
            var screens = Phone.Run(data, "tap Azkaar\ntap back.png\ntap expand.png\ntap auto_play_on.png").Split("Quran:TabbedPage");
            Assert.DoesNotContain("stackMain", screens[^2]); // the first tap collapses the expanded page
            Assert.Contains("ImageButton - auto_play_off.png", screens[^1]);
            Assert.Contains("NOTICE toast: Auto play off: stops after this dhikr", screens[^1]);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt"))); // the scroll with nothing playing
        }

        [Fact]
        public void TheAudioCheckDownloadsTheAzkaarAudioWhichPlayAndItsRowPlay()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // the server answers from its own data folder, which holds each azkaar's audio (azkaar/azkaar_N.mp3)
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { typeof(Server.Program).Assembly.Location, "--port", port.ToString() })
                psi.ArgumentList.Add(arg);
            using var server = Process.Start(psi);
            server.StandardOutput.ReadLine(); // "listening on ..."
            var log = server.StandardOutput.ReadToEndAsync();
            try
            {
                var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "preferences.json"), "{ \"ApiBaseUrl\": \"http://127.0.0.1:" + port + "\" }");
                // the check runs in the background after the start: the screens that follow give it the time to finish
                Phone.Run(data, "wait 15" + string.Concat(Enumerable.Repeat("\nscreen", 60)));
                var file = Directory.GetFiles(data, "azkaar_3.mp3", SearchOption.AllDirectories).Single();
                Assert.Equal(new FileInfo(Path.Combine(Path.GetDirectoryName(typeof(Server.Program).Assembly.Location), "data", "azkaar", "azkaar_3.mp3")).Length, new FileInfo(file).Length);

                // Play plays the list's first azkaar (its row's audio button shows pause), then moves on; a row's own button plays its own
                var screens = Phone.Run(data, "tap Azkaar\ntap PlayPause\nwait 2\ntap ImgAudio\nwait 2").Split("Quran:TabbedPage");
                string FirstRowAudio(string screen) => Regex.Match(screen, @"ImgAudio (\S+)").Groups[1].Value;
                Assert.Equal("audio_pause.png", FirstRowAudio(screens[^4]));
                Assert.Contains("ImageButton - pause.png", screens[^4]);
                Assert.Contains("NOTICE notification: Azkaar", screens[^4]);
                Assert.Equal("audio_play.png", FirstRowAudio(screens[^3]));
                Assert.Equal("audio_pause.png", FirstRowAudio(screens[^2]));
                Assert.False(File.Exists(Path.Combine(data, "files", "log.txt"))); // the ends of both plays
            }
            finally
            {
                server.Kill(true);
                server.WaitForExit();
            }
            Assert.Contains("GET /azkaar/azkaar_3.mp3", log.Result);
        }
    }
}
