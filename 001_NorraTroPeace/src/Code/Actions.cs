/*
 * Records user activity as action rows and turns batched settings changes into such rows. SAction
 * builds an action, StoreAction drops it if it matches a restriction list, and otherwise inserts
 * it into the user database or keeps it in a static in-memory backlog of at most 100 entries. Each
 * store attempt that passes the filter starts StartActionSync on a background task; it sends the
 * stored actions through WayServiceApp.A and deletes the rows whose ids come back. For settings,
 * UI code fills the Pending fields and the quick search builders, and FlushScreenSettings later
 * logs each change and resets them. All state is static and shared by every caller.
 */
using System;
using System.Linq;

using Xamarin.Essentials;

namespace NorraTro.Peace.Code
{
    public partial class Actions
    {
        #region Panding

        /// <summary>
        /// A Pending value is a setting the user has chosen that has not been logged yet, with -1
        /// meaning nothing is pending. The matching Last value is the one logged most recently, and
        /// a flush logs only when the two differ.
        /// </summary>
        internal static double PendingFontSize = -1;
        internal static double PendingSecondaryFontSize = -1;
        internal static double PendingFontSizeTranslation = -1;
        internal static double PendingScrollSpeed = -1;
        /// <summary>
        /// For the tab color an empty string plays the role that -1 plays for the numeric settings.
        /// </summary>
        internal static string PendingTabColor = string.Empty;

        /// <summary>
        /// Last values start at -1, so the first change logged in a session records "-1" as the old
        /// value.
        /// </summary>
        internal static double LastFontSize = -1;
        internal static double LastSecondaryFontSize = -1;
        internal static double LastFontSizeTranslation = -1;
        internal static double LastScrollSpeed = -1;
        internal static string LastTabColor = string.Empty;

        internal static double PendingHadithEnglishFontSize = -1;
        internal static double PendingHadithArabicFontSize = -1;
        internal static double PendingHadithUrduFontSize = -1;
        internal static double PendingHadithOtherFontSize = -1;

        internal static double PendingAzanVolumeLevel = -1;

        internal static double LastHadithEnglishFontSize = -1;
        internal static double LastHadithArabicFontSize = -1;
        internal static double LastHadithUrduFontSize = -1;
        internal static double LastHadithOtherFontSize = -1;

        internal static double LastAzanVolumeLevel = -1;

        /// <summary>
        /// These builders collect the text typed into quick search boxes. A flush logs the whole
        /// text as one action and then replaces the builder with a new, empty one.
        /// </summary>
        internal static System.Text.StringBuilder QuickSearchAudioText = new System.Text.StringBuilder();
        internal static System.Text.StringBuilder QuickSearchAudioManagerText = new System.Text.StringBuilder();
        internal static System.Text.StringBuilder QuickSearchSurahText = new System.Text.StringBuilder();
        internal static System.Text.StringBuilder QuickSearchJuzText = new System.Text.StringBuilder();
        internal static System.Text.StringBuilder QuickSearchSearchText = new System.Text.StringBuilder();

        #endregion Panding

        #region PandingProp

        /// <summary>
        /// This flag is set while StartActionSync is working and cleared in its finally block, so a
        /// call that arrives meanwhile returns at once.
        /// </summary>
        private static bool IsAction = false;
        /// <summary>
        /// Backlog for actions that could not be written to the database. StoreAction caps it at
        /// 100 entries, and PClean drains it after a later successful insert.
        /// </summary>
        private static System.Collections.Generic.List<NorraTro.Peace.Models.Action> Action_list = new System.Collections.Generic.List<NorraTro.Peace.Models.Action>();
        /// <summary>
        /// Counts the "please try again later" toasts. They are shown while iCount is at most 3, so
        /// at most four appear, because nothing here resets the counter.
        /// </summary>
        private static int iCount = 0;

        #endregion PandingProp

