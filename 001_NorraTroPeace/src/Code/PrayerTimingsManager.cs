using System;
using System.Globalization;
using NorraTro.Peace.Models;

namespace NorraTro.Peace.Code
{
    // Prayer times computed from the sun's position (the usual astronomical method: the sun's declination and the
    // equation of time for the day, the hour angle at which the sun reaches each prayer's depression angle or shadow length).
    public static class PrayerTimingsManager
    {
        // A calculation method: Fajr angle, and Isha as an angle or as minutes after Maghrib.
        public class CalculationMethod
        {
            public double FajrAngle;
            public double IshaAngle;
            public double IshaMinutes;

            public CalculationMethod(double fajrAngle, double ishaAngle, double ishaMinutes = 0)
            {
                FajrAngle = fajrAngle;
                IshaAngle = ishaAngle;
                IshaMinutes = ishaMinutes;
            }
        }

        public enum HighLatitudeRule { None, MiddleOfNight, OneSeventh, AngleBased }

        // The methods of the choices list (Defaults.DefaultCalculationMethod, CalculationMethod2 ... 6).
        public static CalculationMethod GetCalculationMethod(string key)
        {
            switch (key)
            {
                case Defaults.CalculationMethod2: return new CalculationMethod(18, 17);      // Muslim World League
                case Defaults.CalculationMethod3: return new CalculationMethod(15, 15);      // ISNA (North America)
                case Defaults.CalculationMethod4: return new CalculationMethod(19.5, 17.5);  // Egyptian General Authority of Survey
                case Defaults.CalculationMethod5: return new CalculationMethod(18, 18);      // University of Islamic Sciences, Karachi
                case Defaults.CalculationMethod6: return new CalculationMethod(18.2, 18.2);  // Dubai
                default: return new CalculationMethod(18.5, 0, 90);                          // Umm al-Qura, Makkah
            }
        }

        public static HighLatitudeRule GetHighLatitudeRule(string key)
        {
            switch (key)
            {
                case Defaults.HighLatitudeMethod1: return HighLatitudeRule.None;
                case Defaults.HighLatitudeMethod3: return HighLatitudeRule.OneSeventh;
                case Defaults.HighLatitudeMethod4: return HighLatitudeRule.AngleBased;
                default: return HighLatitudeRule.MiddleOfNight;
            }
        }

        // The times of one day, as hours of the local day (double.NaN where the sun never reaches the angle).
        public class DayTimes
        {
            public double Fajr, Sunrise, Dhuhr, Asr, Sunset, Maghrib, Isha;
        }

