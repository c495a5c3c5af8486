/*
 * Builds the Tasbeeh page's whole visual tree in code rather than from XAML, and assigns it to the
 * page's Content as the final step. A root stack holds a header label, a thin custom strip and a
 * padded content area. The content area is a grid that layers a list view under a close-menu
 * button, and below it a footer with a favourite action, an auto-run action and a labelled switch.
 * Text, flow direction and the help button's Y rotation come from bindings produced by
 * TranslateExtension, and images and switch colours come from dynamic resources, so they follow
 * later changes. Event handlers and the list's item template are wired to members of the partial
 * class defined elsewhere.
 */
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class Tasbeeh : BasePage
    {
        /// <summary>
        /// Every field this page uses later (headerLabel, listStack, tasbeehList, helpButton,
        /// closeMenuButton, favouriteButton, emptyStateStack, autoRunButton, autoRunSwitch) is
        /// assigned here, so it must run before any handler or method that reads those fields.
        /// </summary>
        private void InitializeComponent2()
        {
            // Spacing is zero so the header, the strip and the content area sit flush against each
            // other.
            var rootStack = new StackLayout { Spacing = 0d };

            headerLabel = new Label { Text = StringTable.HeaderText() };
            // The header label's size changes are routed to the same handler as the switch
            // label's, further down in this method.
            headerLabel.SizeChanged += OnGaugeValueChanged;
            rootStack.Children.Add(headerLabel);

            // HeightRequest of 1 gives this strip almost no height of its own; it is kept in the
            // field listStack.
            listStack = new StackLayoutCustom { HeightRequest = 1d };
            rootStack.Children.Add(listStack);

            var contentStack = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(5d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The list and the close-menu button are both added to this grid with no row or column
            // set, so both sit in cell 0,0 and overlap.
            var listGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            tasbeehList = new ListViewCustom
            {
                SeparatorColor = new Color(0.501960813999176, 0.501960813999176, 0.501960813999176, 1d),
                SeparatorVisibility = SeparatorVisibility.Default,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            AutomationProperties.SetName(tasbeehList, StringTable.TasbeehListAutomationName());

            var headerStack = new StackLayout
            {
                Margin = new Thickness(10d, 5d, 10d, 0d),
                Spacing = 0d
            };

            // The page's own resource dictionary is searched first, and the application-wide
            // dictionary only when the page has no entry under the same key.
            object flowDirectionConverter;
            if (!Resources.TryGetValue(StringTable.StringAt754(), out flowDirectionConverter))
            {
                Application.Current.Resources.TryGetValue(StringTable.StringAt754(), out flowDirectionConverter);
            }
            // The converter that was found is passed into the extension, which then produces the
            // binding for the header's flow direction.
            var headerFlowDirection = new TranslateExtension
            {
                ConverterFlowDirection = (ConverterFlowDirection)flowDirectionConverter,
                Text = StringTable.HeaderFlowDirectionText()
            };
            // ProvideValue gets null for its service provider because the extension is used from
            // code, not from a XAML parser; TranslateBinding below does the same.
            headerStack.SetBinding(VisualElement.FlowDirectionProperty, ((IMarkupExtension<BindingBase>)headerFlowDirection).ProvideValue(null));

            var titleStack = new StackLayout { Orientation = StackOrientation.Horizontal };

            var titleLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.HeaderTitleFontSize()),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, TranslateBinding(StringTable.HeaderTitleText()));
            titleStack.Children.Add(titleLabel);

            helpButton = new ImageButtonCustom();
            helpButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt830());
            helpButton.Clicked += ToolbarItemTipsClicked;
            helpButton.Margin = new Thickness(0d, 2d, 0d, 0d);
            // The Y rotation is bound to translated text, so the icon's rotation can change
            // together with the language.
            helpButton.SetBinding(VisualElement.RotationYProperty, TranslateBinding(StringTable.HelpButtonRotationText()));
            helpButton.HeightRequest = 22d;
            helpButton.WidthRequest = 22d;
            helpButton.HorizontalOptions = LayoutOptions.Start;
            helpButton.VerticalOptions = LayoutOptions.Center;
            AutomationProperties.SetName(helpButton, StringTable.HelpButtonAutomationName());
            titleStack.Children.Add(helpButton);

            var subtitleLabel = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            subtitleLabel.SetBinding(Label.TextProperty, TranslateBinding(StringTable.HeaderSubtitleText()));
            titleStack.Children.Add(subtitleLabel);

            headerStack.Children.Add(titleStack);

            var descriptionLabel = new LabelDescription
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            descriptionLabel.SetBinding(Label.TextProperty, TranslateBinding(StringTable.HeaderDescriptionText()));
            headerStack.Children.Add(descriptionLabel);

            // The whole title, subtitle and description block becomes the list header, so it
            // scrolls with the rows.
            tasbeehList.Header = headerStack;

            var itemTemplate = new DataTemplate();
            // The closure holds the template, the list, the grid, both stacks and the page. Its
            // Build method is set as the template's LoadTemplate and is called whenever the list
            // needs a new cell.
            var itemTemplateBuilder = new ArgumentsClosure();
            itemTemplateBuilder.Arguments = new object[] { itemTemplate, tasbeehList, listGrid, contentStack, rootStack, this };
            itemTemplateBuilder.Owner = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateBuilder.Build;
            tasbeehList.ItemTemplate = itemTemplate;
            listGrid.Children.Add(tasbeehList);

            closeMenuButton = new Button
            {
                IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.CloseMenuButtonVisibility()),
                BackgroundColor = Color.Transparent
            };
            closeMenuButton.Clicked += CloseContextMenuAndHide;
            // This button is added after the list in the same grid cell, so when it is visible it
            // covers the list and takes taps that would otherwise reach rows.
            listGrid.Children.Add(closeMenuButton);

            contentStack.Children.Add(listGrid);

            var footerStack = new StackLayoutCustom
            {
                VerticalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var favouriteStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The tap recognizer on the whole stack and the button's Clicked below call the same
            // handler, so tapping either the label or the icon does the same thing.
            var favouriteTap = new TapGestureRecognizer();
            favouriteTap.Tapped += ToolbarItemTasbeehAddClicked;
            favouriteStack.GestureRecognizers.Add(favouriteTap);

            favouriteButton = new ImageButtonCustom
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 25d
            };
            favouriteButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt916());
            AutomationProperties.SetName(favouriteButton, StringTable.FavouriteButtonAutomationName());
            favouriteButton.Clicked += ToolbarItemTasbeehAddClicked;
            // These are FlexLayout attached properties, stored on the button; the alignment value
            // is parsed from a string by FlexAlignSelfTypeConverter.
            FlexLayout.SetAlignSelf(favouriteButton, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
            FlexLayout.SetGrow(favouriteButton, 1f);
            favouriteButton.Aspect = Aspect.AspectFill;
            favouriteStack.Children.Add(favouriteButton);

            var favouriteLabel = new Label { VerticalOptions = LayoutOptions.Center };
            favouriteLabel.SetBinding(Label.TextProperty, TranslateBinding(StringTable.FavouriteLabelText()));
            favouriteStack.Children.Add(favouriteLabel);

            footerStack.Children.Add(favouriteStack);

            emptyStateStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // As with the favourite group, a tap anywhere on the stack and a click on its button
            // both go to OnFavouriteClicked.
            var autoRunTap = new TapGestureRecognizer();
            autoRunTap.Tapped += OnFavouriteClicked;
            emptyStateStack.GestureRecognizers.Add(autoRunTap);

            autoRunButton = new ImageButtonCustom
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.8,
                HeightRequest = 22d
            };
            autoRunButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt914());
            AutomationProperties.SetName(autoRunButton, StringTable.AutoRunButtonAutomationName());
            autoRunButton.Clicked += OnFavouriteClicked;
            FlexLayout.SetAlignSelf(autoRunButton, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
            FlexLayout.SetGrow(autoRunButton, 1f);
            autoRunButton.Aspect = Aspect.AspectFill;
            emptyStateStack.Children.Add(autoRunButton);

            footerStack.Children.Add(emptyStateStack);

            var switchStack = new StackLayoutCustom
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Spacing = 0d,
                Margin = new Thickness(10d, 0d, 10d, 0d),
                Padding = new Thickness(0d)
            };

            var switchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            switchLabel.SetBinding(Label.TextProperty, TranslateBinding(StringTable.AutoRunLabelText()));
            switchLabel.SizeChanged += OnGaugeValueChanged;
            switchStack.Children.Add(switchLabel);

            autoRunSwitch = new Switch
            {
                Margin = new Thickness(0d, 2d, 0d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Toggled is attached before IsToggled is set. A Switch already starts off, so
            // assigning false here raises no Toggled event.
            autoRunSwitch.Toggled += OnKeepScreenOnToggled;
            autoRunSwitch.IsToggled = false;
            AutomationProperties.SetName(autoRunSwitch, StringTable.AutoRunSwitchAutomationName());
            // The four off and on track and thumb colours and the luminosity come from dynamic
            // resources, so a change to the resource dictionary recolours the switch without
            // rebuilding it.
            autoRunSwitch.SetDynamicResource(SwitchEffects.TrackColorOffProperty, StringTable.StringAt796());
            autoRunSwitch.SetDynamicResource(SwitchEffects.ThumbColorOffProperty, StringTable.StringAt795());
            autoRunSwitch.SetDynamicResource(SwitchEffects.TrackColorOnProperty, StringTable.StringAt794());
            autoRunSwitch.SetDynamicResource(SwitchEffects.ThumbColorOnProperty, StringTable.StringAt793());
            autoRunSwitch.SetDynamicResource(SwitchEffects.LuminosityProperty, StringTable.StringAt804());
            switchStack.Children.Add(autoRunSwitch);

            footerStack.Children.Add(switchStack);

            contentStack.Children.Add(footerStack);
            rootStack.Children.Add(contentStack);

            // Setting Content last attaches the finished tree to the page in one step, after every
            // child and handler is in place.
            Content = rootStack;
        }

        /// <summary>
        /// Wraps TranslateExtension to turn a text key into a binding. It serves the many label
        /// texts and the help button's rotation above.
        /// </summary>
        private static BindingBase TranslateBinding(string text)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
        }
    }
}
