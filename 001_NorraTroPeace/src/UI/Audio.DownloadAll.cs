using System;
using System.Text;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Data;
using Localization;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        /// <summary>
        /// Queue every surah of the current reciter that is not downloaded yet (the Download button)
        /// </summary>
        async void OnDownloadAllAsync(object sender, EventArgs e)
        {
            try
            {
                if (!isStarted)
                {
                    isStarted = true;
                    if (downloadButton.Opacity != 0.3)
                    {                        
                        if (CheckStoragePermission(false, true))                        
                        {
                            var key = Utilities.GetAudioVoiceSetting();
                            queueItems = LoadAudioQueue(key, false);

                            var ct = 0;
                            foreach (var item in queueItems)
                            {
                                if (item.IsDown == 0) { ct++; }
                            }

                            if (ct > 0)
                            {
                                var selectedReciter = MoreDatabase.GetInstance().FindReciterByKey(key);
                                var message = string.Format(Utilities.GetResourceLng(StringTable.nU(), StringTable.GetString18()), selectedReciter.ReciterEnAr) + 
                                    Environment.NewLine + Utilities.GetResourceLng(StringTable.Nw(), StringTable.GetString18());
                                var confDel = await DisplayAlert(Utilities.GetResourceLng(StringTable.Nn(), StringTable.GetString18()), message, Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()), Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18()));
                                var sb = new StringBuilder();
                                if (confDel)
                                {
                                    foreach (var item in queueItems)
                                    {
                                        if (item.IsDown == 0)
                                        {
                                            var myPlayerReciter = DalUser.GetDbUser.GetAudioByReciterAndSurah(selectedReciter.ReciterKey, item.SurahId);
                                            if (myPlayerReciter == null)
                                            {
                                                var surah = SurahList.FindSurah(item.SurahId);
                                                var newAudio = new AudioQueue
                                                {
                                                    SurahId = item.SurahId,
                                                    IsQueue = 1,
                                                    ReciterKey = selectedReciter.ReciterKey.ToLower(),
                                                    ReciterEn = selectedReciter.ReciterEn,
                                                    ReciterAr = selectedReciter.ReciterAr,
                                                    IsExternal = selectedReciter.IsExternal,
                                                    SurahName = surah.SurahName,
                                                    SurahNameEn = surah.SurahNameEn,
                                                    SurahInfo = surah.SurahName + StringTable.GetString142() + surah.SurahNameEn + StringTable.GetString142() +
                                                                surah.AlternateAr + StringTable.GetString142() + surah.AlternateEn + StringTable.GetString142() +
                                                                surah.MeaningEn + StringTable.GetString142() + surah.MeaningEnEx + StringTable.GetString142() +
                                                                surah.Remarks,
                                                    SurahInfoVer = Defaults.oi
                                                };
                                                DalUser.GetDbUser.InsertAudioQueue(newAudio);
                                            }
                                            else
                                            {
                                                if (myPlayerReciter.IsQueue == 0)
                                                {
                                                    myPlayerReciter.IsQueue = 1;
                                                    DalUser.GetDbUser.UpdateAudioQueue(myPlayerReciter);
                                                }
                                            }

                                            sb.Append(item.SurahId + StringTable.GetString94());
                                        }
                                    }

                                    RefreshQueueList(true);

                                    if (IsFavouriteAllEnabled()) { OnFavouriteAllClicked(null, null); }

                                    await Task.Run(() => { tpb.SaveUserAct(ActType.DownloadAll, ActDevice.Audio); });
                                }

                                Actions.SAction(Screen.Audio, ActionType.Reciter, confDel.ToString(),
                                        ActionSubType.DownloadAll, selectedReciter.ReciterKey, ct.ToString(), sb.ToString(), null, null, null,
                                        nameof(ActionSubType.DisplayAlert));                                
                            }                            
                        }
                        else
                        {
                            VelraVan.Code.Utilities.ShowToast(Utilities.m(),
                                                    VelraVan.Code.Enums.EnmToastLength.Short);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6076()));
            }
            finally { isStarted = false; }
        }

        // the user's acts on the page that start the download queue
        private enum ActType { DownloadAll }
        private enum ActDevice { Audio }

        /// <summary>The page's downloads: the user's act starts the queue, which fetches the files one by one in the background.</summary>
        private static class tpb
        {
            internal static void SaveUserAct(ActType act, ActDevice device)
            {
                _ = Task.Run(() => AudioProcessor.A(Screen.Audio, 0));
            }
        }
    }
}
