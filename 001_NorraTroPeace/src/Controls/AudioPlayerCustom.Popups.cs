/*
 * Opens the audio player's pickers: a surah list (or the user's favourite audio when favourite-all
 * mode is on), an ayat list for the current surah, and a reciters popup. The surah and ayat
 * pickers each push a SearchPopup and await its PopupClosedTask, then compare the chosen key and
 * value with the player's SurahId, ReciterKey and playing state. A surah choice is played by
 * building an unattached ImageButtonCustom and handing it to PlayFromButton. An ayat choice
 * updates currentAyatNumber and the badge and reports through SendAction. Every handler is async
 * void and logs exceptions instead of rethrowing them.
 */
using Data;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfProgressBar.XForms;
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using static NorraTro.Peace.Code.Defaults;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom : ContentView
    {
        #region Events
        #region Event
        internal async void LoadAsync(Screen Screen)
        {
            try
            {
                // The ayat screen gets no surah picker, so the method ends before any popup is
                // built.
                if (Screen == Screen.Ayat)
                {
                    return;
                }

                SearchPopup Popup = null;
                // In favourite mode the popup lists saved AudioQueue entries; otherwise it lists
                // every surah.
                if (Audio.IsFavouriteAllEnabled())
                {
                    Popup = new SearchPopup(DalUser.GetDbUser.GetFavouriteAudio(), EnmSearchType.AudioQueue, Utilities.GetResourceLng(LanguageResource.mdtSearchAudioSurahTitle, Lng), Screen);
                }
                else
                {
                    string info = Utilities.GetAudioVoiceSetting();
                    List<Surah> list = SurahList.GetSurahs();
                    foreach (Surah surah in list)
                    {
                        // Every surah receives the same voice-setting text before the popup
                        // displays the list.
                        surah.Info = info;
                    }

                    Popup = new SearchPopup(list, EnmSearchType.AudioSurah, Utilities.GetResourceLng(LanguageResource.mdtSearchAudioSurahTitle, Lng), Screen);
                }

                if (Popup != null)
                {
                    await Utilities.PushPopupAsync(Popup);
                    KeyValueDisplay kv = Utilities.OrDefaultKeyValue(await Popup.PopupClosedTask);
                    bool bLocLoad = false;
                    // A new surah id triggers a load, and so does the same id when nothing is
                    // playing. Example: SurahId 2, kv.Value "2", IsPlayingSurah true gives false,
                    // so the reciter test below decides.
                    bLocLoad = kv != null && !string.IsNullOrEmpty(kv.Value) && (SurahId.ToString() != kv.Value || (SurahId.ToString() == kv.Value && !IsPlayingSurah));

                    if (!bLocLoad)
                    {
                        // The reciter comparison ignores case. Current "abc" against a chosen
                        // "ABC" while playing gives no load.
                        bLocLoad = kv != null && !string.IsNullOrEmpty(kv.Key) && (ReciterKey.ToLower() != kv.Key.ToLower() || (ReciterKey.ToLower() == kv.Key.ToLower() && !IsPlayingSurah));
                    }

                    if (bLocLoad)
                    {
                        // An empty key keeps the current reciter. A non-empty key is stored in
                        // lower case.
                        if (!string.IsNullOrEmpty(kv.Key))
                        {
                            ReciterKey = kv.Key.ToLower();
                        }
                    }

                    if (bLocLoad)
                    {
                        // This button is never shown. It only carries the selection as
                        // CommandParameter, so the normal button playback path can be reused.
                        ImageButtonCustom oPlayerLocal = new ImageButtonCustom();
                        string announceTitle = string.Empty;
                        // A favourite lookup needs both reciter and surah. Without both, the code
                        // falls back to looking the surah up by id alone.
                        if (Audio.IsFavouriteAllEnabled() && kv != null && !string.IsNullOrEmpty(kv.Value) && !string.IsNullOrEmpty(kv.Key))
                        {
                            AudioQueue audioQueue = DalUser.GetDbUser.GetAudioByReciterAndSurah(kv.Key, Convert.ToInt32(kv.Value));
                            if (audioQueue != null)
                            {
                                oPlayerLocal.CommandParameter = audioQueue;
                                oPlayerLocal.SetValue(AutomationProperties.NameProperty, audioQueue.SurahNameEn);
                                oPlayerLocal.SetValue(AutomationProperties.HelpTextProperty, audioQueue.SurahName);
                                // The spoken title is assembled in a different order for
                                // right-to-left layouts. Only the left-to-right form includes the
                                // English surah name.
                                announceTitle = Utilities.IsRtl() ? audioQueue.SurahId.ToString() + Defaults.WW + Utilities.GetResourceLng(LanguageResource.mrplSurah, Lng) +
                                    Defaults.WS + audioQueue.SurahName : Defaults.QN + audioQueue.SurahId.ToString() + Defaults.WW + audioQueue.SurahNameEn + Defaults.WWQ +
                                    Utilities.GetResourceLng(LanguageResource.mrplSurah, Lng) + Defaults.WS + audioQueue.SurahName;
                            }
                        }
                        else if (kv != null && !string.IsNullOrEmpty(kv.Value))
                        {
                            Surah oSurah = SurahList.FindSurah(kv.Value);
                            if (oSurah != null)
                            {
                                oPlayerLocal.CommandParameter = oSurah;
                                oPlayerLocal.SetValue(AutomationProperties.NameProperty, oSurah.SurahNameEn);
                                oPlayerLocal.SetValue(AutomationProperties.HelpTextProperty, oSurah.SurahName);
                                announceTitle = Utilities.IsRtl() ? oSurah.SurahId.ToString() + Defaults.WW + Utilities.GetResourceLng(LanguageResource.mrplSurah, Lng) +
                                    Defaults.WS + oSurah.SurahName : Defaults.QN + oSurah.SurahId.ToString() + Defaults.WW + oSurah.SurahNameEn + Defaults.WWQ +
                                    Utilities.GetResourceLng(LanguageResource.mrplSurah, Lng) + Defaults.WS + oSurah.SurahName;
                            }
                        }

                        // An empty title means neither lookup found a match. In that case nothing
                        // plays, although ReciterKey may already have been changed above.
                        if (!string.IsNullOrEmpty(announceTitle))
                        {
                            oPlayerLocal.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
                            AudioProcessor.a(Utilities.GetResourceLng(LanguageResource.mavAlbum, Lng) + Environment.NewLine + announceTitle);
                            isAudioProcessorStarted = true;
                            PlayFromButton(oPlayerLocal, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the method is async void, callers cannot observe a failure, so the
                // exception is logged here.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(LanguageResource.mmWritingLog));
            }
        }
        #endregion

        #region EventAyat
        /// <summary>
        /// Lists the ayats of the current SurahId. When IsSubAction is true, the choice is reported
        /// as a random ayat and played at once. Otherwise the choice is only recorded and reported.
        /// </summary>
        private async void OpenAyatPicker(bool IsSubAction = false)
        {
            try
            {
                List<Ayat> lstItems = QuranDatabase.GetInstance().GetAyatsByRevelation(SurahId);
                if (lstItems != null && lstItems.Count > 0)
                {
                    foreach (Ayat item in lstItems)
                    {
                        // Each entry shows the ayat number, a separator, the ayat's opening text
                        // and a resource suffix.
                        item.Display = item.AyatId.ToString() + Defaults.WW + item.AyatStart + LanguageResource.mavSifat;
                    }

                    string sAlbum = string.Empty;
                    Surah surah = SurahList.FindSurah(SurahId);
                    if(surah != null)
                    {
                        // The album subtitle stays empty when SurahId matches no surah.
                        sAlbum = surah.SurahName + Defaults.QQ + Defaults.WW + surah.SurahId.ToString();
                    }

                    SearchPopup Popup = new SearchPopup(lstItems, EnmSearchType.AudioAyat, Utilities.GetResourceLng(LanguageResource.mOpenAyat, Lng), Screen.Ayat, sAlbum);
                    if(Popup != null)
                    {
                        await Utilities.PushPopupAsync(Popup);
                        KeyValueDisplay kv = Utilities.OrDefaultKeyValue(await Popup.PopupClosedTask);

                        // A choice without a display text is treated as cancelled, and nothing
                        // changes.
                        if (kv != null && !string.IsNullOrEmpty(kv.Value) && !string.IsNullOrEmpty(kv.Display))
                        {
                            // Ayat playback on the shared player is paused before the current ayat
                            // is switched.
                            if (SurahList.sharedAudioPlayer.IsAyatPlaying)
                            {
                                SurahList.sharedAudioPlayer.PauseAudio(true);
                            }

                            // The old number is kept so that SendAction receives both the previous
                            // and the new ayat.
                            previousAyatNumber = currentAyatNumber;
                            currentAyatNumber = kv.Value;
                            ayatBadge.Text = currentAyatNumber;
                            // kv.Value is non-empty here, so the icon becomes visible.
                            ayatIcon.IsVisible = ayatBadge.Text.Length > 0;
                            SendAction(CurrentScreen, ActionType.AudioAyat, previousAyatNumber, IsSubAction ? ActionSubType.RandomAyat : ActionSubType.Ayat, BuildStateText(), Remarks(), SurahTiming(), ReciterKey,
                                currentAyatNumber, audioKey, BuildStateSnapshot(), isAyatMode.ToString(), kv.Display);
                            if (IsSubAction)
                            {
                                // Only the sub-action path starts playback here. The plain path
                                // leaves playback to whatever handles the action.
                                PlayAyat(currentAyatNumber, SurahId.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(LanguageResource.mmWritingLog));
            }
        }
        #endregion

        #region EventReciter
        /// <summary>
        /// The reciters popup is pushed without reading any result.
        /// </summary>
        private async void OpenRecitersPopup()
        {
            try
            {
                await Utilities.PushPopupAsync(new RecitersPopup(CurrentScreen));
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(LanguageResource.mmWritingLog));
            }
        }
        #endregion
        #endregion
    }
}
