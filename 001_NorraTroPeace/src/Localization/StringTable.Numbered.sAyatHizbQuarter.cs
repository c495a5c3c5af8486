namespace Localization
{
    internal partial class StringTable
    {
        public static string sAyatHizbQuarter2() => "¼ Hizb";
        public static string sAyatHizbQuarter4() => "½ Hizb";
        public static string sAyatHizbQuarter6() => "¾ Hizb";
    }
}
