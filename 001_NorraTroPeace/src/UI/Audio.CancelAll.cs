using System;
using Data;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using static NorraTro.Peace.Code.Defaults;
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        /// <summary>
        /// Cancel all queued files of the current reciter
        /// </summary>
        private async void OnCancelAllDownloadsClicked(object sender, EventArgs e)
        {
            try
            {
                if (isStarted)
                {
                    return;
                }
                isStarted = true;
                if (previousButton.Opacity != 0.3)
                {
                    string lReciter = Utilities.GetAudioVoiceSetting();
                    queueItems = LoadAudioQueue(lReciter, false);
                    int lTotalMp3 = 0;
                    foreach (AudioQueue lAudioQueue in queueItems)
                    {
                        if (lAudioQueue.IsOffline == 0 && lAudioQueue.IsQueue == 1 && lAudioQueue.IsDown == 0)
                        {
                            ++lTotalMp3;
                        }
                    }
                    if (lTotalMp3 > 0)
                    {
                        string lResult;
                        if (Utilities.IsRtl())
                        {
                            lResult = Utilities.ToArabicDigit(lTotalMp3.ToString());
                        }
                        else
                        {
                            lResult = lTotalMp3.ToString();
                        }
                        Reciters lReciters = MoreDatabase.GetInstance().FindReciterByKey(lReciter);
                        bool lYes = await DisplayAlert(
                            Utilities.GetResourceLng(StringTable.NM(), StringTable.GetString18()),
                            string.Format(
                                Utilities.GetResourceLng(StringTable.mx(), StringTable.GetString18()),
                                lResult,
                                lReciters.ReciterEnAr
                            ),
                            Utilities.GetResourceLng(StringTable.vB(), StringTable.GetString18()),
                            Utilities.GetResourceLng(StringTable.Ra(), StringTable.GetString18())
                        );
                        Actions.SAction(Screen.Audio, ActionType.Reciter, lYes + "", ActionSubType.CancelAll, lReciters.ReciterKey, lTotalMp3 + "", DisplayAlert: ActionSubType.DisplayAlert.ToString());
                        if (lYes == true)
                        {
                            foreach (AudioQueue lAudioQueue in queueItems)
                            {
                                if (lAudioQueue.IsOffline == 0 && lAudioQueue.IsQueue == 1 && lAudioQueue.IsDown == 0)
                                {
                                    lAudioQueue.IsQueue = 0;
                                    lAudioQueue.IsQueueNewUtc = 0;
                                    DalUser.GetDbUser.UpdateAudioQueue(lAudioQueue);
                                }
                            }
                            RefreshQueueList(true);
                        }
                        lReciters = null;
                    }
                    else
                    {
                        VelraVan.Code.Utilities.ShowToast(Utilities.GetLocalizedText(), EnmToastLength.Short);
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetLocalizedText(), EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetText6069()));
            }
            finally
            {
                isStarted = false;
            }
        }
    }
}
