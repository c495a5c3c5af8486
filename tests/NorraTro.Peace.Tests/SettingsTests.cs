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
            Assert.Contains("Quran:TabbedPage - Surah Hadith Juz [Audio]", Phone.Run(data, "tap Settings\ntap Audio"));
            Phone.Run(data, "tap Settings\ntap Tab screen order\ndrag Hadeeth 1\ntap btnSave\nanswer Yes");
            Assert.Contains("Quran:TabbedPage - [Hadith] Surah Juz", Phone.Run(data, "screen"));
            Assert.Contains("Quran:TabbedPage - Hadith Surah Juz [Audio]", Phone.Run(data, "tap Settings\ntap Audio"));
            Assert.Contains("Quran:TabbedPage - Hadith [Surah] Juz", Phone.Run(data, "tap Settings\ntap Surah"));
        }

        [Fact]
        public void QuranFontSizeFromSettingsShowsInAyatListAndItsButtonsKeepIt()
        {
            var data = Started();
            var screens = Phone.Run(data, "tap Al-Fatihah\nfont lblAyatEnhancedText\nback\ntap Settings\nslide rsvAra 30\ntap Surah\ntap Al-Fatihah\nfont lblAyatEnhancedText\ntap ImgIncreaseFS").Split("\n\n");
            Assert.Contains("NOTICE font: 22", screens[2]);
            Assert.Contains("NOTICE font: 30", screens[8]);
            Assert.Contains("NOTICE font: 31", Phone.Run(data, "tap Al-Fatihah\nfont lblAyatEnhancedText"));

            Phone.Run(data, "tap Settings\ntoggle tgdOption5\ntoggle tgdPlayStartClicked\nslide rsvEnglish 24");
            Assert.Contains("NOTICE font: 24", Phone.Run(data, "tap Al-Fatihah\nfont In the name of Allah, the Entirely Merciful, the Especially Merciful."));
        }

        [Fact]
        public void DarkThemeIsAppliedNowAndAfterARestart()
        {
            var data = Started();
            var before = Phone.Run(data, "tap Settings\ntap Settings applicable in light theme");
            Assert.DoesNotContain("NOTICE toast: Settings applicable in light theme", before);

            var now = Phone.Run(data, "tap Settings\ntoggle Dark\ntap Settings applicable in light theme");
            Assert.Contains("NOTICE toast: Settings applicable in light theme", now);
            var again = Phone.Run(data, "tap Settings\ntap Settings applicable in light theme");
            Assert.Contains("Switch tgdIndoPak on", again);
            Assert.Contains("NOTICE toast: Settings applicable in light theme", again);
            Assert.Contains("ImageButton fmc_google google_play.png", Phone.Run(data, "tap More\ntap rateButton"));
            var off = Phone.Run(data, "tap Settings\ntoggle tgb2\ntap Settings applicable in light theme");
            Assert.Contains("Switch tgdIndoPak off", off);
            Assert.DoesNotContain("NOTICE toast: Settings applicable in light theme", off);
        }

        [Fact]
        public void SwitchesHadithLanguageAndUrduSizeAreShownAsSavedAfterARestart()
        {
            var data = Started();
            Phone.Run(data, "tap Settings\ntoggle tgdHideButtomMenu\ntoggle checkBoxLiveData\ntoggle optionSwitch\ntap Bahasa Indonesia\nslide StepperThirdSize 25");

            var settings = Phone.Run(data, "tap Settings");
            Assert.Contains("Label - Scroll on tap\n              Switch tgdHideButtomMenu off", settings);
            Assert.Contains("Label - Notifications\n              Switch checkBoxLiveData off", settings);
            Assert.Matches(@"bullet_image_on\.png\s+StackLayout -\s+Label - Bahasa Indonesia\n", settings);
            Assert.Contains("Label LblThirdSize 25", settings);
        }

        [Fact]
        public void BackupResetAndTermsSayWhatTheyDoAndLogNothing()
        {
            var data = Started();
            var screens = Phone.Run(data, "tap Settings\ntap Back up the user data\ntap Reset the settings\nanswer OK\ntap Terms and conditions");
            Assert.Contains("NOTICE toast: Data updated", screens);
            Assert.True(File.Exists(Path.Combine(data, "files", "NorraTro Peace User Bak db")));
            Assert.Contains("ALERT Reset settings: The time of this reset is saved and shown under the button.", screens);
            var resetShown = "lblResetSettingsLastDate Last reset: " + DateTime.UtcNow.ToString("dd/MM/yyyy");
            Assert.Contains(resetShown, screens.Split("\n\n")[4]); // after the alert's OK
            Assert.Contains("WebViewBrowser:ContentPage - Terms and conditions", screens);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
            Assert.Contains(resetShown, Phone.Run(data, "tap Settings")); // after a restart
        }

        [Fact]
        public void ScriptTimeFormatAndSizesChosenAreKeptAfterARestart()
        {
            var data = Started();
            Phone.Run(data, "tap Settings\ntap Simple\ntap 24 hours (e.g. 17:30)\nslide rsvEnglish 20\nslide StepperFirstSize 19");

            var settings = Phone.Run(data, "tap Settings\nfont lblEnglish");
            Assert.Matches(@"bullet_image_on\.png\s+StackLayout -\s+Label - Simple\n", settings);
            Assert.Matches(@"bullet_image_on\.png\s+StackLayout -\s+Label - 24 hours", settings);
            Assert.Contains("NOTICE font: 20", settings);
            Assert.Contains("NOTICE font: 19", Phone.Run(data, "tap Hadith\ntap Sahih al-Bukhari\ntap Revelation\n" +
                "tap How the Divine Revelation started being revealed to Allah's Messenger\nfont hadithTextEn"));
            Assert.Matches(@"lb_dataFajr \d\d:\d\d\n", Phone.Run(data, "tap More\ntap Prayer times\ntoggle manualSwitch\n" +
                "tap Country:\ntap Saudi Arabia\ntap City:\ntype txtsearch Mec\ntap Mecca"));
        }
    }
}