        // Computes the times for the date at latitude/longitude (degrees, east positive) and time zone (hours from UTC);
        // asrShadowFactor 1 (Shafi, Maliki, Hanbali) or 2 (Hanafi); adjustments in minutes for Fajr, Sunrise, Dhuhr, Asr, Maghrib, Isha.
        public static DayTimes Calculate(DateTime date, double latitude, double longitude, double timeZone, CalculationMethod method,
            int asrShadowFactor = 1, HighLatitudeRule highLatitudeRule = HighLatitudeRule.MiddleOfNight, int[] adjustments = null)
        {
            double jDate = JulianDate(date.Year, date.Month, date.Day) - longitude / (15 * 24.0);

            // first estimate, then one refinement with the sun's position at those times
            double fajr = 5, sunrise = 6, dhuhr = 12, asr = 13, sunset = 18, isha = 18;
            for (int i = 0; i < 2; i++)
            {
                fajr = SunAngleTime(jDate, fajr / 24, method.FajrAngle, latitude, true);
                sunrise = SunAngleTime(jDate, sunrise / 24, 0.833, latitude, true);
                dhuhr = MidDay(jDate, dhuhr / 24);
                asr = AsrTime(jDate, asr / 24, asrShadowFactor, latitude);
                sunset = SunAngleTime(jDate, sunset / 24, 0.833, latitude, false);
                isha = method.IshaMinutes > 0 ? sunset : SunAngleTime(jDate, isha / 24, method.IshaAngle, latitude, false);
            }

            double shift = timeZone - longitude / 15;
            var t = new DayTimes
            {
                Fajr = fajr + shift,
                Sunrise = sunrise + shift,
                Dhuhr = dhuhr + shift,
                Asr = asr + shift,
                Sunset = sunset + shift,
                Maghrib = sunset + shift,
                Isha = isha + shift
            };
            if (method.IshaMinutes > 0)
                t.Isha = t.Maghrib + method.IshaMinutes / 60;

            if (highLatitudeRule != HighLatitudeRule.None)
            {
                double night = 24 - (t.Sunset - t.Sunrise);
                t.Fajr = AdjustHighLatitude(t.Fajr, t.Sunrise, method.FajrAngle, night, highLatitudeRule, true);
                if (method.IshaMinutes <= 0)
                    t.Isha = AdjustHighLatitude(t.Isha, t.Sunset, method.IshaAngle, night, highLatitudeRule, false);
            }

            if (adjustments != null)
            {
                t.Fajr += Adjustment(adjustments, 0);
                t.Sunrise += Adjustment(adjustments, 1);
                t.Dhuhr += Adjustment(adjustments, 2);
                t.Asr += Adjustment(adjustments, 3);
                t.Maghrib += Adjustment(adjustments, 4);
                t.Isha += Adjustment(adjustments, 5);
            }
            return t;
        }

        private static double Adjustment(int[] adjustments, int index)
        {
            return index < adjustments.Length ? adjustments[index] / 60.0 : 0;
        }

        // Where the sun doesn't reach the angle (or too late), the time keeps to a part of the night from sunrise/sunset.
        private static double AdjustHighLatitude(double time, double baseTime, double angle, double night, HighLatitudeRule rule, bool beforeBase)
        {
            double portion = rule == HighLatitudeRule.AngleBased ? angle / 60 : rule == HighLatitudeRule.OneSeventh ? 1.0 / 7 : 0.5;
            double maxDiff = portion * night;
            double diff = double.IsNaN(time) ? double.NaN : (beforeBase ? baseTime - time : time - baseTime);
            if (double.IsNaN(diff) || diff > maxDiff)
                return beforeBase ? baseTime - maxDiff : baseTime + maxDiff;
            return time;
        }

        private static double JulianDate(int year, int month, int day)
        {
            if (month <= 2)
            {
                year -= 1;
                month += 12;
            }
            double a = Math.Floor(year / 100.0);
            double b = 2 - a + Math.Floor(a / 4);
            return Math.Floor(365.25 * (year + 4716)) + Math.Floor(30.6001 * (month + 1)) + day + b - 1524.5;
        }

        // The sun's declination (degrees) and the equation of time (hours) at Julian date jd.
        private static (double declination, double equation) SunPosition(double jd)
        {
            double d = jd - 2451545.0;
            double g = FixAngle(357.529 + 0.98560028 * d);
            double q = FixAngle(280.459 + 0.98564736 * d);
            double l = FixAngle(q + 1.915 * Sin(g) + 0.020 * Sin(2 * g));
            double e = 23.439 - 0.00000036 * d;
            double ra = ArcTan2(Cos(e) * Sin(l), Cos(l)) / 15;
            double eqt = q / 15 - FixHour(ra);
            double decl = ArcSin(Sin(e) * Sin(l));
            return (decl, eqt);
        }

        private static double MidDay(double jDate, double dayPortion)
        {
            double eqt = SunPosition(jDate + dayPortion).equation;
            return FixHour(12 - eqt);
        }

