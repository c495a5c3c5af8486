using System;
using System.IO;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class HijriCalendarTests
    {
        const string Time = "2026-03-01T10:00";

        static string PastIntro()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen", Time);
            return data;
        }

        static string Last(string screens) => screens.Substring(screens.LastIndexOf("HijriCalendar:ContentPage", StringComparison.Ordinal));

        [Fact]
        public void TheMonthShowsHijriBesideGregorianAndMovesToTheNext()
        {
            var data = PastIntro();
            var screens = Phone.Run(data, "tap More\ntap Hijri calendar\ntap April 2026", Time);
            var march = screens.Substring(screens.IndexOf("HijriCalendar:ContentPage", StringComparison.Ordinal));
            Assert.Matches(@"Label - 01/03/2026\s+Label - \u200e?12 رمضان, 1447", march);

            var april = Last(screens);
            Assert.Contains("Label - April", april);
            Assert.Matches(@"Label - 01/04/2026\s+Label - \u200e?13 شوال, 1447", april);
        }

        [Fact]
        public void AOneDayAdjustmentChosenOnThePageMovesTheHijriDateAndStays()
        {
            var data = PastIntro();
            var now = Last(Phone.Run(data, "tap More\ntap Hijri calendar\ntap +1 day", Time));
            Assert.Matches(@"Label - 01/03/2026\s+Label - \u200e?13 رمضان, 1447", now);

            var again = Last(Phone.Run(data, "tap More\ntap Hijri calendar", Time));
            Assert.Matches(@"Label - 01/03/2026\s+Label - \u200e?13 رمضان, 1447", again);
        }

        [Fact]
        public void TheMonthPickerMovesToThePickedMonth()
        {
            var data = PastIntro();
            var june = Last(Phone.Run(data, "tap More\ntap Hijri calendar\ntap March\ntap 01 Jun 2026 - 15 ذو الحجة 1447", Time));
            Assert.Contains("Label - June", june);
            Assert.Matches(@"Label - 01/06/2026\s+Label - \u200e?15 ذو الحجة, 1447", june);
        }
    }
}
