using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class TasbeehTests
    {
        static string NewData()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen"); // the intro of the first run
            return data;
        }

        static string LastScreen(string output) => output.Substring(output.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal));

        // the rows of the tasbeeh whose text is shown, on the last screen of the run
        static string Row(string output, string text)
        {
            var screen = LastScreen(output);
            int end = screen.IndexOf("nameLabel " + text, StringComparison.Ordinal);
            Assert.True(end > 0, text + " is not on the screen");
            int start = screen.LastIndexOf("itemLayout", end, StringComparison.Ordinal);
            return screen.Substring(start, end - start);
        }

        const string Add = "tap Tasbeeh\ntap Add new Tasbeeh\n";

        [Fact]
        public void TapsCountToTheTargetAndANewTasbeehKeepsItsCount()
        {
            var data = NewData();
            string taps = string.Concat(Enumerable.Repeat("\ntap سُبْحَانَ اللَّهِ", 33));
            var counted = Phone.Run(data, "tap Tasbeeh" + taps);
            Assert.Contains("Header:Element - 33", Row(counted, "سُبْحَانَ اللَّهِ"));
            Assert.Contains("progressPointer 100", Row(counted, "سُبْحَانَ اللَّهِ"));
            Assert.DoesNotContain("binding [RotationY]", counted); // the loader's image turns by a number

            // at the target the next tap starts the round again, and counts the round
            var again = Phone.Run(data, "tap Tasbeeh\ntap سُبْحَانَ اللَّهِ");
            Assert.Contains("Header:Element - 1\n", Row(again, "سُبْحَانَ اللَّهِ"));
            Assert.Contains("roundLabel 1\n", Row(again, "سُبْحَانَ اللَّهِ"));

            Phone.Run(data, Add + "type textEditor Alhamdulillah\ntype targetEntry 100\ntap saveButton\nanswer Save"
                + string.Concat(Enumerable.Repeat("\ntap Alhamdulillah", 5)));
            var row = Row(Phone.Run(data, "tap Tasbeeh"), "Alhamdulillah");
            Assert.Contains("countLabel 5\n", row);
            Assert.Contains("roundLabel 0\n", row);
            Assert.Contains("totalLabel 100\n", row);

            // leaving the page after counting writes the change log of the counts
            Phone.Run(data, "tap Tasbeeh\ntap سُبْحَانَ اللَّهِ\ntab Azkaar");
            using (var db = new SQLite.SQLiteConnection(Path.Combine(data, "files", "NorraTro Peace User db")))
                Assert.Contains("Changed: 2, Cycle: 1,", db.ExecuteScalar<string>("SELECT Remarks FROM Action WHERE UScreen = 'Tasbeeh' AND UType = 'Log' ORDER BY Id DESC"));
            Assert.False(File.Exists(Path.Combine(data, "files", "log.txt")));
        }

        [Fact]
        public void SaveRefusesAnEmptyTextAndCancelAddsNothing()
        {
            var data = NewData();
            var output = Phone.Run(data, Add + "type targetEntry 100\ntap saveButton\nanswer Save");
            var popup = output.Substring(output.LastIndexOf("TasbeehEdit:ContentPage", StringComparison.Ordinal));
            Assert.Contains("errorLabel Tasbeeh error text cannot be blank", popup);

            Phone.Run(data, Add + "type textEditor Allahu Akbar\ntap cancelButton");
            var list = LastScreen(Phone.Run(data, "tap Tasbeeh"));
            Assert.DoesNotContain("TasbeehEdit", list);
            Assert.Equal(3, list.Split("nameLabel ").Length - 1);
        }

        [Fact]
        public void ResetAsksAndClearsTheCount()
        {
            var data = NewData();
            var asked = Phone.Run(data, "tap Tasbeeh\ntap سُبْحَانَ اللَّهِ\ntap سُبْحَانَ اللَّهِ\ntap selectButton");
            Assert.Contains("ALERT Confirm reset counter?", asked);
            var reset = Phone.Run(data, "tap Tasbeeh\ntap selectButton\nanswer Yes");
            Assert.Contains("Header:Element - 0\n", Row(reset, "سُبْحَانَ اللَّهِ"));
        }

        [Fact]
        public void TheFavouritesFilterListsOnlyTheStarredAndNeverADeletedRow()
        {
            var data = NewData();
            var starred = LastScreen(Phone.Run(data, "tap Tasbeeh\ntap favouriteButton\ntap filterButton"));
            Assert.Contains("favouriteButton favourite_on.png", starred);
            Assert.Equal(1, starred.Split("nameLabel ").Length - 1);

            var deleted = LastScreen(Phone.Run(data, "tap Tasbeeh\ntap optionsButton\nanswer Yes"));
            Assert.DoesNotContain("سُبْحَانَ اللَّهِ", deleted);
            Assert.Equal(2, deleted.Split("nameLabel ").Length - 1);
        }

        [Fact]
        public void AutoRunCountsAsTheClockMoves()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Tasbeeh\ntap autoRunButton\nwait 5\nscreen");
            Assert.Contains("Header:Element - 5\n", Row(output, "سُبْحَانَ اللَّهِ"));
        }
    }
}
