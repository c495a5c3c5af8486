using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class RecentsTests
    {
        [Fact]
        public void ASurahReadIsListedFirstAfterARestartAndATapResumesIt()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen"); // the intro of the first run
            Phone.Run(data, "tap Al-Ikhlas\nback");

            var restarted = Phone.Run(data, "screen");
            var recents = restarted.Substring(restarted.IndexOf("RecentsView:ContentView recentsView", StringComparison.Ordinal));
            recents = recents.Substring(0, recents.IndexOf("SearchBarCustom", StringComparison.Ordinal));
            Assert.Contains("Label - Surah 112", recents);
            Assert.Contains("Label - Recents", recents); // the box's own header and text, not the Tasbeeh page's
            Assert.Contains("LabelDescription:Label - History", recents);

            var resumed = Phone.Run(data, "tap Surah 112");
            resumed = resumed.Substring(resumed.LastIndexOf("AyatList:ContentPage", StringComparison.Ordinal));
            Assert.Contains("قُلْ هُوَ اللَّهُ أَحَدٌ", resumed);

            // the box's open icon opens the surah too
            var opened = Phone.Run(data, "tap openButton");
            Assert.Contains("openButton open.png", opened);
            Assert.Contains("قُلْ هُوَ اللَّهُ أَحَدٌ", opened.Substring(opened.LastIndexOf("AyatList:ContentPage", StringComparison.Ordinal)));
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));

            // the Recents page (More): a tap on the surah read opens it
            var output = Phone.Run(data, "tap More\ntap Recents\ntap lblRecent");
            var page = output.Split("\n\n")[3];
            Assert.StartsWith("AyatList", page.TrimStart());
            Assert.Contains("قُلْ هُوَ اللَّهُ أَحَدٌ", page);
            Assert.DoesNotContain("xaml:", restarted + output);
        }
    }
}
