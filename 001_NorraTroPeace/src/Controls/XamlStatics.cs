// Values the reading page's .xaml (UI/AyatList.xaml) reads through x:Static.

namespace Assets
{
    /// <summary>Texts of the reading page's navigation buttons.</summary>
    public static class strings
    {
        public const string s_l_surahlist = "Surahs";
        public const string s_l_ayatlist = "Ayats";
        public const string s_l_page = "Page";
        public const string s_l_listen = "Listen";
        public const string s_l_juz = "Juz";
        public const string s_l_history = "History";
        public const string s_l_favourite = "Favourites";
    }
}

namespace NorraTro.Peace.Controls
{
    /// <summary>Glyphs (icon font characters) of the reading page's menu items.</summary>
    public static class IconGlyph
    {
        public const string copy = "\u2398";
        public const string share = "\u21AA";
        public const string favAdd = "\u2606";
        public const string favOff = "\u2605";
        public const string memorized = "\u2713";
        public const string unMemorized = "\u2717";
        public const string telawatAyat = "\u25B6";
        public const string pgPrev = "\u25C0";
    }
}