        // The time (hours, at longitude 0) when the sun is `angle` degrees below the horizon, before (ccw) or after noon.
        private static double SunAngleTime(double jDate, double dayPortion, double angle, double latitude, bool beforeNoon)
        {
            double decl = SunPosition(jDate + dayPortion).declination;
            double noon = MidDay(jDate, dayPortion);
            double cosT = (-Sin(angle) - Sin(decl) * Sin(latitude)) / (Cos(decl) * Cos(latitude));
            if (cosT < -1 || cosT > 1)
                return double.NaN;
            double t = ArcCos(cosT) / 15;
            return noon + (beforeNoon ? -t : t);
        }

        // Asr: when an object's shadow is `factor` times its length plus its shadow at noon.
        private static double AsrTime(double jDate, double dayPortion, int factor, double latitude)
        {
            double decl = SunPosition(jDate + dayPortion).declination;
            double angle = -ArcCot(factor + Tan(Math.Abs(latitude - decl)));
            return SunAngleTime(jDate, dayPortion, angle, latitude, false);
        }

        private static double Rad(double d) => d * Math.PI / 180;
        private static double Deg(double r) => r * 180 / Math.PI;
        private static double Sin(double d) => Math.Sin(Rad(d));
        private static double Cos(double d) => Math.Cos(Rad(d));
        private static double Tan(double d) => Math.Tan(Rad(d));
        private static double ArcSin(double x) => Deg(Math.Asin(x));
        private static double ArcCos(double x) => Deg(Math.Acos(x));
        private static double ArcCot(double x) => Deg(Math.Atan(1 / x));
        private static double ArcTan2(double y, double x) => Deg(Math.Atan2(y, x));
        private static double FixAngle(double a) => a - 360 * Math.Floor(a / 360);
        private static double FixHour(double a) => a - 24 * Math.Floor(a / 24);

        // ---- the app's view of it ----

