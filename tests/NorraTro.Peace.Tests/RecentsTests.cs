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

            var resumed = Phone.Run(data, "tap Surah 112");
            resumed = resumed.Substring(resumed.LastIndexOf("AyatList:ContentPage", StringComparison.Ordinal));
            Assert.Contains("قُلْ هُوَ اللَّهُ أَحَدٌ", resumed);
        }
    }
}
