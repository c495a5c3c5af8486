// Stand-in for Syncfusion.SfCalendar.XForms: the calendar is a plain view holding its selected date and the month it shows;
// changing the selection raises SelectionChanged, showing another month raises MonthChanged. The device shows both, and taps
// the calendar's "<" and ">" buttons to move a month.
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.SfCalendar.XForms
{
    public enum ViewMode { MonthView, YearView, Decade, Century }
    public enum YearViewMode { Date, Year }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<DateTime> dateAdded, IList<DateTime> dateRemoved) { DateAdded = dateAdded; DateRemoved = dateRemoved; }
        public IList<DateTime> DateAdded { get; }
        public IList<DateTime> DateRemoved { get; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public MonthChangedEventArgs(DateTime previousValue, DateTime currentValue) { PreviousValue = previousValue; CurrentValue = currentValue; }
        public DateTime PreviousValue { get; }
        public DateTime CurrentValue { get; }
    }

    public class MonthViewSettings
    {
        public Color TodaySelectionBackgroundColor { get; set; }
        public Color TodayTextColor { get; set; }
        public Color TodaySelectionTextColor { get; set; }
        public Color DateSelectionColor { get; set; }
        public Color SelectedDayTextColor { get; set; }
    }

    public class YearViewSettings
    {
        public Color DateTextColor { get; set; }
        public Color MonthHeaderTextColor { get; set; }
        public Color YearHeaderTextColor { get; set; }
    }

    public class SfCalendar : View, IScreenText
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null,
            propertyChanged: (b, o, n) => ((SfCalendar)b).OnSelectedDateChanged((DateTime?)o, (DateTime?)n));
        public static readonly BindableProperty MoveToDateProperty = BindableProperty.Create(nameof(MoveToDate), typeof(DateTime), typeof(SfCalendar), default(DateTime),
            propertyChanged: (b, o, n) => ((SfCalendar)b).OnMoveToDateChanged((DateTime)o, (DateTime)n));
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView);
        public static readonly BindableProperty YearViewModeProperty = BindableProperty.Create(nameof(YearViewMode), typeof(YearViewMode), typeof(SfCalendar), YearViewMode.Date);
        public static readonly BindableProperty ShowLeadingAndTrailingDaysProperty = BindableProperty.Create(nameof(ShowLeadingAndTrailingDays), typeof(bool), typeof(SfCalendar), true);
        public static readonly BindableProperty ShowNavigationButtonsProperty = BindableProperty.Create(nameof(ShowNavigationButtons), typeof(bool), typeof(SfCalendar), false);
        public static readonly BindableProperty MonthViewSettingsProperty = BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar), null);
        public static readonly BindableProperty YearViewSettingsProperty = BindableProperty.Create(nameof(YearViewSettings), typeof(YearViewSettings), typeof(SfCalendar), null);

        // opens on the device's today, selected; "<" and ">" show the previous and next month (the swipe of the real control)
        public SfCalendar()
        {
            MoveToDate = DeviceClock.Now.Date;
            SelectedDate = DeviceClock.Now.Date;
            var previous = new Button { Text = "<" };
            previous.Clicked += (s, e) => Backward();
            var next = new Button { Text = ">" };
            next.Clicked += (s, e) => Forward();
            AddLogicalChild(previous);
            AddLogicalChild(next);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<MonthChangedEventArgs> MonthChanged;

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime MoveToDate { get => (DateTime)GetValue(MoveToDateProperty); set => SetValue(MoveToDateProperty, value); }
        public ViewMode ViewMode { get => (ViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public YearViewMode YearViewMode { get => (YearViewMode)GetValue(YearViewModeProperty); set => SetValue(YearViewModeProperty, value); }
        public bool ShowLeadingAndTrailingDays { get => (bool)GetValue(ShowLeadingAndTrailingDaysProperty); set => SetValue(ShowLeadingAndTrailingDaysProperty, value); }
        public bool ShowNavigationButtons { get => (bool)GetValue(ShowNavigationButtonsProperty); set => SetValue(ShowNavigationButtonsProperty, value); }
        public MonthViewSettings MonthViewSettings { get => (MonthViewSettings)GetValue(MonthViewSettingsProperty); set => SetValue(MonthViewSettingsProperty, value); }
        public YearViewSettings YearViewSettings { get => (YearViewSettings)GetValue(YearViewSettingsProperty); set => SetValue(YearViewSettingsProperty, value); }

        public void Forward() => MoveToDate = MoveToDate.AddMonths(1);
        public void Backward() => MoveToDate = MoveToDate.AddMonths(-1);

        void OnSelectedDateChanged(DateTime? oldDate, DateTime? newDate)
        {
            if (newDate.HasValue) MoveToDate = newDate.Value;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                newDate.HasValue ? new[] { newDate.Value } : new DateTime[0], oldDate.HasValue ? new[] { oldDate.Value } : new DateTime[0]));
        }

        void OnMoveToDateChanged(DateTime oldDate, DateTime newDate)
        {
            if (oldDate != default && (oldDate.Year != newDate.Year || oldDate.Month != newDate.Month))
                MonthChanged?.Invoke(this, new MonthChangedEventArgs(oldDate, newDate));
        }

        string IScreenText.ScreenText
            => MoveToDate.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + (SelectedDate.HasValue ? ", selected " + SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty);
    }

    // the calendar's theme resources (merged into the app's themes); nothing is drawn, so it holds none
    public class SfCalendarStyles : ResourceDictionary { }
}
