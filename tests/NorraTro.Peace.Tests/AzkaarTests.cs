using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class AzkaarTests
    {
        [Fact]
        public void TheTwoCategoriesListTheirItemsAndATapCountsDown()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen"); // the intro of the first run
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
    }
}
