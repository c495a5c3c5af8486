using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Enums;

namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
        /// <summary>
        /// Cancel one queued file (the button's CommandParameter is its row)
        /// </summary>
        private void OnCancelQueuedClicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.ImageButton ibtn = sender as Xamarin.Forms.ImageButton;
                AudioQueue item = ibtn?.CommandParameter as AudioQueue;
                if (ibtn != null && ibtn.Opacity != 0.3 && item != null)
                {
                    if (item.IsOffline == 0 && item.IsQueue == 1 && item.IsDown == 0)
                    {
                        //in queue tap > cancel
                        Actions.SAction(Screen.Audio, ActionType.Reciter, null, ActionSubType.Cancel, item.ReciterKey, item.SurahId.ToString(), item.SurahName);
                        item.IsQueue = 0;
                        item.IsQueueNewUtc = 0;
                        DalUser.GetDbUser.UpdateAudioQueue(item);
                        RefreshQueueList(true);
                    }
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetLocalizedText(), EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Constant.rG));
            }
        }
    }
}
