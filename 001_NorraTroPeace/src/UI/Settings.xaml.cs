// The Settings page's constructor (nothing else builds the page: its views come from Settings.xaml), the state its
// partial files use and none declares, and the fields of the closure its switch handlers run in.
using System;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    public partial class Settings
    {
        /// <summary>
        /// InitializeComponent has to run first, because it creates the views from Settings.xaml
        /// that the later calls and the handlers in the other partial files use.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
            // The page's automation id is set to a string read from the localized resources
            // through the string table.
            Code.Utilities.SetPageAutomationId(this, Code.Utilities.GetResourceLng(StringTable.MD(), StringTable.GetString18()));
            Code.Utilities.ApplyTabIconAndTitle(this);
        }

        private double CurrentScrollY;
        private int DisplayType;
        private bool IsImportState;
        // the page's handlers ask under these names whether RefreshSettingsView has loaded the views (it sets isLoaded)
        private bool IsLoaded => isLoaded;
        private bool IsPopupHelperVisible;
        private bool IsRightHandDirection;
        private bool IsRoadSetings;
        private bool IsRorsSurah;
        private bool IsThemeChanging;
        private bool _IsClosing;
        private bool _IsMenuLoading;
        private bool _IsPageLoaded => isLoaded;
        private bool _IsThemeChanged;
        private bool _IsToggling;
        private const double _LyricsStepSize = 1;
        private int _MultiReciterType;
        private double _myPreviousPosition;
        private const double _step = 1;
        /// <summary>
        /// Aliases isLoaded, so OnFontSizeChanged ignores slider events until the page has loaded.
        /// </summary>
        private bool allowEvent => isLoaded;
        private double contentTop;
        private bool hasPendingChange;
        private bool isBusy;
        private bool isLoaded;
        private bool isLoadingPickers;
        private bool isPageLoad => isLoaded;
        private bool isPickerLoading;
        private bool isPopulatingPickers;
        private bool isProcessing;
        private bool isReloading;
        private bool isSettingsLaunch;
        private bool isSettingsLoading;
        private bool isUpdatingSliders;
        /// <summary>
        /// The single-job lock for the ShowBusyThen handlers. It is set before a job is queued and
        /// cleared in their catch blocks.
        /// </summary>
        private bool lvOn;
        private bool messageSent;
        private double pendingValue;
        private bool qv;
        private int refreshTicksLeft;
        private bool refreshTimerRunning;
        private int resendSecondsLeft;
        private int retrySecondsLeft;
        private bool skipEnterAction;
        /// <summary>
        /// The slider snap step. With 1, font sizes are whole numbers.
        /// </summary>
        private const double stepFrequency = 1;
        /// <summary>
        /// True while isUpdatingSliders is set.
        /// </summary>
        private bool suppressColorChange => isUpdatingSliders;
        private int themeBlue;
        private int themeGreen;
        private int themeRed;
        private bool uiReady;
        private bool FromInitializeComponent;

        private sealed partial class SwitchHandlers
        {
            internal object Sender;
            internal ToggledEventArgs Args;
        }
    }
}
