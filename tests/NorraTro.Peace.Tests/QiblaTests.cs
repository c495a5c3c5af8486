using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class QiblaTests
    {
        [Fact]
        public void FromLondonTheQiblaBearsAbout119AndTheNeedleFollowsTheCompass()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            const string time = "2026-03-01T10:00";   // the page reads the compass at most once a second: `wait` moves its clock
            Phone.Run(data, "screen", time);

            var screens = Phone.Run(data, "location 51.5074 -0.1278\ntap More\ntap Qibla\nheading 0\nwait 2\nheading 90", time);
            Assert.Contains("City: London", screens);
            var pages = screens.Split("QiblaDirection:ContentPage").Skip(1).ToArray();
            var atNorth = pages[pages.Length - 2];
            var atEast = pages[pages.Length - 1];
            Assert.StartsWith(" - Qibla\n", atEast);
            // the bearing to the Kaaba, under "Direction of Makkah"
            Assert.Matches(@"Direction of Makkah\s+LabelDescription:Label - 119\b", atEast);
            Assert.Matches(@"Label - Direction\s+LabelDescription:Label - 90\b", atEast);
            double needle(string page) => double.Parse(Regex.Match(page, @"NeedlePointer:Element - (\d+)").Groups[1].Value);
            Assert.InRange(needle(atNorth), 118, 122);
            Assert.Equal(90, (needle(atNorth) - needle(atEast) + 360) % 360);
        }
    }
}
