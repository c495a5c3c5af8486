namespace NorraTro.Peace.Data
{
    // Settings keys of the reading position and of the search options.
    public static class Setting
    {
        public const string LastSurahQuran = "LastSurahQuran";
        public const string LastRukuQuran = "LastRukuQuran";
        public const string LastJuzQuran = "LastJuzQuran";
        public const string LastAyatIdQuran = "LastAyatIdQuran";
        public const string Search_Settings_TextType = "Search_Settings_TextType";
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
