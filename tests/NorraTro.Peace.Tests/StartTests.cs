using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class StartTests
    {
        [Fact]
        public void FirstRunShowsTheIntroThenTheMainTabs()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            var first = Phone.Run(data, "screen");
            Assert.Contains("Intro", first);

            var second = Phone.Run(data, "screen");
            Assert.DoesNotContain("Intro", second);
            Assert.Contains("TabbedPage", second);
        }
    }
}
