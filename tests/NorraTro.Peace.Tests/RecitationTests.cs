using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace NorraTro.Peace.Tests
{
    /// <summary>Recitation: the reciter popup, playing Al-Fatiha and its ayat from the audio tab, the queue page.</summary>
    [Collection("device")]
    public class RecitationTests
    {
        const string ChooseSecondReciterAndPlay = "tab Audio\ntap btnExpandCollapse\ntap reciters.png\ntap Abdul Basit Abdul SamadHafs from Asim\ntap btnAudioPlayerPlay";

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void SecondReciterPlaysAlFatihaThenItsAyatAndTheQueueListsIt()
        {
            int port = FreePort();
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { typeof(Server.Program).Assembly.Location, "--port", port.ToString() })
                psi.ArgumentList.Add(arg);
            using var server = Process.Start(psi);
            try
            {
                server.StandardOutput.ReadLine(); // listening
                _ = server.StandardOutput.ReadToEndAsync();
                var data = QuranReadingTests.PhoneWithTranslation("ApiBaseUrl", "http://127.0.0.1:" + port);
                var screens = Phone.Run(data, ChooseSecondReciterAndPlay
                    + "\nwait 1\ntap btnAudioPlayerPlay\nwait 2\ntap btnAudioNext\nwait 3\ntap btnAudioNext\ntap More\ntap Offline audio").Split("\n\n");

                Assert.Contains("Mishary Rashid Alafasy", screens[3]);
                Assert.Contains("Label lblReciterName Abdul Basit\n", screens[4]);
                Assert.Contains("Label lblAudioSurahName الفاتحة", screens[5]);
                Assert.Contains("Label lblAudioPlayed 00:01/00:02", screens[6]); // the server's 2 s recitation plays
                Assert.Contains("Label lblAudioPlayed 00:01/00:02", screens[8]); // paused: the clock moves, the position stays
                Assert.Contains("Label txtNum 1\n", screens[9]);
                Assert.Contains("Label txtNum 2\n", screens[10]); // ayah 1 ended: ayah 2 plays
                Assert.Contains("Label txtNum 3\n", screens[11]);
                Assert.Contains("Label - 1. Al-Fatihah الفاتحة - Abdul Basit Abdul Samad", screens[13]);
            }
            finally { server.Kill(true); server.WaitForExit(); }
        }

        [Fact]
        public void WithTheServerStoppedThePlayerKeepsLoading()
        {
            var data = QuranReadingTests.PhoneWithTranslation("ApiBaseUrl", "http://127.0.0.1:" + FreePort());
            var screens = Phone.Run(data, ChooseSecondReciterAndPlay + "\nwait 5").Split("\n\n");

            Assert.Contains("ActivityIndicator activityIndicatorPlayer running", screens[6]);
            Assert.Contains("Label lblAudioPlayed 00:00", screens[6]);
            Assert.Contains("Label lblAudioSurahName الفاتحة", screens[6]);
        }
    }
}
