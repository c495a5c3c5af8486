/*
 * Shows a pop-up list of one kind of item, picked by a search type, lets the user narrow it by
 * typing, and hands the tapped item back as a KeyValueDisplay through a task. The constructor only
 * stores the data and labels. Each time the pop-up appears, FillData makes a new completion
 * source, casts the untyped data to the matching list and binds it. A tap completes the task with
 * the chosen item and then closes the pop-up. Closing in any other way completes it with an empty
 * KeyValueDisplay. For audio searches, a radio group swaps the list between the favourites queue
 * and the surah list, and for juz lists a toggle rebuilds the rows with or without hizb entries.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPopup
    {
        #region Parameters
        /// <summary>
        /// Recreated by FillData on every appearance. SelectItem completes it with the chosen item,
        /// and ClosePopUp completes it with an empty KeyValueDisplay only if nothing has completed
        /// it yet.
        /// </summary>
        TaskCompletionSource<KeyValueDisplay> taskCompletionSource;
        /// <summary>
        /// Before FillData has run, the source is null, so a caller reading this gets an already
        /// finished task holding an empty KeyValueDisplay. Read it after the pop-up has appeared to
        /// wait for the real choice.
        /// </summary>
        public Task<KeyValueDisplay> PopupClosedTask => taskCompletionSource?.Task ?? Task.FromResult(new KeyValueDisplay());

        /// <summary>
        /// Decides which list FillData binds, which branch SelectItem reads and which settings it
        /// writes. rdGrpMode_CheckedChanging can switch it between AudioQueue and AudioSurah while
        /// the pop-up is open.
        /// </summary>
        EnmSearchType enmSearchType = EnmSearchType.SurahAyat;
        /// <summary>
        /// Cast with "as" in FillData, so data of the wrong type for the search type gives a null
        /// list and the list view shows nothing.
        /// </summary>
        object _objData;
        List<Juz> _lstLightJuz;
        /// <summary>
        /// Holds the rows OptionHizb last built. OnTextChanged checks it before _lstLightJuz, so
        /// searches run over the hizb-adjusted rows whenever they exist.
        /// </summary>
        List<Juz> _lstLightJuzHizb;
        List<Surah> _lstLightSurah;
        List<Ayat> _lstAyat;
        List<KeyValueDisplay> _lstKeyValueDisplay;
        string strHeading = string.Empty;
        string strHeadingDescInfo = string.Empty;
        string strHeadingDesc = string.Empty;
        string strFooter = string.Empty;
        /// <summary>
        /// Set on the first tap and cleared only in FillData, so once an item is tapped every later
        /// tap is ignored until the pop-up appears again.
        /// </summary>
        bool _blnClick;
        /// <summary>
        /// True while the heading info note is on screen. It stops repeated taps from starting more
        /// five-second timers.
        /// </summary>
        bool _blnIsNote;
        bool _blnOptionHizb;
        /// <summary>
        /// Raised only around the programmatic check in AudioMode, so that
        /// rdGrpMode_CheckedChanging skips the change the code itself causes.
        /// </summary>
        bool _blndoNotRaiseEvents;

        ObservableCollection<Hadiths> lstHadithsLight;
        List<AudioQueue> _lstAudioQueue;

        /// <summary>
        /// The screen that opened the pop-up. It goes to action logging and FlushScreenSettings,
        /// separate from Screen.SearchPopup, which names the pop-up itself in its own logs.
        /// </summary>
        Screen screen = Screen.Search;
        #endregion

        #region Constructor
        /// <summary>
        /// With no data, FillData skips all binding because _objData is null, so the list and
        /// heading stay as the XAML builds them.
        /// </summary>
        public SearchPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the arguments; nothing is bound until the pop-up appears. lstGeneral must be
        /// the list type that FillData casts to for the given enmSearchType, or the list comes up
        /// empty.
        /// </summary>
        public SearchPopup(object lstGeneral, EnmSearchType enmSearchType, string heading, Screen screen = Screen.Search
            , string headingDesc = null, string footer = null, string headingDescInfo = null, bool showOptionHizb = false)
        {
            InitializeComponent();
            this.enmSearchType = enmSearchType;
            _objData = lstGeneral;
            strHeading = heading;
            strHeadingDesc = headingDesc;
            strFooter = footer;
            strHeadingDescInfo = headingDescInfo;
            this.screen = screen;
            _blnOptionHizb = showOptionHizb;
        }   
        #endregion

        #region Actions

        /// <summary>
        /// Logs entry and exit around FillData. Any exception is logged and swallowed, so the
        /// pop-up still shows even if binding fails.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.SearchPopup);

                base.OnAppearing();

                FillData();

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.SearchPopup);

            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Calls the base first, then flushes settings with both this pop-up's screen and the
        /// caller's screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                Actions.FlushScreenSettings(Screen.SearchPopup, screen);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Resets the per-appearance state (new completion source, tap guard, hidden spinner),
        /// prepares the audio-mode controls for audio searches, then binds the list for
        /// enmSearchType and fills the optional labels. All of this is skipped when _objData is
        /// null.
        /// </summary>
        void FillData()
        {
            try
            {
                // A new source on each appearance lets a pop-up that is shown again be awaited
                // afresh. A task fetched earlier stays tied to the old source.
                taskCompletionSource = new TaskCompletionSource<KeyValueDisplay>();

                UI.Quran.SAction(Screen.SearchPopup, false, ActionSubType.Enter, this.screen.ToString(), this.enmSearchType.ToString());

                _blnClick = false;
                ActionIndicator(false);

                if (_objData != null)
                {
                    // Only the two audio search types show the reciter controls. The radio group
                    // is set to the stored mode through AudioMode, so the change handler does not
                    // fire.
                    if (enmSearchType == EnmSearchType.AudioQueue || enmSearchType == EnmSearchType.AudioSurah)
                    {
                        stkReciterOption.IsVisible = true;
                        lblReciterOption.IsVisible = true;
                        stkAudioQueueEmpty.IsVisible = false;
                        // Falls back to surah mode when no audio mode has been stored.
                        string audioMode = CommonUtilities.GetSettings(ResStg.strAudioMode, ResStg.strAudioModeSurah);
                        AudioMode(radSfMode, audioMode);
                        if (audioMode == ResStg.strAudioModeQueue)
                        {
                            lblReciterOption.IsVisible = false;
                            // This favourites list is only used to decide whether to show the
                            // empty notice. The list actually bound below is still whatever the
                            // caller passed in.
                            List<AudioQueue> lstAudioQueue = DalUser.GetDbUser.GetFavouriteAudio();
                            // The empty notice appears only for a non-null list with zero items. A
                            // null result leaves it hidden here.
                            if (lstAudioQueue != null && lstAudioQueue.Count == 0)
                            {
                                stkAudioQueueEmpty.IsVisible = true;
                            }
                        }
                        else
                        {
                            string _reciter = Utilities.GetAudioVoiceSetting();

                            lblReciterOption.Text = Utilities.GetReciterNameDisplay(_reciter);
                        }
                    }

                    // Each case casts _objData to the list type its items use. Cases that share an
                    // item type share a branch. Types not listed bind nothing.
                    switch (enmSearchType)
                    {
                        case EnmSearchType.SurahAyat:
                        case EnmSearchType.JuzSurahAyat:
                        case EnmSearchType.JuzRukuRuku:
                        case EnmSearchType.SurahRukuRuku:
                        case EnmSearchType.Sajda:
                        case EnmSearchType.Page:
                        case EnmSearchType.AyatListAyat:
                        case EnmSearchType.AyatListRukuSurah:
                        case EnmSearchType.AyatListRukuJuz:
                        case EnmSearchType.AyatListPage:
                            _lstAyat = _objData as List<Ayat>;
                            listGeneral.ItemsSource = _lstAyat;
                            break;

                        case EnmSearchType.JuzSurahJuz:
                        case EnmSearchType.JuzRukuJuz:
                        case EnmSearchType.AyatListJuz:
                            _lstLightJuz = _objData as List<Juz>;
                            listGeneral.ItemsSource = _lstLightJuz;
                            break;
                        // This case binds no list directly. OptionHizb builds the rows from
                        // _lstLightJuz according to the current tglHizb state and binds them.
                        case EnmSearchType.AyatListJuzHizb:
                            _lstLightJuz = _objData as List<Juz>;
                            OptionHizb();
                            break;
                        case EnmSearchType.Surah:
                        case EnmSearchType.JuzSurahSurah:
                        case EnmSearchType.SurahRuku:
                        case EnmSearchType.AyatListSurah:
                        case EnmSearchType.AudioSurah:
                            _lstLightSurah = _objData as List<Surah>;
                            listGeneral.ItemsSource = _lstLightSurah;
                            break;

                        case EnmSearchType.AudioAyat:
                            _lstAyat = _objData as List<Ayat>;
                            listGeneral.ItemsSource = _lstAyat;
                            break;

                        case EnmSearchType.Countries:
                        case EnmSearchType.Cities:
                        case EnmSearchType.MonthYear:
                            _lstKeyValueDisplay = _objData as List<KeyValueDisplay>;
                            listGeneral.ItemsSource = _lstKeyValueDisplay;
                            break;

                        case EnmSearchType.AudioQueue:
                            _lstAudioQueue = _objData as List<AudioQueue>;
                            listGeneral.ItemsSource = _lstAudioQueue;
                            break;
                        case EnmSearchType.Hadith:
                            lstHadithsLight = _objData as ObservableCollection<Hadiths>;
                            listGeneral.ItemsSource = lstHadithsLight;
                            break;
                        default:
                            break;
                    }

                    // The heading is always set. The description, footer and info icon are only
                    // made visible here when their text is non-empty.
                    lblHeading.Text = strHeading;
                    if (!string.IsNullOrEmpty(strHeadingDesc))
                    {
                        lblHeadingDesc.Text = strHeadingDesc;
                        lblHeadingDesc.IsVisible = true;
                    }
                    if (!string.IsNullOrEmpty(strFooter))
                    {
                        lblFooter.Text = strFooter;
                        lblFooter.IsVisible = true;
                    }
                    // Only the icon is shown here. The info text itself goes into
                    // lblHeadingDescInfo when ImageButtonClicked runs.
                    if (!string.IsNullOrEmpty(strHeadingDescInfo))
                    {
                        lblInfo.IsVisible = true;
                    }
                    // A false option leaves the hizb stack's visibility as it already is, rather
                    // than hiding it.
                    if (_blnOptionHizb)
                    {
                        stkOptionHizb.IsVisible = _blnOptionHizb;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The first tap raises the guard and the spinner, then runs the selection on the main
        /// thread after a short delay. The sender is the ListView, whose SelectedItem SelectItem
        /// reads. Later taps fall through because _blnClick stays true.
        /// </summary>
        void ListView_OnItemTapped(object s, ItemTappedEventArgs e)
        {
            try
            {
                if (_blnClick == false)
                {
                    _blnClick = true;

                    ActionIndicator(true);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            //Need to sleep otherwise activity indicator not refreshed
                            await Task.Delay(Defaults.DelayTaskMillisecond);
                            // The selected item is read only now, after the delay, from the
                            // ListView's SelectedItem.
                            SelectItem(s);
                        }
                        catch (Exception ex)
                        {
                            Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the returned KeyValueDisplay from the selected item according to enmSearchType,
        /// and for several types also saves it as a filter setting, then completes the task and
        /// closes. Each branch uses a direct cast, so a null or differently typed SelectedItem
        /// throws. That exception is logged, the task stays incomplete and the pop-up stays open
        /// with the spinner showing. A type with no branch returns an empty KeyValueDisplay.
        /// </summary>
        void SelectItem(object s)
        {
            try
            {
                KeyValueDisplay objValue = new KeyValueDisplay();

                if (enmSearchType == EnmSearchType.Surah)
                {
                    Surah objSurah = (Surah)((ListView)s).SelectedItem;
                    objValue.Display = objSurah.Display;
                    // Display carries the text shown in the list, and Value carries the surah id
                    // as a string.
                    objValue.Value = objSurah.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strSurahFilter, objSurah.Display);
                    CommonUtilities.SetSettings(ResStg.strSurahFilterId, objSurah.SurahId.ToString());
                }
                else if (enmSearchType == EnmSearchType.SurahAyat)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    // For example, an ayat with AyatId 5 in SurahId 2 returns Display "5" and
                    // Value "2".
                    objValue.Display = objAyat.AyatId.ToString();
                    objValue.Value = objAyat.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strSurahAyatFilter, objAyat.AyatId.ToString());
                    // The saved filter id is the ayat's Id, while the returned Value is its
                    // SurahId.
                    CommonUtilities.SetSettings(ResStg.strSurahAyatFilterId, objAyat.Id.ToString());
                }
                else if (enmSearchType == EnmSearchType.JuzSurahJuz)
                {
                    Juz objJuz = (Juz)((ListView)s).SelectedItem;
                    objValue.Display = objJuz.Display;
                    objValue.Value = objJuz.JuzId.ToString();

                    CommonUtilities.SetSettings(ResStg.strJuzFilter, objJuz.Display);
                    CommonUtilities.SetSettings(ResStg.strJuzFilterId, objJuz.JuzId.ToString());
                }
                else if (enmSearchType == EnmSearchType.JuzSurahSurah)
                {
                    Surah objSurah = (Surah)((ListView)s).SelectedItem;
                    objValue.Display = objSurah.Display;
                    objValue.Value = objSurah.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strJuzSurahFilter, objSurah.Display);
                    CommonUtilities.SetSettings(ResStg.strJuzSurahId, objSurah.SurahId.ToString());
                }
                else if (enmSearchType == EnmSearchType.JuzSurahAyat)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.AyatId.ToString();
                    objValue.Value = objAyat.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strJuzAyatFilter, objAyat.AyatId.ToString());
                    CommonUtilities.SetSettings(ResStg.strJuzAyatFilterId, objAyat.Id.ToString());
                }
                else if (enmSearchType == EnmSearchType.JuzRukuJuz)
                {
                    Juz objJuz = (Juz)((ListView)s).SelectedItem;
                    objValue.Display = objJuz.Display;
                    objValue.Value = objJuz.JuzId.ToString();

                    CommonUtilities.SetSettings(ResStg.strJuzRukuFilter, objJuz.Display);
                    CommonUtilities.SetSettings(ResStg.strJuzRukuFilterId, objJuz.JuzId.ToString());
                }
                else if (enmSearchType == EnmSearchType.JuzRukuRuku)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    // Display is the ruku number within the juz and Value is the juz id. Only the
                    // ruku number is saved as a setting.
                    objValue.Display = objAyat.RukuNoJuz.ToString();
                    objValue.Value = objAyat.JuzId.ToString();

                    CommonUtilities.SetSettings(ResStg.strJuzRukuRukuFilter, objAyat.RukuNoJuz.ToString());
                }
                else if (enmSearchType == EnmSearchType.SurahRuku)
                {
                    Surah objSurah = (Surah)((ListView)s).SelectedItem;
                    objValue.Display = objSurah.Display;
                    objValue.Value = objSurah.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strSurahRukuFilter, objSurah.Display);
                    CommonUtilities.SetSettings(ResStg.strSurahRukuFilterId, objSurah.SurahId.ToString());
                }
                else if (enmSearchType == EnmSearchType.SurahRukuRuku)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.RukuNoSurah.ToString();
                    objValue.Value = objAyat.SurahId.ToString();

                    CommonUtilities.SetSettings(ResStg.strSurahRukuRukuFilter, objAyat.RukuNoSurah.ToString());
                }
                else if (enmSearchType == EnmSearchType.Sajda)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.SajdaDisplay;
                    // Three settings are written for a sajda: its number, the surah id and the
                    // ayat's Id.
                    objValue.Value = objAyat.SajdaNo.ToString();

                    CommonUtilities.SetSettings(ResStg.strSajdaFilterId, objAyat.SajdaNo.ToString());
                    CommonUtilities.SetSettings(ResStg.strSajdaFilter1, objAyat.SurahId.ToString());
                    CommonUtilities.SetSettings(ResStg.strSajdaFilter2, objAyat.Id.ToString());
                }
                else if (enmSearchType == EnmSearchType.Page)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.Display.ToString();
                    objValue.Value = objAyat.PageNo.ToString();

                    CommonUtilities.SetSettings(ResStg.strPageFilterId, objAyat.PageNo.ToString());
                }
                else if (enmSearchType == EnmSearchType.AyatListSurah || enmSearchType == EnmSearchType.AudioSurah)
                {
                    Surah objSurah = (Surah)((ListView)s).SelectedItem;
                    objValue.Display = objSurah.Display;
                    objValue.Value = objSurah.SurahId.ToString();
                    // In AudioSurah mode, rdGrpMode_CheckedChanging has put the reciter into Info,
                    // so the caller gets it back as Key. A null Info becomes an empty string.
                    objValue.Key = objSurah.Info ?? string.Empty;
                }
                else if (enmSearchType == EnmSearchType.AyatListAyat || enmSearchType == EnmSearchType.AyatListRukuJuz || enmSearchType == EnmSearchType.AyatListRukuSurah || enmSearchType == EnmSearchType.AyatListPage)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.AyatId.ToString();
                    // Unlike the SurahAyat branch, Value here is the ayat's Id, not its SurahId.
                    objValue.Value = objAyat.Id.ToString();
                }
                else if (enmSearchType == EnmSearchType.AudioAyat)
                {
                    Ayat objAyat = (Ayat)((ListView)s).SelectedItem;
                    objValue.Display = objAyat.AyatId.ToString();
                    // Both fields carry the ayat number, so the caller gets no surah id from this
                    // type.
                    objValue.Value = objAyat.AyatId.ToString();
                }
                else if (enmSearchType == EnmSearchType.AyatListJuz || enmSearchType == EnmSearchType.AyatListJuzHizb)
                {
                    Juz objJuz = (Juz)((ListView)s).SelectedItem;
                    objValue.Display = objJuz.Display;
                    objValue.Value = objJuz.JuzId.ToString();
                    // Key tells the caller what kind of row was picked: a juz-start row gives
                    // ResStg.strJuz, and any other row gives its hizb quarter number as text.
                    if (objJuz.IsParaStart == 1)
                    {
                        objValue.Key = ResStg.strJuz;
                    }
                    else
                    {
                        objValue.Key = objJuz.HizbQuarterNo.ToString();
                    }
                }
                else if (enmSearchType == EnmSearchType.Countries || enmSearchType == EnmSearchType.Cities || enmSearchType == EnmSearchType.MonthYear)
                {
                    KeyValueDisplay objKeyValueDisplay = (KeyValueDisplay)((ListView)s).SelectedItem;
                    objValue.Display = objKeyValueDisplay.Display;
                    objValue.Value = objKeyValueDisplay.Value;
                }
                else if (enmSearchType == EnmSearchType.AudioQueue)
                {
                    AudioQueue objAudioQueue = (AudioQueue)((ListView)s).SelectedItem;
                    objValue.Display = objAudioQueue.DisplaySurah;
                    objValue.Value = objAudioQueue.SurahId.ToString();
                    // Key carries the queue entry's reciter key, so the caller knows which
                    // recitation was chosen.
                    objValue.Key = objAudioQueue.ReciterKey;
                }
                else if (enmSearchType == EnmSearchType.Hadith)
                {
                    Hadiths objhadith = (Hadiths)((ListView)s).SelectedItem;
                    objValue.Display = objhadith.InfoHadithEn.ToString();
                    objValue.Value = objhadith.HadithId.ToString();
                }
                // SetResult, not TrySetResult, so this must run before ClosePopUp. ClosePopUp's
                // TrySetResult then leaves this result in place.
                taskCompletionSource.SetResult(objValue);

                ClosePopUp();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Filters the bound list by case-insensitive substring matches over several text fields.
        /// Only the first branch whose list is set runs. An empty or whitespace query restores the
        /// full list. Each non-empty query is appended to Actions.QuickSearchSearchText with a
        /// leading "{".
        /// </summary>
        void OnTextChanged(object s, TextChangedEventArgs e)
        {
            try
            {
                listGeneral.BeginRefresh();
                // AudioQueue is tested by type first because, after switching modes back and
                // forth, _lstLightSurah can also be set. Without this check, queue searches would
                // hit the surah list.
                if (enmSearchType == EnmSearchType.AudioQueue && _lstAudioQueue != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstAudioQueue;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        // A row matches if any non-empty field contains the query. Where is lazy,
                        // so the test runs whenever the list view enumerates the result, not at
                        // this line.
                        listGeneral.ItemsSource = _lstAudioQueue.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.SurahName) && t.SurahName.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.SurahNameEn) && t.SurahNameEn.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.ReciterEn) && t.ReciterEn.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.ReciterAr) && t.ReciterAr.ToLower().Contains(e.NewTextValue.ToLower())));
                    }
                }
                else if (_lstLightSurah != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstLightSurah;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        // Only Display and DisplayAr are null-checked in this filter. The meaning
                        // fields have ResStg.strHtmlNextLine removed before matching, so text
                        // split by that marker matches as if it were joined.
                        listGeneral.ItemsSource = _lstLightSurah.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))
                        || t.SurahName.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.SurahNameEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateAr.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.MeaningEn.ToLower().Replace(ResStg.strHtmlNextLine, string.Empty).Contains(e.NewTextValue.ToLower())
                        || t.MeaningEnEx.ToLower().Replace(ResStg.strHtmlNextLine, string.Empty).Contains(e.NewTextValue.ToLower())
                        || t.Remarks.ToLower().Contains(e.NewTextValue.ToLower()));
                    }
                }
                else if (_lstLightJuzHizb != null)
                {
                    // Checked before the plain juz list, so for AyatListJuzHizb, which sets both
                    // lists, searches cover the rows OptionHizb built, with their rewritten
                    // Display.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstLightJuzHizb;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        listGeneral.ItemsSource = _lstLightJuzHizb.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))
                        || t.JuzName.ToLower().Contains(e.NewTextValue.ToLower()) || t.JuzNameEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateAr.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.MeaningEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.MeaningEnEx.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.Remarks.ToLower().Contains(e.NewTextValue.ToLower()) || t.Info.ToLower().Contains(e.NewTextValue.ToLower()));
                    }
                }
                else if (_lstLightJuz != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstLightJuz;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        listGeneral.ItemsSource = _lstLightJuz.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower()))
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))
                        || t.JuzName.ToLower().Contains(e.NewTextValue.ToLower()) || t.JuzNameEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateAr.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.AlternateEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.MeaningEn.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.MeaningEnEx.ToLower().Contains(e.NewTextValue.ToLower())
                        || t.Remarks.ToLower().Contains(e.NewTextValue.ToLower()) || t.Info.ToLower().Contains(e.NewTextValue.ToLower()));
                    }
                }
                else if (_lstAyat != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstAyat;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        // The outer parentheses group both tests, so a row matches on either its
                        // Display or its DisplayAr.
                        listGeneral.ItemsSource = _lstAyat.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower())
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))));
                    }
                }
                else if (_lstKeyValueDisplay != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = _lstKeyValueDisplay;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        listGeneral.ItemsSource = _lstKeyValueDisplay.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower())
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))));
                    }
                }
                else if (enmSearchType == EnmSearchType.Hadith && lstHadithsLight != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        listGeneral.ItemsSource = lstHadithsLight;
                    }
                    else
                    {
                        Actions.QuickSearchSearchText.Append("{" + e.NewTextValue);
                        listGeneral.ItemsSource = lstHadithsLight.Where(t =>
                        (!string.IsNullOrEmpty(t.Display) && t.Display.ToLower().Contains(e.NewTextValue.ToLower())
                        || (!string.IsNullOrEmpty(t.DisplayAr) && t.DisplayAr.ToLower().Contains(e.NewTextValue.ToLower()))));
                    }
                }
                listGeneral.EndRefresh();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Closing through the button completes the task with an empty KeyValueDisplay unless an
        /// item was already chosen.
        /// </summary>
        void ClosePopUpClicked(object s, EventArgs e)
        {
            try
            {
                ClosePopUp();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the pop-up is closed only through
        /// ClosePopUp and the awaiting caller gets an empty result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                ClosePopUp();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
            return true;
        }

        /// <summary>
        /// TrySetResult keeps any selection already set and otherwise completes with an empty
        /// KeyValueDisplay, so awaiting callers never hang. Being async void, its callers continue
        /// before the page is removed, and removal errors are only logged here.
        /// </summary>
        private async void ClosePopUp()
        {
            try
            {
                taskCompletionSource?.TrySetResult(new KeyValueDisplay());
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Shows the heading info text for five seconds. It does nothing when there is no info text
        /// or a note is already showing. Returning false from the timer callback makes it fire only
        /// once.
        /// </summary>
        void ImageButtonClicked(object s, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(strHeadingDescInfo) && _blnIsNote == false)
                {
                    _blnIsNote = true;
                    lblHeadingDescInfo.Text = strHeadingDescInfo;
                    lblHeadingDescInfo.IsVisible = true;

                    Actions.SAction(screen, ActionType.Info, ResStg.strHeadingDesc, ActionSubType.Show);

                    Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                    {
                        _blnIsNote = false;
                        lblHeadingDescInfo.IsVisible = false;
                        return false;
                    });
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles a user change of audio mode. It logs the old and new mode, then rebinds either
        /// the favourites queue or the surah list and switches enmSearchType, so that SelectItem
        /// and OnTextChanged use the matching branch. The mode comes from the ClassId of the
        /// checked radio button.
        /// </summary>
        void rdGrpMode_CheckedChanging(object s, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            if (_blndoNotRaiseEvents == false)
            {
                try
                {
                    if (e != null && e.CurrentItem != null)
                    {
                        // The stored mode is only read for the log entry; this handler does not
                        // write the new mode to settings.
                        string prevState = CommonUtilities.GetSettings(ResStg.strAudioMode, ResStg.strAudioModeSurah);

                        string state = ((Element)e.CurrentItem).ClassId;

                        Actions.SAction(screen, ActionType.Settings, null, ActionSubType.AudioMode, state, prevState);

                        lblReciterOption.IsVisible = true;
                        stkAudioQueueEmpty.IsVisible = false;
                        if (state == ResStg.strAudioModeQueue)
                        {
                            _objData = DalUser.GetDbUser.GetFavouriteAudio();
                            _lstAudioQueue = _objData as List<AudioQueue>;
                            enmSearchType = EnmSearchType.AudioQueue;
                            listGeneral.ItemsSource = _lstAudioQueue;
                            lblReciterOption.IsVisible = false;
                            // Here the empty-queue notice also shows when the favourites lookup
                            // returns null, not only when it returns an empty list.
                            if (_lstAudioQueue == null || _lstAudioQueue.Count == 0)
                            {
                                stkAudioQueueEmpty.IsVisible = true;
                            }
                        }
                        else
                        {
                            string _reciter = Utilities.GetAudioVoiceSetting();
                            lblReciterOption.Text = Utilities.GetReciterNameDisplay(_reciter);

                            // The surah list is fetched again, and each surah's Info is set to the
                            // current reciter so that SelectItem returns it as Key.
                            _objData = UI.SurahList.GetSurahs();
                            _lstLightSurah = _objData as List<Surah>;
                            enmSearchType = EnmSearchType.AudioSurah;
                            foreach (Surah item in _lstLightSurah)
                            {
                                item.Info = _reciter;
                            }
                            listGeneral.ItemsSource = _lstLightSurah;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
                }
            }
        }

        /// <summary>
        /// Checks the radio button whose ClassId equals the given mode, with the flag raised so the
        /// change handler ignores it. If no button matches, nothing changes. The catch clears the
        /// flag so a failure cannot leave user changes suppressed.
        /// </summary>
        void AudioMode(SfRadioGroup group, string item)
        {
            try
            {
                foreach (var child in group.GetChildren())
                {
                    var button = child as SfRadioButton;
                    if (button != null && button.ClassId == item)
                    {
                        _blndoNotRaiseEvents = true;
                        button.IsChecked = true;
                        _blndoNotRaiseEvents = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                _blndoNotRaiseEvents = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Logs the toggle, then rebuilds the juz rows for the new toggle state.
        /// </summary>
        void tglHizb_Toggled(object s, ToggledEventArgs e)
        {
            try
            {
                Actions.SAction(screen, ActionType.Settings, null, ActionSubType.ShowHizb);

                OptionHizb();
            }
            catch (Exception ex)
            {
                _blndoNotRaiseEvents = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rebuilds the visible juz rows from the toggle. With the toggle off, only juz-start rows
        /// are kept and they show DisplayEx1. With it on, every row is kept: juz starts show
        /// DisplayEx2 and the others DisplayEx1. For example, rows with IsParaStart 1, 0, 0, 1 give
        /// two rows when off and four when on. Display is overwritten on the Juz objects
        /// themselves, so _lstLightJuz sees the same text.
        /// </summary>
        void OptionHizb()
        {
            try
            {
                if (_lstLightJuz != null)
                {
                    var tmpLstJuz = new List<Juz>();
                    foreach (Juz item in _lstLightJuz)
                    {
                        // Clearing AppearingDone lets viewCell_Appearing colour the juz-start rows
                        // again after each rebuild.
                        item.AppearingDone = false;
                        if (item.IsParaStart == 1 && tglHizb.IsToggled == false)
                        {
                            item.Display = item.DisplayEx1;
                            tmpLstJuz.Add(item);
                        }
                        else if (item.IsParaStart == 1 && tglHizb.IsToggled == true)
                        {
                            item.Display = item.DisplayEx2;
                            tmpLstJuz.Add(item);
                        }
                        else if (item.IsParaStart != 1 && tglHizb.IsToggled == true)
                        {
                            item.Display = item.DisplayEx1;
                            tmpLstJuz.Add(item);
                        }
                    }
                    // Bound and stored together so that OnTextChanged searches exactly the rows
                    // now shown.
                    listGeneral.ItemsSource = _lstLightJuzHizb = tmpLstJuz;
                }
            }
            catch (Exception ex)
            {
                _blndoNotRaiseEvents = false;
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// While the hizb toggle is on, gives each juz-start row the accent background the first
        /// time it appears. AppearingDone stops this from repeating for the same item until
        /// OptionHizb clears it. With the toggle off, no row is coloured.
        /// </summary>
        void viewCell_Appearing(object s, EventArgs e)
        {
            try
            {
                if (tglHizb.IsToggled)
                {
                    var _viewCell = s as ViewCell;
                    if (_viewCell != null && _viewCell.BindingContext != null)
                    {

                        var _detailNotes = _viewCell.BindingContext as Juz;

                        if (_detailNotes != null && _detailNotes.AppearingDone == false && _detailNotes.IsParaStart == 1)
                        {
                            // If no StackLayout is found under that name, the colour is skipped,
                            // but the item is still marked as done.
                            var _stkJuz = _viewCell.FindByName(ResStg.strTableItemJuz) as StackLayout;
                            if (_stkJuz != null)
                            {
                                _stkJuz.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(ResStg.AccentColor));
                            }

                            _detailNotes.AppearingDone = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }

        //Action indicator
        void ActionIndicator(bool blnVisible)
        {
            try
            {
                // Visibility and spinning are always set to the same value.
                iActivity.IsVisible = iActivity.IsRunning = blnVisible;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod());
            }
        }
        #endregion
    }
}
