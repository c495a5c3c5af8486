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

        // the rows of the tasbeeh whose text is shown, on the last screen of the run
        static string Row(string output, string text)
        {
            var screen = output.Substring(output.LastIndexOf("Quran:TabbedPage", StringComparison.Ordinal));
            int end = screen.IndexOf("nameLabel " + text, StringComparison.Ordinal);
            Assert.True(end > 0, text + " is not on the screen");
            int start = screen.LastIndexOf("itemLayout", end, StringComparison.Ordinal);
            return screen.Substring(start, end - start);
        }

        [Fact]
        public void TapsCountToTheTargetAndANewTasbeehKeepsItsCount()
        {
            var data = NewData();
            string taps = string.Concat(Enumerable.Repeat("\ntap سُبْحَانَ اللَّهِ", 33));
            var counted = Phone.Run(data, "tap Tasbeeh" + taps);
            Assert.Contains("Header:Element - 33", Row(counted, "سُبْحَانَ اللَّهِ"));
            Assert.Contains("progressPointer 100", Row(counted, "سُبْحَانَ اللَّهِ"));

            // at the target the next tap starts the round again
            var again = Phone.Run(data, "tap Tasbeeh\ntap سُبْحَانَ اللَّهِ");
            Assert.Contains("Header:Element - 1\n", Row(again, "سُبْحَانَ اللَّهِ"));

            Phone.Run(data, "tap Tasbeeh\ntap Favourite\ntype textEditor Alhamdulillah\ntype targetEntry 100\ntap saveButton\ntap Alhamdulillah\ntap Alhamdulillah");
            var restarted = Phone.Run(data, "tap Tasbeeh");
            var row = Row(restarted, "Alhamdulillah");
            Assert.Contains("countLabel 2\n", row);
            Assert.Contains("totalLabel 100\n", row);
        }

        [Fact]
        public void AnEmptyTextIsRefused()
        {
            var data = NewData();
            var output = Phone.Run(data, "tap Tasbeeh\ntap Favourite\ntype targetEntry 100\ntap cancelButton\nanswer Confirm 5?");
            var screen = output.Substring(output.LastIndexOf("TasbeehEdit:ContentPage", StringComparison.Ordinal));
            Assert.Contains("errorLabel Tasbeeh error text cannot be blank", screen);
        }
    }
}
