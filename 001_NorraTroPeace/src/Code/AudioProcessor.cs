using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Localization;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    /// <summary>
    /// The recitation files: their names and places in the app's files folder, the reciter's address they are read
    /// and downloaded from (below the server's address, a setting), and the download queue (AudioQueue rows with IsQueue=1, IsDown=0).
    /// </summary>
    internal static partial class AudioProcessor
    {
        internal static List<ReciterSizes> ReciterSizes;
        // the address of the ayah files, made once from the server's address
        internal static string OA = string.Empty;

        private static int isRunning;
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        #region Names and places
        /// <summary>The file name of a surah's recitation.</summary>
        internal static string A(int isExternal, int surahId)
        {
            return (isExternal == 1 ? surahId.ToString() : surahId.ToString("000")) + StringTable.ZK();
        }

        internal static string GetCompressedFileName(int isExternal, int surahId)
        {
            return A(isExternal, surahId);
        }

        /// <summary>The place of a reciter's file in the app's files folder (its folder is made).</summary>
        internal static string A(string reciterKey, string fileName)
        {
            string path = StorageRoot() + Defaults.PV + reciterKey.ToLower() + StringTable.GetString115() + fileName;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        private static string StorageRoot()
        {
            return DependencyService.Get<VelraVan.Code.IFacesCommon>().GetInternalStorageRootPath(false);
        }

        /// <summary>Whether the reciter recites this surah (its list of surahs, or its files in AudioSurah).</summary>
        internal static bool A(string reciterKey, int surahId)
        {
            var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(reciterKey);
            if (reciter == null)
                return false;
            if (!string.IsNullOrEmpty(reciter.Surahs))
                return reciter.Surahs.Split(',').Any(s => s.Trim() == surahId.ToString());
            return FindAudioSurah(reciterKey, surahId) != null;
        }

        /// <summary>The reciter's number (its ReciterId), "1" (the default reciter) when it is not known.</summary>
        internal static string B(string reciterKey)
        {
            var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(reciterKey);
            return reciter != null ? reciter.ReciterId.ToString() : StringTable.GetString226();
        }

        /// <summary>The address of the surah files of the reciter with this number: {0} the surah, {1} the number; the player appends its user agent as the query.</summary>
        internal static string b(string reciterId)
        {
            var reciter = global::Data.MoreDatabase.GetInstance().GetReciterById(Convert.ToInt32(reciterId));
            string key = reciter != null ? reciter.ReciterKey.ToLower() : StringTable.xq();
            return AudioBaseUrl() + key + StringTable.GetString115() + "{0}" + StringTable.ZK() + "?";
        }

        /// <summary>The address of the ayah files: the server's audio address and the format (Defaults.PX: {0} the ayah, {1} the surah).</summary>
        internal static string A(string format, ref string baseUrl)
        {
            if (string.IsNullOrEmpty(baseUrl))
                baseUrl = AudioBaseUrl() + StringTable.xq() + StringTable.GetString115();
            return baseUrl + format;
        }

        private static string AudioBaseUrl()
        {
            return VelraVan.Code.Constants.GetApiBaseUrl() + "audio/";
        }

        private static AudioSurah FindAudioSurah(string reciterKey, int surahId)
        {
            return global::Data.MoreDatabase.GetInstance().GetAudioSurahs().Find(a => a.ReciterKey != null && a.ReciterKey.ToLower() == reciterKey.ToLower() && a.SurahId == surahId);
        }

        /// <summary>The part of a listened recent's info that names the app's language (left out when they are grouped).</summary>
        internal static string PathInDeviceResource(string language)
        {
            return StringTable.GetString110() + language;
        }

        /// <summary>The info of a listened recent: the reciter (or the ayah player) and the app's language.</summary>
        internal static string SetKeyByReciter(string reciterKey)
        {
            return (reciterKey ?? string.Empty).ToLower() + PathInDeviceResource(Utilities.GetLanguage());
        }

        /// <summary>The downloaded files as an entry of the reciters list (the audio manager's first row).</summary>
        internal static DownloadsFolder GetAudioList()
        {
            return new DownloadsFolder
            {
                ReciterKey = StringTable.xq(),
                ReciterEn = Utilities.GetResourceLng("ReciterAudioManager", StringTable.GetString18()),
                ReciterAr = Utilities.GetResourceLng("ReciterAudioManager", StringTable.GetString18()),
                IsActive = 1
            };
        }

        internal sealed class DownloadsFolder : Reciters
        {
            public bool AudioPlayVisibility { get; set; } = true;
        }
        #endregion

        #region Messages
        /// <summary>Tells the user (a short toast).</summary>
        internal static void a(string text)
        {
            VelraVan.Code.Utilities.ShowToast(text, VelraVan.Code.Enums.EnmToastLength.Short);
        }

        /// <summary>Whether files wait in the download queue (or, with includeRunning, also while it runs).</summary>
        internal static bool NeedsProcessing(bool includeRunning)
        {
            if (!includeRunning && isRunning == 1)
                return false;
            var pending = NorraTro.Peace.Data.DalUser.GetDbUser.GetQueuedNotDownloaded();
            return pending != null && pending.Count > 0;
        }

        internal static void StartProcessing(string message)
        {
            a(message);
            Task.Run(() => A(Defaults.Screen.Audio, 0));
        }
        #endregion

        #region Download queue
        /// <summary>After the delay, downloads the queued files one by one into the app's files folder.</summary>
        internal static void A(Defaults.Screen screen, int delayMilliseconds)
        {
            if (Interlocked.Exchange(ref isRunning, 1) == 1)
                return;
            try
            {
                if (delayMilliseconds > 0)
                    Thread.Sleep(delayMilliseconds);
                List<AudioQueue> pending;
                while ((pending = NorraTro.Peace.Data.DalUser.GetDbUser.GetQueuedNotDownloaded()) != null && pending.Count > 0)
                {
                    var item = pending[0];
                    if (!Download(item))
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), screen.ToString());
            }
            finally
            {
                Audio.IsAudioActive = false;
                Interlocked.Exchange(ref isRunning, 0);
            }
        }

        private static bool Download(AudioQueue item)
        {
            string path = A(item.ReciterKey, A(item.IsExternal, item.SurahId));
            item.IsProcess = 1;
            NorraTro.Peace.Data.DalUser.GetDbUser.UpdateAudioQueue(item);
            Audio.IsAudioActive = true;
            Audio.DownloadPercent = 0;
            Audio.DownloadingSurah = item.SurahNameEn + StringTable.GetString142() + item.SurahName;
            Audio.DownloadStatus = item.ReciterEn;
            bool done = false;
            try
            {
                var audioSurah = FindAudioSurah(item.ReciterKey, item.SurahId);
                string url = audioSurah != null && !string.IsNullOrEmpty(audioSurah.Url) ? audioSurah.Url
                    : string.Format(b(B(item.ReciterKey)), item.SurahId.ToString(), B(item.ReciterKey));
                done = Fetch(url, path, percent => Audio.DownloadPercent = percent);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), item.ReciterKey + StringTable.GetString115() + item.SurahId);
            }

            item.IsProcess = 0;
            if (done)
            {
                item.IsDown = 1;
                item.Size = new FileInfo(path).Length;
                SaveReciterSize(item.ReciterKey, item.SurahId, item.Size);
            }
            else
            {
                // the file could not be had: it leaves the queue (it can be queued again)
                item.IsQueue = 0;
            }
            NorraTro.Peace.Data.DalUser.GetDbUser.UpdateAudioQueue(item);
            Audio.reciterCheckPending = true;
            Audio.reciterKey = item.ReciterKey;
            AudioManager.ty = true;
            AudioManager.tZ = item.ReciterKey;
            return done;
        }

        private static bool Fetch(string url, string path, Action<int> progress)
        {
            string temp = path + ".part";
            using (var response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
            {
                if (!response.IsSuccessStatusCode)
                    return false;
                long total = response.Content.Headers.ContentLength ?? -1;
                using (var input = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                using (var output = File.Create(temp))
                {
                    var buffer = new byte[81920];
                    long read = 0;
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        read += n;
                        if (total > 0)
                            progress((int)(read * 100 / total));
                    }
                }
            }
            if (new FileInfo(temp).Length == 0)
            {
                File.Delete(temp);
                return false;
            }
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
            progress(100);
            return true;
        }

        /// <summary>After the delay, downloads the ayah files of the surah that are not kept yet (those the ayah player reads).</summary>
        internal static void A(Defaults.Screen screen, int surahId, int delayMilliseconds)
        {
            try
            {
                if (delayMilliseconds > 0)
                    Thread.Sleep(delayMilliseconds);
                var surah = SurahList.FindSurah(surahId);
                if (surah == null)
                    return;
                string appPath = DependencyService.Get<VelraVan.Code.IFacesCommon>().GetInternalStorageRootPath(false);
                for (int ayat = 1; ayat <= surah.Ayats; ayat++)
                {
                    string code = surahId.ToString().PadLeft(3, '0') + ayat.ToString().PadLeft(3, '0');
                    string path = appPath + Defaults.Pv + StringTable.xq() + StringTable.GetString115() + surahId.ToString().PadLeft(3, '0') + StringTable.GetString115() + code + StringTable.ZK();
                    if (File.Exists(path))
                        continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    string url = string.Format(A(Defaults.PX, ref OA), ayat, surahId.ToString(), 1, code);
                    if (!Fetch(url, path, percent => { }))
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), screen.ToString());
            }
        }

        /// <summary>Marks the reciter's queue rows downloaded or not by the files that are in the files folder.</summary>
        internal static void A(string reciterKey, Defaults.Screen screen)
        {
            try
            {
                foreach (var item in NorraTro.Peace.Data.DalUser.GetDbUser.GetAudioByReciter(reciterKey))
                {
                    if (item.IsOffline == 1 || item.IsProcess == 1)
                        continue;
                    var file = new FileInfo(A(item.ReciterKey, A(item.IsExternal, item.SurahId)));
                    int isDown = file.Exists && file.Length > 0 ? 1 : 0;
                    if (item.IsDown != isDown)
                    {
                        item.IsDown = isDown;
                        if (isDown == 1)
                            item.Size = file.Length;
                        NorraTro.Peace.Data.DalUser.GetDbUser.UpdateAudioQueue(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), screen.ToString());
            }
        }

        /// <summary>Reads the sizes of the reciters' files (ReciterSizes, and the sizes AudioSurah knows).</summary>
        internal static void ProcessReciters(bool refresh)
        {
            try
            {
                if (ReciterSizes != null && !refresh)
                    return;
                var sizes = global::Data.MoreDatabase.GetInstance().GetReciterSizes() ?? new List<ReciterSizes>();
                foreach (var audioSurah in global::Data.MoreDatabase.GetInstance().GetAudioSurahs())
                {
                    if (audioSurah.Size > 0 && !sizes.Any(s => s.ReciterKey.ToLower() == audioSurah.ReciterKey.ToLower() && s.SurahId == audioSurah.SurahId))
                        sizes.Add(new ReciterSizes { ReciterKey = audioSurah.ReciterKey, SurahId = audioSurah.SurahId, Size = (int)audioSurah.Size });
                }
                ReciterSizes = sizes;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private static void SaveReciterSize(string reciterKey, int surahId, long size)
        {
            var db = global::Data.MoreDatabase.GetInstance();
            var reciterSize = db.GetReciterSizes().Find(s => s.ReciterKey.ToLower() == reciterKey.ToLower() && s.SurahId == surahId);
            if (reciterSize == null)
                db.InsertReciterSize(new ReciterSizes { ReciterKey = reciterKey.ToLower(), SurahId = surahId, Size = (int)size });
            else if (reciterSize.Size != size)
            {
                reciterSize.Size = (int)size;
                db.UpdateReciterSize(reciterSize);
            }
            ProcessReciters(true);
        }

        /// <summary>When storage is allowed: the rows a stopped download left busy are queued again, and the queue runs.</summary>
        internal static void ProcessInitState()
        {
            try
            {
                foreach (var item in NorraTro.Peace.Data.DalUser.GetDbUser.GetQueuedNotDownloaded().Where(i => i.IsProcess == 1))
                {
                    item.IsProcess = 0;
                    NorraTro.Peace.Data.DalUser.GetDbUser.UpdateAudioQueue(item);
                }
                A(Defaults.Screen.Audio, 0);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>At the app's start: the downloads the last run left go on.</summary>
        internal static void PlayActionSound(bool isStart, Defaults.Screen screen)
        {
            if (isStart && DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, false))
                ProcessInitState();
        }
        #endregion
    }
}
