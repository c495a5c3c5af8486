/*
 * Wraps six SQLite database files, the main hadith store, four language stores and an extra
 * book/chapter store, in classes that each hold one shared connection, created on the first
 * GetInstance call from a path returned by the platform dependency service. Callers get the shared
 * object through GetInstance and then call the query methods. Most SQL text is put together from
 * StringTable fragments and Defaults.oA, with caller text passed through Escape; a few methods
 * bind integer arguments to the query instead. When a connection cannot be opened, the constructor
 * swallows the error and leaves _sq null, so later calls either throw or return null depending on
 * the method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Localization;
using Xamarin.Forms;

namespace Data
{
	/// <summary>
	/// Holds the shared connection to the main hadith database and its search and listing queries.
	/// </summary>
	class MainHadithDatabase
	{
		/// <summary>
		/// Null when the constructor was given a null path or when opening the file threw.
		/// </summary>
		SQLite.SQLiteConnection _sq;
		/// <summary>
		/// Shared instance, filled lazily by GetInstance and replaceable through SetInstance.
		/// </summary>
		internal static MainHadithDatabase instance;
		/// <summary>
		/// Opens the SQLite file at the given path; the second argument to SQLiteConnection is
		/// passed as true. Any exception from opening is discarded, leaving _sq null.
		/// </summary>
		MainHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Builds the file name from the enum member's name by turning underscores into dots, so
		/// NorraTro_Peace_Hadith_db becomes "NorraTro.Peace.Hadith.db". Unlike the other classes
		/// here, it does not check that the file exists before opening it, so a non-null instance
		/// is stored after the first call.
		/// </summary>
		internal static MainHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_db.ToString().Replace("_", ".");
				instance = new MainHadithDatabase(DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadith, true).Item1);
			}
			return instance;
		}

		/// <summary>
		/// Replaces the shared instance with the given value, which may be null so that the next
		/// GetInstance call opens the file again.
		/// </summary>
		internal static void SetInstance(MainHadithDatabase value)
		{
			instance = new MainHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
		/// becomes O''Brien; null stays null.
		/// </summary>
		static string Escape(string value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Returns the affected-row count from Execute. Any exception, including one from a null
		/// _sq, is logged and turned into 0, so a failure looks the same as a command that changed
		/// no rows.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
				NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
			}
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Wraps the table name in double quotes, doubling any embedded quote (my"t becomes
		/// "my""t"), and returns the first column of every row read as an int.
		/// </summary>
		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		/// <summary>
		/// sqlite-net turns the LINQ filter into a WHERE clause on IsActive = 1.
		/// </summary>
		public List<NorraTro.Peace.Models.Collections> GetActiveCollections()
		{
			return _sq.Table<NorraTro.Peace.Models.Collections>().Where(c => c.IsActive == 1).ToList();
		}

        /// <summary>
        /// The filters es, grad and gradHisn are optional; each non-empty one adds an AND ... LIKE
        /// '%value%' substring match. Null and empty filters are skipped. For example, es = "A" and
        /// gradHisn = "B" append " AND [Stander] LIKE '%A%' AND [GradeHisn] LIKE '%B%'".
        /// </summary>
        internal List<NorraTro.Peace.Models.Hadiths> SearchHadiths(string str, string es, string grad, string gradHisn)
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.WX() + Escape(str) + StringTable.Wx();
            string andStr = string.Empty;
            if (!string.IsNullOrEmpty(es))
            {
                andStr += " AND [Stander] LIKE '%" + Escape(es) + "%'";
            }
            if (!string.IsNullOrEmpty(grad))
            {
                andStr += " AND [GradeId] LIKE '%" + Escape(grad) + "%'";
            }
            if (!string.IsNullOrEmpty(gradHisn))
            {
                andStr += " AND [GradeHisn] LIKE '%" + Escape(gradHisn) + "%'";
            }
            // With any filter present, the base text is built again and the AND clauses are added
            // after the closing fragment Wx.
            if (andStr != string.Empty)
            {
                sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.WX() + Escape(str) + StringTable.Wx() + andStr;
            }

            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }

        /// <summary>
        /// The table name is escaped as a string literal before it is joined between the
        /// StringTable fragments.
        /// </summary>
        internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByCollection(string tblName)
        {
            string sqlStr = StringTable.wA() + Escape(tblName) + StringTable.GetString165();
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }

		internal List<NorraTro.Peace.Models.Hadiths> GetAllHadiths()
		{
			// RANDOM() in ORDER BY gives a new shuffle of all rows on each call.
			string sqlStr = "Select * from [Hadiths] ORDER BY RANDOM()";
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByRange(int CollectionIndex, int pageSize, int PageIndex)
		{
			// The three integers are placed into the {0}, {1} and {2} slots of the format string
			// in the order collection, page size, page index.
			string sqlStr = string.Format(StringTable.wB(), CollectionIndex, pageSize, PageIndex);
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		/// <summary>
		/// Shares its SQL with QueryHadithsLang through getStrSearch and maps the same rows to the
		/// Hadiths model.
		/// </summary>
		internal List<NorraTro.Peace.Models.Hadiths> QueryHadiths(string str, string es, string grad, string gradHisn)
        {
            string sqlStr = this.getStrSearch(str, es, grad, gradHisn);
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }

		/// <summary>
		/// Runs the getStrSearch text but maps rows to HadithsLang, so the columns read depend on
		/// that model's mapping.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> QueryHadithsLang(string str, string es, string grad, string gradHisn)
        {
            string sqlStr = this.getStrSearch(str, es, grad, gradHisn);
            return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
        }
		
		/// <summary>
		/// Matches the escaped text anywhere inside the Translation column of HadithsAll.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> QueryHadithsLangByCollection(string str, string es, string grad, string gradHisn)
        {
            string sqlStr = "SELECT * FROM [HadithsAll] WHERE [Translation] LIKE '%" + Escape(str) + "%'";
            return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
        }

        /// <summary>
        /// Builds the shared search SQL. With no filters it ends in fragment wD. With filters it
        /// ends in Wx, then the AND clauses, then wd, so the tail differs from the no-filter form
        /// and both forms must stay in step when the fragments change.
        /// </summary>
        string getStrSearch(string str, string es, string grad, string gradHisn)
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.wc() + Escape(str) + StringTable.wD();
            string andStr = string.Empty;
            if (!string.IsNullOrEmpty(es))
            {
                andStr += " AND [Stander] LIKE '%" + Escape(es) + "%'";
            }
            if (!string.IsNullOrEmpty(grad))
            {
                andStr += " AND [GradeId] LIKE '%" + Escape(grad) + "%'";
            }
            if (!string.IsNullOrEmpty(gradHisn))
            {
                andStr += " AND [GradeHisn] LIKE '%" + Escape(gradHisn) + "%'";
            }
            if (andStr != string.Empty)
            {
                sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.wc() + Escape(str) + StringTable.Wx() + andStr + StringTable.wd();
            }
            return sqlStr;
        }

        /// <summary>
        /// Joins the escaped chapter value between the same prefix SearchHadiths uses and the
        /// GetString165 tail.
        /// </summary>
        internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByChapter(string chapter)
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.WX() + Escape(chapter) + StringTable.GetString165();
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }

		/// <summary>
		/// chpId is passed to Query as a bound argument rather than joined into the text. Filters
		/// follow the same empty-skip and LIKE rules as getStrSearch. With filters, the fragments
		/// we and wF take the place of wE.
		/// </summary>
		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByNumber(int chpId, string es, string grad, string gradHisn)
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.wE();
            string andStr = string.Empty;
            if (!string.IsNullOrEmpty(es))
            {
                andStr += " AND [Stander] LIKE '%" + Escape(es) + "%'";
            }
            if (!string.IsNullOrEmpty(grad))
            {
                andStr += " AND [GradeId] LIKE '%" + Escape(grad) + "%'";
            }
            if (!string.IsNullOrEmpty(gradHisn))
            {
                andStr += " AND [GradeHisn] LIKE '%" + Escape(gradHisn) + "%'";
            }
            if (andStr != string.Empty)
            {
                // Unlike the other searches, the filtered form adds the AND clauses between we and
                // the wF tail.
                sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.we() + andStr + StringTable.wF();
            }
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr, chpId);
        }

        /// <summary>
        /// hdthId is bound as a query argument, and the result is a list even when one row matches.
        /// </summary>
        internal List<NorraTro.Peace.Models.Hadiths> GetHadithsById(int hdthId)
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.wf();
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr, hdthId);
        }

        /// <summary>
        /// Returns null when no collection has that id.
        /// </summary>
        internal NorraTro.Peace.Models.Collections FindCollectionById(int itemId)
        {
            return _sq.Table<NorraTro.Peace.Models.Collections>().Where(c => c.CollectionId == itemId).FirstOrDefault();
        }

		/// <summary>
		/// Adds the object as a new row in the table that sqlite-net maps to the Persist model.
		/// </summary>
		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
        {
            this._sq.Insert(userPersist);
		}

        internal List<NorraTro.Peace.Models.Hadiths> GetAllHadithsOrdered()
        {
            string sqlStr = StringTable.wG();
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }

        /// <summary>
        /// Uses the shared Defaults.oA-joined prefix with the wg tail and no caller input.
        /// </summary>
        internal List<NorraTro.Peace.Models.Hadiths> GetHadithsWithDetails()
        {
            string sqlStr = StringTable.WW() + NorraTro.Peace.Code.Defaults.oA + StringTable.Ww() + NorraTro.Peace.Code.Defaults.oA + StringTable.wg();
            return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
        }
    }
}

namespace Data
{
	/// <summary>
	/// Shared connection to the Arabic language database; its members mirror the other language
	/// classes.
	/// </summary>
	class ArabicHadithDatabase
	{
		SQLite.SQLiteConnection _sq;
		internal static ArabicHadithDatabase instance;

		ArabicHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Stores an instance only when the file at the returned path exists. Otherwise it returns
		/// null and tries again on the next call.
		/// </summary>
		internal static ArabicHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_ar_db.ToString().Replace("_", ".");
				(string Name, bool Zipped) DBFilePath = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadithAr, true);
				if (File.Exists(DBFilePath.Name))
				{
					instance = new ArabicHadithDatabase(DBFilePath.Name);
				}
			}
			return instance;
		}

		internal static void SetInstance(ArabicHadithDatabase value)
		{
			instance = new ArabicHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Exceptions are logged and reported as 0 rows affected.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Quotes the table name as an identifier and reads the first column of each row as int.
		/// </summary>
		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		/// <summary>
		/// Every row of Hadiths is mapped to HadithsLang with no ordering.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> GetAllHadithsLang()
		{
			string sqlStr = "Select * from [Hadiths];";
			return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
		}

		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
		{
			this._sq.Insert(userPersist);
		}

		/// <summary>
		/// Returns null rather than throwing when the connection could not be opened. The flag only
		/// chooses which StringTable query runs, wI instead of wh.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> GetHadithsLangSorted(bool lastHaddith)
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wh();
				if (lastHaddith)
				{
					sqlStr = StringTable.wI();
				}
				return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
			}
			return null;
		}
	}
}


namespace Data
{
	/// <summary>
	/// Shared connection to the Bengali database, with the same members as the Arabic class.
	/// </summary>
	class BengaliHadithDatabase
	{
		SQLite.SQLiteConnection _sq;
		internal static BengaliHadithDatabase instance;

		BengaliHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Passes false as the third GetDBFilePath argument, where the other classes pass true. A
		/// missing file leaves the instance null.
		/// </summary>
		internal static BengaliHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_bd_db.ToString().Replace("_", ".");
				(string Name, bool Zipped) DBFilePath = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadithBd, false);
				if (File.Exists(DBFilePath.Name))
				{
					instance = new BengaliHadithDatabase(DBFilePath.Name);
				}
			}
			return instance;
		}

		internal static void SetInstance(BengaliHadithDatabase value)
		{
			instance = new BengaliHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Logs any exception and returns 0.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Doubles embedded double quotes in the table name and reads the first column as int.
		/// </summary>
		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.HadithsLang> GetAllHadithsLang()
		{
			string sqlStr = "Select * from [Hadiths];";
			return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
		}

		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
		{
			this._sq.Insert(userPersist);
		}

		/// <summary>
		/// Null when _sq is null. When the flag is set, fragment wi replaces wh.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> GetHadithsLangSorted(bool lastHadith)
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wh();
				if (lastHadith)
				{
					sqlStr = StringTable.wi();
				}
				return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
			}
			return null;
		}
	}
}


namespace Data
{
	/// <summary>
	/// Shared connection to the English database, with the same members as the other language
	/// classes.
	/// </summary>
	class EnglishHadithDatabase
	{
		SQLite.SQLiteConnection _sq;
		internal static EnglishHadithDatabase instance;

		EnglishHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Creates the instance only if the resolved file exists, so the result can be null.
		/// </summary>
		internal static EnglishHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_en_db.ToString().Replace("_", ".");
				(string Name, bool Zipped) DBFilePath = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadithEn, true);
				if (File.Exists(DBFilePath.Name))
				{
					instance = new EnglishHadithDatabase(DBFilePath.Name);
				}
			}
			return instance;
		}

		internal static void SetInstance(EnglishHadithDatabase value)
		{
			instance = new EnglishHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Logs any exception and returns 0.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.HadithsLang> GetAllHadithsLang()
		{
			string sqlStr = "Select * from [Hadiths];";
			return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
		}

		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
		{
			this._sq.Insert(userPersist);
		}

		/// <summary>
		/// Uses its own pair of queries, wJ by default and wj when the flag is set, and returns
		/// null without a connection.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> GetHadithsLangSorted(bool lastHadith)
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wJ();
				if (lastHadith)
				{
					sqlStr = StringTable.wj();
				}
				return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
			}
			return null;
		}
	}
}


namespace Data
{
	/// <summary>
	/// Shared connection to the extra database, which adds book and chapter tables and several
	/// lookups by name or id.
	/// </summary>
	class ExtraHadithDatabase
	{
		SQLite.SQLiteConnection _sq;
		internal static ExtraHadithDatabase instance;

		ExtraHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Same lazy rule as the language classes: no file means a null instance and a retry on the
		/// next call.
		/// </summary>
		internal static ExtraHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_ext_db.ToString().Replace("_", ".");
				(string Name, bool Zipped) DBFilePath = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadithExt, true);
				if (File.Exists(DBFilePath.Name))
				{
					instance = new ExtraHadithDatabase(DBFilePath.Name);
				}
			}
			return instance;
		}

		internal static void SetInstance(ExtraHadithDatabase value)
		{
			instance = new ExtraHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Doubles single quotes for use inside '...' literals; null passes through.
		/// </summary>
		static string Escape(string value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Exceptions are logged and reported as 0 rows.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
				NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
			}
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
		{
			this._sq.Insert(userPersist);
		}

		/// <summary>
		/// Returns null when the connection is missing, instead of throwing.
		/// </summary>
		internal List<NorraTro.Peace.Models.Books> GetBooks()
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wK() + NorraTro.Peace.Code.Defaults.oA + StringTable.wk();
				return _sq.Query<NorraTro.Peace.Models.Books>(sqlStr);
			}
			return null;
		}

		internal List<NorraTro.Peace.Models.Chapters> GetChapters()
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wL() + NorraTro.Peace.Code.Defaults.oA + StringTable.wl();
				return _sq.Query<NorraTro.Peace.Models.Chapters>(sqlStr);
			}
			return null;
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetAllHadiths()
		{
			string sqlStr = StringTable.wM();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		/// <summary>
		/// Differs from GetAllHadiths only in the StringTable query used, wm instead of wM.
		/// </summary>
		internal List<NorraTro.Peace.Models.Hadiths> GetAllHadithsUnordered()
		{
			string sqlStr = StringTable.wm();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByBook(string book)
		{
			string sqlStr = StringTable.wN() + Escape(book) + StringTable.GetString165();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByCollection(string collection)
		{
			string sqlStr = StringTable.wn() + Escape(collection) + StringTable.GetString165();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsByChapter(string chapter)
		{
			string sqlStr = StringTable.wO() + Escape(chapter) + StringTable.GetString165();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Hadiths> GetHadithsBySection(string section)
		{
			string sqlStr = StringTable.wo() + Escape(section) + StringTable.GetString165();
			return _sq.Query<NorraTro.Peace.Models.Hadiths>(sqlStr);
		}

		/// <summary>
		/// With es empty, the search text goes between wp and wQ. Otherwise wq is used and es is
		/// placed between wR and wQ, so both values must be escaped.
		/// </summary>
		internal List<NorraTro.Peace.Models.Books> SearchBooks(string str, string es)
		{
			string sqlStr = StringTable.wP() + NorraTro.Peace.Code.Defaults.oA + StringTable.wp() + Escape(str) + StringTable.wQ();
			if (!string.IsNullOrEmpty(es))
			{
				sqlStr = StringTable.wP() + NorraTro.Peace.Code.Defaults.oA + StringTable.wq() + Escape(str) + StringTable.wR() + Escape(es) + StringTable.wQ();
			}

			return _sq.Query<NorraTro.Peace.Models.Books>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Books> GetBooksByCollection(string collection)
		{
			string sqlStr = StringTable.wP() + NorraTro.Peace.Code.Defaults.oA + StringTable.wr() + Escape(collection) + StringTable.wQ();
			return _sq.Query<NorraTro.Peace.Models.Books>(sqlStr);
		}

		/// <summary>
		/// bkNo is always part of the query. The optional str and es clauses are joined after Wx,
		/// and with either present, the tail becomes wU instead of ws.
		/// </summary>
		internal List<NorraTro.Peace.Models.Chapters> SearchChapters(string bkNo, string str, string es)
		{
			string sqlStr = StringTable.wS() + Escape(bkNo) + StringTable.ws();
			string andStr = string.Empty;
			if (!string.IsNullOrEmpty(str))
			{
				andStr += StringTable.wT() + Escape(str) + StringTable.Wx();
			}
			if (!string.IsNullOrEmpty(es))
			{
				andStr += StringTable.wt() + Escape(es) + StringTable.Wx();
			}
			if (andStr != string.Empty)
			{
				sqlStr = StringTable.wS() + Escape(bkNo) + StringTable.Wx() + andStr + StringTable.wU();
			}

			return _sq.Query<NorraTro.Peace.Models.Chapters>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Chapters> GetChaptersByBook(string bkNo)
		{
			string sqlStr = StringTable.wu() + Escape(bkNo) + StringTable.ws();
			return _sq.Query<NorraTro.Peace.Models.Chapters>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Chapters> GetChaptersByBookId(int bkId)
		{
			// bkId fills the ? placeholder as a bound argument.
			string sqlStr = "Select * from [Chapters] Where BookId=?;";
			return _sq.Query<NorraTro.Peace.Models.Chapters>(sqlStr, bkId);
		}

		internal List<NorraTro.Peace.Models.Books> GetBooksByCollectionId(int collectionId)
		{
			// collectionId is bound as a query argument to the wv fragment.
			string sqlStr = StringTable.wP() + NorraTro.Peace.Code.Defaults.oA + StringTable.wv();
			return _sq.Query<NorraTro.Peace.Models.Books>(sqlStr, collectionId);
		}

		internal List<NorraTro.Peace.Models.Chapters> GetChaptersByTitle(string title)
		{
			string sqlStr = StringTable.wW() + Escape(title) + StringTable.wU();
			return _sq.Query<NorraTro.Peace.Models.Chapters>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Books> GetBooksByName(string str)
		{
			string sqlStr = StringTable.wP() + NorraTro.Peace.Code.Defaults.oA + StringTable.ww() + Escape(str) + StringTable.wX();
			return _sq.Query<NorraTro.Peace.Models.Books>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.Info> GetInfoByKey(string app)
		{
			// Exact match on App using the escaped value inside a quoted literal.
			string sqlStr = "Select * from [Info] where App = '" + Escape(app) + "';";
			return _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
		}

		/// <summary>
		/// Returns null when no book has that id.
		/// </summary>
		internal NorraTro.Peace.Models.Books FindBookById(int item)
		{
			return _sq.Table<NorraTro.Peace.Models.Books>().Where(c => c.BookId == item).FirstOrDefault();
		}

		/// <summary>
		/// Returns null when no chapter has that id.
		/// </summary>
		internal NorraTro.Peace.Models.Chapters FindChapterById(int item)
		{
			return _sq.Table<NorraTro.Peace.Models.Chapters>().Where(c => c.ChapterId == item).FirstOrDefault();
		}

		public List<NorraTro.Peace.Models.Collections> GetActiveCollections()
		{
			return _sq.Table<NorraTro.Peace.Models.Collections>().Where(c => c.IsActive == 1).ToList();
		}
	}
}


namespace Data
{
	/// <summary>
	/// Shared connection to the French database, with the same members as the other language
	/// classes.
	/// </summary>
	class FrenchHadithDatabase
	{
		SQLite.SQLiteConnection _sq;
		internal static FrenchHadithDatabase instance;
		FrenchHadithDatabase(string Database)
		{
			try
			{
				_sq = Database == null ? null : new SQLite.SQLiteConnection(Database, true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Returns null while the resolved file does not exist.
		/// </summary>
		internal static FrenchHadithDatabase GetInstance()
		{
			if (instance == null)
			{
				string DBFileName = NorraTro.Peace.Code.Defaults.DbName.NorraTro_Peace_Hadith_fr_db.ToString().Replace("_", ".");
				(string Name, bool Zipped) DBFilePath = DependencyService.Get<NorraTro.Peace.Code.IFaces>(DependencyFetchTarget.GlobalInstance).GetDBFilePath(DBFileName, NorraTro.Peace.Code.Defaults.ActionType.DBHadithFr, true);
				if (File.Exists(DBFilePath.Name))
				{
					instance = new FrenchHadithDatabase(DBFilePath.Name);
				}
			}
			return instance;
		}

		internal static void SetInstance(FrenchHadithDatabase value)
		{
			instance = new FrenchHadithDatabase(null);
			instance = value;
		}

		/// <summary>
		/// Logs any exception and returns 0.
		/// </summary>
		internal int ExecuteCommand(string sqlStr)
		{
			try
			{
				return _sq.Execute(sqlStr);
			}
			catch (Exception ex)
			{
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null, true);
            }
			return 0;
		}

		internal void LoadInfo()
		{
			try
			{
				string sqlStr = "Select * from [Info];";
				var query = _sq.Query<NorraTro.Peace.Models.Info>(sqlStr);
			}
			catch (Exception) { }
		}

		internal List<int> QueryIds(string tbl)
		{
			string sqlStr = "Select * from \"" + tbl?.Replace("\"", "\"\"") + "\";";
			return _sq.QueryScalars<int>(sqlStr);
		}

		internal List<NorraTro.Peace.Models.HadithsLang> GetAllHadithsLang()
		{
			string sqlStr = "Select * from [Hadiths];";
			return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
		}

		internal void SavePersist(NorraTro.Peace.Models.Persist userPersist)
		{
			this._sq.Insert(userPersist);
		}

		/// <summary>
		/// Returns null without a connection. The flag switches to wY, while the default wh is the
		/// same one the Arabic and Bengali classes use.
		/// </summary>
		internal List<NorraTro.Peace.Models.HadithsLang> GetHadithsLangSorted(bool lastHadith)
		{
			if (_sq != null)
			{
				string sqlStr = StringTable.wh();
				if (lastHadith)
				{
					sqlStr = StringTable.wY();
				}
				return _sq.Query<NorraTro.Peace.Models.HadithsLang>(sqlStr);
			}
			return null;
		}
	}
}
