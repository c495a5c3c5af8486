namespace Localization
{
    internal partial class StringTable
    {
        public static string ReciterKey1() => "Reciter1";
        public static string ReciterKey2() => "Reciter2";
        public static string ReciterKey3() => "Reciter3";
        public static string ReciterKey4() => "Reciter4";
        public static string ReciterKey5() => "Reciter5";
    }
}
