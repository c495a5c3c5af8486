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
            var screens2 = Phone.Run(data, OpenChapter + "tap Go");
            var jumpAt = screens2.LastIndexOf("SearchPopup:ContentPage", StringComparison.Ordinal);
            var arabic = Last(screens2.Substring(0, jumpAt));
            Assert.Contains("Label hadithTextAr عن عمر بن الخطاب", arabic);
            Assert.DoesNotContain("hadithTextEn", arabic);
            Assert.Contains("Label lblDisplay Hadith: ١ | Book: ١ - البخاري", screens2.Substring(jumpAt)); // the jump list: no English line either
            Assert.DoesNotContain("Revelation", screens2.Substring(jumpAt));

            // the Auto switch (shown with the other language) keeps its choice
            var auto = Phone.Run(data, "tap Hadith\ntap Languages\ntoggle detailsSwitch\ntoggle autoSwitch\ntap Close\ntap Languages");
            Assert.Contains("Switch autoSwitch off", auto.Substring(auto.LastIndexOf("HadithLanguagePopup", StringComparison.Ordinal)));
        }

        [Fact]
        public void TheOtherLanguagePickedInSettingsOrInThePopupShowsEachHadithsIndonesianText()
        {
            var data = PastIntro();
            var screens = Phone.Run(data, "tap Settings\ntoggle optionSwitch\ntap Bahasa Indonesia\n" + OpenChapter + "type HadithEntry Ramadan\nsubmit HadithEntry\nwait 2");
            Assert.Contains("Label hadithLanguageEn Dari Umar bin Al Khaththab radliallahu 'anhu berkata; saya mendengar Rasulullah", screens);
            Assert.Contains("Label hadithLanguageEn Dari Ibnu 'Umar radliallahu 'anhuma berkata", Last(screens)); // the search's hadith 8
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));

            data = PastIntro();
            var popup = Last(Phone.Run(data, "tap Hadith\ntap Languages\ntoggle detailsSwitch\ntap Indonesian\ntap Close\ntap Sahih al-Bukhari\ntap Belief\ntap Matters of faith"));
            Assert.Contains("Label hadithLanguageEn Dari Abu Hurairah radliallahu 'anhu dari Nabi shallallahu 'alaihi wasallam bersabda: \"Iman itu ada enam puluh lebih cabang", popup);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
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
            Assert.Contains("Label InfoLabel2 Search: No match", missing);
            Assert.DoesNotContain("hadithTextEn", missing);
        }

        [Fact]
        public void AChapterHadithAndBookBookmarkedTwiceAreKeptOnceAndEachOpensAfterARestart()
        {
            var data = PastIntro();
            const string OpenNewest = "tap Bookmark\ntap Hadiths\ntap SurahTitle\nwait 1\n";
            var chapter = Phone.Run(data, "tap Hadith\ntap Sahih al-Bukhari\ntap Belief\ntype BookEntry FAITH\nsubmit BookEntry\nwait 1\ntap Add bookmark\ntap Add bookmark");
            Assert.Contains("NOTICE toast: Chapter 2 already exists in bookmarks.", chapter);

            var s = Phone.Run(data, OpenNewest + "tap Matters of faith\ntap Add bookmark\ntap Add bookmark").Split("\n\n");
            Assert.Contains("Label - Matters of faith", s[4]); // the chapter's book, Belief
            Assert.DoesNotContain("How the Divine Revelation", s[4]);
            Assert.Contains("NOTICE toast: Bookmark 9 already exists", s[7]);

            s = Phone.Run(data, OpenNewest + "tap Collections\ntap Sahih al-Bukhari\ntype ChapterEntry belief\nsubmit ChapterEntry\nwait 1\ntap Add bookmark\ntap Add bookmark").Split("\n\n");
            Assert.Contains("tvFrames 2", s[2]);
            Assert.Matches(@"Label AyatLabel Book title:\s+Label SurahTitle 2. Belief\s+StackLayout BookLabel\s+Label AyatNo Hadith:\s+Label AyatNumber 9", s[2]);
            Assert.Contains("Label hadithTextEn Narrated Abu Huraira", s[4]);
            Assert.DoesNotContain("Narrated Ibn 'Umar", s[4]);
            Assert.Contains("NOTICE toast: Book 2 already exists in bookmarks.", string.Join("\n\n", s));

            var opened = Phone.Run(data, OpenNewest);
            Assert.Contains("tvFrames 3", opened); // each bookmarked once
            var books = Last(opened);
            Assert.Contains("Label CountLabel Books list", books);
            Assert.Contains("Label - Belief", books);
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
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
