using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class IntroTests
    {
        [Fact]
        public void SwipingToTheEndAndClosingShowsTheMainPage()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            var screens = Phone.Run(data, "tap mNextStackLayout\ntap mNextStackLayout\ntap mNextStackLayout\ntap endIconButton\nwait 2");
            Assert.Contains("IndicatorsControl:StackLayout - 4/4", screens);
            var last = screens.Substring(screens.LastIndexOf("IndicatorsControl", StringComparison.Ordinal));
            Assert.Contains("Quran:TabbedPage - [Surah]", last);
        }
    }
}
