using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class BookmarksTests
    {
        [Fact]
        public void AnAyahBookmarkedIntoANewFolderIsRenamedKeptAfterARestartOpenedAndDeleted()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen"); // the intro of the first run
            var s = Phone.Run(data, "tap Al-Fatihah\ntap ayatMenuBookmark\npick ayatMenuCombo 5 - إياك نعبد.\nback\n" +
                "tap Bookmark\ntap Ayah Bookmarks\ntap Edit\ntype edit2 Daily\nanswer Save\ntap Daily\n" +
                "tap ButtonFolderEdit\ntype edit1 \nanswer Save\ntap ButtonFolderEdit\ntype edit1 Morning\nanswer Save").Split("\n\n");

            Assert.Contains("NOTICE toast: Bookmark saved 5", s[3]);
            Assert.DoesNotContain("binding [FontSize]", string.Join("\n\n", s)); // the counters read a size
            Assert.Contains("Label - Daily", s[10]);
            Assert.Contains("Label AyatNumber 5", s[10]);
            Assert.Contains("Al-Fatihah", s[10]);
            Assert.DoesNotContain("Ayah Bookmarks", s[10]);
            Assert.Contains("Label - Daily", s[13]); // an empty folder name is refused
            Assert.Contains("Label - Morning", s[16]);
            Assert.DoesNotContain("Label - Daily", s[16]);

            s = Phone.Run(data, "tap Al-Fatihah\npick ayatMenuCombo 5 - إياك نعبد.\nback\ntap Bookmark\ntap Morning\ntap Share\ntap SurahTitle\nback\ntap Morning\ntap Delete\nanswer Delete").Split("\n\n");
            Assert.Contains("NOTICE toast: Bookmark exists 5", s[2]); // the same ayah is not bookmarked twice
            Assert.Contains("Label AyatNumber 5", s[5]);
            Assert.Contains("NOTICE Share: Bookmark-Quran Hadith | Bookmark Surah | Page-5-onward. Surah. الفاتحة. Al-Fatihah. 1 | Makki.", s[6]);
            Assert.StartsWith("AyatList", s[7].TrimStart());
            Assert.Contains("إِيَّاكَ نَعْبُدُ وَإِيَّاكَ نَسْتَعِينُ", s[7]);
            Assert.Contains("tvFrames 0", s[11]);
            Assert.DoesNotContain("Morning", s[11]);
        }
    }
}
