/*
 * Builds the page's whole visual tree in code and sets it as the page Content: a gap-free root
 * stack holding a one-unit-high audio stack, a list area and a bottom control bar. The list header
 * carries a translated title and a three-choice radio group that reports to OnChoiceChanged. Rows
 * come from a DataTemplate whose factory is a CaptureScope handed the list, its containers and the
 * page. The bottom bar holds a disabled slider, a counter label and image buttons wired to page
 * handlers, some through a behavior that keeps firing while held. Fields assigned here are what
 * the handlers later reach, so BuildLayout must run before any of them.
 */
using System;
using Localization;
using Syncfusion.XForms.Buttons;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Azkaar : BasePage
    {
        /// <summary>
        /// Each call creates every control anew, reassigns all the fields and replaces Content, so
        /// the previous tree and its handler subscriptions are dropped.
        /// </summary>
        private void BuildLayout()
        {
            // Calls the TranslateExtension markup extension from code with a null service
            // provider, producing a binding rather than a fixed string, so bound text follows
            // whatever that extension yields.
            BindingBase Translate(string key)
            {
                return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            // Parses a StringTable string with the same converter XAML uses for IsVisible.
            // playAllButton, controlsLayout and loadingIndicator all start from this one value.
            bool InitialVisibility()
            {
                return (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility());
            }

            // Every image button shares this setup. The source is a dynamic resource keyed by
            // sourceKey, so replacing that resource entry swaps the image at runtime. The
            // automation name labels the button for accessibility tools, and the flex alignment
            // and a grow factor of 1 are set through attached properties.
            ImageButtonCustom CreateImageButton(string sourceKey, string automationName, Aspect aspect)
            {
                var button = new ImageButtonCustom { Aspect = aspect };
                button.SetDynamicResource(ImageButton.SourceProperty, sourceKey);
                AutomationProperties.SetName(button, automationName);
                FlexLayout.SetAlignSelf(button, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString595()));
                FlexLayout.SetGrow(button, 1f);
                return button;
            }

            // Each button gets its own behavior instance. The handler hangs on ClickedOrHeldDown
            // rather than Clicked, so holding the button can call it repeatedly.
            void AddRepeatBehavior(View button, EventHandler handler)
            {
                var behavior = new RepeatButtonBehavior();
                behavior.ClickedOrHeldDown += handler;
                button.Behaviors.Add(behavior);
            }

            // Spacing 0 keeps the audio stack, list area and bottom bar flush against each other.
            var rootStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            audioStack = new StackLayoutCustom { HeightRequest = 1 };
            rootStack.Children.Add(audioStack);

            var listStack = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(0, 5, 5, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The list and playAllButton are both added here without a row or column, so they
            // share the grid's single cell. The later-added button is layered over the list.
            var listGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            azkaarList2 = new ListViewCustom
            {
                SeparatorColor = Color.FromRgb(128, 128, 128),
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            AutomationProperties.SetName(azkaarList2, StringTable.AzkaarListName());

            contentStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The converter is looked up in the page's resources first and then in the
            // application's. If the key is in neither, the application dictionary's indexer
            // throws. A value of another type fails the cast to ConverterFlowDirection below.
            string flowConverterKey = StringTable.StringAt754();
            object flowConverter;
            if (!Resources.TryGetValue(flowConverterKey, out flowConverter))
                flowConverter = Application.Current.Resources[flowConverterKey];
            var flowDirection = new TranslateExtension
            {
                ConverterFlowDirection = (ConverterFlowDirection)flowConverter,
                Text = StringTable.HeaderFlowDirectionKey()
            };
            // Binding FlowDirection through the extension lets the header's direction follow the
            // same translation source as its text.
            contentStack.SetBinding(VisualElement.FlowDirectionProperty, ((IMarkupExtension<BindingBase>)flowDirection).ProvideValue(null));

            var headerLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.HeaderFontSize()),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString595()),
                VerticalOptions = LayoutOptions.Start
            };
            headerLabel.SetBinding(Label.TextProperty, Translate(StringTable.HeaderTitleKey()));
            contentStack.Children.Add(headerLabel);

            // The radio group lays its choices out in a row. CheckedChanged is the only event
            // wired on it here, so choice changes reach the page through OnChoiceChanged.
            filterRadioGroup = new SfRadioGroup
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(5)
            };
            filterRadioGroup.CheckedChanged += OnChoiceChanged;

            // Each radio button gets its own ClassId from StringTable; this is the only per-choice
            // identifier set besides the text.
            firstRadio = new SfRadioButton
            {
                Margin = new Thickness(5, 0, 5, 0),
                ClassId = StringTable.FirstChoiceClassId(),
                HorizontalOptions = LayoutOptions.Start
            };
            firstRadio.SetBinding(ToggleButton.TextProperty, Translate(StringTable.FirstChoiceKey()));
            filterRadioGroup.Children.Add(firstRadio);

            quranRadio = new SfRadioButton
            {
                Margin = new Thickness(5, 0, 5, 0),
                ClassId = StringTable.QuranChoiceClassId(),
                HorizontalOptions = LayoutOptions.Start
            };
            quranRadio.SetBinding(ToggleButton.TextProperty, Translate(StringTable.QuranChoiceKey()));
            filterRadioGroup.Children.Add(quranRadio);

            favouriteRadio = new SfRadioButton
            {
                Margin = new Thickness(5, 0, 5, 0),
                ClassId = StringTable.FavouriteChoiceClassId(),
                HorizontalOptions = LayoutOptions.Start
            };
            // Unlike the other two choices, this text is set as a fixed value rather than a
            // Translate binding, so it does not change with the translation. It also gets its own
            // font size.
            favouriteRadio.SetValue(ToggleButton.TextProperty, StringTable.FavouriteChoiceText());
            favouriteRadio.SetValue(ToggleButton.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.FavouriteChoiceFontSize()));
            filterRadioGroup.Children.Add(favouriteRadio);

            contentStack.Children.Add(filterRadioGroup);
            // Placing the title and filters in the list header makes them scroll together with the
            // rows.
            azkaarList2.Header = contentStack;

            // Arguments is assigned after the DataTemplate exists because the template itself is
            // the first argument. The factory is only called when rows are created, which is why
            // Arguments must be filled in before ItemTemplate is handed to the list.
            var templateScope = new CaptureScope { Owner = this };
            var itemTemplate = new DataTemplate(templateScope.LoadTemplate);
            templateScope.Arguments = new object[] { itemTemplate, azkaarList2, listGrid, listStack, rootStack, this };
            azkaarList2.ItemTemplate = itemTemplate;
            listGrid.Children.Add(azkaarList2);

            // This transparent button, shown or hidden by InitialVisibility, sits over the list in
            // the shared grid cell. A tap on it goes to OnMenuDismissed.
            playAllButton = new Button
            {
                IsVisible = InitialVisibility(),
                BackgroundColor = Color.Transparent
            };
            playAllButton.Clicked += OnMenuDismissed;
            listGrid.Children.Add(playAllButton);

            listStack.Children.Add(listGrid);
            rootStack.Children.Add(listStack);

            var bottomStack = new StackLayoutCustom
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The flow direction is parsed from the same StringTable string that playerStack uses,
            // so the slider row and the player buttons always follow one direction.
            controlsLayout = new StackLayoutCustom
            {
                IsVisible = InitialVisibility(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15, 5, 15, 0),
                FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(StringTable.ControlsFlowDirection())
            };
            Grid.SetColumn(controlsLayout, 1);
            Grid.SetRow(controlsLayout, 2);

            // IsEnabled false stops the user from dragging the slider.
            progressSlider = new Slider
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetName(progressSlider, StringTable.ProgressSliderName());
            controlsLayout.Children.Add(progressSlider);

            counterLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.GetString20()),
                Text = StringTable.CounterText(),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString595()),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            controlsLayout.Children.Add(counterLabel);
            bottomStack.Children.Add(controlsLayout);

            var buttonsStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15, 0, 15, 0)
            };

            // The repeat behavior makes holding this button call OnDecreaseFontSize again and
            // again.
            pauseButton = CreateImageButton(StringTable.StringAt812(), StringTable.DecreaseFontName(), Aspect.AspectFit);
            pauseButton.Margin = new Thickness(5, 0, 5, 0);
            pauseButton.VerticalOptions = LayoutOptions.Center;
            pauseButton.HeightRequest = 28;
            AddRepeatBehavior(pauseButton, OnDecreaseFontSize);
            buttonsStack.Children.Add(pauseButton);

            nextButton = CreateImageButton(StringTable.StringAt813(), StringTable.IncreaseFontName(), Aspect.AspectFit);
            nextButton.Margin = new Thickness(5, 0, 5, 0);
            nextButton.VerticalOptions = LayoutOptions.Center;
            nextButton.HeightRequest = 28;
            // StartAndExpand makes this button take the spare width in buttonsStack, pushing
            // playerStack and the items after it toward the far side.
            nextButton.HorizontalOptions = LayoutOptions.StartAndExpand;
            AddRepeatBehavior(nextButton, OnIncreaseFontSize);
            buttonsStack.Children.Add(nextButton);

            // The six player buttons are added in this order: rewind, forward, auto-play,
            // play/pause, previous, next. Only rewind and forward repeat while held; the other
            // four fire once per Clicked.
            var playerStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(StringTable.ControlsFlowDirection())
            };

            nextButton2 = CreateImageButton(StringTable.StringAt840(), StringTable.RewindName(), Aspect.AspectFit);
            nextButton2.HeightRequest = 25;
            nextButton2.WidthRequest = 25;
            nextButton2.HorizontalOptions = LayoutOptions.Center;
            nextButton2.VerticalOptions = LayoutOptions.Center;
            AddRepeatBehavior(nextButton2, OnRewindClicked);
            playerStack.Children.Add(nextButton2);

            forwardButton = CreateImageButton(StringTable.StringAt839(), StringTable.ForwardName(), Aspect.AspectFit);
            forwardButton.HeightRequest = 25;
            forwardButton.WidthRequest = 25;
            forwardButton.HorizontalOptions = LayoutOptions.Center;
            forwardButton.VerticalOptions = LayoutOptions.Center;
            AddRepeatBehavior(forwardButton, OnForwardClicked);
            playerStack.Children.Add(forwardButton);

            // Wired straight to Clicked with no repeat behavior, so each tap calls
            // OnAutoPlayClicked once.
            autoPlayButton = CreateImageButton(StringTable.StringAt823(), StringTable.AutoPlayName(), Aspect.AspectFit);
            autoPlayButton.HeightRequest = 30;
            autoPlayButton.WidthRequest = 30;
            autoPlayButton.Clicked += OnAutoPlayClicked;
            autoPlayButton.HorizontalOptions = LayoutOptions.Center;
            autoPlayButton.VerticalOptions = LayoutOptions.Center;
            playerStack.Children.Add(autoPlayButton);

            // Unlike its neighbours this button sets no VerticalOptions, so it keeps the default
            // vertical placement inside playerStack.
            counterButton = CreateImageButton(StringTable.StringAt900(), StringTable.PlayPauseName(), Aspect.AspectFit);
            counterButton.HeightRequest = 28;
            counterButton.WidthRequest = 28;
            counterButton.Clicked += OnPlayPauseClicked;
            counterButton.HorizontalOptions = LayoutOptions.Center;
            playerStack.Children.Add(counterButton);

            copyButton = CreateImageButton(StringTable.StringAt838(), StringTable.PreviousName(), Aspect.AspectFit);
            copyButton.HeightRequest = 28;
            copyButton.WidthRequest = 28;
            copyButton.Clicked += OnPreviousClicked;
            copyButton.HorizontalOptions = LayoutOptions.Center;
            copyButton.VerticalOptions = LayoutOptions.Center;
            playerStack.Children.Add(copyButton);

            favouriteButton = CreateImageButton(StringTable.StringAt837(), StringTable.NextName(), Aspect.AspectFit);
            favouriteButton.HeightRequest = 28;
            favouriteButton.WidthRequest = 28;
            favouriteButton.Clicked += OnNextClicked;
            favouriteButton.HorizontalOptions = LayoutOptions.Center;
            favouriteButton.VerticalOptions = LayoutOptions.Center;
            playerStack.Children.Add(favouriteButton);

            buttonsStack.Children.Add(playerStack);

            // The indicator is created with IsRunning false, so it shows no animation until
            // something starts it.
            loadingIndicator = new ActivityIndicator
            {
                IsVisible = InitialVisibility(),
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 22,
                WidthRequest = 22
            };
            buttonsStack.Children.Add(loadingIndicator);

            // EndAndExpand together with the transparent background pushes this button toward the
            // end of buttonsStack without drawing a filled box behind its image.
            expandButton = CreateImageButton(StringTable.StringAt888(), StringTable.AudioLoadingName(), Aspect.AspectFit);
            expandButton.HeightRequest = 22;
            expandButton.Clicked += OnAudioLoading;
            expandButton.VerticalOptions = LayoutOptions.Center;
            expandButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            expandButton.BackgroundColor = Color.Transparent;
            buttonsStack.Children.Add(expandButton);

            // This is the only image button created with AspectFill, so its image fills the
            // 22-unit height and may be cropped, where the others use AspectFit.
            backButton = CreateImageButton(StringTable.StringAt941(), StringTable.ScrollName(), Aspect.AspectFill);
            backButton.Margin = new Thickness(5, 0, 5, 0);
            backButton.VerticalOptions = LayoutOptions.Center;
            backButton.HeightRequest = 22;
            backButton.Clicked += OnScrollButtonClicked;
            backButton.HorizontalOptions = LayoutOptions.End;
            buttonsStack.Children.Add(backButton);

            bottomStack.Children.Add(buttonsStack);
            rootStack.Children.Add(bottomStack);

            // Content is assigned only after the whole tree is built, so the page receives the
            // complete layout in one assignment.
            Content = rootStack;
        }
    }
}
