namespace NorraTro.Peace.Code
{
    /*
     * The queries of Data.QuranDatabase (connection to NorraTro.Peace.db, the content database). sqlite-net fills the
     * models by column name, so each selected column is named as the model's property. Schema they assume:
     *
     *   Surah(Id INTEGER PRIMARY KEY, SurahId INTEGER, SurahName TEXT, SurahNameEn TEXT, SurahOrder INTEGER, Ayats INTEGER,
     *         Rukus INTEGER, IsMadani INTEGER, JuzId INTEGER, PageNo INTEGER, SajdaNo INTEGER, AlternateAr TEXT, AlternateEn TEXT,
     *         MeaningEn TEXT, MeaningEnEx TEXT, Info TEXT, Remarks TEXT)
     *   Ayat(Id INTEGER PRIMARY KEY, SurahId, AyatId, AyahIdSurah, JuzId, PageNo, HizbQuarterNo, RukuNoJuz, RukuNoSurah, SajdaNo,
     *        IsRuku, IsPageEnd, IsHizbQuarterEnd, IsJuzStart, IsJuzEnd, IsSurahStart, IsSurahEnd, PauseMarkType (INTEGER),
     *        AyatText, AyatTextClean, AyatTextSimple, AyatTextSimpleEnhanced, AyatStart, Translation1 (TEXT: the English translation))
     *        Id runs in mushaf order; AyatId 0 is a surah's bismillah line where it is shown apart.
     *   Juz(Id INTEGER PRIMARY KEY, JuzId INTEGER, JuzName TEXT, JuzNameEn TEXT, Ayats INTEGER, Rukus INTEGER, SurahIdStart INTEGER,
     *       AyatIdStart INTEGER, Remarks TEXT, AlternateAr TEXT, AlternateEn TEXT, MeaningEn TEXT, MeaningEnEx TEXT, Info TEXT,
     *       Hizb1 TEXT, Hizb2 TEXT)
     *   MySavedAyats(Id INTEGER PRIMARY KEY, GroupId INTEGER, SurahId INTEGER, AyatId INTEGER)
     *   Info(Id INTEGER PRIMARY KEY, Type TEXT, TypeValue TEXT, TypeValueEx TEXT, TypeValueInt INTEGER, Remarks TEXT, RemarksEx TEXT,
     *        IsActive INTEGER, CreatedOn INTEGER, CreatedOnUtc INTEGER)   -- one row of Type 'Continuation'
     *
     * The reading page's query (QuranDatabase.FilterAyats*, LoadSurahAyats) is built as
     *   sqlGetAyatByWord{Ar|En|_En_Latin} ("SELECT a.*") + [the filter setting, "" by default] + [StringTable.Wc()]
     *   + the translation columns that AyatList.BuildTranslationSettings makes (select-list text, may be empty)
     *   + sqlGetAyatByWord_Order (" FROM Ayat a WHERE a.") + _Next ("JuzId = ? ...", a juz) or _Prev (the same juz, opened at
     * a hizb quarter: SetupPage's only callers pass a juz id to both); its one parameter is the juz id. QuranDatabase.SearchAyats* end with StringTable.WD() instead, which must hold the
     * " FROM Ayat a WHERE a.SurahId = ?" part.
     */
    public static partial class Defaults
    {
        private const string SurahColumns = "s.Id, s.SurahId, s.SurahName, s.SurahNameEn, s.SurahOrder, s.Ayats, s.Rukus, s.IsMadani, s.JuzId, s.PageNo, s.SajdaNo, s.AlternateAr, s.AlternateEn, s.MeaningEn, s.MeaningEnEx, s.Info, s.Remarks, a.AyatId, a.AyatStart, a.AyatTextClean, a.IsJuzStart, a.IsJuzStart AS IsParaStart, a.IsSurahStart";
        private const string SavedAyats = "SELECT a.* FROM Ayat a JOIN MySavedAyats m ON m.SurahId = a.SurahId AND m.AyatId = a.AyatId";

