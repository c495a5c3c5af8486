namespace NorraTro.Peace.Code
{
    public static partial class Defaults
    {
        // Settings keys of the prayer times and their choice keys (PrayerTimingsManager reads them).
        public const string CalculationMethodsKey = "PrayerCalculationMethod";
        public const string CalculationMethodsHighLatitudeKey = "PrayerCalculationMethodHighLatitude";
        public const string JuristicKey = "PrayerJuristic";
        public const string DefaultCalculationMethod = "CalcMethod1";
        public const string CalculationMethod2 = "CalcMethod2";
        public const string CalculationMethod3 = "CalcMethod3";
        public const string CalculationMethod4 = "CalcMethod4";
        public const string CalculationMethod5 = "CalcMethod5";
        public const string CalculationMethod6 = "CalcMethod6";
        public const string HighLatitudeMethod1 = "HighLatitudeNone";
        public const string DefaultHighLatitudeMethod = "HighLatitudeMiddleOfNight";
        public const string HighLatitudeMethod3 = "HighLatitudeOneSeventh";
        public const string HighLatitudeMethod4 = "HighLatitudeAngleBased";
        public const string DefaultJuristic = "JuristicShafi";
        public const string JuristicMethod2 = "JuristicHanafi";
        // the days of the Hijri date adjustment, as the Hijri page's choices save them (StringTable.afr)
        public const string HijriDateAdjusterKey = "HijriDateAdjustment";

        // minute adjustments of each prayer ("-5" ... "+15") and the prayers' names
        public const string PrayerFajrKey = "PrayerAdjustFajr";
        public const string PrayerSunriseKey = "PrayerAdjustSunrise";
        public const string PrayerDhuhrKey = "PrayerAdjustDhuhr";
        public const string PrayerAsrKey = "PrayerAdjustAsr";
        public const string PrayerMaghribKey = "PrayerAdjustMaghrib";
        public const string PrayerIshaKey = "PrayerAdjustIsha";
        public const string PrayerFajrName = "Fajr";
        public const string PrayerSunriseName = "Sunrise";
        public const string PrayerDhuhrName = "Dhuhr";
        public const string PrayerAsrName = "Asr";
        public const string PrayerMaghribName = "Maghrib";
        public const string PrayerIshaName = "Isha";

        // switches and choices of the prayer times page
        public const string PrayerEnablePrayerAzan = "PrayerEnablePrayerAzan";
        public const string PrayerFixSound = "PrayerFixSound";
        public const string PrayerCalendar = "PrayerCalendar";
        public const string PrayerAppNotification = "PrayerAppNotification";
        public const string PrayerAppRemindNext = "PrayerAppRemindNext";
        public const string PrayerWidgetTheme = "PrayerWidgetTheme";
        public const string PrayerAzanVoice = "PrayerAzanVoice";
        public const string PrayerAzanVolumeKey = "PrayerAzanVolume";
        public const int SettingsVoiceLevel = 5;
        public const string PrayerAudioFolder = "Azan";
        public const string DefaultAzanVoice = "azan1";
        public const string AzanVoice2 = "azan2";
        public const string AzanVoice3 = "azan3";
        public const string AzanVoice4 = "azan4";
        public const string AzanVoice5 = "azan5";
        public const string AzanVoice6 = "azan6";
        public const string AzanVoice7 = "azan7";
        public const string AzanVoice8 = "azan8";
        public const string AzanVoice9 = "azan9";
        public const string AzanVoice10 = "azan10";
    }
}
