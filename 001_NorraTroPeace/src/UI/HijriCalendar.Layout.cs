/*
 * Builds the whole page view tree in code. A vertical page stack holds a header label, a
 * one-unit-high header strip and a scroll view. The scroll view's grid wraps one main stack that
 * holds, in order: the month header, two month-navigation rows around a settings list, a notice,
 * info rows, separators, a choices group and the calendar section. Static helpers build the
 * repeated pieces, and string table entries become layout values through Xamarin.Forms type
 * converters. Click, tap, scroll, size and month-change handlers are attached as each control is
 * created.
 */
using System;
using Localization;
using Syncfusion.SfCalendar.XForms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class HijriCalendar : BasePage
    {
        /// <summary>
        /// The named fields used elsewhere in the page are only assigned here, so they are null
        /// until this runs. Children are added bottom-up, and Content is set last. The settings
        /// list's template delegates row creation to CellBuilder.BuildCell, which is given the
        /// template, the list and every ancestor container up to the page itself.
        /// </summary>
        private void InitializeComponent()
        {
            var pageStack = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            HeaderLabel = new Label { Text = StringTable.StringAt2561() };
            HeaderLabel.SizeChanged += OnZoomChanged;

            HeaderStack = new StackLayoutCustom { HeightRequest = 1d };

            CalendarScroll = new ScrollView
            {
                Margin = new Thickness(5d, 0d, 5d, 5d),
                Padding = new Thickness(5d, 0d, 5d, 5d),
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            CalendarScroll.Scrolled += OnScrolled;

            var scrollGrid = new Grid();
            var mainStack = new StackLayout();

            // Month header with navigation buttons and the current dates
            BackButton = new ImageButtonCustom
            {
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            BackButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt866());
            BackButton.Clicked += OnReloadRequested;

            var previousMonthButton = CreateMonthButton(StringTable.StringAt816(), StringTable.StringAt4858());
            previousMonthButton.Clicked += OnPreviousMonthTapped;

            SelectedDateLabel = new Label
            {
                FontSize = ParseFontSize(StringTable.StringAt2866()),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820()),
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270()),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var selectedDateStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                Children = { SelectedDateLabel }
            };
            AddTap(selectedDateStack, OnDateSelectedAsync);

            var nextMonthButton = CreateMonthButton(StringTable.StringAt814(), StringTable.StringAt4859());
            nextMonthButton.Clicked += OnNextMonthTapped;

            var navigationStack = new StackLayoutCustom
            {
                Padding = new Thickness(10d, 0d, 10d, 0d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { BackButton, previousMonthButton, selectedDateStack, nextMonthButton }
            };

            HijriDayLabel = new Label
            {
                FlowDirection = ParseFlowDirection(StringTable.StringAt2560()),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270())
            };
            HijriDayLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));

            GregorianDayLabel = new Label
            {
                FontSize = ParseFontSize(StringTable.StringAt2866()),
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270()),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            GregorianDayLabel.SizeChanged += OnZoomChanged;

            TodayLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270()),
                FlowDirection = ParseFlowDirection(StringTable.StringAt2560())
            };
            TodayLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
            TodayLabel.SizeChanged += OnZoomChanged;

            DateLabel = new Label
            {
                Text = StringTable.GetString18(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270())
            };
            DateLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
            DateLabel.SizeChanged += OnZoomChanged;

            var dateStack = new StackLayoutCustom
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { HijriDayLabel, GregorianDayLabel, TodayLabel, DateLabel }
            };
            AddTap(dateStack, OnDateTapped);

            MonthStack = new StackLayoutCustom
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 0d, 0d, 10d),
                Children = { navigationStack, dateStack }
            };

            // Upper month navigation row
            WeekLabel = new Label
            {
                Text = StringTable.GetString18(),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820()),
                HorizontalTextAlignment = ParseTextAlignment(StringTable.StringAt2969())
            };
            MonthTitleLabel = new Label
            {
                Text = StringTable.GetString18(),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820())
            };
            var upperNavigationRow = CreateMonthNavigationRow(
                WeekLabel, StringTable.StringAt4860(), MonthTitleLabel, StringTable.StringAt4861());

            // Settings list
            var settingsSection = new StackLayout
            {
                FlowDirection = ParseFlowDirection(StringTable.StringAt2560())
            };

            var settingsHeader = new GridCustom
            {
                Padding = new Thickness(10d, 10d, 10d, 10d),
                Margin = new Thickness(0d, 0d, 0d, 0d),
                RowDefinitions = { new RowDefinition { Height = ParseGridLength(StringTable.StringAt2562()) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = ParseGridLength(StringTable.StringAt3076()) },
                    new ColumnDefinition { Width = ParseGridLength(StringTable.StringAt3076()) }
                }
            };

            var settingsTitleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString270()),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820())
            };
            settingsTitleLabel.SetBinding(Label.TextProperty, Translate(StringTable.StringAt1579()));
            Grid.SetColumn(settingsTitleLabel, 0);
            settingsHeader.Children.Add(settingsTitleLabel);

            var settingsValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.StringAt2969()),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820())
            };
            settingsValueLabel.SetBinding(Label.TextProperty, Translate(StringTable.StringAt1620()));
            Grid.SetColumn(settingsValueLabel, 1);
            settingsHeader.Children.Add(settingsValueLabel);

            settingsSection.Children.Add(settingsHeader);

            SettingsList = new ListViewCustom
            {
                Margin = new Thickness(0d),
                SeparatorColor = Color.FromRgb(128, 128, 128),
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetName(SettingsList, StringTable.StringAt4862());

            var settingsTemplate = new DataTemplate();
            var cellBuilder = new CellBuilder
            {
                Values = new object[] { settingsTemplate, SettingsList, settingsSection, mainStack, scrollGrid, CalendarScroll, pageStack, this },
                Owner = this
            };
            ((IDataTemplate)settingsTemplate).LoadTemplate = cellBuilder.BuildCell;
            SettingsList.ItemTemplate = settingsTemplate;
            settingsSection.Children.Add(SettingsList);

            // Lower month navigation row
            FooterLabel = new Label
            {
                Text = StringTable.GetString18(),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820()),
                HorizontalTextAlignment = ParseTextAlignment(StringTable.StringAt2969())
            };
            FooterNoteLabel = new Label
            {
                Text = StringTable.GetString18(),
                FontAttributes = ParseFontAttributes(StringTable.StringAt2820())
            };
            var lowerNavigationRow = CreateMonthNavigationRow(
                FooterLabel, StringTable.StringAt4863(), FooterNoteLabel, StringTable.StringAt4864());

            // Adjustment notice
            AdjustmentNotice = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593())
            };
            AdjustmentNotice.SetBinding(Label.TextProperty, Translate(StringTable.StringAt2081(), StringTable.StringAt4865()));

            var noticeStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Children = { AdjustmentNotice }
            };

            // Explanatory notes
            var firstInfoRow = CreateInfoRow(10d, StringTable.StringAt829(), StringTable.StringAt4866(),
                CreateInfoLabel<Label>(StringTable.StringAt1840()),
                CreateInfoLabel<LabelDescription>(StringTable.StringAt1617(), StringTable.StringAt4867()),
                CreateInfoLabel<LabelDescription>(StringTable.StringAt1618(), StringTable.StringAt4867()),
                CreateInfoLabel<LabelDescription>(StringTable.StringAt1619(), StringTable.StringAt4867()));

            var firstSeparator = CreateSeparator(20d);

            var secondInfoRow = CreateInfoRow(20d, StringTable.StringAt894(), StringTable.StringAt4868(),
                CreateInfoLabel<Label>(StringTable.StringAt2052()),
                CreateInfoLabel<LabelDescription>(StringTable.StringAt2049()));

            // Adjustment choices
            AdjustmentChoices = new ChoicesGroup
            {
                Margin = new Thickness(5d, 0d, 0d, 0d),
                MarginItemTop = 5d,
                MarginItemBottom = 5d,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            AdjustmentChoices.ItemTappedChoice += OnItemTapped;

            var secondSeparator = CreateSeparator(5d);

            // Calendar section
            var calendarInfoRow = CreateInfoRow(10d, StringTable.StringAt866(), StringTable.StringAt4869(),
                CreateInfoLabel<Label>(StringTable.StringAt1346()),
                CreateInfoLabel<LabelDescription>(StringTable.StringAt1616()));

            Calendar = new SfCalendar
            {
                IsVisible = ParseVisibility(StringTable.StringAt2624()),
                ViewMode = ViewMode.YearView,
                YearViewMode = YearViewMode.Date,
                ShowLeadingAndTrailingDays = false,
                ShowNavigationButtons = true
            };
            Calendar.MonthChanged += OnMonthChanged;

            ContentStack = new StackLayout
            {
                IsVisible = ParseVisibility(StringTable.StringAt2569()),
                Children = { calendarInfoRow, Calendar }
            };

            mainStack.Children.Add(MonthStack);
            mainStack.Children.Add(upperNavigationRow);
            mainStack.Children.Add(settingsSection);
            mainStack.Children.Add(lowerNavigationRow);
            mainStack.Children.Add(noticeStack);
            mainStack.Children.Add(firstInfoRow);
            mainStack.Children.Add(firstSeparator);
            mainStack.Children.Add(secondInfoRow);
            mainStack.Children.Add(AdjustmentChoices);
            mainStack.Children.Add(secondSeparator);
            mainStack.Children.Add(ContentStack);

            scrollGrid.Children.Add(mainStack);
            CalendarScroll.Content = scrollGrid;

            pageStack.Children.Add(HeaderLabel);
            pageStack.Children.Add(HeaderStack);
            pageStack.Children.Add(CalendarScroll);

            Content = pageStack;
        }

        /// <summary>
        /// The image source is a dynamic resource looked up by sourceKey, so the button picks up
        /// resource changes without being rebuilt.
        /// </summary>
        private static ImageButtonCustom CreateMonthButton(string sourceKey, string automationName)
        {
            var button = new ImageButtonCustom
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 35d,
                Margin = new Thickness(10d, 0d, 10d, 0d),
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Start
            };
            button.SetDynamicResource(ImageButton.SourceProperty, sourceKey);
            AutomationProperties.SetName(button, automationName);
            // The alignment value is parsed from a string table entry with the flex converter
            // rather than written as an enum literal.
            FlexLayout.SetAlignSelf(button, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
            FlexLayout.SetGrow(button, 1f);
            // Rotation is bound through Translate, so the arrow's angle comes from the localized
            // binding and not from a fixed number.
            button.SetBinding(VisualElement.RotationProperty, Translate(StringTable.StringAt1949()));
            return button;
        }

        /// <summary>
        /// The arrows sit on the outer edges: the previous side is arrow then label, and the next
        /// side is label then arrow. Both halves are tappable and call the month-and-scroll
        /// handlers.
        /// </summary>
        private StackLayout CreateMonthNavigationRow(Label previousLabel, string previousImageName, Label nextLabel, string nextImageName)
        {
            var previousStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { CreateArrowImage(StringTable.StringAt816(), previousImageName), previousLabel }
            };
            AddTap(previousStack, PreviousMonthAndScroll);

            var nextStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = { nextLabel, CreateArrowImage(StringTable.StringAt814(), nextImageName) }
            };
            AddTap(nextStack, NextMonthAndScroll);

            return new StackLayout
            {
                Margin = new Thickness(0d, 10d, 0d, 0d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FlowDirection = ParseFlowDirection(StringTable.StringAt2560()),
                Children = { previousStack, nextStack }
            };
        }

        /// <summary>
        /// The arrow image has a fixed 22 by 22 size, so both arrows line up whatever their source
        /// images are.
        /// </summary>
        private static Image CreateArrowImage(string sourceKey, string automationName)
        {
            var image = new Image
            {
                HeightRequest = 22d,
                WidthRequest = 22d,
                VerticalOptions = LayoutOptions.Center
            };
            image.SetDynamicResource(Image.SourceProperty, sourceKey);
            AutomationProperties.SetName(image, automationName);
            return image;
        }

        /// <summary>
        /// The texts are stacked with no spacing to the right of a 25-high icon. An empty texts
        /// array yields the icon alone.
        /// </summary>
        private static StackLayout CreateInfoRow(double topMargin, string imageKey, string imageName, params View[] texts)
        {
            var image = new Image
            {
                Margin = new Thickness(0d, 2d, 0d, 0d),
                HeightRequest = 25d,
                VerticalOptions = LayoutOptions.Start
            };
            image.SetDynamicResource(Image.SourceProperty, imageKey);
            AutomationProperties.SetName(image, imageName);

            var textStack = new StackLayout
            {
                Margin = new Thickness(5d, 0d, 0d, 0d),
                Spacing = 0d
            };
            foreach (var text in texts)
                textStack.Children.Add(text);

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0d, topMargin, 0d, 0d),
                Children = { image, textStack }
            };
        }

        /// <summary>
        /// The new() constraint lets one helper create either a Label or a LabelDescription. Its
        /// text is always a translated binding.
        /// </summary>
        private static T CreateInfoLabel<T>(string text, string stringFormat = null) where T : Label, new()
        {
            var label = new T
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            label.SetBinding(Label.TextProperty, Translate(text, stringFormat));
            return label;
        }

        private static StackLayoutCustom CreateSeparator(double topMargin)
        {
            return new StackLayoutCustom
            {
                Margin = new Thickness(0d, topMargin, 0d, 0d),
                HeightRequest = 6d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Each call adds a fresh recognizer. Calling it twice on one view makes both handlers fire
        /// per tap.
        /// </summary>
        private static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        private static BindingBase Translate(string text, string stringFormat = null)
        {
            var extension = new TranslateExtension { Text = text };
            // StringFormat is only set when one is supplied, so a null argument keeps the
            // extension's own default.
            if (stringFormat != null)
                extension.StringFormat = stringFormat;
            // ProvideValue is called with no service provider, because the extension is used from
            // code rather than XAML.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        /// <summary>
        /// This and the parsers below each build a new converter per call. A string the converter
        /// cannot read throws and aborts the page build.
        /// </summary>
        private static double ParseFontSize(string value) =>
            (double)new FontSizeConverter().ConvertFromInvariantString(value);

        private static FontAttributes ParseFontAttributes(string value) =>
            (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString(value);

        private static TextAlignment ParseTextAlignment(string value) =>
            (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(value);

        private static FlowDirection ParseFlowDirection(string value) =>
            (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(value);

        private static GridLength ParseGridLength(string value) =>
            (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);

        private static bool ParseVisibility(string value) =>
            (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(value);
    }
}
