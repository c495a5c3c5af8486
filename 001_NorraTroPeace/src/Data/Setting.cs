namespace NorraTro.Peace.Data
{
    // Settings keys of the reading position and of the search options.
    public static class Setting
    {
        // the Search page's picks its go buttons read: the surah and ruku of the surah-ruku row, the juz and ayah of the juz-surah-ayah row
        public const string LastSurahQuran = "SearchSajda";
        public const string LastRukuQuran = "SearchPageNumber";
        public const string LastJuzQuran = "SearchJuz";
        public const string LastAyatIdQuran = "SearchJuzAyatId";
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