        // surahs with their first ayah
        public const string sqlGetSurahsAr = "SELECT " + SurahColumns + " FROM Surah s LEFT JOIN Ayat a ON a.SurahId = s.SurahId AND a.AyatId = 1 ORDER BY s.SurahId";
        // the surahs of a juz (QuranDatabase.FindSurahs: its callers pass a juz id)
        public const string sqlGetSurahAr = "SELECT " + SurahColumns + " FROM Surah s LEFT JOIN Ayat a ON a.SurahId = s.SurahId AND a.AyatId = 1 WHERE s.SurahId IN (SELECT SurahId FROM Ayat WHERE JuzId = ?) ORDER BY s.SurahId";

        // juzs with their first ayah; the hizb quarters (one row for each quarter's first ayah); the juz table as is
        public const string sqlGetJuzsAr = "SELECT j.*, a.SurahId, a.AyatId, a.AyatTextClean, a.IsJuzStart, a.IsJuzStart AS IsParaStart, a.HizbQuarterNo FROM Juz j LEFT JOIN Ayat a ON a.SurahId = j.SurahIdStart AND a.AyatId = j.AyatIdStart ORDER BY j.JuzId";
        public const string sqlGetJuzsArWithSurah = "SELECT j.Id, j.JuzId, j.JuzName, j.JuzNameEn, j.Ayats, j.Rukus, j.SurahIdStart, j.AyatIdStart, IFNULL(s.SurahName, '') AS Remarks, IFNULL(s.SurahNameEn, '') AS AlternateEn, IFNULL(j.AlternateAr, '') AS AlternateAr, IFNULL(j.MeaningEn, '') AS MeaningEn, IFNULL(j.MeaningEnEx, '') AS MeaningEnEx, IFNULL(j.Info, '') AS Info, a.SurahId, a.AyatId, a.AyatTextClean, a.IsJuzStart, a.IsJuzStart AS IsParaStart, a.HizbQuarterNo, (a.HizbQuarterNo - 1) / 4 + 1 AS Hizb, (a.HizbQuarterNo - 1) % 4 + 1 AS HizbQuarterNoPart FROM Ayat a JOIN Juz j ON j.JuzId = a.JuzId JOIN Surah s ON s.SurahId = a.SurahId WHERE a.Id IN (SELECT MIN(Id) FROM Ayat WHERE AyatId > 0 GROUP BY HizbQuarterNo) ORDER BY a.Id";
        // the juz table, its texts never null (the pickers' search filters on them)
        public const string sqlGetJuzsEn = "SELECT Id, JuzId, JuzName, JuzNameEn, Ayats, Rukus, SurahIdStart, AyatIdStart, IFNULL(Remarks, '') AS Remarks, IFNULL(AlternateAr, '') AS AlternateAr, IFNULL(AlternateEn, '') AS AlternateEn, IFNULL(MeaningEn, '') AS MeaningEn, IFNULL(MeaningEnEx, '') AS MeaningEnEx, IFNULL(Info, '') AS Info, Hizb1, Hizb2, HizbQuarterNo, HizbQuarterNoPart, SurahId, Hizb, AyatTextClean, IsJuzStart, AyatId, IsParaStart FROM Juz ORDER BY JuzId";

