/*
 * Builds the QiblaDirection page's whole visual tree in code. The tree is a thin top strip plus a
 * scroll view, which holds a two-scale circular compass gauge, a row of heading and distance
 * readouts, status and help panels, a PositionMode control and a panel of switches. The controls
 * that other parts of the class read or change are stored in fields here, so BuildLayout must run
 * before any of those fields are used. Colors and images are attached by resource key through
 * ApplyResource, so changing the resource later restyles them without rebuilding. Visible text
 * comes from bindings made by TranslatedText.
 */
using Localization;
using Syncfusion.SfGauge.XForms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace NorraTro.Peace.UI
{
    public partial class QiblaDirection : BasePage
    {
        /// <summary>
        /// The order of the Children.Add calls sets the top-to-bottom order on screen. Content is
        /// assigned only at the end, so the page shows the tree only once it is fully assembled.
        /// </summary>
        private void BuildLayout()
        {
            // One resource key colors the rims of both scales, the needle and all four tick
            // settings, so a single resource change recolors the whole dial at once.
            var dialColorKey = StringTable.StringAt781();
            var labelGray = Color.FromRgb(75, 75, 75);
            var accentGreen = Color.FromRgb(33, 126, 49);
            // Parsed the way XAML parses a FontSize attribute. Both the heading value and the
            // distance value use this size.
            var valueFontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.GetString20());
            // This one parsed flag is the starting IsVisible for the aligned image, the status
            // label and the unavailable, manual, hint and switch panels, so they all start in the
            // same state.
            var initiallyVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.StringAt2569());

            var root = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // HeightRequest 1 keeps this strip almost invisible above the scroll view, yet it
            // stays reachable through the contentStack field.
            contentStack = new StackLayoutCustom { HeightRequest = 1 };
            root.Children.Add(contentStack);

            // StartAndExpand lets the scroll view take the space left in root below the one-unit
            // strip.
            pageScroll = new ScrollView
            {
                Margin = new Thickness(5, 0, 5, 5),
                Padding = new Thickness(5, 5, 5, 5),
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // OnScrolled is raised each time the scroll position changes.
            pageScroll.Scrolled += OnScrolled;

            var body = new StackLayout();

            // Compass dial
            compassGauge = new SfCircularGauge
            {
                Margin = new Thickness(0, 5, 0, 15),
                HeightRequest = 210,
                WidthRequest = 210,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Outer scale. StartAngle 270 with a 360 sweep puts value 0 at the top and runs
            // clockwise, so values 0 to 360 map directly onto compass degrees. Interval 45 gives
            // major ticks at 0, 45, …, 315 (360 falls on 0), and one minor tick per interval adds
            // a tick every 22.5 degrees.
            gaugeScale = new Scale
            {
                ShowTicks = true,
                ShowLabels = false,
                ShowLastLabel = false,
                StartAngle = 270,
                StartValue = 0,
                EndValue = 360,
                Interval = 45,
                LabelOffset = 0.85,
                SweepAngle = 360,
                MinorTicksPerInterval = 1,
                ScaleStartOffset = 0.95,
                ScaleEndOffset = 0.9,
                LabelColor = labelGray
            };
            ApplyResource(gaugeScale, Syncfusion.SfGauge.XForms.Scale.RimColorProperty, dialColorKey);
            // HandleNoData receives this outer scale's LabelCreated events, apart from the inner
            // scale's handler.
            gaugeScale.LabelCreated += HandleNoData;

            // The needle reaches 75% of the radius. EnableAnimation makes it sweep to each new
            // Value instead of jumping.
            needlePointer = new NeedlePointer
            {
                LengthFactor = 0.75,
                Type = PointerType.Triangle,
                Thickness = 10,
                KnobRadius = 10,
                KnobColor = Color.White,
                KnobStrokeWidth = 3,
                KnobStrokeColor = accentGreen,
                EnableAnimation = true
            };
            ApplyResource(needlePointer, Pointer.ColorProperty, dialColorKey);
            // Added to the outer scale, so the needle's Value is read in 0–360 degrees with 0 at
            // the top.
            gaugeScale.Pointers.Add(needlePointer);

            // Offsets 0.9 to 0.86 put the major ticks just inside the outer rim, which spans 0.95
            // to 0.9.
            majorTicks = new TickSettings { StartOffset = 0.9, EndOffset = 0.86, Thickness = 2 };
            ApplyResource(majorTicks, TickSettings.ColorProperty, dialColorKey);
            gaugeScale.MajorTickSettings = majorTicks;

            // The minor ticks use the same offsets as the major ticks, so all outer ticks are the
            // same length.
            innerTicks = new TickSettings { StartOffset = 0.9, EndOffset = 0.86, Thickness = 2 };
            ApplyResource(innerTicks, TickSettings.ColorProperty, dialColorKey);
            gaugeScale.MinorTickSettings = innerTicks;

            compassGauge.Scales.Add(gaugeScale);

            // Inner ring. It uses the same angle mapping as the outer scale, so a given value
            // points the same way on both. Its rim sits at 0.83 to 0.8, and labels would fall at
            // 0.45 of the radius.
            innerScale = new Scale
            {
                ShowTicks = false,
                ShowLabels = false,
                ShowLastLabel = false,
                StartAngle = 270,
                StartValue = 0,
                EndValue = 360,
                Interval = 45,
                LabelOffset = 0.45,
                SweepAngle = 360,
                MinorTicksPerInterval = 1,
                ScaleStartOffset = 0.83,
                ScaleEndOffset = 0.8,
                LabelColor = labelGray
            };
            ApplyResource(innerScale, Syncfusion.SfGauge.XForms.Scale.RimColorProperty, dialColorKey);
            // OnLabelCreated handles label events for this inner scale only.
            innerScale.LabelCreated += OnLabelCreated;

            // Value 0 places the diamond at the top of the dial, and Offset 0.8 sets it on the
            // inner rim. No field holds it, so it can only be reached later through
            // innerScale.Pointers.
            var directionMarker = new MarkerPointer
            {
                Value = 0,
                Color = Color.Pink,
                MarkerShape = MarkerShape.Diamond,
                MarkerHeight = 12,
                MarkerWidth = 12,
                Offset = 0.8
            };
            innerScale.Pointers.Add(directionMarker);

            // Inner ticks run from 0.8 to 0.76, just inside the inner rim.
            centerTicks = new TickSettings { StartOffset = 0.8, EndOffset = 0.76, Thickness = 2 };
            ApplyResource(centerTicks, TickSettings.ColorProperty, dialColorKey);
            innerScale.MajorTickSettings = centerTicks;

            needleTicks = new TickSettings { StartOffset = 0.8, EndOffset = 0.76, Thickness = 2 };
            ApplyResource(needleTicks, TickSettings.ColorProperty, dialColorKey);
            innerScale.MinorTickSettings = needleTicks;

            // The outer scale was added first, so the inner scale is second in
            // compassGauge.Scales.
            compassGauge.Scales.Add(innerScale);
            body.Children.Add(compassGauge);

            // Heading and distance readouts
            var readoutHolder = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            var readoutRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            // Tapping this image button raises OnResumeRequested. Its image comes from a resource
            // key, so it can be changed without touching this code.
            actionButton = new ImageButtonCustom
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
            ApplyResource(actionButton, ImageButton.SourceProperty, StringTable.StringAt830());
            actionButton.Clicked += OnResumeRequested;
            readoutRow.Children.Add(actionButton);

            var headingValue = new Label
            {
                FontSize = valueFontSize,
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            // The two-argument form passes a format string to the translation, so the translated
            // text is fitted into that format before it is shown. The distance value below uses
            // the same format key.
            headingValue.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt1609(), StringTable.StringAt4543()));
            readoutRow.Children.Add(headingValue);

            // This text is set once, not bound through TranslatedText, so it does not follow
            // translation updates as the bound labels do.
            headingLabel = new LabelDescription
            {
                Text = StringTable.GetString65(),
                VerticalOptions = LayoutOptions.Center
            };
            readoutRow.Children.Add(headingLabel);

            var distanceValue = new Label
            {
                FontSize = valueFontSize,
                TextColor = accentGreen,
                VerticalOptions = LayoutOptions.Center
            };
            distanceValue.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt1878(), StringTable.StringAt4543()));
            readoutRow.Children.Add(distanceValue);

            distanceLabel = new LabelDescription
            {
                Text = StringTable.GetString65(),
                VerticalOptions = LayoutOptions.Center
            };
            readoutRow.Children.Add(distanceLabel);

            // Starts hidden or shown according to the shared flag and is stored in a field so its
            // visibility can be changed later.
            alignedImage = new Image
            {
                IsVisible = initiallyVisible,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
            ApplyResource(alignedImage, Image.SourceProperty, StringTable.StringAt910());
            // The automation name is the text screen readers announce for this image. Every icon
            // made by CreateRowIcon gets one the same way.
            AutomationProperties.SetName(alignedImage, StringTable.StringAt5213());
            readoutRow.Children.Add(alignedImage);

            readoutHolder.Children.Add(readoutRow);
            body.Children.Add(readoutHolder);

            // Header with degree text
            headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            // Tapping anywhere in the header raises OnRefreshRequested. The manual panel and the
            // hint panel get the same tap below.
            AddRefreshTap(headerStack);

            var headerIcon = new Image
            {
                Margin = new Thickness(0, 2, 0, 0),
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Start
            };
            ApplyResource(headerIcon, Image.SourceProperty, StringTable.StringAt867());
            AutomationProperties.SetName(headerIcon, StringTable.StringAt5214());
            headerStack.Children.Add(headerIcon);

            degreeLabel = new LabelDescription
            {
                Text = StringTable.GetString18(),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593()),
                VerticalOptions = LayoutOptions.Start
            };
            headerStack.Children.Add(degreeLabel);
            body.Children.Add(headerStack);

            // Status line
            statusLabel = new LabelDescription
            {
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = initiallyVisible,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // This status text is a translation binding, unlike the fixed text of the degree label
            // above it.
            statusLabel.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt1178()));
            body.Children.Add(statusLabel);

            // Compass not available
            compassUnavailablePanel = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                IsVisible = initiallyVisible,
                Orientation = StackOrientation.Horizontal
            };
            // Each help row is an icon followed by a text label, built by the two helpers at the
            // end of this file.
            compassUnavailablePanel.Children.Add(CreateRowIcon(StringTable.StringAt911(), StringTable.StringAt5215()));
            compassUnavailablePanel.Children.Add(CreateRowText(StringTable.StringAt1833()));
            body.Children.Add(compassUnavailablePanel);

            // Manual refresh
            manualPanel = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                IsVisible = initiallyVisible,
                Orientation = StackOrientation.Horizontal
            };
            // This is the manual refresh row, so a tap on its icon or its text raises
            // OnRefreshRequested.
            AddRefreshTap(manualPanel);
            manualPanel.Children.Add(CreateRowIcon(StringTable.StringAt911(), StringTable.StringAt5216()));
            manualPanel.Children.Add(CreateRowText(StringTable.StringAt1832()));
            body.Children.Add(manualPanel);

            // Instruction
            var instructionRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5, 0, 0)
            };
            instructionRow.Children.Add(CreateRowIcon(StringTable.StringAt829(), StringTable.StringAt5217()));
            instructionRow.Children.Add(CreateRowText(StringTable.StringAt1884()));
            body.Children.Add(instructionRow);

            // Hint
            var hintPanel = new StackLayout
            {
                IsVisible = initiallyVisible,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center
            };
            // The hint panel is tappable as a whole, so the tap target is larger than the single
            // label inside it.
            AddRefreshTap(hintPanel);
            hintLabel = new LabelDescription();
            hintLabel.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt1740()));
            hintPanel.Children.Add(hintLabel);
            body.Children.Add(hintPanel);

            // Calibration steps
            var calibrationRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            // The icon sits beside a vertical stack that holds a bound title and three step lines.
            calibrationRow.Children.Add(CreateRowIcon(StringTable.StringAt829(), StringTable.StringAt5218()));

            var calibrationSteps = new StackLayout { Spacing = 0 };
            var calibrationTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            calibrationTitle.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt1840()));
            calibrationSteps.Children.Add(calibrationTitle);
            // All three steps share one format key, so each line is shaped the same way around its
            // own translated text.
            calibrationSteps.Children.Add(CreateRowText(StringTable.StringAt1881(), StringTable.StringAt4867()));
            calibrationSteps.Children.Add(CreateRowText(StringTable.StringAt1882(), StringTable.StringAt4867()));
            calibrationSteps.Children.Add(CreateRowText(StringTable.StringAt1883(), StringTable.StringAt4867()));
            calibrationRow.Children.Add(calibrationSteps);
            body.Children.Add(calibrationRow);

            // This unnamed spacer is 6 units tall, with a 10-unit top margin, and separates the
            // calibration steps from the heading source section.
            body.Children.Add(new StackLayoutCustom
            {
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 6,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            });

            // Heading source
            headingPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            headingPanel.Children.Add(CreateRowIcon(StringTable.StringAt894(), StringTable.StringAt5219()));

            var headingTexts = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Spacing = 0
            };
            var headingTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            headingTitle.SetBinding(Label.TextProperty, TranslatedText(StringTable.StringAt2052()));
            headingTexts.Children.Add(headingTitle);
            // The text inside this section gets a 5-unit left margin from headingTexts, while the
            // icon keeps no margin.
            headingTexts.Children.Add(CreateRowText(StringTable.StringAt2051()));
            headingPanel.Children.Add(headingTexts);
            body.Children.Add(headingPanel);

            // The 40-unit bottom margin leaves space below this control at the end of the scrolled
            // content.
            positionMode = new PositionMode { Margin = new Thickness(5, 0, 0, 40) };
            body.Children.Add(positionMode);

            // Diagnostic switches
            debugPanel = new StackLayout { IsVisible = initiallyVisible };
            soundSwitch = CreateDebugSwitch(StringTable.StringAt5220());
            debugPanel.Children.Add(soundSwitch);
            startAngleSwitch = CreateDebugSwitch(StringTable.StringAt5221());
            debugPanel.Children.Add(startAngleSwitch);
            notifySwitch = CreateDebugSwitch(StringTable.StringAt5222());
            debugPanel.Children.Add(notifySwitch);
            body.Children.Add(debugPanel);

            // Assembly runs inside out: body goes into the scroll view, the scroll view goes into
            // root after the top strip, and root becomes the page Content.
            pageScroll.Content = body;
            root.Children.Add(pageScroll);
            Content = root;
        }

        /// <summary>
        /// Each call makes a new recognizer, so every view that gets it has its own, and each
        /// raises OnRefreshRequested.
        /// </summary>
        private void AddRefreshTap(View view)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnRefreshRequested;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Icons are 25 units tall and aligned to the top, so they line up with the first line of
        /// the text beside them.
        /// </summary>
        private static Image CreateRowIcon(string sourceKey, string automationName)
        {
            var icon = new Image
            {
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Start
            };
            ApplyResource(icon, Image.SourceProperty, sourceKey);
            AutomationProperties.SetName(icon, automationName);
            return icon;
        }

        /// <summary>
        /// With a null format the translated text is shown as it is. With a format, the translation
        /// is placed into it, as the calibration steps do.
        /// </summary>
        private static LabelDescription CreateRowText(string textKey, string stringFormat = null)
        {
            var label = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            label.SetBinding(Label.TextProperty, TranslatedText(textKey, stringFormat));
            return label;
        }

        /// <summary>
        /// EndAndExpand pushes the switch to the end edge of its row. Only the automation name
        /// tells the switches apart.
        /// </summary>
        private static Switch CreateDebugSwitch(string automationName)
        {
            var toggle = new Switch
            {
                IsToggled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetName(toggle, automationName);
            return toggle;
        }

        /// <summary>
        /// The same as Element.SetDynamicResource. The property follows the resource stored under
        /// key and updates when that resource changes. A target that does not implement
        /// IDynamicResourceHandler throws InvalidCastException at the cast.
        /// </summary>
        private static void ApplyResource(BindableObject target, BindableProperty property, string key)
        {
            ((IDynamicResourceHandler)target).SetDynamicResource(property, key);
        }

        /// <summary>
        /// Uses TranslateExtension, the XAML markup extension, directly from code and returns the
        /// BindingBase it provides, which callers pass to SetBinding.
        /// </summary>
        private static BindingBase TranslatedText(string text, string stringFormat = null)
        {
            var extension = new TranslateExtension { Text = text };
            // StringFormat is set only when given, so a null argument keeps the extension's own
            // default.
            if (stringFormat != null)
                extension.StringFormat = stringFormat;
            // A new XamlServiceProvider is passed because ProvideValue needs one. It carries no
            // XAML target information.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new XamlServiceProvider());
        }
    }
}