        // The prayer times of the date at the position, method, juristic school and minute adjustments kept in the settings,
        // with the prayer page's switches. current (the widget's last info, or null) gives the position and time zone when
        // the settings have none. Lat and Lon stay -1 when no position is known.
        public static PrayerTimingsInfo GetPrayerTimeInfo(DateTime date, PrayerTimingsInfo current)
        {
            var info = new PrayerTimingsInfo();
            try
            {
                if (current != null)
                {
                    info.ThemeIsLight = current.ThemeIsLight;
                    info.LastAzanOnUtc = current.LastAzanOnUtc;
                    info.LastNotificationOnUtc = current.LastNotificationOnUtc;
                }

                int hijriAdjust = GetHijriDateDifference();
                info.HijriDateAdjuster = hijriAdjust;
                info.DateGregorian = date.ToString("dddd, d MMMM yyyy", Defaults.CultureInfoEn);
                info.DateHijri = GetHijriDate(date, hijriAdjust, "d MMMM yyyy");
                info.DateHijriShort = GetHijriDate(date, hijriAdjust, "dd/MM/yyyy");
                info.IsAr = Utilities.IsAr();
                // the widget's message when no position is known: texts of the resources its defaults name
                info.ResourceMsgSettings = Utilities.GetResourceLng(info.ResourceMsgSettings);
                info.ResourceMorePrayerTimings = Utilities.GetResourceLng(info.ResourceMorePrayerTimings);

                // the switches of the prayer page
                info.EnableAzanSoundWidget = ReadSwitch(Defaults.PrayerEnablePrayerAzan, false);
                info.EnablePrayerTimingsNotification = ReadSwitch(Defaults.PrayerCalendar, false);
                info.FixPrayerNotificationSound = ReadSwitch(Defaults.PrayerFixSound, false);
                info.ShowCurrentNextPrayerWidget = ReadSwitch(Defaults.PrayerAppNotification, true);
                info.EnableWidgetClick = ReadSwitch(Defaults.PrayerAppRemindNext, true);
                info.AzanVoice = VelraVan.Code.Utilities.GetSettings(Defaults.PrayerAzanVoice, Defaults.DefaultAzanVoice);
                if (double.TryParse(VelraVan.Code.Utilities.GetSettings(Defaults.PrayerAzanVolumeKey, Defaults.SettingsVoiceLevel.ToString()), out double volume))
                    info.AzanVolumeLevel = volume;

                // the position of the chosen mode: the device's last position, or the manual city
                (double lat, double lon) = Utilities.GetCoordinates();
                double tz = TimeZoneInfo.Local.GetUtcOffset(date).TotalHours;
                if (lat == -1 || lon == -1 || (lat == 0 && lon == 0))
                {
                    if (current == null || current.Lat == -1 || current.Lon == -1)
                        return info;
                    lat = current.Lat;
                    lon = current.Lon;
                    tz = current.Tz;
                }
                else if (VelraVan.Code.Utilities.GetSettings(Defaults.ConfigsKeys.PositionMode, Defaults.EnmPositionMode.Automatic.ToString()) == Defaults.EnmPositionMode.Manual.ToString())
                {
                    // a manual city keeps its own time zone (as the position control shows it)
                    var city = global::Data.MoreDatabase.GetInstance().GetNearbyCities(lat, lon);
                    if (city != null && city.Count > 0 && !string.IsNullOrEmpty(city[0].TimeZone))
                        tz = TimeZoneConverter.TZConvert.GetTimeZoneInfo(city[0].TimeZone).GetUtcOffset(date).TotalHours;
                }

                string methodKey = VelraVan.Code.Utilities.GetSettings(Defaults.CalculationMethodsKey, Defaults.DefaultCalculationMethod);
                string highLatKey = VelraVan.Code.Utilities.GetSettings(Defaults.CalculationMethodsHighLatitudeKey, Defaults.DefaultHighLatitudeMethod);
                string juristic = VelraVan.Code.Utilities.GetSettings(Defaults.JuristicKey, Defaults.DefaultJuristic);
                int[] adjustments =
                {
                    ReadAdjustment(Defaults.PrayerFajrKey), ReadAdjustment(Defaults.PrayerSunriseKey), ReadAdjustment(Defaults.PrayerDhuhrKey),
                    ReadAdjustment(Defaults.PrayerAsrKey), ReadAdjustment(Defaults.PrayerMaghribKey), ReadAdjustment(Defaults.PrayerIshaKey)
                };
                Fill(info, date, lat, lon, tz, methodKey, highLatKey, juristic == Defaults.JuristicMethod2, adjustments);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return info;
        }

        // Fills info with the times of the date at lat/lon in time zone tz (hours), for the method and high-latitude rule keys.
        public static void Fill(PrayerTimingsInfo info, DateTime date, double lat, double lon, double tz, string methodKey, string highLatitudeKey,
            bool preferredHanafi, int[] adjustments)
        {
            var method = GetCalculationMethod(methodKey);
            var rule = GetHighLatitudeRule(highLatitudeKey);
            DayTimes shafi = Calculate(date, lat, lon, tz, method, 1, rule, adjustments);
            DayTimes hanafi = Calculate(date, lat, lon, tz, method, 2, rule, adjustments);

            info.Lat = lat;
            info.Lon = lon;
            info.Tz = tz;
            info.CalcMethodId = Array.IndexOf(MethodKeys, methodKey) + 1;
            info.CalcMethodHighLatitudeId = (int)rule;
            info.PreferredHanafi = preferredHanafi;
            if (adjustments != null && adjustments.Length >= 6)
            {
                info.AdjFajr = adjustments[0].ToString();
                info.AdjSunrise = adjustments[1].ToString();
                info.AdjDuhar = adjustments[2].ToString();
                info.AdjAsar = adjustments[3].ToString();
                info.AdjMaghrib = adjustments[4].ToString();
                info.AdjIsha = adjustments[5].ToString();
            }
            info.Fajr = Entry(date, shafi.Fajr, Defaults.PrayerFajrName);
            info.Sunrise = Entry(date, shafi.Sunrise, Defaults.PrayerSunriseName);
            info.Duhar = Entry(date, shafi.Dhuhr, Defaults.PrayerDhuhrName);
            info.Asar = Entry(date, shafi.Asr, Defaults.PrayerAsrName);
            info.Maghrib = Entry(date, shafi.Maghrib, Defaults.PrayerMaghribName);
            info.Isha = Entry(date, shafi.Isha, Defaults.PrayerIshaName);
            info.FajrHanafi = info.Fajr;
            info.DuharHanafi = info.Duhar;
            info.AsarHanafi = Entry(date, hanafi.Asr, Defaults.PrayerAsrName);
            info.MaghribHanafi = info.Maghrib;
            info.IshaHanafi = info.Isha;
            info.IsSet = true;
        }

        private static readonly string[] MethodKeys =
        {
            Defaults.DefaultCalculationMethod, Defaults.CalculationMethod2, Defaults.CalculationMethod3,
            Defaults.CalculationMethod4, Defaults.CalculationMethod5, Defaults.CalculationMethod6
        };

        // The days the Hijri date is moved from the computed (Umm al-Qura) one, kept in the settings.
        public static int GetHijriDateDifference()
        {
            int.TryParse(VelraVan.Code.Utilities.GetSettings(Defaults.HijriDateAdjusterKey, "0"), out int days);
            return days;
        }

        private static string GetHijriDate(DateTime date, int adjustDays, string format)
        {
            try
            {
                var culture = (CultureInfo)Defaults.CultureInfoAr.Clone();
                culture.DateTimeFormat.Calendar = new UmAlQuraCalendar();
                return date.Date.AddDays(adjustDays).ToString(format, Utilities.IsAr() ? culture : HijriCultureEn());
            }
            catch (ArgumentException)
            {
                // without the culture data: the Umm al-Qura date in numbers
                var calendar = new UmAlQuraCalendar();
                DateTime day = date.Date.AddDays(adjustDays);
                return calendar.GetDayOfMonth(day) + "/" + calendar.GetMonth(day) + "/" + calendar.GetYear(day);
            }
        }

        private static CultureInfo HijriCultureEn()
        {
            var culture = new CultureInfo("ar-SA");
            culture.DateTimeFormat.Calendar = new UmAlQuraCalendar();
            culture.DateTimeFormat.MonthNames = new[] { "Muharram", "Safar", "Rabi al-Awwal", "Rabi al-Thani", "Jumada al-Ula", "Jumada al-Akhirah", "Rajab", "Shaban", "Ramadan", "Shawwal", "Dhu al-Qadah", "Dhu al-Hijjah", "" };
            culture.DateTimeFormat.MonthGenitiveNames = culture.DateTimeFormat.MonthNames;
            culture.NumberFormat.NativeDigits = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            return culture;
        }

        private static bool ReadSwitch(string key, bool defaultValue)
        {
            return bool.TryParse(VelraVan.Code.Utilities.GetSettings(key, defaultValue.ToString()), out bool value) ? value : defaultValue;
        }

        private static int ReadAdjustment(string key)
        {
            string value = VelraVan.Code.Utilities.GetSettings(key, "0");
            return int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int minutes) ? minutes : 0;
        }

        // (time text in the chosen format, time, prayer name, 24h text)
        private static (string, DateTime, string, string) Entry(DateTime date, double hours, string name)
        {
            if (double.IsNaN(hours))
                return ("--:--", date.Date, name, "--:--");
            DateTime time = date.Date.AddMinutes(Math.Round(hours * 60));
            string format = Utilities.GetTimeFormat() == Defaults.EnmTimeFormats.HH24 ? "HH:mm" : "hh:mm tt";
            return (time.ToString(format, Defaults.CultureInfoEn), time, name, time.ToString("HH:mm", CultureInfo.InvariantCulture));
        }
    }
}
