using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class HadithsTests
    {
        const string OpenChapter = "tap Hadith\ntap Sahih al-Bukhari\ntap Revelation\ntap How the Divine Revelation started being revealed to Allah's Messenger\n";

        static string PastIntro()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            return data;
        }

        static string Last(string screens) => screens.Substring(screens.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal));

        [Fact]
        public void AChapterShowsItsHadithsAndTheLanguagePopupChoosesTheText()
        {
            var data = PastIntro();
            var screens = Phone.Run(data, OpenChapter + "tap Copy\ntap Share");
            var shown = Last(screens.Substring(0, screens.IndexOf("NOTICE Clipboard:", StringComparison.Ordinal)));
            Assert.Contains("Label hadithTextEn Narrated 'Umar bin Al-Khattab", shown);
            Assert.Contains("Label hadithTextAr عن عمر بن الخطاب", shown);
            Assert.Matches("NOTICE Clipboard: .*Narrated 'Umar bin Al-Khattab", screens);
            Assert.Matches("NOTICE Share: .*Narrated 'Umar bin Al-Khattab", screens);

            // English off in the popup: only the Arabic text stays, also on the next start
            Phone.Run(data, OpenChapter + "tap Languages\ntoggle firstSwitch\ntap Close");
            var arabic = Last(Phone.Run(data, OpenChapter));
            Assert.Contains("Label hadithTextAr عن عمر بن الخطاب", arabic);
            Assert.DoesNotContain("hadithTextEn", arabic);
        }

        [Fact]
        public void ASearchFindsTheHadithWithTheWordAndNothingForAMissingNumber()
        {
            var data = PastIntro();
            var found = Last(Phone.Run(data, OpenChapter + "type HadithEntry intentions\nsubmit HadithEntry\nwait 2"));
            Assert.Contains("Lang search 1", found);
            Assert.Matches(@"hadithTextEn Narrated 'Umar bin Al-Khattab: .*intentions", found);

            var missing = Last(Phone.Run(data, OpenChapter + "type HadithEntry 999\nsubmit HadithEntry\nwait 2"));
            Assert.Contains("Label DescriptionLabel 0", missing);
            Assert.DoesNotContain("hadithTextEn", missing);
        }
    }
}
