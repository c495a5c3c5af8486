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
            Assert.Contains("Label - Listen to the Quran", second); // the Surah tab's player header
            Assert.DoesNotContain("binding [ShowTranslation]", first + second); // the Surah tab's sort labels read a bool
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt"))); // the start logs no fault
        }

        [Fact]
        public void TheDatabaseCheckRestoresAChangedDatabaseFromItsAssetAndLeavesAnIntactOne()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            var changed = Path.Combine(data, "files", "NorraTro.Peace.Translation.db");
            var intact = Path.Combine(data, "files", "NorraTro.Peace.db");
            File.AppendAllText(changed, "changed");
            var written = File.GetLastWriteTimeUtc(intact);

            Assert.DoesNotContain("Error occured storage", Phone.Run(data, "wait 130"));
            var asset = Path.Combine(Path.GetDirectoryName(typeof(Device.Program).Assembly.Location), "Assets", "NorraTro.Peace.Translation.db");
            Assert.Equal(File.ReadAllBytes(asset), File.ReadAllBytes(changed));
            Assert.Equal(written, File.GetLastWriteTimeUtc(intact));
        }
    }
}
