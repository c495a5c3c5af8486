// Fields of pages and controls that build their views in code (their InitializeComponent / InitializeComponent2 /
// BuildLayout assigns them) and of the closures their item templates are built by.
using Xamarin.Forms;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    public partial class Tasbeeh
    {
        private ImageButtonCustom autoRunButton;
        private ImageButtonCustom favouriteButton;
        private ImageButtonCustom helpButton;
        private Switch autoRunSwitch;
        private Button closeMenuButton;
        private StackLayoutCustom emptyStateStack;
        private StackLayoutCustom listStack;
        private Label headerLabel;
        private ListViewCustom tasbeehList;

        private sealed partial class ArgumentsClosure
        {
            internal object[] Arguments;
            internal Tasbeeh Owner;
        }
    }

    public partial class HijriCalendar
    {
        private ChoicesGroup AdjustmentChoices;
        private LabelDescription AdjustmentNotice;
        private ImageButtonCustom BackButton;
        private Syncfusion.SfCalendar.XForms.SfCalendar Calendar;
        private ScrollView CalendarScroll;
        private StackLayout ContentStack;
        private Label DateLabel;
        private Label FooterLabel;
        private Label FooterNoteLabel;
        private Label GregorianDayLabel;
        private Label HeaderLabel;
        private StackLayoutCustom HeaderStack;
        private Label HijriDayLabel;
        private StackLayoutCustom MonthStack;
        private Label MonthTitleLabel;
        private Label SelectedDateLabel;
        private ListViewCustom SettingsList;
        private Label TodayLabel;
        private Label WeekLabel;

        private sealed partial class CellBuilder
        {
            internal HijriCalendar Owner;
        }
    }

    public partial class HadithsList
    {
        private sealed partial class ClosureScope
        {
            internal object[] Ancestors;
            internal HadithsList Owner;
        }
    }

    public partial class Audio
    {
        private sealed partial class AudioCapture
        {
            internal Audio Owner;
        }
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class RecentsView
    {
        private Image badgeIcon;
        private ActivityIndicator bookmarkLoader;
        private StackLayout contentPanel;
        private StackLayout contentStack;
        private StackLayout countPanel;
        private StackLayout emptyPanel;
        private StackLayout expandPanel;
        private Switch expandSwitch;
        private Image firstIcon;
        private Label headerLabel;
        private StackLayout listPanel;
        private Image primaryBadge;
        private ActivityIndicator primaryLoader;
        private Image secondaryBadge;

        private sealed partial class RecentsClosure
        {
            internal RecentsView Owner;
        }
    }

    public partial class AudioPlayerCustom
    {
        private ImageButtonCustom autoPlayButton;
        private ImageButtonCustom ayatActionButton;
        private LabelCustom ayatBadge;
        private Image ayatIcon;
        private ActivityIndicator busyIndicator;
        private StackLayout controlsStack;
        private LabelDescription descriptionLabel;
        private StackLayoutCustom dividerLayout;
        private ImageButtonCustom downloadButton;
        private ImageButtonCustom expandButton;
        private StackLayout expandedPanel;
        private ImageButtonCustom favouriteButton;
        private ActivityIndicator loadingIndicator;
        private ImageButtonCustom nextButton;
        private ImageButtonCustom playAyatButton;
        private ImageButtonCustom playButton;
        private ImageButtonCustom playSurahButton;
        private Image playSurahIcon;
        private Label positionLabel;
        private Slider positionSlider;
        private StackLayout progressStack;
        private Label reciterNameLabel;
        private ImageButtonCustom repeatButton;
        private ImageButtonCustom replayButton;
        private StackLayout rootStack;
        private ImageButtonCustom shuffleButton;
        private ImageButtonCustom speedButton;
        private ImageButtonCustom stopButton;
        private Label surahNameLabel;
        private Label titleLabel;
    }
}