        // ayahs (the parameters are what the callers of QuranDatabase pass)
        // the sajda ayahs (QuranDatabase.GetSajdaAyats: the Search page's sajda list)
        public const string sqlGetSajdaAyats = "SELECT * FROM Ayat WHERE SajdaNo > 0 ORDER BY SajdaNo";
        public const string sqlGetSurahLastSeenAr = "SELECT * FROM Ayat ORDER BY Id";
        public const string sqlGetAyatEn = "SELECT * FROM Ayat WHERE SurahId = ? ORDER BY AyatId";
        public const string sqlGetAyatByQuranTypeAr = "SELECT * FROM Ayat WHERE SurahId = ? ORDER BY AyatId";
        public const string sqlGetAyatAr = "SELECT * FROM Ayat WHERE PageNo = ? ORDER BY Id";
        public const string sqlGetAyatArWithAllAyat0 = "SELECT * FROM Ayat WHERE PageNo = ? ORDER BY Id";
        public const string sqlGetAyatChunkAr = "SELECT * FROM Ayat WHERE SurahId = ? AND RukuNoSurah = ? ORDER BY AyatId";
        public const string sqlGetAyatChunkEn = "SELECT * FROM Ayat WHERE JuzId = ? AND RukuNoJuz = ? ORDER BY Id";
        public const string sqlGetAyatChunkArEn = "SELECT * FROM Ayat WHERE JuzId = ? AND SurahId = ? ORDER BY AyatId";
        public const string sqlGetRukuAyatsByJuz = "SELECT * FROM Ayat WHERE JuzId = ? AND IsRuku = 1 ORDER BY Id";
        public const string sqlGetAyatArFaQt = "SELECT * FROM Ayat WHERE SurahId = ? AND IsRuku = 1 ORDER BY AyatId";

        // the first ayah of each page (QuranDatabase.GetPageFirstAyats: the page lists of the Search and reading pages)
        public const string sqlGetPageFirstAyats = "SELECT * FROM Ayat WHERE Id IN (SELECT MIN(Id) FROM Ayat WHERE AyatId > 0 GROUP BY PageNo) ORDER BY PageNo";
        // saved ayahs, and the first ayah of a ruku of a surah (ruku, surah)
        public const string sqlGetMySavedAyats_ByGroupId = SavedAyats + " WHERE m.GroupId = ? ORDER BY m.Id";
        public const string sqlGetMySavedAyats_ByAyatId = SavedAyats + " WHERE a.Id = ?";
        public const string sqlGetMySavedAyats_ByAyatIdN = "SELECT * FROM Ayat WHERE RukuNoSurah = ? AND SurahId = ? ORDER BY AyatId LIMIT 1";

        // checks
        public const string sqlContinuationInfo = "SELECT * FROM Info WHERE Type = 'Continuation'";
        public const string sqlGetAyatIdsDeletedFromRevision = "SELECT Id FROM Ayat WHERE Id IN (";
        public const string sqlGetAyatIdsDeletedFromRevision_INClose = ")";

        // the ayahs of a surah or a juz with the chosen translation columns (see above)
        public const string sqlGetAyatByWordAr = "SELECT a.*";
        public const string sqlGetAyatByWordEn = "SELECT a.*";
        public const string sqlGetAyatByWord_En_Latin = "SELECT a.*";
        public const string sqlGetAyatByWordSearchQuranTextAr = "";
        public const string sqlGetAyatByWordWithoutAyat0Ar = "";
        public const string sqlGetAyatByWordSearchQuranTextEn = "";
        public const string sqlGetAyatByWord_Order = " FROM Ayat a WHERE a.";
        public const string sqlGetAyatByWord_Order_Next = "JuzId = ? ORDER BY a.Id";
        public const string sqlGetAyatByWord_Order_Prev = "JuzId = ? ORDER BY a.Id";

        // settings keys of the search filters that may replace the ones above, and their defaults (empty: use the above)
        public const string SearchFilterJoinAr = "SearchFilterJoinAr";
        public const string SearchFilterJoinEn = "SearchFilterJoinEn";
        public const string SearchFilterJoinWithoutAyat0Ar = "SearchFilterJoinWithoutAyat0Ar";
        public const string SearchFilterJoinWithoutAyat0PrimaryModeAr = "SearchFilterJoinWithoutAyat0PrimaryModeAr";
        public const string Qe = "";
        public const string QF = "";
        public const string QG = "";
        public const string Qf = "";
    }
}
