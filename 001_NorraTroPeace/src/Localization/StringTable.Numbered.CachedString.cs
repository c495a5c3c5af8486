namespace Localization
{
    internal partial class StringTable
    {
        public static string CachedString01() => "Select";
        public static string CachedString02() => "Options";
        public static string CachedString03() => "Favourite";
        public static string CachedString26() => "ToggleViewAsync failed";
        public static string CachedString28() => "https://www.norratro.com/hadith?";
        public static string CachedString29() => "https://www.norratro.com/privacy?";
        public static string CachedString30() => "https://www.norratro.com/terms?";
        public static string CachedString31() => "https://www.norratro.com/about?";
    }
}
