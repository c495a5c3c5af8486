namespace NorraTro.Peace.Data
{
    // Settings keys of the reading position and of the search options.
    public static class Setting
    {
        public const string LastSurahQuran = "LastSurahQuran";
        public const string LastRukuQuran = "LastRukuQuran";
        public const string LastJuzQuran = "LastJuzQuran";
        public const string LastAyatIdQuran = "LastAyatIdQuran";
        // the search language: written on a choice and a search, read by the page as it opens (SearchLanguage)
        public const string Search_Settings_TextType = "SearchLanguage";
        public const string Search_Settings_NumberofRecords = "Search_Settings_NumberofRecords";
        public const string Search_Settings_NumberofCharacters = "Search_Settings_NumberofCharacters";
        public const string ShowFullSubText = "ShowFullSubText";
    }
}

namespace NorraTro.Peace.Data
{
    // The reciter whose recitation ships with the app (its audio is not counted as downloaded).
    internal static class SourceData
    {
        internal const string DefReciter = NorraTro.Peace.Code.LanguageKeys.Alafasy;
    }
}
