using System;
using System.IO;
using System.Linq;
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
            var output = Phone.Run(data, "tap Azkaar\nfont lblCount\ntap IncreaseFont\ntap IncreaseFont\nfont lblCount\ntap DecreaseFont\nfont lblCount");
            Assert.Equal(new[] { "14", "16", "15" }, Regex.Matches(output, @"NOTICE font: (\d+)").Select(m => m.Groups[1].Value));
            Assert.Contains("NOTICE font: 15", Phone.Run(data, "tap Azkaar\nfont lblCount"));
        }

        [Fact]
        public void AnItemIsResetCopiedAndShown()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Azkaar\ntap ImgReset\nanswer Button yes\ntap Copy\ntap Text");
            Assert.Contains("ALERT Are you sure?", output);
            Assert.Contains("Label lblCountBtn\n", output.Substring(output.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal)));
            Assert.Contains("NOTICE Clipboard: أذكار الصباح", output);
            Assert.Contains("EditorCustom:Editor txtEditor \"أَصْبَحْنَا", output.Substring(output.LastIndexOf("TextPopup:ContentPage", StringComparison.Ordinal)));
        }
    }
}
