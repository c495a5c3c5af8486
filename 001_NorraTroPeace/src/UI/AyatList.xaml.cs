// The reading page's own members that its partial files use and none declares: its constructor (the callers'
// arguments: the screen it is opened from, the surah or juz, whether a juz, the hizb quarter or page to open at,
// the ayat to open at, the saved reading state of a recent, the recent's id), what it does on appearing, and its
// state and view fields (the views are looked up by BindControls after the .xaml loads; the ones it doesn't look up
// are made here and stay off the screen).
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Syncfusion.SfRadialMenu.XForms;

namespace NorraTro.Peace.UI
{
    public partial class AyatList
    {
        /// <summary>
        /// Order matters here. configs and recentId are stored first, so every method called below
        /// already sees the caller's values. BindControls must run before the item template is set,
        /// because that step dereferences ayatListView. cmbYourBookmark, and actionPicker with it,
        /// stays null while Reinitialize runs. A recentId of -1 and configs of null are the
        /// defaults when a caller passes neither.
        /// </summary>
        public AyatList(Defaults.Screen screen, int titleId, bool isJuz, int ayatOpenParentId, int openAyatId, string configs = null, int recentId = -1)
        {
            this.configs = configs;
            this.recentId = recentId;
            BindControls();
            // Looked up before Reinitialize, so this panel and the switches below are already set
            // when Reinitialize runs.
            stackSettingsAutoScroll = this.FindByName<StackLayout>("stackSettingsAutoScroll");
            // the reading options' switches (the .xaml holds them under the code's names)
            swUseJustifiedAyatText = this.FindByName<Switch>("swUseJustifiedAyatText");
            swShowPageFrame = this.FindByName<Switch>("swShowPageFrame");
            swAyatSearchArabic = this.FindByName<Switch>("swAyatSearchArabic");
            swRecitationMark = this.FindByName<Switch>("swRecitationMark");
            swtButtonShowHide = this.FindByName<Switch>("swtButtonShowHide");
            swtLandscape = this.FindByName<Switch>("swtLandscape");
            Reinitialize();
            // Found under the .xaml name ayatMenuCombo, not under the field's own name.
            cmbYourBookmark = this.FindByName<PickerCustom>("ayatMenuCombo");
            // the continuous-reading list shows each ayat with the cell DisplayClosure builds
            var display = new DisplayClosure { Page = this, Items = new object[] { ayatListView, this } };
            // ayatListView must already be set by BindControls at this point. DataTemplate calls
            // BuildViewCell each time the list needs a new cell.
            ayatListView.ItemTemplate = new DataTemplate(display.BuildViewCell);
            // Runs after the item template is in place. Only titleId, isJuz, ayatOpenParentId and
            // openAyatId come from the caller; the three literal flags are the same for every
            // construction.
            SetupPage(titleId, isJuz, ayatOpenParentId, false, openAyatId, true, false);
            // Records entering the page as the last step, passing the source screen as its enum
            // name and titleId as text.
            Quran.SAction(Defaults.Screen.Ayat, false, Defaults.ActionSubType.Enter, screen.ToString(), titleId.ToString());
        }

