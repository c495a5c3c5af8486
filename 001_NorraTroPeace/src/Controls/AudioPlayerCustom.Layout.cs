/*
 * Builds the audio player view in code: a vertical stack holding a title label and a panel with a
 * five-row, three-column grid of controls. Rows hold surah and verse actions, the reciter, the
 * position slider and play controls, extended controls, and a description. Every literal setting
 * comes from StringTable and is turned into a typed value by the Xamarin.Forms converter helpers
 * at the end.
 */
using Localization;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom : ContentView
    {
        /// <summary>
        /// Grid cell row 2, column 2 holds three views: statusIcon, loadingIndicator and
        /// playButton. Later children are drawn on top of earlier ones.
        /// </summary>
        private void InitializeComponent()
        {
            var mainLayout = new StackLayout();
            mainLayout.FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(StringTable.RootFlowDirection());
            mainLayout.Spacing = 0d;
            mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            titleLabel = new Label();
            titleLabel.Text = StringTable.TitleText();
            titleLabel.SizeChanged += OnTitleSizeChanged;
            mainLayout.Children.Add(titleLabel);

            rootStack = new StackLayout();
            rootStack.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            rootStack.Margin = new Thickness(0d, 5d, 0d, 0d);
            rootStack.HorizontalOptions = LayoutOptions.FillAndExpand;

            dividerLayout = new StackLayoutCustom();
            dividerLayout.HeightRequest = 2d;
            rootStack.Children.Add(dividerLayout);

            var grid = new Grid();
            grid.Margin = new Thickness(5d, 0d, 15d, 0d);
            grid.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grid.Padding = new Thickness(5d);
            for (int row = 0; row < 5; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = ParseGridLength(StringTable.GridLengthValue()) });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GridLengthValue()) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GetString75()) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ParseGridLength(StringTable.GridLengthValue()) });

            // Row 0: surah and verse actions
            var topStack = new StackLayout();
            Grid.SetColumn(topStack, 0);
            Grid.SetRow(topStack, 0);
            Grid.SetColumnSpan(topStack, 3);
            topStack.Orientation = StackOrientation.Horizontal;
            topStack.Spacing = 3d;
            topStack.HorizontalOptions = LayoutOptions.CenterAndExpand;

            downloadButton = new ImageButtonCustom();
            downloadButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt941());
            downloadButton.HeightRequest = 20d;
            downloadButton.WidthRequest = 20d;
            downloadButton.Clicked += OnSurahListChanged;
            AutomationProperties.SetName(downloadButton, StringTable.DownloadButtonName());
            ApplyFlexDefaults(downloadButton);
            CenterView(downloadButton);
            topStack.Children.Add(downloadButton);

            controlsStack = new StackLayout();
            controlsStack.Orientation = StackOrientation.Horizontal;
            controlsStack.Spacing = 0d;
            CenterView(controlsStack);
            controlsStack.SetBinding(VisualElement.FlowDirectionProperty, TranslateFlowDirection(StringTable.FlowDirectionTranslateKey()));
            var controlsTap = new TapGestureRecognizer();
            controlsTap.Tapped += OnRetryClicked;
            controlsStack.GestureRecognizers.Add(controlsTap);

            ayatBadge = new LabelCustom();
            ayatBadge.Text = StringTable.GetString18();
            ayatBadge.SetBinding(Label.FontFamilyProperty, Translate(StringTable.FontFamilyTranslateKey()));
            ayatBadge.HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593());
            CenterView(ayatBadge);
            controlsStack.Children.Add(ayatBadge);

            ayatIcon = new Image();
            ayatIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            AutomationProperties.SetName(ayatIcon, StringTable.AyatIconName());
            ayatIcon.HorizontalOptions = LayoutOptions.Center;
            ayatIcon.HeightRequest = 22d;
            ayatIcon.WidthRequest = 22d;
            ayatIcon.VerticalOptions = LayoutOptions.Center;
            controlsStack.Children.Add(ayatIcon);
            topStack.Children.Add(controlsStack);

            playAyatButton = new ImageButtonCustom();
            playAyatButton.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            playAyatButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt818());
            playAyatButton.HeightRequest = 25d;
            playAyatButton.WidthRequest = 25d;
            playAyatButton.Clicked += OnAppearing;
            AutomationProperties.SetName(playAyatButton, StringTable.PlayAyatButtonName());
            ApplyFlexDefaults(playAyatButton);
            CenterView(playAyatButton);
            topStack.Children.Add(playAyatButton);

            ayatActionButton = new ImageButtonCustom();
            ayatActionButton.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            ayatActionButton.Opacity = 0.8;
            ayatActionButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt937());
            ayatActionButton.HeightRequest = 25d;
            ayatActionButton.WidthRequest = 25d;
            AutomationProperties.SetName(ayatActionButton, StringTable.AyatActionButtonName());
            ApplyFlexDefaults(ayatActionButton);
            CenterView(ayatActionButton);
            topStack.Children.Add(ayatActionButton);

            favouriteButton = new ImageButtonCustom();
            favouriteButton.Opacity = 0.8;
            favouriteButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt914());
            favouriteButton.Margin = new Thickness(5d, 0d, 5d, 0d);
            favouriteButton.HeightRequest = 19d;
            favouriteButton.WidthRequest = 19d;
            favouriteButton.Clicked += OnFavouriteClicked;
            AutomationProperties.SetIsInAccessibleTree(favouriteButton, true);
            AutomationProperties.SetName(favouriteButton, StringTable.FavouriteButtonName());
            ApplyFlexDefaults(favouriteButton);
            CenterView(favouriteButton);
            topStack.Children.Add(favouriteButton);

            progressStack = new StackLayout();
            progressStack.Orientation = StackOrientation.Horizontal;
            progressStack.Margin = new Thickness(5d, 0d, 5d, 0d);
            CenterView(progressStack);
            var progressTap = new TapGestureRecognizer();
            progressTap.Tapped += OnRefreshClicked;
            progressStack.GestureRecognizers.Add(progressTap);

            surahNameLabel = new Label();
            surahNameLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.FontFamilyTranslateKey()));
            surahNameLabel.FontSize = ParseFontSize(StringTable.GetString20());
            surahNameLabel.Text = StringTable.GetString18();
            surahNameLabel.HorizontalOptions = LayoutOptions.Center;
            surahNameLabel.HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593());
            surahNameLabel.VerticalOptions = LayoutOptions.Center;
            progressStack.Children.Add(surahNameLabel);

            playSurahIcon = new Image();
            playSurahIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            AutomationProperties.SetName(playSurahIcon, StringTable.PlaySurahIconName());
            playSurahIcon.HorizontalOptions = LayoutOptions.Center;
            playSurahIcon.HeightRequest = 22d;
            playSurahIcon.WidthRequest = 22d;
            playSurahIcon.VerticalOptions = LayoutOptions.Center;
            progressStack.Children.Add(playSurahIcon);
            topStack.Children.Add(progressStack);

            playSurahButton = new ImageButtonCustom();
            playSurahButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt900());
            playSurahButton.Margin = new Thickness(5d, 0d, 5d, 0d);
            playSurahButton.HeightRequest = 30d;
            playSurahButton.WidthRequest = 30d;
            playSurahButton.Clicked += OnPlaySurahClicked;
            AutomationProperties.SetName(playSurahButton, StringTable.PlaySurahButtonName());
            ApplyFlexDefaults(playSurahButton);
            CenterView(playSurahButton);
            topStack.Children.Add(playSurahButton);
            grid.Children.Add(topStack);

            // Row 1: reciter
            var reciterStack = new StackLayout();
            Grid.SetColumn(reciterStack, 0);
            Grid.SetRow(reciterStack, 1);
            Grid.SetColumnSpan(reciterStack, 3);
            reciterStack.Orientation = StackOrientation.Horizontal;
            reciterStack.HorizontalOptions = LayoutOptions.Center;
            reciterStack.SetBinding(VisualElement.FlowDirectionProperty, TranslateFlowDirection(StringTable.FlowDirectionTranslateKey()));
            var reciterTap = new TapGestureRecognizer();
            reciterTap.Tapped += OnReciterTapped;
            reciterStack.GestureRecognizers.Add(reciterTap);

            reciterNameLabel = new Label();
            reciterNameLabel.FontSize = ParseFontSize(StringTable.GetString20());
            reciterNameLabel.Text = StringTable.GetString18();
            reciterNameLabel.HorizontalOptions = LayoutOptions.Center;
            reciterNameLabel.HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593());
            reciterNameLabel.VerticalOptions = LayoutOptions.Center;
            reciterStack.Children.Add(reciterNameLabel);

            var reciterIcon = new Image();
            reciterIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            AutomationProperties.SetName(reciterIcon, StringTable.ReciterIconName());
            reciterIcon.HorizontalOptions = LayoutOptions.Center;
            reciterIcon.HeightRequest = 22d;
            reciterIcon.WidthRequest = 22d;
            reciterIcon.VerticalOptions = LayoutOptions.Center;
            reciterStack.Children.Add(reciterIcon);
            grid.Children.Add(reciterStack);

            // Row 2: expand, position and play
            expandButton = new ImageButtonCustom();
            Grid.SetColumn(expandButton, 0);
            Grid.SetRow(expandButton, 2);
            expandButton.Margin = new Thickness(5d, 0d, 5d, 0d);
            AutomationProperties.SetName(expandButton, StringTable.ExpandButtonName());
            expandButton.Clicked += OnExpandClicked;
            expandButton.Source = (string)Application.Current.Resources[StringTable.StringAt813()];
            expandButton.HeightRequest = 22d;
            expandButton.WidthRequest = 22d;
            ApplyFlexDefaults(expandButton);
            expandButton.VerticalOptions = LayoutOptions.Center;
            expandButton.HorizontalOptions = LayoutOptions.Center;
            expandButton.BackgroundColor = Color.Transparent;
            grid.Children.Add(expandButton);

            var positionStack = new StackLayout();
            Grid.SetColumn(positionStack, 1);
            Grid.SetRow(positionStack, 2);
            positionStack.Orientation = StackOrientation.Horizontal;
            positionStack.Spacing = 0d;

            positionSlider = new Slider();
            positionSlider.HorizontalOptions = LayoutOptions.FillAndExpand;
            AutomationProperties.SetName(positionSlider, StringTable.PositionSliderName());
            positionStack.Children.Add(positionSlider);

            positionLabel = new Label();
            positionLabel.FontSize = ParseFontSize(StringTable.GetString20());
            positionLabel.Text = StringTable.PositionLabelText();
            positionLabel.HorizontalOptions = LayoutOptions.Center;
            positionLabel.HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593());
            positionLabel.VerticalOptions = LayoutOptions.Center;
            positionStack.Children.Add(positionLabel);
            grid.Children.Add(positionStack);

            var statusIcon = new Image();
            statusIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt889());
            Grid.SetColumn(statusIcon, 2);
            Grid.SetRow(statusIcon, 2);
            statusIcon.Margin = new Thickness(5d, 0d, 5d, 0d);
            statusIcon.HeightRequest = 25d;
            statusIcon.WidthRequest = 25d;
            AutomationProperties.SetName(statusIcon, StringTable.StatusIconName());
            grid.Children.Add(statusIcon);

            loadingIndicator = new ActivityIndicator();
            Grid.SetColumn(loadingIndicator, 2);
            Grid.SetRow(loadingIndicator, 2);
            loadingIndicator.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            loadingIndicator.IsRunning = true;
            loadingIndicator.HeightRequest = 23d;
            loadingIndicator.WidthRequest = 23d;
            loadingIndicator.HorizontalOptions = LayoutOptions.Center;
            grid.Children.Add(loadingIndicator);

            playButton = new ImageButtonCustom();
            Grid.SetColumn(playButton, 2);
            Grid.SetRow(playButton, 2);
            playButton.Margin = new Thickness(5d, 0d, 5d, 0d);
            AutomationProperties.SetName(playButton, StringTable.PlayButtonName());
            playButton.Clicked += OnPlayClicked;
            playButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt842());
            playButton.HeightRequest = 23d;
            playButton.WidthRequest = 23d;
            ApplyFlexDefaults(playButton);
            playButton.VerticalOptions = LayoutOptions.Center;
            playButton.BackgroundColor = Color.Transparent;
            grid.Children.Add(playButton);

            // Row 3: extended controls
            expandedPanel = new StackLayout();
            Grid.SetColumn(expandedPanel, 0);
            Grid.SetRow(expandedPanel, 3);
            Grid.SetColumnSpan(expandedPanel, 3);
            expandedPanel.Orientation = StackOrientation.Horizontal;
            expandedPanel.HorizontalOptions = LayoutOptions.Center;
            expandedPanel.Spacing = 10d;

            replayButton = new ImageButtonCustom();
            replayButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt840());
            replayButton.HeightRequest = 25d;
            replayButton.WidthRequest = 25d;
            AutomationProperties.SetName(replayButton, StringTable.ReplayButtonName());
            ApplyFlexDefaults(replayButton);
            CenterView(replayButton);
            var replayBehavior = new RepeatButtonBehavior();
            replayBehavior.ClickedOrHeldDown += OnReplayClicked;
            replayButton.Behaviors.Add(replayBehavior);
            expandedPanel.Children.Add(replayButton);

            stopButton = new ImageButtonCustom();
            stopButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt839());
            stopButton.HeightRequest = 25d;
            stopButton.WidthRequest = 25d;
            AutomationProperties.SetName(stopButton, StringTable.StopButtonName());
            ApplyFlexDefaults(stopButton);
            CenterView(stopButton);
            var stopBehavior = new RepeatButtonBehavior();
            stopBehavior.ClickedOrHeldDown += OnStopClicked;
            stopButton.Behaviors.Add(stopBehavior);
            expandedPanel.Children.Add(stopButton);

            nextButton = new ImageButtonCustom();
            nextButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt833());
            nextButton.HeightRequest = 25d;
            nextButton.WidthRequest = 25d;
            nextButton.Clicked += OnNextClicked;
            AutomationProperties.SetName(nextButton, StringTable.NextButtonName());
            ApplyFlexDefaults(nextButton);
            CenterView(nextButton);
            expandedPanel.Children.Add(nextButton);

            autoPlayButton = new ImageButtonCustom();
            autoPlayButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt823());
            autoPlayButton.HeightRequest = 30d;
            autoPlayButton.WidthRequest = 30d;
            autoPlayButton.Clicked += OnAutoPlayClicked;
            AutomationProperties.SetName(autoPlayButton, StringTable.AutoPlayButtonName());
            ApplyFlexDefaults(autoPlayButton);
            CenterView(autoPlayButton);
            expandedPanel.Children.Add(autoPlayButton);

            repeatButton = new ImageButtonCustom();
            repeatButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt853());
            repeatButton.HeightRequest = 17d;
            repeatButton.WidthRequest = 17d;
            repeatButton.Clicked += OnShareClicked;
            AutomationProperties.SetName(repeatButton, StringTable.RepeatButtonName());
            ApplyFlexDefaults(repeatButton);
            CenterView(repeatButton);
            expandedPanel.Children.Add(repeatButton);

            speedButton = new ImageButtonCustom();
            speedButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt838());
            speedButton.HeightRequest = 28d;
            speedButton.WidthRequest = 28d;
            speedButton.Clicked += OnSpeedClicked;
            AutomationProperties.SetName(speedButton, StringTable.SpeedButtonName());
            ApplyFlexDefaults(speedButton);
            CenterView(speedButton);
            expandedPanel.Children.Add(speedButton);

            shuffleButton = new ImageButtonCustom();
            shuffleButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt837());
            shuffleButton.HeightRequest = 28d;
            shuffleButton.WidthRequest = 28d;
            shuffleButton.Clicked += OnShuffleClicked;
            AutomationProperties.SetName(shuffleButton, StringTable.ShuffleButtonName());
            ApplyFlexDefaults(shuffleButton);
            CenterView(shuffleButton);
            expandedPanel.Children.Add(shuffleButton);

            busyIndicator = new ActivityIndicator();
            busyIndicator.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            busyIndicator.IsRunning = false;
            busyIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            busyIndicator.HeightRequest = 22d;
            busyIndicator.WidthRequest = 22d;
            expandedPanel.Children.Add(busyIndicator);
            grid.Children.Add(expandedPanel);

            // Row 4: description
            descriptionLabel = new LabelDescription();
            Grid.SetColumn(descriptionLabel, 0);
            Grid.SetRow(descriptionLabel, 4);
            Grid.SetColumnSpan(descriptionLabel, 3);
            descriptionLabel.IsVisible = ParseVisibility(StringTable.IsVisibleValue());
            descriptionLabel.SetBinding(Label.TextProperty, Translate(StringTable.DescriptionTranslateKey()));
            descriptionLabel.Margin = new Thickness(10d, 0d, 10d, 5d);
            descriptionLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            descriptionLabel.HorizontalTextAlignment = ParseTextAlignment(StringTable.GetString593());
            var descriptionTap = new TapGestureRecognizer();
            descriptionTap.Tapped += OnDescriptionTapped;
            descriptionLabel.GestureRecognizers.Add(descriptionTap);
            grid.Children.Add(descriptionLabel);

            rootStack.Children.Add(grid);
            mainLayout.Children.Add(rootStack);
            Content = mainLayout;
        }

        private static void ApplyFlexDefaults(ImageButton button)
        {
            // The same string used for text alignment is converted here as a FlexAlignSelf value.
            FlexLayout.SetAlignSelf(button, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
            FlexLayout.SetGrow(button, 1f);
            button.Aspect = Aspect.AspectFit;
        }

        private static void CenterView(View view)
        {
            view.HorizontalOptions = LayoutOptions.Center;
            view.VerticalOptions = LayoutOptions.Center;
        }

        private static bool ParseVisibility(string value)
        {
            // An unrecognized string makes the converter throw, so a bad table entry fails during
            // InitializeComponent.
            return (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(value);
        }

        private static GridLength ParseGridLength(string value)
        {
            return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);
        }

        private static TextAlignment ParseTextAlignment(string value)
        {
            return (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(value);
        }

        private static double ParseFontSize(string value)
        {
            return (double)new FontSizeConverter().ConvertFromInvariantString(value);
        }

        private static BindingBase Translate(string text)
        {
            var extension = new TranslateExtension();
            extension.Text = text;
            // Produces the binding that a XAML Translate markup extension would produce. It passes
            // a null service provider, so the extension must work without one.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private static BindingBase TranslateFlowDirection(string text)
        {
            var extension = new TranslateExtension();
            // A missing resource key or an entry of the wrong type throws here.
            extension.ConverterFlowDirection = (ConverterFlowDirection)Application.Current.Resources[StringTable.StringAt754()];
            extension.Text = text;
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }
    }
}