        /// <summary>
        /// Action table is designed to store user activity
        /// </summary>
        public static void SAction(Defaults.Screen uScreen, Defaults.ActionType uType, string uTypeVal, Defaults.ActionSubType? uSubType, string uSubTypeVal, string remarks, string info = null, string infoEx = null, string remraksEx = null, string dsc = null, string dscEx = null, string comnt = null, string comntEx = null)
        {
            // Enum arguments are stored by their names through ToString, and a null subtype stays
            // null. Any exception is logged and swallowed, so recording an action never fails for
            // the caller.
            try
            {
                Models.Action action = new Models.Action(uScreen.ToString(), uType.ToString(), uTypeVal, uSubType?.ToString(), uSubTypeVal, remarks, info, infoEx, remraksEx, dsc, dscEx, comnt, comntEx);

                StoreAction(action);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        /// <summary>
        /// Returns false when any one of screen, type, subtype, type value or subtype value
        /// matches, ignoring case, an entry in its pipe-separated Defaults.Restricted list. For
        /// example, with RestrictedScreen "Home|Settings" and UScreen "settings", the split finds
        /// "Settings" and the action is skipped. An empty field or an empty list skips that check.
        /// </summary>
        private static bool IsNeedToSave(NorraTro.Peace.Models.Action act)
        {
            bool cont = true;

            try
            {
                // FirstOrDefault returns null when nothing matches, and IsNullOrEmpty turns that
                // into "not restricted".
                if (!string.IsNullOrEmpty(act.UScreen) && !string.IsNullOrEmpty(Defaults.RestrictedScreen) && !string.IsNullOrEmpty(Defaults.RestrictedScreen.Split('|').FirstOrDefault(t => t.ToLower() == act.UScreen.ToLower())))
                    cont = false;
                else if (!string.IsNullOrEmpty(act.UType) && !string.IsNullOrEmpty(Defaults.RestrictedType) && !string.IsNullOrEmpty(Defaults.RestrictedType.Split('|').FirstOrDefault(t => t.ToLower() == act.UType.ToLower())))
                    cont = false;
                else if (!string.IsNullOrEmpty(act.USubType) && !string.IsNullOrEmpty(Defaults.RestrictedSubType) && !string.IsNullOrEmpty(Defaults.RestrictedSubType.Split('|').FirstOrDefault(t => t.ToLower() == act.USubType.ToLower())))
                    cont = false;
                else if (!string.IsNullOrEmpty(act.UTypeVal) && !string.IsNullOrEmpty(Defaults.RestrictedTypeVal) && !string.IsNullOrEmpty(Defaults.RestrictedTypeVal.Split('|').FirstOrDefault(t => t.ToLower() == act.UTypeVal.ToLower())))
                    cont = false;
                else if (!string.IsNullOrEmpty(act.USubTypeVal) && !string.IsNullOrEmpty(Defaults.RestrictedSubTypeVal) && !string.IsNullOrEmpty(Defaults.RestrictedSubTypeVal.Split('|').FirstOrDefault(t => t.ToLower() == act.USubTypeVal.ToLower())))
                    cont = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }

            // An exception is thrown before cont is changed, so it leaves cont true and the action
            // is still stored.
            return cont;
        }

        internal static void StoreAction(NorraTro.Peace.Models.Action action)
        {
            // Restricted actions return here, so they neither reach the backlog nor start a sync.
            if (!IsNeedToSave(action))
                return;

            try
            {
                bool sav = false;

                // The database is written only once Forms is initialized and the user database
                // file exists in the personal folder; in every other case the action goes to the
                // backlog below.
                if (Defaults.IsFormsInitialized)
                {
                    // The file name is the enum member's name with underscores turned into spaces,
                    // so NorraTro_Peace_User_db becomes "NorraTro Peace User db".
                    string dbName = Defaults.DbName.NorraTro_Peace_User_db.ToString().Replace("_", " ");

                    if (System.IO.File.Exists(System.IO.Path.Combine(Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>().GetPersonalFolderPath(), dbName)))
                    {
                        NorraTro.Peace.Data.DalUser.GetDbUser.InsertSAction(action);
                        sav = true;

                        // After a successful insert, an action that has a subtype triggers PClean
                        // to flush the backlog. Cleanup actions are excluded because PClean itself
                        // logs one through SAction, and without this check it would call itself
                        // again. Actions without a subtype never trigger a flush.
                        if (sav && !string.IsNullOrEmpty(action.USubType))
                        {
                            if (action.USubType != Defaults.ActionSubType.Cleanup.ToString())
                                PClean();
                        }
                    }
                }

                // While the backlog holds fewer than 100 actions the action is kept. At 100 it is
                // dropped, and since the count is then above 50, a toast is shown while iCount
                // allows.
                if (!sav)
                {
                    if (Action_list.Count < 100)
                        Action_list.Add(action);
                    else
                    {
                        if (Action_list.Count > 50 && iCount <= 3)
                        {
                            iCount++;
                            VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("PleaseTryAgainLater"), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A locked database or a disk I/O error keeps the action in the backlog for a
                // later retry while there is room. A full backlog, or any other error once more
                // than 50 are queued, shows the toast instead; the remaining errors are only
                // logged.
                if ((ex.Message.Contains("Database is locked") || ex.Message.Contains("'disk I/O error'")) && Action_list.Count < 100)
                    Action_list.Add(action);
                else if (Action_list.Count > 50 && iCount <= 3)
                {
                    iCount++;
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("PleaseTryAgainLater"), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
                else
                {
                    //Do not show any information to user this is background job
                    Utilities.WriteLog(ex);
                }
            }

            // The sync is started after every action that passed the filter, whether it was
            // stored, queued or dropped, with Defaults.UserId as the threshold. The IsAction flag
            // keeps overlapping starts from running together.
            System.Threading.Tasks.Task.Run(() => { StartActionSync(Defaults.UserId); });
        }

        /// <summary>
        /// Moves backlog actions into the database. A failed insert is swallowed and leaves that
        /// item queued for the next flush.
        /// </summary>
        private static void PClean()
        {
            try
            {
                if (Action_list.Count > 0)
                {
                    // This records the backlog size as a Cleanup action. It goes through
                    // StoreAction, which inserts it but does not call PClean again because of its
                    // subtype.
                    SAction(Defaults.Screen.MainService, Defaults.ActionType.Panding, Action_list.Count.ToString(), Defaults.ActionSubType.Cleanup, null, null);

                    System.Collections.Generic.List<Models.Action> ActDel = new System.Collections.Generic.List<Models.Action>();

                    foreach (Models.Action item in Action_list)
                    {
                        try
                        {
                            NorraTro.Peace.Data.DalUser.GetDbUser.InsertSAction(item);
                            ActDel.Add(item);
                        }
                        catch { }
                    }

                    // Items are removed in a second loop because a List cannot be changed while
                    // foreach is enumerating it.
                    foreach (Models.Action item in ActDel)
                        Action_list.Remove(item);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        /// <summary>
        /// The method is async void, so the caller cannot await it or see its exceptions, and every
        /// error is caught here. It proceeds only when GetActions returns rows and the first row's
        /// Id is at least Id. For example, with Id 5 a first row with Id 7 starts the upload, while
        /// one with Id 3 does nothing.
        /// </summary>
        internal static async void StartActionSync(int Id)
        {
            if (IsAction)
                return;

            try
            {
                IsAction = true;

                System.Collections.Generic.List<NorraTro.Peace.Models.Action> Actions = NorraTro.Peace.Data.DalUser.GetDbUser.GetActions();
                if (Actions.Count > 0 && Actions[0].Id >= Id)
                {
                    // The check above uses GetActions, but the upload sends the full list from
                    // GetAllAction.
                    Actions = NorraTro.Peace.Data.DalUser.GetDbUser.GetAllAction();

                    string[] StrReturn = await WayServiceApp.A(Actions);

                    if (StrReturn != null)
                    {
                        // Each returned string is parsed as an action id and that row is deleted.
                        // A string that does not parse, or a delete that fails, is skipped so the
                        // other ids are still processed.
                        foreach (string sid in StrReturn)
                        {
                            try
                            {
                                // Only Id is set on this object before it is passed to
                                // DeleteAction.
                                Models.Action action = new Models.Action();

                                action.Id = Convert.ToInt32(sid);

                                NorraTro.Peace.Data.DalUser.GetDbUser.DeleteAction(action);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
            finally
            {
                // Clearing the flag in finally lets a later call sync again even after a failure.
                IsAction = false;
            }
        }

        #region ActionCodes

        /// <summary>
        /// Each AS method logs at most one action and resets its own pending state. Each catches
        /// its own errors, so one failure does not stop the rest. CurrentScreen becomes the
        /// action's screen and PopupScreen's name its type value. The Tasbeeh change log is flushed
        /// last under the Component screen name.
        /// </summary>
        internal static void FlushScreenSettings(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            try
            {
                ASScrollSpeed(CurrentScreen, PopupScreen);
                ASFontSize(CurrentScreen, PopupScreen);
                ASSecondaryFontSize(CurrentScreen, PopupScreen);
                ASTransFontSize(CurrentScreen, PopupScreen);
                ASQuickSearchJuz(CurrentScreen, PopupScreen);
                ASQuickSearchAudio(CurrentScreen, PopupScreen);
                ASQuickSearchAudioManager(CurrentScreen, PopupScreen);
                ASQuickSearchSurah(CurrentScreen, PopupScreen);
                ASQuickSearchSearch(CurrentScreen, PopupScreen);
                ASTabColor(CurrentScreen, PopupScreen);
                ASHadithEnglishFontSize(CurrentScreen, PopupScreen);
                ASHadithArabicFontSize(CurrentScreen, PopupScreen);
                ASHadithUrduFontSize(CurrentScreen, PopupScreen);
                ASHadithOtherFontSize(CurrentScreen, PopupScreen);
                ASAzanVolumeLevel(CurrentScreen, PopupScreen);

                NorraTro.Peace.UI.Tasbeeh.FlushChangeLog(Defaults.Screen.Component.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        /// <summary>
        /// Every numeric AS method follows this pattern: the old value goes in as the subtype value
        /// and the new one as remarks. For example, Last 18 and Pending 22 log "18" and "22", then
        /// Last becomes 22 and Pending becomes -1. If Pending equals Last, nothing is logged and
        /// Pending is left unchanged.
        /// </summary>
        private static void ASFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quran Font Size
            try
            {
                if (PendingFontSize != -1 && PendingFontSize != LastFontSize)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSize, LastFontSize.ToString(), PendingFontSize.ToString());

                    LastFontSize = PendingFontSize;
                    PendingFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASSecondaryFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Secondary Font Size
            try
            {
                // Same pattern as ASFontSize, using the secondary font fields.
                if (PendingSecondaryFontSize != -1 && PendingSecondaryFontSize != LastSecondaryFontSize)
                {
                    // This is logged under the same FontSize subtype that ASFontSize uses.
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSize, LastSecondaryFontSize.ToString(), PendingSecondaryFontSize.ToString());

                    LastSecondaryFontSize = PendingSecondaryFontSize;
                    PendingSecondaryFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASTabColor(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Tab Color
            try
            {
                // Unlike the numeric settings, there is no comparison with LastTabColor, so
                // picking the same color again is still logged.
                if (PendingTabColor != string.Empty)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.TabColorCustom, LastTabColor.ToString(), PendingTabColor.ToString());

                    LastTabColor = PendingTabColor;
                    PendingTabColor = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASTransFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Translation Font Size
            try
            {
                if (PendingFontSizeTranslation != -1 && LastFontSizeTranslation != PendingFontSizeTranslation)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSizeTranslation, LastFontSizeTranslation.ToString(), PendingFontSizeTranslation.ToString());

                    LastFontSizeTranslation = PendingFontSizeTranslation;
                    PendingFontSizeTranslation = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASScrollSpeed(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Auto Scroll Speed
            try
            {
                if (PendingScrollSpeed != -1 && LastScrollSpeed != PendingScrollSpeed)
                {
                    // The current continuous-scrolling setting is read and passed as the info
                    // argument, so the row records it next to the speed change.
                    string isCont = VelraVan.Code.Utilities.GetSettings(Defaults.ChoiceTitle.AutoScrolling.ToString(), Defaults.ChoiceTitleKey.ScrollContinuous);

                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.ScrollSpeed, LastScrollSpeed.ToString(), PendingScrollSpeed.ToString(), isCont);

                    LastScrollSpeed = PendingScrollSpeed;
                    PendingScrollSpeed = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASQuickSearchJuz(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quick Search Juz
            try
            {
                // The typed text is logged as the subtype value with null remarks, and then a
                // fresh builder replaces the old one.
                if (QuickSearchJuzText.Length > 0)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.QuickSearchJuz, QuickSearchJuzText.ToString(), null);

                    QuickSearchJuzText = new System.Text.StringBuilder();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASQuickSearchSurah(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quick Search Surah
            try
            {
                // Same as ASQuickSearchJuz, using the surah search text.
                if (QuickSearchSurahText.Length > 0)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.QuickSearchSurah, QuickSearchSurahText.ToString(), null);

                    QuickSearchSurahText = new System.Text.StringBuilder();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASQuickSearchSearch(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quick Search Search
            try
            {
                // Same as ASQuickSearchJuz, using the general search text.
                if (QuickSearchSearchText.Length > 0)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.QuickSearchSearch, QuickSearchSearchText.ToString(), null);

                    QuickSearchSearchText = new System.Text.StringBuilder();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASQuickSearchAudio(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quick Search Audio
            try
            {
                // Same as ASQuickSearchJuz, using the audio search text.
                if (QuickSearchAudioText.Length > 0)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.QuickSearchAudio, QuickSearchAudioText.ToString(), null);

                    QuickSearchAudioText = new System.Text.StringBuilder();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASQuickSearchAudioManager(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Quick Search Audio Manager
            try
            {
                // Same as ASQuickSearchJuz, using the audio manager search text.
                if (QuickSearchAudioManagerText.Length > 0)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.QuickSearchAudioManager, QuickSearchAudioManagerText.ToString(), null);

                    QuickSearchAudioManagerText = new System.Text.StringBuilder();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASHadithEnglishFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Hadith English Font Size
            try
            {
                // The four hadith font sizes each use their own Pending and Last pair and subtype,
                // in the same pattern as ASFontSize.
                if (PendingHadithEnglishFontSize != -1 && PendingHadithEnglishFontSize != LastHadithEnglishFontSize)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSizeHadithEnglish, LastHadithEnglishFontSize.ToString(), PendingHadithEnglishFontSize.ToString());

                    LastHadithEnglishFontSize = PendingHadithEnglishFontSize;
                    PendingHadithEnglishFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASHadithArabicFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Hadith Arabic Font Size
            try
            {
                if (PendingHadithArabicFontSize != -1 && PendingHadithArabicFontSize != LastHadithArabicFontSize)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSizeHadithArabic, LastHadithArabicFontSize.ToString(), PendingHadithArabicFontSize.ToString());

                    LastHadithArabicFontSize = PendingHadithArabicFontSize;
                    PendingHadithArabicFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASHadithUrduFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Hadith Urdu Font Size
            try
            {
                if (PendingHadithUrduFontSize != -1 && PendingHadithUrduFontSize != LastHadithUrduFontSize)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSizeHadithUrdu, LastHadithUrduFontSize.ToString(), PendingHadithUrduFontSize.ToString());

                    LastHadithUrduFontSize = PendingHadithUrduFontSize;
                    PendingHadithUrduFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASHadithOtherFontSize(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Hadith Other Font Size
            try
            {
                if (PendingHadithOtherFontSize != -1 && PendingHadithOtherFontSize != LastHadithOtherFontSize)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.FontSizeHadithOther, LastHadithOtherFontSize.ToString(), PendingHadithOtherFontSize.ToString());

                    LastHadithOtherFontSize = PendingHadithOtherFontSize;
                    PendingHadithOtherFontSize = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        private static void ASAzanVolumeLevel(Defaults.Screen CurrentScreen, Defaults.Screen PopupScreen)
        {
            // Azan Volume Level
            try
            {
                // The azan volume follows the same pending and last pattern, logged under the
                // AzanVolumeLevel subtype.
                if (PendingAzanVolumeLevel != -1 && PendingAzanVolumeLevel != LastAzanVolumeLevel)
                {
                    SAction(CurrentScreen, Defaults.ActionType.Panding, PopupScreen.ToString(), Defaults.ActionSubType.AzanVolumeLevel, LastAzanVolumeLevel.ToString(), PendingAzanVolumeLevel.ToString());

                    LastAzanVolumeLevel = PendingAzanVolumeLevel;
                    PendingAzanVolumeLevel = -1;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex);
            }
        }

        #endregion ActionCodes
    }
}
