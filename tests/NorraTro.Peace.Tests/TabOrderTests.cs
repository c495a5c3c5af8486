using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class TabOrderTests
    {
        [Fact]
        public void ThePopupShowsTheSavedOrderAndResetBringsBackTheDefault()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            Phone.Run(data, "tap Settings\ntap Tab screen order\ndrag Hadeeth 1\ntap btnSave\nanswer Yes");

            var saved = Phone.Run(data, "tap Settings\ntap Tab screen order");
            Assert.True(saved.IndexOf("lblText Hadeeth") < saved.IndexOf("lblText Surah"), saved);

            Phone.Run(data, "tap Settings\ntap Tab screen order\ntap btnReset\nanswer Yes");
            Assert.Contains("Quran:TabbedPage - [Surah] Hadith Juz", Phone.Run(data, "screen"));
            var reset = Phone.Run(data, "tap Settings\ntap Tab screen order");
            Assert.True(reset.IndexOf("lblText Surah") < reset.IndexOf("lblText Hadeeth"), reset);
        }
    }
}
