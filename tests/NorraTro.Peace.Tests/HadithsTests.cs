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
        public void AChapterShowsItsHadithsInTheSizeAndLanguagesThePopupChooses()
        {
            var data = PastIntro();
            Assert.DoesNotContain("NOTICE toast", Last(Phone.Run(data, "tap Hadith"))); // the Arabic and English databases ship
            // a second hadith in the first chapter, in this test's own copy of the data
            using (var db = new SQLite.SQLiteConnection(Path.Combine(data, "files", "NorraTro.Peace.Hadith.db")))
                db.Execute("INSERT INTO Hadiths (HadithId, CollectionId, BookId, ChapterId, Collection, HadithNumber, HadithTextEn, IsActive) VALUES (4, 1, 1, 1, 'bukhari', '2', 'Narrated Aisha: the second of the chapter.', 1)");
            var screens = Phone.Run(data, OpenChapter + "font hadithTextEn\ntap Copy\ntap Share\ntap Languages\ntap primaryFontUp\ntap primaryFontUp\ntap Close\nfont hadithTextEn");
            var shown = Last(screens.Substring(0, screens.IndexOf("NOTICE Clipboard:", StringComparison.Ordinal)));
            Assert.Contains("Label hadithTextEn Narrated 'Umar bin Al-Khattab", shown);
            Assert.Contains("Label hadithTextAr عن عمر بن الخطاب", shown);
            Assert.Contains("Label hadithTextEn Narrated Aisha: the second of the chapter.", shown);
            Assert.DoesNotContain("Narrated Ibn 'Umar", shown); // hadith 8, of the chapter with id 2
            Assert.Matches("NOTICE Clipboard: .*Narrated 'Umar bin Al-Khattab", screens);
            Assert.Matches("NOTICE Share: .*Narrated 'Umar bin Al-Khattab", screens);
            Assert.Matches("(?s)NOTICE font: 16.*NOTICE font: 18", screens);

            // the size stays on the next start; English off in the popup: only the Arabic text stays, also on the next start
            Assert.Contains("NOTICE font: 18", Phone.Run(data, OpenChapter + "font hadithTextEn\ntap Languages\ntoggle firstSwitch\ntap Close"));
            var arabic = Last(Phone.Run(data, OpenChapter));
            Assert.Contains("Label hadithTextAr عن عمر بن الخطاب", arabic);
            Assert.DoesNotContain("hadithTextEn", arabic);
        }

        [Fact]
        public void ASearchFindsTheHadithWithTheWordInAnyCaseAndNothingForAMissingNumber()
        {
            var data = PastIntro();
            var found = Last(Phone.Run(data, OpenChapter + "type HadithEntry Ramadan\nsubmit HadithEntry\nwait 2"));
            Assert.Contains("Label InfoLabel2 Search: Found 1", found);
            Assert.Matches(@"hadithTextEn Narrated Ibn 'Umar: .*Ramadan", found);

            var missing = Last(Phone.Run(data, OpenChapter + "type HadithEntry 999\nsubmit HadithEntry\nwait 2"));
            Assert.Contains("Label DescriptionLabel 0", missing);
            Assert.DoesNotContain("hadithTextEn", missing);
        }

        [Fact]
        public void TheFiltersLeadToAHadithThatIsCopiedWithItsChapterAndBookmarked()
        {
            var data = PastIntro();
            var s = Phone.Run(data, "tap Hadith\ntap Sahih al-Bukhari\ntype ChapterEntry belief\nsubmit ChapterEntry\nwait 1\ntap Add bookmark\ntap Belief\n" +
                "type BookEntry FAITH\nsubmit BookEntry\nwait 1\ntap Matters of faith\ntap Copy\ntap Add bookmark\ntap Bookmark\ntap Hadiths").Split("\n\n");
            Assert.Contains("Label - Belief", s[5]);
            Assert.DoesNotContain("Label - Revelation", s[5]);
            Assert.Contains("NOTICE toast: Book 2 saved to bookmarks.", s[6]);
            Assert.Contains("Label - Matters of faith", s[10]);
            Assert.DoesNotContain("Label - The statement of the Prophet", s[10]);
            Assert.Matches("NOTICE Clipboard: .*Hadith: ٩ .*Chapter: ٢ - أمور الإيمان .*Hadith: 9 .*Chapter: 2 - Matters of faith", s[12]);
            Assert.Contains("Label AyatNumber 9", s[15]);
            Assert.Contains("Matters of faith", s[15]);
        }
    }
}
