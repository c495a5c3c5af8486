namespace Localization
{
    internal partial class StringTable
    {
        public static string SeparateReaderName2() => "Reciter2";
        public static string SeparateReaderName3() => "Reciter3";
        public static string SeparateReaderName4() => "Reciter4";
        public static string SeparateReaderName5() => "Reciter5";
    }
}
