namespace Data
{
    // The language hadith databases are opened through Instance; the callers also ask for it as GetInstance().
    internal partial class HadithIdDatabase
    {
        internal static HadithIdDatabase GetInstance() => Instance;
    }

    internal partial class HadithRuDatabase
    {
        internal static HadithRuDatabase GetInstance() => Instance;
    }

    internal partial class HadithTmDatabase
    {
        internal static HadithTmDatabase GetInstance() => Instance;
    }

    internal partial class HadithTrDatabase
    {
        internal static HadithTrDatabase GetInstance() => Instance;
    }

    internal partial class HadithUrDatabase
    {
        internal static HadithUrDatabase GetInstance() => Instance;
    }
}
