using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class SettingsTests
    {
        // a data folder that has passed the intro
        static string Started()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            return data;
        }

        [Fact]
        public void ArabicChangesTheTabTitlesAndPageTextsAndStays()
        {
            var data = Started();
            var screens = Phone.Run(data, "tap Settings\ntap Language Arabic");
            Assert.Contains("سورة حديث جزء صوت بحث العلامات تسبيح أذكار المزيد [الإعدادات]", screens);

            var again = Phone.Run(data, "screen");
            Assert.Contains("Label labelSortOrder الترتيب", again);
        }

        [Fact]
        public void HadithTabMovedFirstLeadsTheTabsAfterARestart()
        {
            var data = Started();
            Phone.Run(data, "tap Settings\ntap Tabs\ndrag Hadeeth 1\ntap btnSave\nanswer Yes");
            Assert.Contains("Quran:TabbedPage - [Hadith] Surah Juz", Phone.Run(data, "screen"));
        }

        [Fact]
        public void QuranFontSizeFromSettingsShowsInAyatListAndItsButtonsKeepIt()
        {
            var data = Started();
            var screens = Phone.Run(data, "tap Al-Fatihah\nfont lblAyatEnhancedText\nback\ntap Settings\nslide slkSelect 30\ntap Surah\ntap Al-Fatihah\nfont lblAyatEnhancedText\ntap ImgIncreaseFS").Split("\n\n");
            Assert.Contains("NOTICE font: 22", screens[2]);
            Assert.Contains("NOTICE font: 30", screens[8]);
            Assert.Contains("NOTICE font: 31", Phone.Run(data, "tap Al-Fatihah\nfont lblAyatEnhancedText"));
        }

        [Fact]
        public void DarkThemeIsAppliedNowAndAfterARestart()
        {
            var data = Started();
            var before = Phone.Run(data, "tap Settings\ntap Show Dark Theme Toast");
            Assert.DoesNotContain("Settings applicable in light theme", before);

            var now = Phone.Run(data, "tap Settings\ntoggle Dark\ntap Show Dark Theme Toast");
            Assert.Contains("NOTICE toast: Settings applicable in light theme", now);
            Assert.Contains("NOTICE toast: Settings applicable in light theme", Phone.Run(data, "tap Settings\ntap Show Dark Theme Toast"));
            Assert.Contains("ImageButton fmc_google google_play.png", Phone.Run(data, "tap More\ntap rateButton"));
        }
    }
}