        /// <summary>
        /// base.OnAppearing runs outside the try. The isReady guard limits the saved-state restore
        /// to the first appearance of each page instance, even though OnAppearing runs every time
        /// the page shows again. The flag is set before the restore, so a restore that throws is
        /// logged and not retried on a later appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!isReady)
                {
                    isReady = true;
                    RestoreScrollState(ParseSavedState());
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        private sealed partial class DisplayClosure
        {
            /// <summary>
            /// The page whose cells BuildViewCell builds; the constructor sets it once.
            /// </summary>
            internal AyatList Page;
            /// <summary>
            /// Filled by the constructor with the continuous-reading list at index 0 and this page
            /// at index 1.
            /// </summary>
            internal object[] Items;
        }

        /// <summary>The mark that starts each line of a list in the page's messages.</summary>
        private static string GetListBullet()
        {
            // Two characters, U+2022 and a space, so the item text can follow the bullet directly.
            return "\u2022 ";
        }

        private const int ActionCooldownSeconds = 2;
        private int AddToRecent_Juz;
        /// <summary>
        /// nameof gives the text AyatList at compile time and follows any rename of the class.
        /// </summary>
        private const string AppVersionTying = nameof(AyatList);
        private int CurrentAyatKeyId;
        private int CurrentHizbQuarterId;
        private int CurrentJuzId;
        private int CurrentPageNo;
        private int CurrentSurahId;
        private const double DefaultCharacterSpacing = 0;
        private const int DefaultScrollSpeed = 5;
        /// <summary>
        /// Compared with the Code.Defaults.ChoiceTitleKey constants in FormatNumber and
        /// GetFontTitle. A null value matches none of them: FormatNumber then takes the reversing
        /// branch when converting right-to-left with major version 7 or more, and the plain mapping
        /// otherwise.
        /// </summary>
        private string FontChoice;
        private string FontFamilyName;
        private const int FontSizeReduction = 4;
        /// <summary>
        /// HideAllLabels and the five per-section flags all start false. The panel handlers change
        /// them and call RefreshList(true) after each change.
        /// </summary>
        private bool HideAllLabels;
        private bool HideFifthLabel;
        private bool HideFourthLabel;
        private bool HideSecondLabel;
        private bool HideThirdLabel;
        private bool HideTopLabel;
        private bool IsListViewLoaded;
        private bool IsScrollPaused;
        private string JuzDisplayName;
        private int LabelFontSize;
        private string Language;
        private bool LastIndexFromTranslation;
        /// <summary>
        /// default(DateTime), which is DateTime.MinValue, until it is assigned; the same holds for
        /// NewDownTime and the other DateTime fields.
        /// </summary>
        private DateTime LoadedAt;
        private int Max_Scroll_Spped => scrollIntervalTimerThreshold; // the auto-scroll interval's bounds LoadSettings sets
        /// <summary>
        /// Both bounds are read-only views, so changing them means assigning
        /// scrollIntervalTimerParkingPeriod or scrollIntervalTimerThreshold.
        /// </summary>
        private int Min_Scroll_Spped => scrollIntervalTimerParkingPeriod;
        private DateTime NewDownTime;
        private ObservableCollection<NorraTro.Peace.Models.Ayat> PageAyats;
        private ObservableCollection<NorraTro.Peace.Models.Ayat> PageAyatsAll;
        private const int ScrollCountThreshold = 3;
        private const int ScrollPauseActionInterval = 2;
        private bool ShowBottomPanel;
        private bool ShowPageFrame;
        private double SpanCharacterSpacing;
        private int SpanFontSize;
        private string SurahDisplayName;
        private bool UW;
        // the row each auto-scroll tick scrolls to: the one after the first shown
        private int UY => Math.Max(0, (IsContinuousReading() ? ayatListView : ayatListView2).FirstVisibleItemLvc) + 1;
        private StackLayout VA;
        private Label VE;
        private PickerCustom VI;
        private Grid VJ;
        private StackLayout VK;
        private Span VL;
        private Label VM;
        private StackLayout VN;
        private Grid VO;
        private StackLayout VR;
        private ImageButtonCustom VU;
        private StackLayout VV;
        private StackLayout VW;
        private StackLayout VX;
        private StackLayout VY;
        private StackLayout VZ;
        private Label Va;
        private Label Vf;
        private PickerCustom Vh;
        private Span Vk;
        private Span Vl;
        private StackLayout Vn;
        private ButtonCustom Vo;
        private ButtonCustom Vp;
        private Switch Vr;
        private ActivityIndicator Vs;
        private FlexLayout Vu;
        private Switch Vv;
        private Switch Vw;
        private Switch Vx;
        private Switch Vy;
        private Switch Vz;
        private Label WB;
        private Label WC;
        private Label WF;
        private Label WG;
        private SfRadialMenu WI;
        private ImageButtonCustom Wa;
        private Label Wb;
        private Image Wi;
        private StackLayout accentView1 = new StackLayout();
        private StackLayout accentView2 = new StackLayout();
        private bool actionDoubledFlag;
        private PickerCustom actionPicker => cmbYourBookmark; // the ayat menu's picker, read under both names
        private Switch allHideSwitch = new Switch();
        private Label arabicLabel;
        /// <summary>
        /// OnAudioToggleClicked reads its IsVisible and SetAudioVisible writes it. It has no
        /// initializer here; if it is null, those handlers end in their catch and log the
        /// exception.
        /// </summary>
        private AudioPlayerController audioPlayer;
        private int audioSecondsPosition;
        private int auditValue;
        private StackLayout autoScrollPanel = new StackLayout();
        private int autoScrollStep;
        private System.Timers.Timer autoScrollTimer;
        private Label ayatCountLabel = new Label();
        private int ayatIdStart;
        private StackLayout ayatLayout = new StackLayout();
        private ListViewCustom ayatListView;
        private ListViewCustom ayatListView2;
        private StackLayout bookmarkOffView = new StackLayout();
        private StackLayout bookmarkOnView = new StackLayout();
        private StackLayout bookmarkPanel = new StackLayout();
        private int bookmarkSurahId;
        private StackLayout bottomPanel;
        private Button btnNext = new Button();
        private Button btnNextAyat = new Button();
        private Button btnPrevious = new Button();
        private Button btnPreviousAyat = new Button();
        private ImageButtonCustom btnSettingTitleCheap = new ImageButtonCustom();
        private ImageButtonCustom btnSettingTitleHafs = new ImageButtonCustom();
        private ImageButtonCustom btnSettingTitleOther = new ImageButtonCustom();
        private ImageButtonCustom btnSettingTitleUthmani = new ImageButtonCustom();
        private Label centerLabel;
        /// <summary>
        /// Hidden from creation, like pwIndex, rather than left at the default visibility of the
        /// other views made here.
        /// </summary>
        private StackLayout chpActions = new StackLayout { IsVisible = false };
        private Button closeButton;
        /// <summary>
        /// Null until the constructor's lookup after Reinitialize.
        /// </summary>
        private PickerCustom cmbYourBookmark;
        private string configs;
        private StackLayout contentLayout;
        private Label counterLabel;
        private Defaults.EnmActionType currentActionType;
        private int currentAyatNumber;
        private int currentIndex;
        // the auto-scroll's interval and step, read by ToggleAutoScroll/ChangeScrollSpeed under the names LoadSettings sets them
        private int current_Scroll_Spped { get => scrollIntervalTime; set => scrollIntervalTime = value; }
        private int current_Scroll_Step => scrollIntervalTimer;
        private StackLayout darkThemeView = new StackLayout();
        private Label debugDetailsLabel = new Label();
        private Label debugLabel = new Label();
        private Label debugSummaryLabel = new Label();
        /// <summary>
        /// The id text GetAyatIdFromArgs falls back to for events that are not taps; it reads 0
        /// unless assigned.
        /// </summary>
        private int defaultAyatId;
        private Label detailLabel;
        private string deviceMode;
        private int firstAyatNumber;
        /// <summary>
        /// Written from ayatListView2.FirstVisibleItemLvc by each hide handler and by
        /// ToggleAllPanels, just before RefreshList(true).
        /// </summary>
        private int firstVisibleIndex;
        private ObservableCollection<AyatFlex> flexItems;
        /// <summary>
        /// Readonly instance fields rather than constants; the values 22 and 16 are fixed once the
        /// page is constructed.
        /// </summary>
        private readonly int fontSizeMedium = 22;
        private readonly int fontSizeSmall = 16;
        private StackLayout footerLayout;
        private Label footnoteLabel;
        private int fromAyatIdList;
        private Grid grdRecitation = new Grid();
        private double headerHeight;
        private StackLayout headerLayout;
        private Label headingLabel;
        private double heightButtonTitle;
        private int hideCountdown;
        /// <summary>
        /// Five seconds, separate from the 7 that ShowMessage puts into hintSecondsLeft.
        /// </summary>
        private const int hideDelaySeconds = 5;
        private ImageButtonCustom hintButton;
        private Frame hintFrame = new Frame();
        private DateTime hintHiddenAt;
        private Label hintLabel;
        /// <summary>
        /// Reset to 7 by every ShowMessage call.
        /// </summary>
        private int hintSecondsLeft;
        private Image imgScrollIndicator = new Image();
        private StackLayout imgScrollSave = new StackLayout();
        private Image imgToggle = new Image();
        /// <summary>
        /// Has the same (bool, Point, bool) shape as radialMenuState, us and lastLightBlock; only
        /// lastLightBlock names its items.
        /// </summary>
        private (bool, Point, bool) indexButtons;
        private bool isAlternateMode;
        private bool isAutoScrollActive;
        private bool isAyatList;
        private bool isBackHandled;
        private int isJuzEnd;
        private bool isLongPressActive;
        private bool isPanelVisible;
        private bool isPlaybackActive;
        private bool isRadialMenuOpen;
        /// <summary>
        /// Set true by the first OnAppearing, before the saved state is restored.
        /// </summary>
        private bool isReady;
        private bool isRefreshQueued;
        private bool isScrollPaused;
        private int isSurahEnd;
        private bool isTaskRunning;
        private bool isTimerRunning;
        private int juzId;
        private int juzPageTotal;
        private StackLayout juzPanel;
        private string juzTitle;
        private bool kissHomeExitFunction;
        private int lastAyatNumber;
        private DateTime lastButtonsShown;
        private DateTime lastCalledTime;
        private int lastJuzScrolledTo;
        private (bool isSet, Point yNegative, bool showVolume) lastLightBlock;
        private int lastPageScrolledTo;
        private int lastSurahScrolledTo;
        private Label lblArHeaderData = new Label();
        private Label lblResumeNote = new Label();
        private Label leftLabel;
        private StackLayout lightThemeView = new StackLayout();
        private ActivityIndicator loadingIndicator = new ActivityIndicator();
        private ImageButtonCustom mainIconButton;
        private Label messageLabel;
        private ImageButtonCustom modeButton;
        private Grid navigationButtons = new Grid();
        private StackLayout navigationPanel;
        private ImageButtonCustom nextButton;
        private FrameCustomNumberLight numberFrame;
        private Label numberLabel;
        private ImageButtonCustom overlayIconButton;
        private StackLayout overlayPanel;
        private string pausedScrollKey;
        private string pausedStatusQ;
        private ListViewCustom pickerColorList = new ListViewCustom();
        private string playbackText;
        private System.Timers.Timer playbackTimer;
        private ImageButtonCustom previousButton;
        /// <summary>
        /// Created hidden here, while radialMenu reads WI, which has no initializer in this class.
        /// </summary>
        private SfRadialMenu pwIndex = new SfRadialMenu { IsVisible = false };
        private const int qB = 2;
        /// <summary>
        /// Reads the same SfRadialMenu object as WI, under a second name.
        /// </summary>
        private SfRadialMenu radialMenu => WI;
        private (bool, Point, bool) radialMenuState;
        private int radialMenuTapCount;
        private System.Timers.Timer radialMenuTimer;
        private StackLayout readingLinePanel = new StackLayout();
        private string readingMode;
        /// <summary>
        /// -1 when the caller passes no recent's id, which is the constructor's default.
        /// </summary>
        private int recentId;
        private int resumeFocusId;
        private Label rightLabel;
        private int scrollEventCount;
        private bool scrollFlag;
        private int scrollInterval;
        /// <summary>
        /// These four are the backing fields for the scroll aliases above. scrollIntervalTime is
        /// read and written through current_Scroll_Spped, and scrollIntervalTimer is read through
        /// current_Scroll_Step. The parking period is read through Min_Scroll_Spped and the
        /// threshold through Max_Scroll_Spped.
        /// </summary>
        private int scrollIntervalTime;
        private int scrollIntervalTimer;
        private int scrollIntervalTimerParkingPeriod;
        private int scrollIntervalTimerThreshold;
        /// <summary>
        /// Replaced only by OnScrollOffsetChanged, when Code.Utilities.A's first result item is
        /// true; it is 0 until then.
        /// </summary>
        private double scrollOffset;
        /// <summary>
        /// Also read under the name txtScroll.
        /// </summary>
        private AppTimer scrollTimer;
        private ImageButtonCustom secondIconButton;
        /// <summary>
        /// A read-only view of currentActionType; assign currentActionType to change it.
        /// </summary>
        private Defaults.EnmActionType selectedActionType => currentActionType;
        private int selectedPage;
        private string settingBoxNameUthmani;
        /// <summary>
        /// Must be non-null before FormatNumber takes its right-to-left branch. If it is null,
        /// Contains throws and the catch returns the plain number text.
        /// </summary>
        private string settingsVersionText;
        private StackLayout stackArHeader = new StackLayout();
        private StackLayout stackSettingsAutoScroll;
        private string subTag;
        private Label subtitleLabel;
        private int surahAyatTotal;
        private Label surahInfoLabel = new Label();
        private int surahPageTotal;
        private Label surahSummaryLabel = new Label();
        private string surahTitle;
        private Switch swAutoplayNext = new Switch();
        private Switch swAyatSearchArabic;
        private Switch swRecitationMark;
        private Switch swShowPageFrame;
        private Switch swUseJustifiedAyatText;
        private Switch swtButtonShowHide;
        private Switch swtLandscape;
        private Switch taskSwitch = new Switch();
        private StackLayout themedView1 = new StackLayout();
        private StackLayout themedView10 = new StackLayout();
        private StackLayout themedView11 = new StackLayout();
        private StackLayout themedView12 = new StackLayout();
        private StackLayout themedView13 = new StackLayout();
        private StackLayout themedView14 = new StackLayout();
        private StackLayout themedView15 = new StackLayout();
        private StackLayout themedView16 = new StackLayout();
        private StackLayout themedView17 = new StackLayout();
        private StackLayout themedView18 = new StackLayout();
        private StackLayout themedView19 = new StackLayout();
        private StackLayout themedView2 = new StackLayout();
        private StackLayout themedView20 = new StackLayout();
        private StackLayout themedView21 = new StackLayout();
        private StackLayout themedView22 = new StackLayout();
        private StackLayout themedView23 = new StackLayout();
        private StackLayout themedView24 = new StackLayout();
        private StackLayout themedView25 = new StackLayout();
        private StackLayout themedView26 = new StackLayout();
        private StackLayout themedView3 = new StackLayout();
        private StackLayout themedView4 = new StackLayout();
        private StackLayout themedView5 = new StackLayout();
        private StackLayout themedView6 = new StackLayout();
        private StackLayout themedView7 = new StackLayout();
        private StackLayout themedView8 = new StackLayout();
        private StackLayout themedView9 = new StackLayout();
        private Label titleLabel;
        private int toAyatIdList;
        private Switch toggleSwitch = new Switch();
        private StackLayout toolbarLayout;
        private string translationCode;
        private Label translationLabel;
        private Label transliterationLabel;
        private string txtCurrentTime;
        private AppTimer txtScroll => scrollTimer; // the scroll timer LoadSettings joins to OnAutoScrollTick
        private double uY;
        private Grid uZ;
        private bool ur;
        private (bool, Point, bool) us;
        private StackLayout uz;
        private StackLayout vA;
        private Switch vB;
        private StackLayout vC;
        private Button vD;
        private Button vE;
        private Button vF;
        private Button vG;
        private Button vH;
        private Button vI;
        private StackLayout vJ;
        private ImageButtonCustom vK;
        private Grid vL;
        private PickerCustom vN;
        private ImageButtonCustom vO;
        private ImageButtonCustom vP;
        private ImageButtonCustom vQ;
        private StackLayout vR;
        private Label vS;
        private StackLayout vT;
        private StackLayout vU;
        private ImageButtonCustom vV;
        private StackLayout vW;
        private ImageButtonCustom vX;
        private StackLayout vY;
        private Label va;
        private StackLayout vb;
        private Button vc;
        private Button vd;
        private Button ve;
        private StackLayout vf;
        private Button vg;
        private Button vh;
        private Button vi;
        private ImageButtonCustom vj;
        private FlexLayoutCustom vl;
        private StackLayout vm;
        private StackLayout vn;
        private StackLayout vo;
        private StackLayout vp;
        private StackLayout vq;
        private Label vr;
        private ImageButtonCustom vs;
        private StackLayout vt;
        private ImageButtonCustom vu;
        private ImageButtonCustom vv;
        private ImageButtonCustom vx;
        private Image vy;
        private int CurrentJuz;
        private int activeSurahId;
        private string SelectedJuzRuku;
        private string SelectedSurahRuku;
        private bool isToggleBusy;
    }
}
