using System;
using System.IO;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xunit;

namespace NorraTro.Peace.Tests
{
    [Collection("device")]
    public class PrayerTimesTests
    {
        static void Near(string expected, DateTime actual)
        {
            var want = new DateTime(2026, 3, 1).Add(TimeSpan.Parse(expected));
            Assert.True(Math.Abs((actual - want).TotalMinutes) <= 2, expected + " expected, got " + actual.ToString("HH:mm"));
        }

        [Fact]
        public void TheDaysTimesComeFromTheSunAtThePlaceAndZone()
        {
            var day = new DateTime(2026, 3, 1);
            var mecca = new PrayerTimingsInfo();
            PrayerTimingsManager.Fill(mecca, day, 21.4225, 39.8262, 3, Defaults.DefaultCalculationMethod, Defaults.DefaultHighLatitudeMethod, false, null);
            Near("05:25", mecca.Fajr.Item2);
            Near("06:41", mecca.Sunrise.Item2);
            Near("12:33", mecca.Duhar.Item2);
            Near("15:54", mecca.Asar.Item2);
            Near("18:25", mecca.Maghrib.Item2);
            Near("19:55", mecca.Isha.Item2);

            var london = new PrayerTimingsInfo();
            PrayerTimingsManager.Fill(london, day, 51.5074, -0.1278, 0, Defaults.CalculationMethod2, Defaults.DefaultHighLatitudeMethod, true, null);
            Near("15:04", london.Asar.Item2);
            Near("15:48", london.AsarHanafi.Item2);
        }

        [Fact]
        public void ThePrayerNotificationSwitchAloneBringsFajrsNotificationAndTheChosenAzanPlays()
        {
            var data = Path.Combine(Path.GetTempPath(), "peace-" + Guid.NewGuid().ToString("N"));
            Phone.Run(data, "screen");
            var chosen = Phone.Run(data, "tap More\ntap Prayer times\ntoggle manualSwitch\ntap Country:\ntap Saudi Arabia\ntap City:\ntype txtsearch Xyz\ntap Close\n" +
                "tap City:\ntype txtsearch Mec\ntap Mecca\ntoggle sw_calendar\ntap azan3");
            Assert.Contains("Mecca, Saudi Arabia (+03:00)", chosen);
            Assert.Contains("PrayerTimings:ContentPage - Prayer times", chosen);
            Assert.Matches(@"bullet_image_on\.png\s+StackLayout -\s+Label - Umm al-Qura, Makkah", chosen);
            Assert.Contains("Label - Muslim World League", chosen);

            // "Notification" is left as shown (on) and Azan off: the alarms are set from the boot broadcast
            var phone = Phone.Run(data, "broadcast android.appwidget.action.APPWIDGET_UPDATE\ntap More\ntap Prayer times\n" +
                "broadcast android.intent.action.BOOT_COMPLETED\nwait 600\ntoggle sw_fajr\nwait 25500\nslide sld_azan 12\nwait 12000", "2026-03-01T05:20");
            Assert.Contains("lb_dataFajr 05:25 AM", phone);
            Assert.Contains("lb_dataIsha 07:55 PM", phone);
            Assert.Contains("notification: Fajr - 05:25 AM", phone);
            // the azan at the slider's level: 5 of 15 as the page shows it before it is moved (Dhuhr), then 12 of 15 (Asr)
            Assert.Matches(@"media volume: 0\.33 azan3\.mp3[\s\S]*media volume: 0\.8 azan3\.mp3", phone);
            Assert.Matches("widget: .*Sunrise in 1 Hour 16 Minutes", phone);
            Assert.Contains("notification: Dhuhr - 12:33 PM", phone);
            Assert.True(File.Exists(Path.Combine(data, "files", "Azan", "azan3.mp3")));
            Assert.DoesNotContain("toast", chosen + phone);
        }
    }
}
