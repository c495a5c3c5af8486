/*
 * Builds the whole position-mode view in code: a root stack holds a scroll view, which holds a
 * single-cell grid around one vertical stack of sections. The sections are an automatic-mode row
 * with a switch, a detected-location panel, a manual-mode row with a switch, a two-by-two
 * country/city grid and a diagnostic stack. The controls that other members of the partial class
 * need are kept in fields as they are created, and the finished tree becomes Content in the last
 * step. Visible text comes from Translate bindings. Images and switch colours are set as dynamic
 * resources, so they follow changes to the resource dictionary.
 */
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    public partial class PositionMode : ContentView
    {
        /// <summary>
        /// Creates every control from scratch on each call, assigning the fields contentScroll,
        /// automaticSwitch, autoLocationPanel, manualSwitch, manualEntryGrid, countryLabel,
        /// cityLabel, debugLayout, hintLabel and longitudeLabel; these fields hold null until it
        /// has run. Nothing is shown on screen until the final assignment to Content.
        /// </summary>
        private void BuildView()
        {
            var rootLayout = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The scroll bar is set to stay visible at all times, and StartAndExpand keeps the
            // scrolled content anchored at the top of the remaining space.
            contentScroll = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            // A grid with no row or column definitions is a single cell, so mainLayout simply
            // fills it.
            var contentGrid = new Grid();
            var mainLayout = new StackLayout();

            // Automatic position row
            var automaticRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0d, 10d, 15d, 0d)
            };
            // This icon label takes fixed text from StringTable rather than a translated binding,
            // so it does not change with the language.
            automaticRow.Children.Add(new Label
            {
                Text = StringTable.ModeIconText(),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            });

            var automaticTexts = new StackLayout { Spacing = 0d };
            var automaticTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            // Binding through Translate means the title can update from the translation source
            // instead of being fixed when the view is built.
            automaticTitle.SetBinding(Label.TextProperty, Translate(StringTable.AutomaticTitleKey()));
            automaticTexts.Children.Add(automaticTitle);
            var automaticDescription = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            automaticDescription.SetBinding(Label.TextProperty, Translate(StringTable.AutomaticDescriptionKey()));
            automaticTexts.Children.Add(automaticDescription);
            automaticRow.Children.Add(automaticTexts);

            // The automatic switch starts on, while the manual switch starts off. Because Toggled
            // is subscribed only after the initializer has set IsToggled, OnAutomaticToggled does
            // not run for this initial value.
            automaticSwitch = new Switch { IsToggled = true };
            automaticSwitch.Toggled += OnAutomaticToggled;
            automaticSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
            ApplySwitchColors(automaticSwitch);
            // The automation name gives screen readers a label for the switch, which has no
            // visible text of its own.
            AutomationProperties.SetName(automaticSwitch, StringTable.AutomaticSwitchAutomationName());
            automaticRow.Children.Add(automaticSwitch);
            mainLayout.Children.Add(automaticRow);

            // Detected location panel
            autoLocationPanel = new StackLayout();
            // The initial visibility is parsed from a string by VisibilityConverter. The same
            // StringTable value is used for manualEntryGrid and debugLayout, so all three panels
            // start in the same visibility state.
            autoLocationPanel.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()));
            autoLocationPanel.Margin = new Thickness(0d, 5d, 15d, 0d);
            autoLocationPanel.Orientation = StackOrientation.Horizontal;
            autoLocationPanel.HorizontalOptions = LayoutOptions.FillAndExpand;
            // A tap anywhere on the panel runs OnLocaleChanged, while the refresh and arrow
            // buttons inside it run OnLocaleChangedAsync when clicked.
            var locationPanelTap = new TapGestureRecognizer();
            locationPanelTap.Tapped += OnLocaleChanged;
            autoLocationPanel.GestureRecognizers.Add(locationPanelTap);

            var refreshButton = new ImageButtonCustom();
            refreshButton.Clicked += OnLocaleChangedAsync;
            refreshButton.HeightRequest = 15d;
            // The image is looked up by resource key rather than assigned directly, so replacing
            // that resource at runtime changes the icon.
            refreshButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt867());
            refreshButton.Margin = new Thickness(0d, 3d, 0d, 0d);
            AutomationProperties.SetName(refreshButton, StringTable.RefreshButtonAutomationName());
            refreshButton.BackgroundColor = Color.Transparent;
            refreshButton.SetValue(FlexLayout.AlignSelfProperty, new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.AlignSelfValue()));
            FlexLayout.SetGrow(refreshButton, 1f);
            refreshButton.Aspect = Aspect.AspectFit;
            refreshButton.VerticalOptions = LayoutOptions.Start;
            autoLocationPanel.Children.Add(refreshButton);

            var locationTexts = new StackLayout { Spacing = 0d };
            var locationTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            locationTitle.SetBinding(Label.TextProperty, Translate(StringTable.CurrentLocationTitleKey()));
            locationTexts.Children.Add(locationTitle);
            var locationDescription = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            locationDescription.SetBinding(Label.TextProperty, Translate(StringTable.CurrentLocationDescriptionKey()));
            locationTexts.Children.Add(locationDescription);
            autoLocationPanel.Children.Add(locationTexts);

            // EndAndExpand lets the arrow take the leftover width of the horizontal panel, which
            // pushes it to the right edge after the refresh button and texts.
            var arrowButton = new ImageButtonCustom();
            arrowButton.Clicked += OnLocaleChangedAsync;
            arrowButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            arrowButton.HeightRequest = 25d;
            arrowButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt814());
            // The rotation angle comes from a Translate binding keyed the same way as the text
            // bindings, not from a fixed number.
            arrowButton.SetBinding(VisualElement.RotationProperty, Translate(StringTable.ArrowRotationKey()));
            AutomationProperties.SetName(arrowButton, StringTable.ArrowButtonAutomationName());
            arrowButton.BackgroundColor = Color.Transparent;
            arrowButton.SetValue(FlexLayout.AlignSelfProperty, new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.AlignSelfValue()));
            FlexLayout.SetGrow(arrowButton, 1f);
            arrowButton.Aspect = Aspect.AspectFit;
            arrowButton.VerticalOptions = LayoutOptions.Start;
            autoLocationPanel.Children.Add(arrowButton);
            mainLayout.Children.Add(autoLocationPanel);

            // Manual position row
            var manualRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0d, 20d, 15d, 0d)
            };
            manualRow.Children.Add(new Label
            {
                Text = StringTable.ModeIconText(),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            });

            var manualTexts = new StackLayout { Spacing = 0d };
            var manualTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            manualTitle.SetBinding(Label.TextProperty, Translate(StringTable.ManualTitleKey()));
            manualTexts.Children.Add(manualTitle);
            var manualDescription = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            manualDescription.SetBinding(Label.TextProperty, Translate(StringTable.ManualDescriptionKey()));
            manualTexts.Children.Add(manualDescription);
            manualRow.Children.Add(manualTexts);

            // Subscribing after the initializer means setting IsToggled to false here does not
            // call OnManualToggled.
            manualSwitch = new Switch { IsToggled = false };
            manualSwitch.Toggled += OnManualToggled;
            manualSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
            ApplySwitchColors(manualSwitch);
            AutomationProperties.SetName(manualSwitch, StringTable.ManualSwitchAutomationName());
            manualRow.Children.Add(manualSwitch);
            mainLayout.Children.Add(manualRow);

            // Manual country and city entry
            manualEntryGrid = new Grid();
            manualEntryGrid.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()));
            // A requested height of 0 keeps the grid collapsed until some other code gives it a
            // height.
            manualEntryGrid.HeightRequest = 0d;
            manualEntryGrid.Margin = new Thickness(0d, 15d, 0d, 0d);
            manualEntryGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
            manualEntryGrid.VerticalOptions = LayoutOptions.StartAndExpand;
            // Builds a two-by-two grid: row 0 holds the country caption and value, row 1 holds the
            // city caption and value. Column 0 is the caption and column 1 is the value. Both rows
            // and the first column share one size string, and the second column uses another. The
            // converter maps such strings to GridLength; for example "Auto" gives GridLength.Auto
            // and "*" gives one star.
            manualEntryGrid.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GridCellSize()) });
            manualEntryGrid.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GridCellSize()) });
            manualEntryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GridCellSize()) });
            manualEntryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GetString75()) });

            var countryCaption = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(countryCaption, 0);
            Grid.SetColumn(countryCaption, 0);
            var countryCaptionTap = new TapGestureRecognizer();
            // Taps on both the country caption and the country value run OnAppearingAsync. The
            // city cells below run OnDisappearingAsync instead.
            countryCaptionTap.Tapped += OnAppearingAsync;
            countryCaption.GestureRecognizers.Add(countryCaptionTap);
            var countryIcon = new Image();
            countryIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt869());
            countryIcon.HeightRequest = 20d;
            countryIcon.VerticalOptions = LayoutOptions.Center;
            AutomationProperties.SetName(countryIcon, StringTable.CountryIconAutomationName());
            countryCaption.Children.Add(countryIcon);
            var countryCaptionLabel = new Label();
            // The second argument becomes the binding's StringFormat, which wraps the translated
            // caption text in that format string.
            countryCaptionLabel.SetBinding(Label.TextProperty, Translate(StringTable.CountryCaptionKey(), StringTable.ValueStringFormat()));
            countryCaptionLabel.VerticalOptions = LayoutOptions.Center;
            countryCaption.Children.Add(countryCaptionLabel);
            manualEntryGrid.Children.Add(countryCaption);

            var countryValue = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(countryValue, 0);
            Grid.SetColumn(countryValue, 1);
            var countryValueTap = new TapGestureRecognizer();
            countryValueTap.Tapped += OnAppearingAsync;
            countryValue.GestureRecognizers.Add(countryValueTap);
            countryLabel = new Label();
            Grid.SetRow(countryLabel, 0);
            Grid.SetColumn(countryLabel, 1);
            countryLabel.SetBinding(Label.TextProperty, Translate(StringTable.CountryValueKey()));
            countryLabel.VerticalOptions = LayoutOptions.Center;
            // The decoration is parsed from a string by TextDecorationConverter, in the same way
            // XAML would parse an attribute value. The city label uses the same value, so both
            // value labels look alike.
            countryLabel.SetValue(Label.TextDecorationsProperty, new TextDecorationConverter().ConvertFromInvariantString(StringTable.LinkTextDecorations()));
            countryValue.Children.Add(countryLabel);
            var countryEditIcon = new Image();
            countryEditIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            AutomationProperties.SetName(countryEditIcon, StringTable.ChangeCountryIconAutomationName());
            countryEditIcon.HeightRequest = 22d;
            countryEditIcon.VerticalOptions = LayoutOptions.Center;
            countryValue.Children.Add(countryEditIcon);
            manualEntryGrid.Children.Add(countryValue);

            var cityCaption = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(cityCaption, 1);
            Grid.SetColumn(cityCaption, 0);
            // The top margin of 10 separates the city row from the country row. The value cell
            // repeats it so both cells in row 1 stay aligned.
            cityCaption.Margin = new Thickness(0d, 10d, 0d, 0d);
            var cityCaptionTap = new TapGestureRecognizer();
            cityCaptionTap.Tapped += OnDisappearingAsync;
            cityCaption.GestureRecognizers.Add(cityCaptionTap);
            var cityIcon = new Image();
            cityIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt868());
            cityIcon.HeightRequest = 20d;
            cityIcon.VerticalOptions = LayoutOptions.Center;
            AutomationProperties.SetName(cityIcon, StringTable.CityIconAutomationName());
            cityCaption.Children.Add(cityIcon);
            var cityCaptionLabel = new Label();
            cityCaptionLabel.SetBinding(Label.TextProperty, Translate(StringTable.CityCaptionKey(), StringTable.ValueStringFormat()));
            cityCaptionLabel.VerticalOptions = LayoutOptions.Center;
            cityCaption.Children.Add(cityCaptionLabel);
            manualEntryGrid.Children.Add(cityCaption);

            var cityValue = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(cityValue, 1);
            Grid.SetColumn(cityValue, 1);
            cityValue.Margin = new Thickness(0d, 10d, 0d, 0d);
            var cityValueTap = new TapGestureRecognizer();
            cityValueTap.Tapped += OnDisappearingAsync;
            cityValue.GestureRecognizers.Add(cityValueTap);
            cityLabel = new Label();
            cityLabel.SetBinding(Label.TextProperty, Translate(StringTable.CityValueKey()));
            cityLabel.VerticalOptions = LayoutOptions.Center;
            cityLabel.SetValue(Label.TextDecorationsProperty, new TextDecorationConverter().ConvertFromInvariantString(StringTable.LinkTextDecorations()));
            cityValue.Children.Add(cityLabel);
            var cityEditIcon = new Image();
            cityEditIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            AutomationProperties.SetName(cityEditIcon, StringTable.ChangeCityIconAutomationName());
            cityEditIcon.HeightRequest = 22d;
            cityEditIcon.VerticalOptions = LayoutOptions.Center;
            cityValue.Children.Add(cityEditIcon);
            manualEntryGrid.Children.Add(cityValue);
            mainLayout.Children.Add(manualEntryGrid);

            // Diagnostic output
            debugLayout = new StackLayout();
            debugLayout.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()));
            debugLayout.HeightRequest = 0d;
            debugLayout.Margin = new Thickness(15d, 15d, 0d, 0d);
            hintLabel = new Label();
            longitudeLabel = new Label();
            debugLayout.Children.Add(hintLabel);
            debugLayout.Children.Add(longitudeLabel);
            mainLayout.Children.Add(debugLayout);

            // The tree is assembled from the inside out: the stack goes into the grid, the grid
            // into the scroll view, the scroll view into the root stack, and the root stack
            // becomes this view's Content.
            contentGrid.Children.Add(mainLayout);
            contentScroll.Content = contentGrid;
            rootLayout.Children.Add(contentScroll);
            Content = rootLayout;
        }

        /// <summary>
        /// Builds in code the same binding that {Translate} produces in XAML. StringFormat is set
        /// only when a value is given, so the extension keeps its own default otherwise.
        /// ProvideValue gets null for the service provider because there is no XAML parsing context
        /// when the view is built in code.
        /// </summary>
        private static BindingBase Translate(string text, string stringFormat = null)
        {
            var extension = new TranslateExtension { Text = text };
            if (stringFormat != null)
                extension.StringFormat = stringFormat;
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        /// <summary>
        /// Converts a grid size string with the same converter XAML uses, then casts the result to
        /// GridLength. A string the converter cannot parse makes view construction fail at this
        /// point.
        /// </summary>
        private static GridLength ParseGridLength(string value)
        {
            return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);
        }

        /// <summary>
        /// Sets the off and on track and thumb colours, plus luminosity, as dynamic resources on
        /// SwitchEffects attached properties. Both switches call this, so they always share one
        /// colour scheme and follow any runtime change to those resources.
        /// </summary>
        private static void ApplySwitchColors(Switch toggle)
        {
            toggle.SetDynamicResource(SwitchEffects.TrackColorOffProperty, StringTable.StringAt796());
            toggle.SetDynamicResource(SwitchEffects.ThumbColorOffProperty, StringTable.StringAt795());
            toggle.SetDynamicResource(SwitchEffects.TrackColorOnProperty, StringTable.StringAt794());
            toggle.SetDynamicResource(SwitchEffects.ThumbColorOnProperty, StringTable.StringAt793());
            toggle.SetDynamicResource(SwitchEffects.LuminosityProperty, StringTable.StringAt804());
        }
    }
}
