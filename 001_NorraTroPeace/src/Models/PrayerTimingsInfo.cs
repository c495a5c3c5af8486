/*
 * Carries one day's prayer timings together with the display strings and settings that go with
 * them. Each prayer has a standard tuple and a Hanafi tuple, each made of a string, a DateTime and
 * two more strings. The read-only Selected properties pick between the two by PreferredHanafi, so
 * callers read the Selected value instead of choosing for themselves. The Resource and Adj strings
 * are filled from StringTable as each instance is built, and the flags, coordinates, method ids
 * and last-run stamps keep fixed defaults until a caller sets them.
 */
using System;

namespace NorraTro.Peace.Models
{
    public class PrayerTimingsInfo
    {
        /// <summary>
        /// Starts false, and nothing in this class sets it, so it stays false until a caller
        /// assigns it.
        /// </summary>
        public bool IsSet { get; set; } = false;
        public string DateGregorian { get; set; } = string.Empty;
        public string DateHijri { get; set; } = string.Empty;
        public string DateHijriShort { get; set; } = string.Empty;
        /// <summary>
        /// DateTime.Now is read per instance at construction, so any tuple left unset carries the
        /// construction time.
        /// </summary>
        public (string, DateTime, string, string) FajrHanafi { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        /// <summary>
        /// The Fajr_Prayer name only labels the third element. Tuple names do not change the type,
        /// so Fajr and FajrHanafi are interchangeable in the Selected getter.
        /// </summary>
        public (string, DateTime, string Fajr_Prayer, string) Fajr { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string, string) DuharHanafi { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string Duhar_Prayer, string) Duhar { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string, string) AsarHanafi { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string Asar_Prayer, string) Asar { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string, string) MaghribHanafi { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string Maghrib_Prayer, string) Maghrib { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string, string) IshaHanafi { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        public (string, DateTime, string Isha_Prayer, string) Isha { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        /// <summary>
        /// Sunrise has no Hanafi twin and no Selected property; callers read its named elements,
        /// such as SunriseSelected, directly.
        /// </summary>
        public (string SunriseAdhanAndZawaal, DateTime SunriseSelected, string Sunrise_Prayer, string) Sunrise { get; set; } = (string.Empty, DateTime.Now, string.Empty, string.Empty);
        /// <summary>
        /// Evaluated when the object is constructed, so an instance keeps the StringTable text
        /// current at that moment even if the text later changes.
        /// </summary>
        public string ResourceHour { get; set; } = Localization.StringTable.StringAt1145();
        public string ResourceMinute { get; set; } = Localization.StringTable.StringAt1146();
        public string ResourceHours { get; set; } = Localization.StringTable.StringAt1147();
        public string ResourceMinutes { get; set; } = Localization.StringTable.StringAt1148();
        public string ResourceTimeTo { get; set; } = Localization.StringTable.StringAt1149();
        public string ResourceAgo { get; set; } = Localization.StringTable.StringAt1150();
        public string ResourceBegan { get; set; } = Localization.StringTable.StringAt1151();
        public string ResourceIn { get; set; } = Localization.StringTable.StringAt1152();
        public string ResourceMsgSettings { get; set; } = Localization.StringTable.StringAt1153();
        public string ResourceMorePrayerTimings { get; set; } = Localization.StringTable.StringAt1154();
        public string AzanVoice { get; set; } = Localization.StringTable.StringAt1155();
        public bool IsAr { get; set; } = false;
        public bool ThemeIsLight { get; set; } = false;
        public bool EnableAzanSoundWidget { get; set; } = false;
        public bool EnablePrayerTimingsNotification { get; set; } = false;
        public bool FixPrayerNotificationSound { get; set; } = false;
        public bool ShowCurrentNextPrayerWidget { get; set; } = true;
        public bool EnableWidgetClick { get; set; } = true;
        public bool PreferredHanafi { get; set; } = true;
        public double Lat { get; set; } = -1;
        public double Lon { get; set; } = -1;
        public double Tz { get; set; } = 0;
        public string AdjFajr { get; set; } = Localization.StringTable.GetString230();
        public string AdjSunrise { get; set; } = Localization.StringTable.GetString230();
        public string AdjDuhar { get; set; } = Localization.StringTable.GetString230();
        public string AdjAsar { get; set; } = Localization.StringTable.GetString230();
        public string AdjMaghrib { get; set; } = Localization.StringTable.GetString230();
        public string AdjIsha { get; set; } = Localization.StringTable.GetString230();
        /// <summary>
        /// Returns a copy of the chosen tuple, because value tuples are structs. With
        /// PreferredHanafi at its default of true this yields FajrHanafi; setting it false yields
        /// Fajr. Changing the returned copy updates neither source property.
        /// </summary>
        public (string SelectedAdhanAndZawaal, DateTime Selected, string, string) FajrSelected { get => PreferredHanafi ? FajrHanafi : Fajr; }
        public (string SelectedAdhanAndZawaal, DateTime Selected, string, string) DuharSelected { get => PreferredHanafi ? DuharHanafi : Duhar; }
        public (string SelectedAdhanAndZawaal, DateTime Selected, string, string) AsarSelected { get => PreferredHanafi ? AsarHanafi : Asar; }
        public (string SelectedAdhanAndZawaal, DateTime Selected, string, string) MaghribSelected { get => PreferredHanafi ? MaghribHanafi : Maghrib; }
        public (string SelectedAdhanAndZawaal, DateTime Selected, string, string) IshaSelected { get => PreferredHanafi ? IshaHanafi : Isha; }
        public int CalcMethodId { get; set; } = 1;
        public int CalcMethodHighLatitudeId { get; set; } = 0;
        public int HijriDateAdjuster { get; set; } = 0;
        public double AzanVolumeLevel { get; set; } = 2.0;
        /// <summary>
        /// Kept as strings and left empty until a caller records a time.
        /// </summary>
        public string LastAzanOnUtc { get; set; } = string.Empty;
        public string LastNotificationOnUtc { get; set; } = string.Empty;

        public PrayerTimingsInfo() { }
    }
}
