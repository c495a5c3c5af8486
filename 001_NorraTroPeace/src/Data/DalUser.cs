/*
 * Gives typed read and write access to a per-user SQLite database through the sqlite-net library.
 * Two static instances, a main one and a backup, are each built lazily from a file path that the
 * platform IFaces service supplies. Every instance holds one connection, and each method turns a
 * single table lookup, raw SQL statement, insert, update or delete into one call on it. The
 * methods share no state beyond that connection and need no set order of calls, so a caller can
 * mix them freely. Most of them let database exceptions reach the caller; only a few catch them
 * and log them.
 */
namespace NorraTro.Peace.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using SQLite;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using NorraTro.Peace.Code;
    using NorraTro.Peace.Models;
    using VelraVan.Code;
    using Defaults = NorraTro.Peace.Code.Defaults;

    public partial class DalUser
    {
        /// <summary>
        /// Cached main instance behind GetDbUser; it stays null until the first get or until the
        /// setter assigns null, and either case makes the next get build a new one.
        /// </summary>
        internal static DalUser DbUserInstance;
        /// <summary>
        /// Cached backup instance behind GetDbUserBak, with the same lazy rules as DbUserInstance
        /// but pointed at a different file.
        /// </summary>
        internal static DalUser DbUserBakInstance;
        /// <summary>
        /// The single sqlite-net connection used by every query method; it stays null when the
        /// constructor gets no path or its open fails.
        /// </summary>
        private SQLiteConnection conn;
        /// <summary>
        /// Opens the connection at dbPath, storing DateTime values as ticks. A null path or any
        /// exception during opening is absorbed, leaving conn null, so the object is still created
        /// but holds no connection.
        /// </summary>
        private DalUser(string dbPath)
        {
            try
            {
                var dbFile = dbPath;
                if (dbFile == null)
                {
                    this.conn = null;
                    return;
                }

                this.conn = new SQLiteConnection(dbFile, storeDateTimeAsTicks: true);
            }
            catch
            {
            }
        }
        /// <summary>
        /// The first get resolves the file path and creates the instance, and later gets return the
        /// cached object. Assigning null clears the cache so the next get reopens from the path,
        /// while assigning an instance replaces it outright.
        /// </summary>
        public static DalUser GetDbUser
        {
            get
            {
                if (DbUserInstance == null)
                {
                    // Turns the enum member name into a file name by replacing underscores with
                    // spaces, so NorraTro_Peace_User_db becomes "NorraTro Peace User db".
                    var dbName = Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace("_", " ");
                    // GetDBFilePath returns a tuple, and only its first item, the path, is passed
                    // to the constructor.
                    DbUserInstance = new DalUser(DependencyService.Get<IFaces>().GetDBFilePath(dbName, Defaults.ActionType.DBUser, true).Item1);
                }
                return DbUserInstance;
            }
            set
            {
                // Builds an instance with no connection, but the next statement overwrites it, so
                // the field ends up holding exactly the assigned value.
                DbUserInstance = new DalUser(null);
                DbUserInstance = value;
            }
        }
        /// <summary>
        /// Works the same way as GetDbUser, using the backup database name and its own cached
        /// field, so the main and backup connections never share state.
        /// </summary>
        public static DalUser GetDbUserBak
        {
            get
            {
                if (DbUserBakInstance == null)
                {
                    // For example, NorraTro_Peace_User_Bak_db becomes "NorraTro Peace User Bak
                    // db".
                    var dbName = Defaults.DbName.NorraTro_Peace_User_Bak_db.ToString().Replace("_", " ");
                    DbUserBakInstance = new DalUser(DependencyService.Get<IFaces>().GetDBFilePath(dbName, Defaults.ActionType.DBUser, true).Item1);
                }
                return DbUserBakInstance;
            }
            set
            {
                DbUserBakInstance = new DalUser(null);
                DbUserBakInstance = value;
            }
        }
        /// <summary>
        /// Reads the whole Action table into memory with no filter or ordering.
        /// </summary>
        public List<Models.Action> GetAllAction() { return conn.Table<Models.Action>().ToList(); }
        public List<Models.Syncer> GetAllSyncer() { return conn.Table<Models.Syncer>().ToList(); }
        /// <summary>
        /// sqlite-net Insert writes every mapped column of the object as a new row.
        /// </summary>
        public void InsertSyncer(Models.Syncer item)
        {
            conn.Insert(item);
        }
        /// <summary>
        /// sqlite-net Delete matches the row by the object's primary key and returns the number of
        /// rows removed, which is 0 if none matched.
        /// </summary>
        public int DeleteSyncer(Models.Syncer item)
        {
            return conn.Delete(item);
        }
        /// <summary>
        /// Returns the Syncer rows whose IdSync equals query; the value is bound as a parameter, so
        /// any string is compared literally.
        /// </summary>
        internal List<Models.Syncer> GetSyncersFiltered(string query)
        {
            string escQuery = "SELECT * FROM Syncer WHERE IdSync ==?";
            return conn.Query<Syncer>(escQuery, query);
        }
        /// <summary>
        /// Runs an arbitrary statement with no parameters and returns the number of rows affected.
        /// On any exception it logs and returns 0, so a caller cannot tell a failure from a
        /// statement that changed nothing.
        /// </summary>
        internal int ExecuteSql(string execQuery)
        {
            try
            {
                return conn.Execute(execQuery);
            }
            catch (System.Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null);
            }
            return 0;
        }
        /// <summary>
        /// Update rewrites the row that has the same primary key as data.
        /// </summary>
        internal void UpdateSyncer(Syncer data)
        {
            conn.Update(data);
        }
        internal List<Models.Syncer> GetSyncerRows()
        {
            var escQuery = "SELECT * FROM Syncer";
            return conn.Query<Syncer>(escQuery);
        }
        public List<Models.Bookmark> GetAllBookmark() { return conn.Table<Models.Bookmark>().ToList(); }
        /// <summary>
        /// Returns only rows with Type 1, ordered by FolderSeq; the other bookmark queries here
        /// mostly select Type!=1 rows instead.
        /// </summary>
        internal List<Models.Bookmark> GetBookmarkRows()
        {
            var escQuery = "SELECT * FROM Bookmark WHERE Type==1 ORDER BY FolderSeq";
            return conn.Query<Bookmark>(escQuery);
        }
        /// <summary>
        /// Returns the Type!=1 bookmarks ordered by FolderSeq; both values of getAr produce the
        /// same query text.
        /// </summary>
        internal List<Models.Bookmark> GetBookmarksFiltered(bool getAr)
        {
            var escQuery = "SELECT * FROM Bookmark WHERE Type!=1 ORDER BY FolderSeq";
            if (getAr)
            {
                escQuery = "SELECT * FROM Bookmark WHERE Type!=1 ORDER BY FolderSeq";
            }
            return conn.Query<Bookmark>(escQuery);
        }
        /// <summary>
        /// Sets both the English and the Arabic folder name to newName on matching rows. The match
        /// ignores case because both sides are lowercased, and the return value is the number of
        /// rows changed.
        /// </summary>
        internal int RenameBookmarkFolder(string oldName, string newName)
        {
            var escQuery = "UPDATE Bookmark SET FolderName=?, FolderNameAr=? WHERE lower(FolderName)==? OR lower(FolderNameAr)==? AND Type==1";
            return conn.Execute(escQuery, newName, newName, oldName.ToLower(), oldName.ToLower());
        }
        /// <summary>
        /// The five arguments bind to the placeholders in order: surahId to IsJuz, pageNo to
        /// AyatId, juzzNo to SurahId, begin to JuzId and end to AyatIdId.
        /// </summary>
        internal List<Bookmark> GetBookmarksByRange(int surahId, int pageNo, int juzzNo, int begin, int end)
        {
            var escQuery = "SELECT * FROM Bookmark WHERE Type!=1 AND IsJuz==? AND AyatId==? AND SurahId==? AND JuzId==? AND AyatIdId==?";
            return conn.Query<Bookmark>(escQuery, surahId, pageNo, juzzNo, begin, end);
        }
        /// <summary>
        /// Arguments bind in order: section to CollectionId, hadithId to BookId, number to
        /// ChapterId and begin to HadithId.
        /// </summary>
        internal List<Models.Bookmark> GetBookmarksByPosition(int section, int hadithId, int number, int begin)
        {
            var escQuery = "SELECT * FROM Bookmark WHERE Type!=1 AND CollectionId==? AND BookId==? AND ChapterId==? AND HadithId==?";
            return conn.Query<Bookmark>(escQuery, section, hadithId, number, begin);
        }
        /// <summary>
        /// Looks for a bookmark whose English or Arabic folder name matches name, ignoring case.
        /// sqlite-net turns ToLower into SQL lower(). The result is the first match, or null if
        /// there is none.
        /// </summary>
        internal Bookmark GetBookmarkByFolderName(string name)
        {
            var aQuery = conn.Table<Models.Bookmark>().Where(v => v.FolderName.ToLower() == name.ToLower() || v.FolderNameAr.ToLower() == name.ToLower()).FirstOrDefault();
            return aQuery;
        }
        /// <summary>
        /// Returns the first bookmark with the given FolderSeq, or null; if several rows share a
        /// sequence, which one comes first is not fixed.
        /// </summary>
        internal Models.Bookmark GetBookmarkByFolderSeq(int seq)
        {
            var aQuery = conn.Table<Models.Bookmark>().Where(v => v.FolderSeq == seq).FirstOrDefault();
            return aQuery;
        }
        /// <summary>
        /// Writes seq into FolderSeq on rows whose folder name, in either language, matches
        /// folderName ignoring case, and returns the number of rows updated.
        /// </summary>
        internal int MoveBookmarksToFolder(string folderName, string seq)
        {
            var escQuery = "UPDATE Bookmark SET FolderSeq=? WHERE lower(FolderName)==? OR lower(FolderNameAr)==? AND Type==1";
            return conn.Execute(escQuery, seq, folderName.ToLower(), folderName.ToLower());
        }
        /// <summary>
        /// Removes no rows. It moves every bookmark whose FolderName exactly equals folderName,
        /// case included, to "Default" with a fixed Arabic label.
        /// </summary>
        internal int DeleteBookmarkFolder(string folderName)
        {
            var escQuery = "UPDATE Bookmark SET FolderName='Default', FolderNameAr='افتراضي' WHERE FolderName=?";
            return conn.Execute(escQuery, folderName);
        }
        /// <summary>
        /// Returns the Type!=1 bookmarks in one folder, newest CreatedDate first. getAr chooses
        /// whether the English or the Arabic folder column is compared, case-insensitively.
        /// </summary>
        internal List<Bookmark> GetBookmarksByFolder(string folder, bool getAr)
        {
            var escQuery = "SELECT * FROM Bookmark WHERE lower(FolderName)==? AND Type!=1 ORDER BY CreatedDate Desc";
            if (getAr)
            {
                escQuery = "SELECT * FROM Bookmark WHERE lower(FolderNameAr)==? AND Type!=1 ORDER BY CreatedDate Desc";
            }
            return conn.Query<Bookmark>(escQuery, folder.ToLower());
        }
        /// <summary>
        /// Lists the distinct folder names, English or Arabic according to getAr. GROUP BY gives
        /// one row per name and SQLite chooses which row represents each group, so the FolderSeq
        /// ordering uses that row's value. Errors are logged and swallowed. When no names come
        /// back, the result is ["Default"], so the method never returns an empty list.
        /// </summary>
        public List<string> GetBookmarkFolders(bool getAr)
        {
            var folders = new List<string>();
            try
            {
                var escQuery = "SELECT * FROM Bookmark GROUP BY FolderName ORDER BY FolderSeq";
                if (getAr)
                {
                    escQuery = "SELECT * FROM Bookmark GROUP BY FolderNameAr ORDER BY FolderSeq";
                }
                var data = conn.Query<Bookmark>(escQuery);
                if (data != null)
                {
                    foreach (var item in data)
                    {
                        folders.Add(getAr ? item.FolderNameAr : item.FolderName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null);
            }
            // This fallback also covers a query that threw, so a caller still has at least one
            // folder to show.
            if (folders.Count == 0)
            {
                folders.Add("Default");
            }
            return folders;
        }
        public void InsertBookmark(Models.Bookmark item)
        {
            conn.Insert(item);
        }
        public void UpdateBookmark(Models.Bookmark item)
        {
            conn.Update(item);
        }
        public int DeleteBookmark(Models.Bookmark item)
        {
            return conn.Delete(item);
        }
        /*Action*/
        public int DeleteAction(Models.Action item)
        {
            return conn.Delete(item);
        }
        public void InsertSAction(Models.Action item)
        {
            conn.Insert(item);
        }
        //LOOG
        internal Models.Loog GetLoogById(int id)
        {
            var dataV = conn.Table<Loog>().Where(v => v.Id == id).FirstOrDefault();
            return dataV;
        }
        public int DeleteLoog(Models.Loog item)
        {
            return conn.Delete(item);
        }
        internal void UpdateLoog(Models.Loog item)
        {
            conn.Update(item);
        }
        /// <summary>
        /// Returns every Loog row, or only rows with IsDone 0 when notDoneOnly is true; the order
        /// is unspecified.
        /// </summary>
        internal List<Models.Loog> GetLoogQuery(bool notDoneOnly)
        {
            var escQuery = "SELECT * FROM Loog";
            if (notDoneOnly)
            {
                escQuery = escQuery + " WHERE IsDone==0";
            }
            return conn.Query<Models.Loog>(escQuery);
        }
        /// <summary>
        /// Builds the query in steps: with notDoneOnly and getFull both true it becomes "SELECT *
        /// FROM Loog WHERE IsDone==0 ORDER BY CreatedDate". The WHERE part must be appended before
        /// ORDER BY for the SQL to be valid.
        /// </summary>
        public List<Models.Loog> GetAllLoog(bool notDoneOnly, bool getFull)
        {
            var escQuery = "SELECT * FROM Loog";
            if (notDoneOnly)
            {
                escQuery = escQuery + " WHERE IsDone==0";
            }
            if (getFull)
            {
                escQuery = escQuery + " ORDER BY CreatedDate";
            }
            return conn.Query<Models.Loog>(escQuery);
        }
        /// <summary>
        /// Removes no row. It flips IsDone between 0 and 1 on the row whose Id matches, so calling
        /// it twice restores the original value, and it returns the number of rows changed.
        /// </summary>
        internal int DeleteLoogsByKey(string id)
        {
            var escQuery = "UPDATE Loog SET IsDone=not IsDone WHERE Id=?";
            return conn.Execute(escQuery, id);
        }
        /// <summary>
        /// Binds v1 to IsReminder, v2 to ReminderDateTime and id to the WHERE clause, in that
        /// order.
        /// </summary>
        internal int UpdateLoogStatus(string id, int v1, long v2)
        {
            var escQuery = "UPDATE Loog SET IsReminder=?, ReminderDateTime=? WHERE Id=?";
            return conn.Execute(escQuery, v1, v2, id);
        }
        public void InsertLoog(Models.Loog item)
        {
            conn.Insert(item);
        }
        /// <summary>
        /// Runs a query and discards the result; any exception is swallowed, so the method never
        /// reports success or failure.
        /// </summary>
        internal void TouchInfoTable()
        {
            try
            {
                var escQuery = "SELECT * FROM Loog";
                var checkV = conn.Query<Info>(escQuery);
            }
            catch
            {
            }
        }
        //CheckVersion
        public List<CheckVersion> GetAllCheckVersion() { return conn.Table<Models.CheckVersion>().ToList(); }
        internal void InsertCheckVersion(CheckVersion ins)
        {
            conn.Insert(ins);
        }
        public int DeleteCheckVersion(Models.CheckVersion item)
        {
            return conn.Delete(item);
        }
        //Recent
        internal Recent GetRecentById(int id)
        {
            var dataV = conn.Table<Models.Recent>().Where(v => v.Id == id).FirstOrDefault();
            return dataV;
        }
        public List<Models.Recent> GetAllRecent() { return conn.Table<Models.Recent>().ToList(); }
        /// <summary>
        /// Returns the Recent rows with IsActive 1, in no set order.
        /// </summary>
        internal List<Recent> GetActiveRecents()
        {
            var data = conn.Table<Models.Recent>().Where(v => v.IsActive == 1).ToList();
            return data;
        }
        public int DeleteRecent(Models.Recent item)
        {
            return conn.Delete(item);
        }
        internal void UpdateRecent(Recent data)
        {
            conn.Update(data);
        }
        public void InsertRecent(Models.Recent item)
        {
            conn.Insert(item);
        }
        /// <summary>
        /// Deletes Recent rows whose ReadType is NULL or an empty string, since the two cases have
        /// to be tested separately in SQL, and returns the count removed.
        /// </summary>
        public int DeleteRecentReadCategoryNull()
        {
            var escQuery = "DELETE FROM Recent WHERE ReadType IS NULL OR ReadType==''";
            return conn.Execute(escQuery);
        }
        /// <summary>
        /// When totalTake is above 0, returns at most that many active rows of the given ReadType,
        /// newest first; when it is 0 or negative, returns all of them. group is pasted into the
        /// SQL as a column name, because identifiers cannot be bound as parameters, so it must be
        /// an exact column. For example, totalTake 5 with group null yields the five most recent
        /// active rows.
        /// </summary>
        internal List<Recent> GetRecentsByCategory(string readType, int totalTake, string group = null)
        {
            if (totalTake > 0)
            {
                var escQuery = "SELECT * FROM Recent WHERE ReadType ==? AND IsActive==1 ORDER BY CreatedDate DESC LIMIT ?";
                if (group != null)
                {
                    escQuery = "SELECT * FROM Recent WHERE ReadType ==? AND IsActive==1 GROUP BY " + group + " ORDER BY CreatedDate DESC LIMIT ?";
                }
                return conn.Query<Recent>(escQuery, readType, totalTake);
            }
            var escQuery0 = "SELECT * FROM Recent WHERE ReadType ==? AND IsActive==1 ORDER BY CreatedDate DESC";
            if (group != null)
            {
                escQuery0 = "SELECT * FROM Recent WHERE ReadType ==? AND IsActive==1 GROUP BY " + group +" ORDER BY CreatedDate DESC";
            }
            return conn.Query<Recent>(escQuery0, readType);
        }
        /// <summary>
        /// Filters on the Type column, not ReadType, and returns every active row for that surah.
        /// </summary>
        internal List<Recent> GetRecentsByTypeAndSurah(string readType, int surahId)
        {
            var aQuery = conn.Table<Models.Recent>().Where(v => v.Type == readType && v.SurahId == surahId && v.IsActive == 1).ToList();
            return aQuery;
        }
        /// <summary>
        /// A row whose Info is null matches any value of info; otherwise Info must equal info
        /// exactly. Only the first match is returned, or null.
        /// </summary>
        internal Recent GetRecentByTypeSurahInfo(string readType, int secId, string info)
        {
            var aQuery = conn.Table<Models.Recent>().Where(v => v.Type == readType && v.SurahId == secId && v.IsActive == 1 && (v.Info == null || v.Info == info)).FirstOrDefault();
            return aQuery;
        }
        /// <summary>
        /// Searches only inactive rows (IsActive 0) with a non-empty BookmarkInfo that matches the
        /// given text, ignoring case.
        /// </summary>
        internal Recent GetRecentByBookmarkInfo(string readType, int secId, string bookmarkInfo)
        {
            var aQuery = conn.Table<Models.Recent>().Where(v => v.Type == readType && v.SurahId == secId && v.IsActive == 0 && !string.IsNullOrEmpty(v.BookmarkInfo) && v.BookmarkInfo.ToLower() == bookmarkInfo.ToLower()).FirstOrDefault();
            return aQuery;
        }
        /// <summary>
        /// When isRead is false it does nothing and returns 0. When it is true it deletes every
        /// inactive row, which after PurgeRecents means every row in the table.
        /// </summary>
        internal int ClearRecentCategory(bool isRead)
        {
            if (isRead)
            {
                var escQuery = "DELETE FROM Recent WHERE IsActive==0";
                return conn.Execute(escQuery);
            }
            return 0;
        }
        /// <summary>
        /// Marks every active Recent row as inactive rather than deleting it, and returns the
        /// number of rows changed.
        /// </summary>
        internal int PurgeRecents()
        {
            var escQuery = "UPDATE Recent SET IsActive=0 WHERE IsActive=1";
            return conn.Execute(escQuery);
        }
        //Recent
        /* Audio Queue */
        internal AudioQueue GetAudioQueueById(int id)
        {
            var dataV = conn.Table<AudioQueue>().Where(v => v.Id == id).FirstOrDefault();
            return dataV;
        }
        public List<AudioQueue> GetAllAudioQueue() { return conn.Table<Models.AudioQueue>().ToList(); }
        public int DeleteAudioQueue(Models.AudioQueue item)
        {
            return conn.Delete(item);
        }
        /// <summary>
        /// Returns the whole queue sorted by SurahId; rows with the same SurahId keep no set order
        /// among themselves.
        /// </summary>
        internal List<AudioQueue> GetAudioQueueOrdered()
        {
            var aQuery = conn.Table<Models.AudioQueue>().OrderBy(v => v.SurahId).ToList();
            return aQuery;
        }
        /// <summary>
        /// GROUP BY ReciterKey returns one row per reciter, chosen by SQLite, sorted by the English
        /// reciter name.
        /// </summary>
        internal List<AudioQueue> GetQueuedAudio()
        {
            var escQuery = "SELECT * FROM AudioQueue GROUP BY ReciterKey ORDER BY ReciterEn";
            return conn.Query<AudioQueue>(escQuery);
        }
        /// <summary>
        /// Selects rows that are queued but not downloaded, ordered by SurahId;
        /// GetQueuedNotDownloaded applies the same filter through LINQ.
        /// </summary>
        internal List<AudioQueue> GetAudioQueueItems()
        {
            var escQuery = "SELECT * FROM AudioQueue WHERE IsQueue=1 AND IsDown=0 ORDER BY SurahId";
            return conn.Query<AudioQueue>(escQuery);
        }
        internal List<AudioQueue> GetQueuedNotDownloaded()
        {
            var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.IsQueue == 1 && v.IsDown == 0).OrderBy(v => v.SurahId).ToList();
            return aQuery;
        }
        /// <summary>
        /// Returns all reciters, active and inactive, sorted by NameEn; GetReciterNames restricts
        /// this to IsActive 1.
        /// </summary>
        internal List<Reciters> GetReciters()
        {
            var escQuery = "SELECT * FROM Reciters ORDER BY NameEn";
            return conn.Query<Reciters>(escQuery);
        }
        internal List<Reciters> GetReciterNames()
        {
            var escQuery = "SELECT * FROM Reciters WHERE IsActive==1 ORDER BY NameEn";
            return conn.Query<Reciters>(escQuery);
        }
        /// <summary>
        /// Matches the reciter key ignoring case, together with the surah, and returns the first
        /// row or null.
        /// </summary>
        internal AudioQueue GetAudioByReciterAndSurah(string reciterId, int secId)
        {
            var aQuery = conn.Table<AudioQueue>().Where(v => v.ReciterKey.ToLower() == reciterId.ToLower() && v.SurahId == secId).FirstOrDefault();
            return aQuery;
        }
        internal List<AudioQueue> GetAudioByReciter(string reciterKey)
        {
            var data2 = conn.Table<Models.AudioQueue>().Where(v => v.ReciterKey.ToLower() == reciterKey.ToLower()).OrderBy(v => v.SurahId).ToList();
            return data2;
        }
        /// <summary>
        /// Sorts the favourites by SurahId first, then by English reciter name within each surah.
        /// </summary>
        internal List<AudioQueue> GetFavouriteAudio()
        {
            var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.IsFavourite == 1).OrderBy(v => v.SurahId).ThenBy(v => v.ReciterEn).ToList();
            return aQuery;
        }
        /// <summary>
        /// Never returns rows of the default reciter. If reciter equals the default, ignoring case,
        /// it returns the downloaded rows of every other reciter. Any other value returns only that
        /// reciter's downloaded rows. orderBySize puts the largest Size first, with ties broken by
        /// SurahId and, in the first case, by ReciterKey.
        /// </summary>
        internal List<AudioQueue> GetAudioByReciterKey(string reciter, bool orderBySize)
        {
            if (!string.IsNullOrEmpty(reciter) && reciter.ToLower() == SourceData.DefReciter.ToLower())
            {
                if (orderBySize)
                {
                    var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.ReciterKey.ToLower() != SourceData.DefReciter.ToLower() && v.IsDown == 1).OrderByDescending(v => v.Size).ThenBy(v => v.SurahId).ThenBy(v => v.ReciterKey).ToList();
                    return aQuery;
                }
                else
                {
                    var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.ReciterKey.ToLower() != SourceData.DefReciter.ToLower() && v.IsDown == 1).OrderBy(v => v.SurahId).ThenBy(v => v.ReciterKey).ToList();
                    return aQuery;
                }
            }
            else
            {
                if (orderBySize)
                {
                    var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.ReciterKey.ToLower() != SourceData.DefReciter.ToLower() && v.IsDown == 1 && v.ReciterKey.ToLower() == reciter.ToLower()).OrderByDescending(v => v.Size).ThenBy(v => v.SurahId).ToList();
                    return aQuery;
                }
                else
                {
                    var aQuery = conn.Table<Models.AudioQueue>().Where(v => v.ReciterKey.ToLower() != SourceData.DefReciter.ToLower() && v.IsDown == 1 && v.ReciterKey.ToLower() == reciter.ToLower()).OrderBy(v => v.SurahId).ToList();
                    return aQuery;
                }
            }
        }
        /// <summary>
        /// Returns every downloaded row, including the default reciter's, in no set order.
        /// </summary>
        internal List<AudioQueue> GetDownloadedAudios()
        {
            var data2 = conn.Table<Models.AudioQueue>().Where(v => v.IsDown == 1).ToList();
            return data2;
        }
        public void InsertAudioQueue(Models.AudioQueue item)
        {
            conn.Insert(item);
        }
        public void UpdateAudioQueue(Models.AudioQueue item)
        {
            conn.Update(item);
        }
        /*Upgrader*/
        public List<Upgrader> GetAllUpgrader() { return conn.Table<Upgrader>().ToList(); }
        public void InsertUpgrader(Upgrader item)
        {
            conn.Insert(item);
        }
        public void UpdateUpgrader(Upgrader item)
        {
            conn.Update(item);
        }
        public int DeleteUpgrader(Upgrader item)
        {
            return conn.Delete(item);
        }
        /// <summary>
        /// paramV is inserted into the SQL as a table name. The method returns the Id column of
        /// that table's rows that have IsQueueNewUtc set, oldest value first.
        /// </summary>
        internal List<int> GetSurahIdsForReciter(string paramV)
        {
            var escQuery = "SELECT Id FROM " + paramV + " WHERE IsQueueNewUtc IS Not NULL ORDER BY IsQueueNewUtc";
            return conn.QueryScalars<int>(escQuery);
        }
        internal List<Models.Action> GetActions()
        {
            var escQuery = "SELECT * FROM Action";
            return conn.Query<Models.Action>(escQuery);
        }
        internal List<AudioQueue> GetAudioQueueAll()
        {
            var escQuery = "SELECT * FROM AudioQueue";
            return conn.Query<AudioQueue>(escQuery);
        }
        /// <summary>
        /// Runs the same query as GetAudioQueueAll and returns all AudioQueue rows unfiltered.
        /// </summary>
        internal List<AudioQueue> GetAudioQueueRecords()
        {
            var escQuery = "SELECT * FROM AudioQueue";
            return conn.Query<AudioQueue>(escQuery);
        }

        internal List<Bookmark> GetBookmarkRecords()
        {
            var escQuery = "SELECT * FROM Bookmark";
            return conn.Query<Bookmark>(escQuery);
        }

        internal List<CheckVersion> GetCheckVersionRows()
        {
            var escQuery = "SELECT * FROM CheckVersion";
            return conn.Query<CheckVersion>(escQuery);
        }
        internal List<Loog> GetLoogRows()
        {
            var escQuery = "SELECT * FROM Loog";
            return conn.Query<Loog>(escQuery);
        }
        internal List<Recent> GetRecentRows()
        {
            var escQuery = "SELECT * FROM Recent";
            return conn.Query<Recent>(escQuery);
        }
        //Tasbeeh
        internal List<Tasbeeh> GetTasbeehRows()
        {
            var escQuery = "SELECT * FROM Tasbeeh";
            return conn.Query<Tasbeeh>(escQuery);
        }
        public List<Tasbeeh> GetAllTasbeehDefault() { return conn.Table<Models.Tasbeeh>().ToList(); }
        /// <summary>
        /// "All" is quoted because ALL is an SQL keyword, and an unquoted column with that name
        /// would break the statement.
        /// </summary>
        internal List<Tasbeeh> GetTasbeehItems()
        {
            var escQuery = "SELECT * FROM Tasbeeh WHERE \"All\"=1";
            return conn.Query<Tasbeeh>(escQuery);
        }
        internal List<Tasbeeh> GetTasbeehSequence()
        {
            var escQuery = "SELECT * FROM Tasbeeh ORDER BY SortOrder";
            return conn.Query<Tasbeeh>(escQuery);
        }
        /// <summary>
        /// Returns only rows with Available 1, ordered by SortOrder.
        /// </summary>
        internal List<Tasbeeh> GetTasbeehHistory()
        {
            var escQuery = "SELECT * FROM Tasbeeh WHERE Available=1 ORDER BY SortOrder";
            return conn.Query<Tasbeeh>(escQuery);
        }
        /// <summary>
        /// Returns rows that are both favourite and available, ordered by SortOrder.
        /// </summary>
        internal List<Tasbeeh> GetTasbeehCounters()
        {
            var escQuery = "SELECT * FROM Tasbeeh WHERE IsFavourite=1 AND Available=1 ORDER BY SortOrder";
            return conn.Query<Tasbeeh>(escQuery);
        }
        public void InsertTasbeeh(Models.Tasbeeh item)
        {
            conn.Insert(item);
        }
        public void UpdateTasbeeh(Models.Tasbeeh item)
        {
            conn.Update(item);
        }
        public int DeleteTasbeeh(Models.Tasbeeh item)
        {
            return conn.Delete(item);
        }
        /// <summary>
        /// Returns a list of at most one row, the one with the highest SortOrder, or an empty list
        /// when the table is empty.
        /// </summary>
        public List<Tasbeeh> GetMaxSortOrderTasbeeh()
        {
            var escQuery = "SELECT * FROM Tasbeeh ORDER BY SortOrder DESC LIMIT 1";
            return conn.Query<Tasbeeh>(escQuery);
        }
        /// <summary>
        /// Returns the Tasbeeh row with the given Id, or null.
        /// </summary>
        internal Tasbeeh GetTasbeehById(int id)
        {
            var aQuery = conn.Table<Models.Tasbeeh>().Where(v => v.Id == id).FirstOrDefault();
            return aQuery;
        }
        /// <summary>
        /// Updates IsAutoRun on every Tasbeeh row and returns the count. If Execute throws, the
        /// exception is swallowed and -1 is returned, so a caller can tell a failure apart from
        /// zero rows.
        /// </summary>
        public int ResetTasbeehAutoRunning()
        {
            try
            {
                var escQuery = "UPDATE Tasbeeh SET IsAutoRun=CAST(? AS BIT)";
                return conn.Execute(escQuery);
            }
            catch
            {
            }
            return -1;
        }
        public List<SyncerHadiths> GetAllSyncerHadiths() { return conn.Table<Models.SyncerHadiths>().ToList(); }
        public void InsertSyncerHadiths(Models.SyncerHadiths item)
        {
            conn.Insert(item);
        }
        public int DeleteSyncerHadiths(Models.SyncerHadiths item)
        {
            return conn.Delete(item);
        }
        /// <summary>
        /// Works like GetSyncersFiltered, but against the SyncerHadiths table, with IdSync bound as
        /// a parameter.
        /// </summary>
        internal List<SyncerHadiths> GetSyncerHadithsByName(string query)
        {
            string escQuery = "SELECT * FROM SyncerHadiths WHERE IdSync ==?";
            return conn.Query<SyncerHadiths>(escQuery, query);
        }
        /// <summary>
        /// Runs a statement with no parameters and returns the rows affected. Exceptions are logged
        /// and turned into 0, in the same way as ExecuteSql.
        /// </summary>
        internal int ExecuteHadithSql(string execQuery)
        {
            try
            {
                return conn.Execute(execQuery);
            }
            catch (System.Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), null, null, null);
            }
            return 0;
        }
        /// <summary>
        /// Rewrites the SyncerHadiths row that has the same primary key as data.
        /// </summary>
        internal void UpdateSyncerHadiths(SyncerHadiths data)
        {
            conn.Update(data);
        }
        internal List<Models.SyncerHadiths> GetSyncerHadithRows()
        {
            var escQuery = "SELECT * FROM SyncerHadiths";
            return conn.Query<SyncerHadiths>(escQuery);
        }
    }
}
