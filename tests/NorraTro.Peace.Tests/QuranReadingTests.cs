using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class QuranReadingTests
    {
        // A phone past the intro, with "Show translations" switched on and Saheeh International chosen as the first
        // translation in Settings, and the given settings (key, value, ...).
        internal static string PhoneWithTranslation(params string[] settings)
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            Phone.Run(data, "tap Settings\ntoggle tgdOption5\ntoggle tgdPlayStartClicked\npick pkrTranslationTrans1LangReciter Saheeh International");
            var prefs = Path.Combine(data, "preferences.json");
            var json = JsonNode.Parse(File.ReadAllText(prefs)).AsObject();
            for (int i = 0; i + 1 < settings.Length; i += 2)
                json[settings[i]] = settings[i + 1];
            File.WriteAllText(prefs, json.ToJsonString());
            return data;
        }

        [Fact]
        public void SurahListOpensAlFatihaWithTranslationAndJuzOneOpens()
        {
            var output = Phone.Run(PhoneWithTranslation(), "tap Al-Fatihah\nback\ntap Juz\ntap Alif Lam Mim\ntap ayatMenuCopy\npick ayatMenuCombo 2 - الحمد لله.\ntap ayatMenuShare\npick ayatMenuCombo 3 - الرحمن الرحيم.");
            var screens = output.Split("\n\n");

            Assert.Contains("An-Nas", screens[0]);
            Assert.Contains("AyatList", screens[1]);
            Assert.Contains("Label - 7", screens[1]);
            Assert.Contains("صِرَاطَ الَّذِينَ أَنْعَمْتَ", screens[1]);
            Assert.Contains("The path of those upon whom You have bestowed favor", screens[1]);
            Assert.DoesNotContain("MasjidListButton", screens[1]); // the controls with no handler stay hidden
            Assert.DoesNotContain("ShowTranslatorSwitch", screens[1]);
            Assert.Contains("Switch swShowPageFrame on", screens[1]); // the reading options show their saved state
            Assert.Contains("SurahList", screens[2]);
            Assert.Contains("Alif Lam Mim", screens[3]);
            Assert.Contains("In the name of Allah, the Entirely Merciful", screens[4]);
            // the ayah menu: Copy, then the ayah picked is copied; Share, then the ayah picked is shared
            Assert.Contains("NOTICE Clipboard: الْحَمْدُ لِلَّهِ رَبِّ الْعَالَمِينَ", screens[6]);
            Assert.Contains("[All] praise is [due] to Allah, Lord of the worlds - (Saheeh International)", screens[6]); // "Include translation text" is on
            Assert.Matches("NOTICE Share: Quran Hadith.*الرَّحْمَٰنِ الرَّحِيمِ", screens[8]);
            Assert.DoesNotContain("xaml:", output);
        }

        [Fact]
        public void BottomBarAndToolbarOpenTheirListsAndPages()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "tap Al-Fatihah\ntap Surahs\ntype txtsearch Ikhlas\ntap lblDisplay\ntap Ayats\nback\ntap Page\nback\n" +
                "tap History\nback\ntap Favourites\nback\ntap topcmdPrayer").Split("\n\n");

            Assert.Contains("قُلْ هُوَ اللَّهُ أَحَدٌ", screens[4]); // Surahs: the surah picked opens
            Assert.Contains("Select Ayat number to go to", screens[5]);
            Assert.Contains("Select page number to go to", screens[7]);
            Assert.StartsWith("Recents", screens[9].TrimStart());
            Assert.StartsWith("Bookmarks", screens[11].TrimStart());
            Assert.StartsWith("PrayerTimings", screens[13].TrimStart());
        }

        [Fact]
        public void CopyInAJuzOfSeveralSurahsCopiesTheAyahOfItsOwnSurah()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "tap Juz\ntap Amma\ntap ayatMenuCopy\npick ayatMenuCombo 2 - الله الصمد.");
            Assert.Contains("NOTICE Clipboard: اللَّهُ الصَّمَدُ", screens); // Al-Ikhlas 2, not An-Nas 2
        }

        [Fact]
        public void HizbQuarterPickerOpensTheQuarterOfItsJuz()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "tap Juz\ntap Hizb\ntoggle tglHizb\ntype txtsearch قل هو\ntap lblDisplay").Split("\n\n");

            Assert.Contains("lblHeading Rub el Hizb", screens[2]);
            Assert.Contains("Rub el Hizb", screens[4]);
            Assert.DoesNotContain("Alif Lam Mim", screens[4]);
            Assert.Contains("AyatList", screens[5]);
            Assert.Contains("Say, \"He is Allah, [who is] One,", screens[5]);
        }

        [Fact]
        public void SurahNumberNotInTheAssetListsNoSurah()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "type searchBarMain 112\ntype searchBarMain 999").Split("\n\n");

            Assert.Contains("Al-Ikhlas", screens[1]);
            Assert.DoesNotContain("Al-Fatihah", screens[1]);
            Assert.DoesNotContain("ViewCell", screens[2]);
            Assert.Contains("searchBarMain", screens[2]);
        }

        [Fact]
        public void AutoScrollStartsChangesItsSpeedAndStops()
        {
            var data = PhoneWithTranslation();
            var screens = Phone.Run(data, "tap Al-Fatihah\ntap fastReadSliderLevelPlusButton2\nwait 1\ntap fastReadSliderLevelPlusButton\ntap fastReadSliderLevelMinusButton\ntap fastReadSliderLevelMinusButton\ntap fastReadSliderLevelPlusButton2").Split("\n\n");

            Assert.Contains("fastReadSliderLevelPlusButton2 play.png", screens[1]);
            Assert.DoesNotContain("scroll_faster.png", screens[1]); // the speed buttons show only while it scrolls
            Assert.Contains("fastReadSliderLevelPlusButton2 stop.png", screens[2]);
            Assert.Contains("fastReadSliderLevelLabel2 7", screens[2]); // the speed: the interval over its step
            Assert.Contains("fastReadSliderLevelPlusButton scroll_faster.png", screens[3]);
            Assert.Contains("fastReadSliderLevelLabel2 6", screens[4]);
            Assert.Contains("fastReadSliderLevelLabel2 8", screens[6]);
            Assert.Contains("fastReadSliderLevelPlusButton2 play.png", screens[7]);
            Assert.DoesNotContain("scroll_faster.png", screens[7]);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
        }

        [Fact]
        public void NavigationPanelOpensWithItsArrowsAndClosesItself()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "tap Al-Ikhlas\ntap navigationPanelButton\ntap navigationPanelClose\ntap navigationPanelButton\nwait 6").Split("\n\n");

            Assert.DoesNotContain("ZoomInButton", screens[1]);
            Assert.Contains("SpeedControlButton arrow_left.png", screens[2]); // previous and next surah
            Assert.Contains("ZoomInButton arrow_right.png", screens[2]);
            Assert.DoesNotContain("ZoomInButton", screens[3]);
            Assert.Contains("ZoomInButton", screens[4]);
            Assert.DoesNotContain("ZoomInButton", screens[5]); // five seconds after it opened
        }

        [Fact]
        public void FullScreenSwitchHidesTheSurahHeaderAndFooter()
        {
            var screens = Phone.Run(PhoneWithTranslation(), "tap Al-Fatihah\ntoggle swtButtonShowHide\ntoggle swtButtonShowHide").Split("\n\n");

            Assert.Contains("managerAyatIcon 1 - الفاتحة", screens[1]);
            Assert.DoesNotContain("managerAyatIcon", screens[2]);
            Assert.DoesNotContain("managerFontLabel", screens[2]);
            Assert.Contains("managerBookmarkIcon Surah - 1 - الفاتحة", screens[2]); // the Arabic pair stays
            Assert.Contains("managerAyatIcon 1 - الفاتحة", screens[3]);
        }

        [Fact]
        public void TranslationRowsShowTheChosenTranslatorsAndHideByTapShowAllAndTheSetting()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            // Saheeh International in the second row only: its row shows, and the Copy of 1:2 holds its text
            var s = Phone.Run(data, "tap Settings\ntoggle tgdOption5\ntoggle tgdPlayScrollMoving\npick pkrTranslationTrans2LangReciter Saheeh International\n" +
                "tab Surah\ntap Al-Fatihah\ntap ayatMenuCopy\npick ayatMenuCombo 2 - الحمد لله.").Split("\n\n");
            Assert.Contains("Label lblAyatHQType [All] praise is [due] to Allah, Lord of the worlds", s[6]);
            Assert.DoesNotContain("lblPauseMarkType", s[6]);
            Assert.Contains("[All] praise is [due] to Allah, Lord of the worlds - (Saheeh International)", s[8]);
            // in the first row too: both rows; a tap on the second hides it; the page's button shows all, hides all, shows all;
            // then "Show translations" off hides them
            s = Phone.Run(data, "tap Settings\ntoggle tgdPlayStartClicked\npick pkrTranslationTrans1LangReciter Saheeh International\ntab Surah\n" +
                "tap Al-Fatihah\ntap lblAyatHQType\ntap translationsShowHide\ntap translationsShowHide\ntap translationsShowHide\n" +
                "back\ntap Settings\ntoggle tgdOption5\ntab Surah\ntap Al-Fatihah").Split("\n\n");
            const string row1 = "Label lblPauseMarkType Sovereign of the Day of Recompense.", row2 = "Label lblAyatHQType Sovereign of the Day of Recompense.";
            Assert.Contains(row1, s[5]);
            Assert.Contains(row2, s[5]);
            Assert.Contains(row1, s[6]);
            Assert.DoesNotContain(row2, s[6]);
            Assert.Contains(row2, s[7]);
            Assert.DoesNotContain("Sovereign", s[8]);
            Assert.Contains(row1, s[9]);
            Assert.DoesNotContain("Sovereign", s[14]);
            // after a restart still hidden; switched on again, shown
            s = Phone.Run(data, "tap Al-Fatihah\nback\ntap Settings\ntoggle tgdOption5\ntab Surah\ntap Al-Fatihah").Split("\n\n");
            Assert.DoesNotContain("Sovereign", s[1]);
            Assert.Contains(row1, s[6]);
            Assert.Contains(row2, s[6]);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
        }
    }
}
