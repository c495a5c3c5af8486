/*
 * Manages the reader page's short-lived UI state. It toggles a close button with a panel flag,
 * passes status messages to scroll-pause helpers, and fades a pair of layouts chosen by language
 * before moving the radial menu. It also scrolls one of two list views and steps two countdowns
 * that hide controls when they run out. The static fields belong to the type, so every AyatList
 * instance shares them and values set on one page carry over to the next. BindControls loads the
 * XAML and fills the control fields the other methods read, so it must run before them; most
 * methods catch their own exceptions, either silently or by writing a log entry.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.SfRadialMenu.XForms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        /// <summary>
        /// These fields are static, so a value set while one page is open is still in place when
        /// another AyatList instance reads it.
        /// </summary>
        internal static bool BismillahHeaderShown = false;
        internal static bool IsScrollPending = false;
        /// <summary>
        /// Starts at -1, below every list index.
        /// </summary>
        internal static int CurrentAyatIndex = -1;
        private static bool isPanelVisible2 = false;
        private static bool isScrolling = false;
        private static bool bottomSectionEnabled = false;
        private static bool extraSectionEnabled = false;
        private static bool isLayoutReady = false;
        private static string pendingText = string.Empty;
        private static bool isCountdownActive = false;
        internal static bool IsSheetOpen = false;
        /// <summary>
        /// Evaluated once when the type is initialised, which puts the timestamp qB seconds before
        /// that moment rather than at it; lastHighlightTime below starts the same way.
        /// </summary>
        private static DateTime lastPanelActivity = DateTime.UtcNow.AddSeconds(-qB);
        private static DateTime lastHighlightTime = DateTime.UtcNow.AddSeconds(-qB);
        internal static string SelectedAudioUrl = string.Empty;

        /// <summary>
        /// Sets ur and shows closeButton together; HidePanel clears both, so the flag and the
        /// button's visibility stay in step. The sender argument is not read.
        /// </summary>
        private void ShowPanel(object sender)
        {
            try
            {
                ur = true;
                closeButton.IsVisible = true;
            }
            catch
            {
            }
        }

        private void HidePanel(object sender)
        {
            try
            {
                ur = false;
                closeButton.IsVisible = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the message, paired with a fixed string table entry, to SendScrollPauseAction;
        /// HideStatus sends the same pair to ScheduleScrollPauseCheck instead.
        /// </summary>
        private void ShowStatus(object sender, string message)
        {
            try
            {
                SendScrollPauseAction(message, Localization.StringTable.aQF());
            }
            catch
            {
            }
        }

        private void HideStatus(object sender, string message)
        {
            try
            {
                ScheduleScrollPauseCheck(message, Localization.StringTable.aQF());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Retrying only calls UnsubscribeMessages, and any exception from it is ignored.
        /// </summary>
        private void OnRetryTapped(object sender)
        {
            try
            {
                UnsubscribeMessages();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Queues UpdateHighlightPositionAsync on the main thread, because it changes views, and
        /// returns without waiting for it. Errors inside the queued work surface after this method
        /// has returned, so the inner handler logs them; the outer handler covers only a failure
        /// while queuing.
        /// </summary>
        private bool StartUpdateHighlight()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await UpdateHighlightPositionAsync();
                    }
                    catch (Exception innerEx)
                    {
                        Code.Utilities.WriteLog(innerEx, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.aMe()), Localization.StringTable.aBU(), null, null, true, false, null, null);
                    }
                });
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.aMe()), Localization.StringTable.aBU(), null, null, true, false, null, null);
            }
            // False on every path, including after a logged failure.
            return false;
        }

        /// <summary>
        /// Fades one pair of layouts, then moves the radial menu WI to the point in us.Item2 when
        /// the ShowTopBar setting is on. The Ar language fades the toolbar and content layouts, and
        /// every other language fades the header and footer layouts. In each pair the first fade is
        /// started and not awaited while the second is awaited, so both run together and the
        /// repositioning waits only for the second.
        /// </summary>
        private async Task UpdateHighlightPositionAsync()
        {
            if (Language == Languages.Ar)
            {
                _ = Utilities.FadeToggleViewAsync(toolbarLayout, false, null, 4000, null);
                await Utilities.FadeToggleViewAsync(contentLayout, false, null, 4000, vu);
            }
            else
            {
                _ = Utilities.FadeToggleViewAsync(headerLayout, false, null, 4000, null);
                await Utilities.FadeToggleViewAsync(footerLayout, false, null, 4000, vu);
            }
            // Convert.ToBoolean parses the stored text and throws FormatException for anything
            // that is not a boolean string; that exception reaches the handler in
            // StartUpdateHighlight.
            bool showTopBar = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings("ShowTopBar", Localization.StringTable.GetString233()));
            // Both branches need WI visible, qn and us.Item1 true, and non-zero X and Y. This
            // branch runs when us.Item3 is false and lifts the point by the header height, so
            // us.Item2 at (120, 300) with a header 40 high gives (120, 260).
            if ((WI.IsVisible && qn && us.Item1 && us.Item2.X != 0 && us.Item2.Y != 0 && !us.Item3) && showTopBar)
            {
                uY = headerLayout.Height;
                // A view that has not been laid out yet reports a height of zero or -1, so a fixed
                // fallback is used; with it, (120, 300) becomes (120, 260.64).
                if (uY <= 0)
                {
                    uY = 39.36;
                }
                Point menuPoint = new Point(us.Item2.X, us.Item2.Y - uY);
                WI.Point = menuPoint;
            }
            else if ((WI.IsVisible && qn && us.Item1 && us.Item2.X != 0 && us.Item2.Y != 0) && showTopBar)
            {
                uY = headerLayout.Height;
                if (uY <= 0)
                {
                    uY = 39.36;
                }
                WI.Point = us.Item2;
            }
        }

        /// <summary>
        /// Scrolls only when isAlternateMode is on and UW is false; continuous reading scrolls
        /// ayatListView and any other mode scrolls ayatListView2, both to UY.
        /// </summary>
        private void ScrollToCurrentAyat()
        {
            try
            {
                if (isAlternateMode && !UW)
                {
                    if (IsContinuousReading())
                    {
                        ayatListView.ScrollToLvc(UY);
                    }
                    else
                    {
                        ayatListView2.ScrollToLvc(UY);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decrements hintSecondsLeft and returns true while it is above zero; the first call that
        /// finds it at zero or below hides numberFrame, shows hintButton and returns false.
        /// Starting at 3, three calls return true (3 to 2, 2 to 1, 1 to 0) and the fourth swaps the
        /// controls.
        /// </summary>
        private bool TryAdvanceCountdown()
        {
            try
            {
                if (hintSecondsLeft > 0)
                {
                    hintSecondsLeft--;
                    return true;
                }
                numberFrame.IsVisible = false;
                hintButton.IsVisible = true;
                return false;
            }
            catch (Exception ex)
            {
                // A failure also returns false, so a caller that repeats while this returns true
                // will stop.
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.aaG()), Localization.StringTable.aBU(), null, null, true, false, null, null);
                return false;
            }
        }

        /// <summary>
        /// Unlike TryAdvanceCountdown, this decrements before testing. With hideCountdown at 2, the
        /// first call leaves 1 and returns true; the second reaches 0, hides navigationPanel and
        /// juzPanel, clears isTimerRunning and isPanelVisible, and returns false. A starting value
        /// of 0 or less hides them on the first call.
        /// </summary>
        private bool TryDismissSheet()
        {
            try
            {
                hideCountdown--;
                if (hideCountdown <= 0)
                {
                    navigationPanel.IsVisible = false;
                    juzPanel.IsVisible = false;
                    isTimerRunning = false;
                    isPanelVisible = false;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.anw()), Localization.StringTable.aBU(), null, null, true, false, null, null);
                return false;
            }

        }

        /// <summary>
        /// Loads the page's XAML and then resolves each named element into a field; the lookups
        /// find nothing until LoadFromXaml has built the element tree, so the load must come first.
        /// Many field names differ from their XAML names (closeButton is the element named
        /// ManagerOutContainer, for example), so search the XAML by the quoted string, not by the
        /// field.
        /// </summary>
        private void BindControls()
        {
            AyatList Xam = this;
            Xam.LoadFromXaml(typeof(AyatList));

            uZ = Xam.FindByName<Grid>("anaGrid");
            uz = Xam.FindByName<StackLayout>("ayatStackLayout");
            VA = Xam.FindByName<StackLayout>("child1");
            Va = Xam.FindByName<Label>("ayatNoLabel");
            headerLayout = Xam.FindByName<StackLayout>("child3");
            secondIconButton = Xam.FindByName<ImageButtonCustom>("PreviousAyatButton");
            numberLabel = Xam.FindByName<Label>("scrollLink");
            titleLabel = Xam.FindByName<Label>("managerButton");
            subtitleLabel = Xam.FindByName<Label>("AyatIcon");
            translationLabel = Xam.FindByName<Label>("managerAyatIcon");
            VE = Xam.FindByName<Label>("BookmarkIcon");
            toolbarLayout = Xam.FindByName<StackLayout>("StackLayoutAyah");
            mainIconButton = Xam.FindByName<ImageButtonCustom>("NextAyatButton");
            Vf = Xam.FindByName<Label>("scrollNext");
            transliterationLabel = Xam.FindByName<Label>("managerBookmarkIcon");
            headingLabel = Xam.FindByName<Label>("managerScrollNext");
            arabicLabel = Xam.FindByName<Label>("bookmarkButton");
            Vh = Xam.FindByName<PickerCustom>("ayatSelectionCombo");
            VI = Xam.FindByName<PickerCustom>("ayaTranslationCombo");
            ayatListView = Xam.FindByName<ListViewCustom>("ayatListviewControl");
            // The only lookup whose element name comes from the string table rather than from a
            // literal.
            VJ = Xam.FindByName<Grid>(Localization.StringTable.aoG());
            ayatListView2 = Xam.FindByName<ListViewCustom>("ayatListviewManager");
            VK = Xam.FindByName<StackLayout>("StackLayoutWords");
            Vk = Xam.FindByName<Span>("ted");
            VL = Xam.FindByName<Span>("ar");
            Vl = Xam.FindByName<Span>("tra");
            VM = Xam.FindByName<Label>("managerIcon");
            // ShowPanel and HidePanel toggle this button's visibility.
            closeButton = Xam.FindByName<Button>("ManagerOutContainer");
            VN = Xam.FindByName<StackLayout>("managerStackLayout");
            Vn = Xam.FindByName<StackLayout>("StackLayousManager");
            VO = Xam.FindByName<Grid>("wordSection");
            Vo = Xam.FindByName<ButtonCustom>("translationDownloadManagerButton");
            overlayIconButton = Xam.FindByName<ImageButtonCustom>("SpeechEditorButton");
            Vp = Xam.FindByName<ButtonCustom>("applyUnicodeButton");
            audioPlayer = Xam.FindByName<AudioPlayerController>("AudioPlayerController");
            navigationPanel = Xam.FindByName<StackLayout>("FastReadSliderContainer");
            VR = Xam.FindByName<StackLayout>("FastReadSliderHeaderContainerButton");
            Vr = Xam.FindByName<Switch>("ManagerManuelCheckbox");
            bottomPanel = Xam.FindByName<StackLayout>("SpeedContainer");
            Vs = Xam.FindByName<ActivityIndicator>("ActivityIndicatorSpeed");
            previousButton = Xam.FindByName<ImageButtonCustom>("SpeedControlButton");
            nextButton = Xam.FindByName<ImageButtonCustom>("ZoomInButton");
            VU = Xam.FindByName<ImageButtonCustom>("ZoomInButton2");
            Vu = Xam.FindByName<FlexLayout>("customFlexLayout");
            VV = Xam.FindByName<StackLayout>("TranslatorSwitchContainer");
            Vv = Xam.FindByName<Switch>("ShowTranslatorSwitch");
            VW = Xam.FindByName<StackLayout>("RecitationSwitchContainer");
            Vw = Xam.FindByName<Switch>("ManagerShowRecitationCheckbox");
            VX = Xam.FindByName<StackLayout>("TransliterationSwitchContainer");
            Vx = Xam.FindByName<Switch>("ShowTransliterationSwitch");
            VY = Xam.FindByName<StackLayout>("WordSwitchContainer");
            Vy = Xam.FindByName<Switch>("ShowWordSwitch");
            VZ = Xam.FindByName<StackLayout>("WordByWordSwitchContainer");
            Vz = Xam.FindByName<Switch>("WordByWordSwitch");
            vA = Xam.FindByName<StackLayout>("AyatSwitchContainer");
            va = Xam.FindByName<Label>("ManagerShowTopBarLbl");
            vB = Xam.FindByName<Switch>("ShowTopBarSwitch");
            vb = Xam.FindByName<StackLayout>("NextSuraButton");
            vC = Xam.FindByName<StackLayout>("PreviousSuraButton");
            vc = Xam.FindByName<Button>("MasjidListButton");
            vD = Xam.FindByName<Button>("SearchButton");
            vd = Xam.FindByName<Button>("MarketButton");
            vE = Xam.FindByName<Button>("CloudButton");
            ve = Xam.FindByName<Button>("BookButton");
            vF = Xam.FindByName<Button>("EducationButton");
            vf = Xam.FindByName<StackLayout>("LogoutButton");
            vG = Xam.FindByName<Button>("HearingSpeechButton");
            vg = Xam.FindByName<Button>("SalatTimesButton");
            vH = Xam.FindByName<Button>("BoxButton");
            vh = Xam.FindByName<Button>("CloudOffButton");
            vI = Xam.FindByName<Button>("KnowledgeLibraryButton");
            vi = Xam.FindByName<Button>("OfflineBooksButton");
            vJ = Xam.FindByName<StackLayout>("MainMenuCategoryContainer");
            vj = Xam.FindByName<ImageButtonCustom>("SwitcherButton1");
            vK = Xam.FindByName<ImageButtonCustom>("SwitcherButton2");
            juzPanel = Xam.FindByName<StackLayout>("readerStackLayout");
            vL = Xam.FindByName<Grid>("wordByWordSection");
            vl = Xam.FindByName<FlexLayoutCustom>("customWordFlexLayout");
            overlayPanel = Xam.FindByName<StackLayout>("managerReverseWordContainer");
            vm = Xam.FindByName<StackLayout>("managerWordContainer");
            vN = Xam.FindByName<PickerCustom>("wordOrderCombo");
            vn = Xam.FindByName<StackLayout>("managerSpeedContainer");
            vO = Xam.FindByName<ImageButtonCustom>("wordSpeechSetting");
            vo = Xam.FindByName<StackLayout>("managerButtonContainer");
            vP = Xam.FindByName<ImageButtonCustom>("OpenEditorButton");
            vp = Xam.FindByName<StackLayout>("editButtonContainer");
            vQ = Xam.FindByName<ImageButtonCustom>("applyUnicodeButtonClose");
            vq = Xam.FindByName<StackLayout>("unicodeButtonContainer");
            vR = Xam.FindByName<StackLayout>("FastReadSliderLabelContainer");
            vr = Xam.FindByName<Label>("orderLabel");
            vS = Xam.FindByName<Label>("fastReadSliderLevelLabel");
            vs = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelPlusButton");
            vT = Xam.FindByName<StackLayout>("managerFastReadSliderContainer");
            vt = Xam.FindByName<StackLayout>("fastReadSliderLevelLabelContainer");
            vU = Xam.FindByName<StackLayout>("fastReadSliderButtonContainer");
            vu = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelMinusButton");
            vV = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelMinusButton2");
            vv = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelMinusButton3");
            vW = Xam.FindByName<StackLayout>("managerFontContainer");
            modeButton = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelPlusButton2");
            vX = Xam.FindByName<ImageButtonCustom>("speechOptionsPanel");
            vx = Xam.FindByName<ImageButtonCustom>("fastReadSliderLevelPlusButton3");
            vY = Xam.FindByName<StackLayout>("speechOptionsPanelContainer");
            vy = Xam.FindByName<Image>("fastReadSliderImageLevel");
            // numberFrame and hintButton, bound here, are the pair that TryAdvanceCountdown swaps
            // when its count runs out.
            numberFrame = Xam.FindByName<FrameCustomNumberLight>("managerContainer");
            messageLabel = Xam.FindByName<Label>("fastReadSliderLevelLabel2");
            hintButton = Xam.FindByName<ImageButtonCustom>("ManagerOutContainer2");
            Wa = Xam.FindByName<ImageButtonCustom>("ManagerOutContainer3");
            WB = Xam.FindByName<Label>("managerActionsLabel");
            Wb = Xam.FindByName<Label>("reciteAccuracyNumberLight");
            WC = Xam.FindByName<Label>("managerAppPreferencesLabel");
            footerLayout = Xam.FindByName<StackLayout>("transLitResetSettingsBottom");
            detailLabel = Xam.FindByName<Label>("managerAudioLabel");
            footnoteLabel = Xam.FindByName<Label>("leadingAmountNumberLight");
            centerLabel = Xam.FindByName<Label>("managerFontLabel");
            rightLabel = Xam.FindByName<Label>("saveringNumberLight");
            WF = Xam.FindByName<Label>("managerFastReadSliderLabel");
            contentLayout = Xam.FindByName<StackLayout>("transLitResetSettings");
            WG = Xam.FindByName<Label>("managerGeneralSettingLabel");
            counterLabel = Xam.FindByName<Label>("analysisRememberLevelLabel");
            leftLabel = Xam.FindByName<Label>("managerWordByWordLabel");
            hintLabel = Xam.FindByName<Label>("previousRecitationAccuracyNumberLight");
            // UpdateHighlightPositionAsync sets the Point of this radial menu.
            WI = Xam.FindByName<SfRadialMenu>("radialMenu");
            Wi = Xam.FindByName<Image>("appLoadingIndicator");
        }
    }
}
