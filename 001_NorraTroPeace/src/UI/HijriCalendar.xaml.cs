/*
 * Shows one Gregorian month as a scrolling list, pairing each day with a date from
 * Defaults.CultureInfoAr that is shifted by a day offset from PrayerTimingsManager. OnAppearing
 * runs SetupCalendar and then RenderMonth for the current month. Setup work that must happen once
 * is guarded by isSetupDone, and while setup runs isReady is false so the month-navigation
 * handlers ignore taps. Each navigation handler logs an action built from the still-unchanged
 * selectedDate, then moves selectedDate and re-renders. RenderMonth rebuilds the item list and
 * header labels and then queues UpdateAdjustmentNotice on the main thread. Cells built by
 * CellBuilder call back into HighlightToday and OnZoomChanged, and all labels share one zoomLevel.
 */
using System;
using System.Collections.Generic;
using Syncfusion.SfCalendar.XForms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HijriCalendar : BasePage
    {
        #region Variables

        /// <summary>
        /// Set only after the whole one-time block succeeds. If it throws partway, the choices and
        /// colours are attempted again on the next appearance.
        /// </summary>
        private bool isSetupDone;
        /// <summary>
        /// Gates the month-navigation handlers. It is false only while SetupCalendar runs, and it
        /// is set true again even after a caught setup error.
        /// </summary>
        private bool isReady;
        /// <summary>
        /// The last zoom level that Utilities.ApplyZoom reported as applied. It is fed back into
        /// every later SizeChanged call, so all labels converge on one value.
        /// </summary>
        private double zoomLevel;
        /// <summary>
        /// The month the navigation handlers step from. AddMonths clamps the day: 31 March minus
        /// one month gives 29 February 2024.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        /// <summary>
        /// -1 means the scroll position has not been captured yet. SetupCalendar records
        /// CalendarScroll.Y once, and OnScrolled keeps it current afterwards.
        /// </summary>
        private double scrollOffset = -1;

        #endregion

        #region Constructor

        public HijriCalendar()
        {
            InitializeComponent();
            Title = Utilities.GetResourceLng("strHijriCalendar");
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on every appearance. It always re-renders the month of DateTime.Now, so a month
        /// reached by navigation is not kept after leaving and returning.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.HijriCalendar);

                // Enable Back Button
                setBackButton = true;

                // Calling the base method
                base.OnAppearing();

                // Render Controls
                SetupCalendar();

                // Displays the calendar
                RenderMonth(DateTime.Now);

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.HijriCalendar);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The one-time block runs InitializeChoices before SetSelected, because the choice list
        /// must exist before a saved value can be selected in it.
        /// </summary>
        private void SetupCalendar()
        {
            isReady = false;

            try
            {
                Quran.SAction(Screen.HijriCalendar, true, ActionSubType.Enter);

                Utilities.ApplyStackLayoutBackground(HeaderStack);

                // Date
                selectedDate = Convert.ToDateTime(Calendar.SelectedDate);

                // Scroll Position
                if (scrollOffset == -1)
                {
                    scrollOffset = CalendarScroll.Y;
                }

                if (!isSetupDone)
                {
                    // Render Choices
                    InitializeChoices();

                    // The saved Hijri setting defaults to Constants.NO. Its value must equal one
                    // of the choice keys created in InitializeChoices to be selected.
                    string selected = CommonUtilities.GetSettings(Constants.HIJRI_IN_GREGORIAN, Constants.NO);
                    AdjustmentChoices.SetSelected(new Models.Choices(ChoiceCategory.HijriDateAdjustment, selected));
                    
                    // Year View Colors
                    YearViewSettings yearViewSettings = new YearViewSettings
                    {
                        DateTextColor = Color.FromHex(CommonUtilities.GetResource(Constants.RK_THEME_COLOR_HEADER_TEXT)),
                        MonthHeaderTextColor = Color.FromHex(CommonUtilities.GetResource(Constants.RK_THEME_COLOR_HEADER_TEXT)),
                        YearHeaderTextColor = Color.FromHex(CommonUtilities.GetResource(Constants.RK_THEME_COLOR_HEADER_TEXT))
                    };

                    Calendar.YearViewSettings = yearViewSettings;

                    // Panel Information
                    ContentStack.IsVisible = Defaults.SHOW_INFO;

                    isSetupDone = true;
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }

            // Placed outside the try so navigation is re-enabled even when setup failed.
            isReady = true;
        }

        private void RenderMonth(DateTime currentDate)
        {
            try
            {
                int currentMonth = currentDate.Month;
                int currentYear = currentDate.Year;

                // Determine Date Range
                DateTime firstDate = new DateTime(currentYear, currentMonth, 1);
                // The last day is the first of the next month minus one day. For February 2024
                // that is 1 March minus 1 = 29 February, so stopDay is 29. startDay is always 1.
                DateTime lastDate = firstDate.AddMonths(1).AddDays(-1);
                int startDay = firstDate.Day;
                int stopDay = lastDate.Day;

                // Get the date adjustment
                int dateAdjustment = PrayerTimingsManager.GetHijriDateDifference();

                // Initialize entities
                List<HijriGregorianData> daysInMonth = new List<HijriGregorianData>();
                string hijriMonth = string.Empty;
                string hijriMonth1 = string.Empty;
                // Today is taken at midnight so it can equal currentCounter, which also has no
                // time part. Comparing with DateTime.Now would never match.
                DateTime currentDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // Create collection bound to view
                for (int counter = startDay; counter <= stopDay; counter++)
                {
                    DateTime currentCounter = new DateTime(currentYear, currentMonth, counter);

                    daysInMonth.Add(new HijriGregorianData()
                    {
                        GregorianDate = currentCounter.ToString("dd/MM/yyyy", Defaults.CultureInfoEn),
                        GregorianDay = currentCounter.ToString("dddd", Defaults.CultureInfoEn),
                        HijriDate = currentCounter.AddDays(dateAdjustment).ToString("d MMMM, yyyy", Defaults.CultureInfoAr),
                        HijriDay = currentCounter.ToString("dddd", Defaults.CultureInfoAe),
                        HijriDateShort = Constants.CHAR_LEFT_RIGHT_TO_RIGHT + currentCounter.AddDays(dateAdjustment).ToString("d MMMM, yyyy", Defaults.CultureInfoAr) + Constants.CHAR_POP_DIRECTIONAL_FORMATTING,
                        IsToday = currentDateTime == currentCounter
                    });

                    // hijriMonth keeps the shifted month name of the first day. hijriMonth1 is
                    // overwritten whenever the name changes, so after the loop it holds the last
                    // day's name. A Gregorian month spanning two months yields "A" + STR_TO + "B";
                    // otherwise both halves are the same.
                    if (hijriMonth == string.Empty)
                    {
                        hijriMonth = currentCounter.AddDays(dateAdjustment).ToString("MMMM", Defaults.CultureInfoAr);
                    }

                    if (hijriMonth1 != currentCounter.AddDays(dateAdjustment).ToString("MMMM", Defaults.CultureInfoAr))
                    {
                        hijriMonth1 = currentCounter.AddDays(dateAdjustment).ToString("MMMM", Defaults.CultureInfoAr);
                    }
                }

                SettingsList.ItemsSource = daysInMonth;
                // Index 0 always exists because every month has at least 28 days. The jump is not
                // animated so a new month opens at its top.
                SettingsList.ScrollTo(daysInMonth[0], position: ScrollToPosition.Start, animated: false);

                // Display Info
                try
                {
                    SelectedDateLabel.Text = currentDate.ToString("MMMM", Defaults.CultureInfoEn);
                    HijriDayLabel.Text = hijriMonth + Constants.STR_TO + hijriMonth1;
                    // The next month's name goes to both MonthTitleLabel and FooterNoteLabel, and
                    // the previous month's name goes to WeekLabel and FooterLabel.
                    MonthTitleLabel.Text = FooterNoteLabel.Text = currentDate.AddMonths(1).ToString("MMMM yyyy", Defaults.CultureInfoEn);
                    WeekLabel.Text = FooterLabel.Text = currentDate.AddMonths(-1).ToString("MMMM yyyy", Defaults.CultureInfoEn);
                    GregorianDayLabel.Text = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt", Defaults.CultureInfoEn);
                    // Two formats of today's shifted date are concatenated with no separator.
                    TodayLabel.Text = DateTime.Now.AddDays(dateAdjustment).ToString("dddd, dd MMMM", Defaults.CultureInfoAe) + DateTime.Now.AddDays(dateAdjustment).ToString("d MMMM, yyyy", Defaults.CultureInfoAr);
                    DateLabel.Text = DateTime.Now.AddDays(dateAdjustment).ToString("dddd dd MMMM", Defaults.CultureInfoAr);
                }
                catch (Exception exp)
                {
                    Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
                }

                // BeginInvokeOnMainThread posts UpdateAdjustmentNotice to the main thread's queue
                // rather than calling it inline here.
                QueueRefresh();
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds five choices in the HijriDateAdjustment category. Only the Constants.NO entry
        /// passes true as its seventh argument; the others differ in key and instruction text.
        /// </summary>
        private void InitializeChoices()
        {
            try
            {
                List<Models.Choices> choicesList = new List<Models.Choices>
                {
                    new Models.Choices(ChoiceCategory.HijriDateAdjustment, Constants.AUTO_CALC, Utilities.GetResourceLng("strHijriAutomatic"), string.Empty, Utilities.GetResourceLng("strHijriAutomaticInstruct"), string.Empty, false, true, true),
                    new Models.Choices(ChoiceCategory.HijriDateAdjustment, Constants.AUTO_CALC_RUL_E, Utilities.GetResourceLng("strHijriAutomatic"), string.Empty, Utilities.GetResourceLng("strHijriAutomaticRul"), string.Empty, false, true, true),
                    new Models.Choices(ChoiceCategory.HijriDateAdjustment, Constants.NO, Utilities.GetResourceLng("strHijriAutomatic"), string.Empty, Utilities.GetResourceLng("HijriAutomaticInstructMore"), string.Empty, true, true, true),
                    new Models.Choices(ChoiceCategory.HijriDateAdjustment, Constants.MANAUL, Utilities.GetResourceLng("strHijriAutomatic"), string.Empty, Utilities.GetResourceLng("HijriManualInstruct"), string.Empty, false, true, true),
                    new Models.Choices(ChoiceCategory.HijriDateAdjustment, Constants.HIJRI_ADJUST, Utilities.GetResourceLng("strHijriAutomatic"), string.Empty, Utilities.GetResourceLng("HijriAdjustInstruct"), string.Empty, false, true, true),
                };

                AdjustmentChoices.InitializeLvChoice(choicesList);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        private void QueueRefresh()
        {
            try
            {
                Device.BeginInvokeOnMainThread(UpdateAdjustmentNotice);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        private void OnScrolled(object _, ScrolledEventArgs e)
        {
            try
            {
                scrollOffset = e.ScrollY;
            }
            catch
            {
                // Ignore it.
            }
        }

        /// <summary>
        /// Builds something like MONTH + "2024.03" + CUSTOM + the saved setting from the currently
        /// selected month. It returns an empty string if that fails.
        /// </summary>
        private string BuildActionInfo()
        {
            try
            {
                // Check value
                string hFormat = CommonUtilities.GetSettings(Constants.HIJRI_IN_GREGORIAN, Constants.NO);
                return Constants.MONTH + Convert.ToDateTime(selectedDate).ToString("yyyy.MM") + Constants.CUSTOM + hFormat;
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }

            return string.Empty;
        }

        /// <summary>
        /// The sender is the ViewCell whose Appearing event fired. Only cells bound to today's item
        /// are recoloured, and the colour is assigned only when it differs, which avoids a needless
        /// property change.
        /// </summary>
        private void HighlightToday(object _, EventArgs e)
        {
            try
            {
                if ((_ is ViewCell viewCell) && (viewCell.BindingContext != null))
                {
                    if (viewCell.BindingContext is HijriGregorianData hijriGregorianData && hijriGregorianData.IsToday)
                    {
                        if (viewCell.View != null)
                        {
                            Color color = Color.FromHex(CommonUtilities.GetResource(Constants.RK_THEME_COLOR_CURRENT_DAY_BG));
                            if (viewCell.View.BackgroundColor != color)
                            {
                                viewCell.View.BackgroundColor = color;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The action is logged before selectedDate changes, so BuildActionInfo and the "from"
        /// argument both describe the month being left.
        /// </summary>
        private void OnPreviousMonthTapped(object _, EventArgs e)
        {
            try
            {
                if (isReady)
                {
                    DateTime previousMonth = selectedDate.AddMonths(-1);
                    Actions.SAction(Screen.HijriCalendar, ActionType.Calendar, BuildActionInfo(), ActionSubType.Previous, previousMonth.ToString("dd/MM/yyyy"), selectedDate.ToString("dd/MM/yyyy"), null, null, null, null, null, null, null);

                    selectedDate = previousMonth;
                    RenderMonth(previousMonth);

                    // The label animation is started without awaiting it, so the handler returns
                    // immediately.
                    Utilities.AnimateViewAsync(SelectedDateLabel, 50, 6);
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        private void OnNextMonthTapped(object _, EventArgs e)
        {
            try
            {
                if (isReady)
                {
                    DateTime nextMonth = selectedDate.AddMonths(1);
                    Actions.SAction(Screen.HijriCalendar, ActionType.Calendar, BuildActionInfo(), ActionSubType.Next, nextMonth.ToString("dd/MM/yyyy"), selectedDate.ToString("dd/MM/yyyy"), null, null, null, null, null, null, null);

                    selectedDate = nextMonth;
                    RenderMonth(nextMonth);

                    Utilities.AnimateViewAsync(SelectedDateLabel, 50, 6);
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Delegates to OnPreviousMonthTapped, which checks isReady again, then scrolls the outer
        /// ScrollView so MonthStack is at the top. The scroll task is not awaited.
        /// </summary>
        private void PreviousMonthAndScroll(object _, EventArgs e)
        {
            try
            {
                if (isReady)
                {
                    OnPreviousMonthTapped(_, e);

                    // Scroll to calendar
                    CalendarScroll.ScrollToAsync(MonthStack, position: ScrollToPosition.Start, animated: true);
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        private void NextMonthAndScroll(object _, EventArgs e)
        {
            try
            {
                if (isReady)
                {
                    OnNextMonthTapped(_, e);

                    // Scroll to calendar
                    CalendarScroll.ScrollToAsync(MonthStack, position: ScrollToPosition.Start, animated: true);
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Unlike the month buttons, this handler has no isReady check. It jumps straight to the
        /// month containing the current date and time.
        /// </summary>
        private void OnDateTapped(object _, EventArgs e)
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                Actions.SAction(Screen.HijriCalendar, ActionType.Calendar, BuildActionInfo(), ActionSubType.Tapped, currentTime.ToString("dd/MM/yyyy"), selectedDate.ToString("dd/MM/yyyy"), null, null, null, null, null, null, null);

                selectedDate = currentTime;
                RenderMonth(currentTime);

                Utilities.AnimateViewAsync(SelectedDateLabel, 50, 6);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// ApplyZoom returns whether it applied a level, the new level, and a string. Only the
        /// first two are used, and zoomLevel changes only when the first is true.
        /// </summary>
        private void OnZoomChanged(object sender, EventArgs e)
        {
            try
            {
                (bool, double, string) zoom = Utilities.ApplyZoom(sender, zoomLevel);
                if (zoom.Item1)
                {
                    zoomLevel = zoom.Item2;
                }
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }

        private void OnReloadRequested(object _, EventArgs e)
        {
            try
            {
                // Both the sender and the event args are passed as null.
                OnDateSelectedAsync(null, null);
            }
            catch (Exception exp)
            {
                Utilities.WriteLog(exp, CommonUtilities.GetCurrentMethod());
            }
        }
    }
    #endregion
}
