using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace NorraTro.Peace.Tests
{
    /// <summary>Recitation: the reciter chosen, the page's downloads, search and player, the queue page.</summary>
    [Collection("device")]
    public class RecitationTests
    {
        const string ChooseSecondReciter = "tab Audio\ntap Choose reciter\ntap Abdul Basit Abdul SamadHafs from Asim";

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs the phone against the server stand-in; gives the screens and the server's log.</summary>
        static (string[] screens, string log) RunWithServer(string commands)
        {
            int port = FreePort();
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { typeof(Server.Program).Assembly.Location, "--port", port.ToString() })
                psi.ArgumentList.Add(arg);
            using var server = Process.Start(psi);
            try
            {
                server.StandardOutput.ReadLine(); // listening
                var log = server.StandardOutput.ReadToEndAsync();
                var data = QuranReadingTests.PhoneWithTranslation("ApiBaseUrl", "http://127.0.0.1:" + port);
                var screens = Phone.Run(data, commands).Split("\n\n");
                server.Kill(true);
                server.WaitForExit();
                return (screens, log.Result);
            }
            finally { if (!server.HasExited) server.Kill(true); }
        }

        [Fact]
        public void DownloadQueuesAndFetchesTheReciterSurahsAndDownloadAllDeletesThem()
        {
            var (screens, log) = RunWithServer(ChooseSecondReciter
                + "\ntap Download\nanswer Yes\nwait 1\nwait 1\nwait 1\nwait 1\ntap More\ntap Offline audio\nback\ntab Audio\ntap Download all\nanswer Yes\nanswer Yes");

            Assert.Contains("Label countLabel Abdul Basit Abdul Samad", screens[3]); // the chosen reciter, at once
            Assert.Contains("ALERT Confirm download all audio?: Download all audio of Abdul Basit Abdul Samad", screens[4]);
            Assert.Contains(screens[6..10], s => s.Contains("Label offlineSizeLabel 0.04 MB")); // the queue runs in the background
            Assert.Contains("GET /audio/abdulbaset/112.mp3", log);
            Assert.Contains("Label - Al-Ikhlas\n", screens[11]); // the queue page, each label its field
            Assert.Contains("Label - Abdul Basit Abdul Samad\n", screens[11]);
            Assert.Contains("ALERT Delete all audio files: Delete all 4 audio files of Abdul Basit", screens[14]);
            Assert.Contains("Label offlineSizeLabel\n", screens[16]);
        }

        [Fact]
        public void TheChosenReciterPlaysSearchFindsARowItDownloadsAndRepeatReplaysTheAyah()
        {
            var (screens, log) = RunWithServer("tab Audio\ntap btnExpandCollapse\ntap reciters.png\ntap Abdul Basit Abdul SamadHafs from Asim"
                + "\ntype searchBar Ikhlas\ntap Download Al-Ikhlas\nwait 1\nwait 1\nwait 1\ntap btnAudioPlayerPlay\ntap btnAudioIcon\ntap btnAudioPlayerPlayAyat\nwait 1\nwait 1");

            Assert.Contains("Label countLabel Abdul Basit Abdul Samad", screens[4]); // the chosen reciter, at once
            Assert.Contains("Label titleLabel Al-Ikhlas", screens[5]);
            Assert.DoesNotContain("Label titleLabel Al-Fatihah", screens[5]);
            Assert.Contains("NOTICE toast: Audio download started", screens[6]);
            Assert.Contains(screens[7..10], s => s.Contains("Label offlineSizeLabel 0.01 MB")); // fetched in the background
            Assert.Matches(new Regex(@"Label sizeLabel 0\.01 MB\n(.*\n){1,3}\s+Label subtitleLabel 112\. Al-Ikhlas"), screens[10]); // the row shows its file's size
            Assert.Matches(new Regex(@"GET /audio/abdulbaset/1\.mp3\?NTP/1/\w+-l/en"), log); // the stream, its user agent the query
            Assert.Contains("Label txtNum 1\n", screens[14]); // ayah 1 ended and, on repeat, plays again
            Assert.True(Regex.Matches(log, @"GET /audio/alafasy/1/1\.mp3\?").Count >= 2, log);
        }

        [Fact]
        public void AlFatihahPlayedToItsEndMovesOnToAlAlaqWhichPlaysAndATitleTapAsksToPlayIt()
        {
            var (screens, log) = RunWithServer("tab Audio\ntap playButton\nwait 1\nwait 1\ntap Al-Ikhlas\nanswer Yes");

            Assert.Contains("Label - Listen to the Quran", screens[1]); // the page's texts, no raw key
            Assert.Contains("SearchBar searchBar (Search surah by name or number)", screens[1]);
            Assert.DoesNotContain("TextAudio", string.Join("\n", screens));
            Assert.Contains("Label lblAudioSurahName العلق", screens[3]); // Al-Alaq plays, no endless loading
            Assert.DoesNotContain("activityIndicatorPlayer running", screens[3]);
            Assert.Contains("Label lblAudioSurahName الإخلاص", screens[4]); // and ends
            Assert.Contains("GET /audio/alafasy/96.mp3", log);
            Assert.Contains("ALERT Play: Play this surah now? [Yes] [No]", screens[5]);
        }

        [Fact]
        public void TheSurahListPlayersSpeedButtonPlaysFaster()
        {
            // Al-Fatihah's file lasts a second: at 1.5x it has ended 0.8 s on, and Al-Alaq plays
            var (screens, _) = RunWithServer("tap labelAudio\ntap play.png\ntap speedButton\ntap speedButton\nwait 0.8");

            Assert.Contains("NOTICE toast: 1.5x", screens[4]);
            Assert.Matches(new Regex(@"favourite_o\w+\.png\n\s+StackLayout -\n\s+Label - العلق\n"), screens[5]);
        }

        [Fact]
        public void TheRowAndPlayerButtonsShowAndDoWhatTheySay()
        {
            var (screens, _) = RunWithServer("tab Audio\ntap Sync Al-Ikhlas\ntap playButton\ntap btnFavourite\ntap btnAudioPlayerPlay\ntap btnExpandCollapse\ntap back.png");

            Assert.Contains("NOTICE toast: Not available", screens[2]); // no file to delete
            Assert.Contains("ImageButton syncButton delete.png\n                ImageButton downloadButton download.png", screens[2]);
            Assert.Contains("btnFavourite favourite_on.png", screens[4]);
            Assert.Contains("btnAudioPlayerPlay play.png", screens[5]); // paused: play
            Assert.Contains("AudioPlayerController:ContentView playerController", screens[6]);
            Assert.DoesNotContain("AudioPlayerController:ContentView playerController", screens[7]); // back.png hides the player
        }

        [Fact]
        public void FilesStillQueuedAreCancelledAllAtOnce()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0); // takes the downloads' connections and never answers
            silent.Start();
            try
            {
                var data = QuranReadingTests.PhoneWithTranslation("ApiBaseUrl", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
                var screens = Phone.Run(data, ChooseSecondReciter + "\ntap Download\nanswer Yes\ntap Refresh\nanswer Yes\ntap More\ntap Offline audio").Split("\n\n");

                Assert.Contains("ALERT Confirm cancel downloading?: Cancel all 4 downloading audio files of Abdul Basit", screens[6]);
                Assert.Matches(new Regex(@"Label - An-Nas\n(.*\n){5}\s+Label - 0\n"), screens[9]); // IsQueue: out of the queue
            }
            finally { silent.Stop(); }
        }
    }
}
