using System;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class SearchTests
    {
        // English is offered as a search language when an English translation is one of the reader's (chosen in Settings).
        static string Phone() => QuranReadingTests.PhoneWithTranslation();

        [Fact]
        public void EnglishWordListsItsAyatAndOpensTheTappedOne()
        {
            var screens = NorraTro.Peace.Tests.Phone.Run(Phone(),
                "tap Search\ntap English\ntype searchEntry merciful\nsubmit searchEntry\ntap The Entirely <b>Merciful,</b> the Especially <b>Merciful,</b>").Split("\n\n");

            var results = screens[4].Substring(screens[4].IndexOf("resultsList"));
            Assert.Contains("Label - 1\n                Label - 1\n", results);
            Assert.Contains("Label - 1\n                Label - 3\n", results);
            Assert.DoesNotContain("Sovereign", results);
            Assert.StartsWith("AyatList", screens[5].TrimStart());
            Assert.Contains("The Entirely Merciful, the Especially Merciful,", screens[5]);
        }

        [Fact]
        public void JumpRowsListTheirChoicesAndOpenThePickedAyah()
        {
            var output = NorraTro.Peace.Tests.Phone.Run(Phone(), "tap Search\ntap surahNumberLabel\ntype txtsearch Ikhlas\ntap lblDisplay\n" +
                "tap ayahNumberLabel\ntype txtsearch لم يلد\ntap lblDisplay\ntap ayahNumberButton\nback\n" +
                "tap juzLabel\ntype txtsearch Amma\ntap lblDisplay\ntap ayahNameLabel\ntap btnClose\ntap sajdaNumberLabel\ntap lblDisplay\ntap sajdaNumberButton");
            var screens = output.Split("\n\n");

            Assert.StartsWith("AyatList", screens[8].TrimStart());
            Assert.Contains("لَمْ يَلِدْ", screens[8]);
            // the juz-surah choice lists the surahs of juz 30
            Assert.Contains("112 - الإخلاص - Al-Ikhlas", screens[13]);
            Assert.Contains("114 - الناس - An-Nas", screens[13]);
            Assert.DoesNotContain("Al-Fatihah", screens[13]);
            // the sajda choice lists the sajda ayah (96:19) and opens it
            Assert.Contains("كَلَّا لَا تُطِعْهُ وَاسْجُدْ وَاقْتَرِبْ", screens[17]);
            Assert.DoesNotContain("xaml:", output);
        }

        [Fact]
        public void ExactMatchFindsTheWholeWordAndClearEmptiesTheSearch()
        {
            var screens = NorraTro.Peace.Tests.Phone.Run(Phone(),
                "tap Search\ntap English\ntoggle exactMatchSwitch\ntype searchEntry merciful\nsubmit searchEntry\ntap clearButton").Split("\n\n");

            var results = screens[5].Substring(screens[5].IndexOf("summaryLabel"));
            Assert.Contains("Found 2 ayat in English.", results);
            Assert.Contains("Label - 1\n                Label - 1\n", results);
            Assert.Contains("Label - 1\n                Label - 3\n", results);
            Assert.Contains("Entry searchEntry (Search)", screens[6]);
            Assert.DoesNotContain("resultsList", screens[6]);
        }

        [Fact]
        public void ArabicWordFindsItsAyah()
        {
            var screen = NorraTro.Peace.Tests.Phone.Run(Phone(), "tap Search\ntap Text Arabic simple\ntype searchEntry مالك\nsubmit searchEntry").Split("\n\n")[4];

            var results = screen.Substring(screen.IndexOf("resultsList"));
            Assert.Contains("Label - 4\n                Label lblTrans Sovereign of the Day of Recompense.", results);
            Assert.DoesNotContain("Merciful", results);
        }

        [Fact]
        public void EmptySearchListsNothing()
        {
            var screen = NorraTro.Peace.Tests.Phone.Run(Phone(), "tap Search\nsubmit searchEntry").Split("\n\n")[2];

            Assert.Contains("summaryLabel", screen);
            Assert.DoesNotContain("resultsList", screen);
            Assert.Contains("NOTICE toast: Type at least two letters to search.", screen);
        }
    }
}
