/*
 * Builds in code the visual tree for one entry of RecentsView: a padded one-row, two-column Grid
 * whose second column holds a horizontal StackLayout with an image button, several bound labels
 * and an arrow image. Taps on the grid go to View.RefreshOnLongPnt, while clicks on the button and
 * taps on the first label go to View.RefreshOnLongPntRec. All three carry a command parameter
 * bound to the same path. Text comes from data bindings, fonts from Translate, and images from
 * dynamic resources. Children must be added in the order shown because the StackLayout places them
 * left to right in that order.
 */
using Localization;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    public partial class RecentsView : ContentView
    {
        private sealed partial class ContentBuilder
        {
            /// <summary>
            /// Each call creates a fresh Grid, name scope, recognizers and bindings, so the
            /// returned trees share no element instances.
            /// </summary>
            internal object BuildContent()
            {
                // Padding is 5 on the left and right and 0 on the top and bottom; with both
                // spacings at zero, the padding alone separates the content from the edges.
                var mainGrid = new Grid
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // The scope is attached to the grid so that the name registered for the button can
                // be found from the grid and its descendants.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(mainGrid, nameScope);

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += View.RefreshOnLongPnt;
                // The parameter binding resolves against the inherited binding context, so it
                // follows whatever item the grid is bound to.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(StringTable.GetString80()));
                mainGrid.GestureRecognizers.Add(tapGestureRecognizer);
                // The row height and column widths are parsed by the converter XAML uses, which
                // accepts Auto, star and absolute forms.
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(StringTable.StringAt2562()) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(StringTable.StringAt5778()) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(StringTable.GetString75()) });

                var iconStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Attached row and column values may be set before the stack is added; the grid
                // reads them when the stack joins its children.
                Grid.SetRow(iconStackLayout, 0);
                Grid.SetColumn(iconStackLayout, 1);

                // With a fixed height of 18 and AspectFit, the button's width follows the image's
                // proportions.
                var redirectIcon = new ImageButtonCustom
                {
                    HeightRequest = 18,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                nameScope.RegisterName(StringTable.StringAt5777(), redirectIcon);
                // After registration, StyleId is given the same name unless a value is already
                // present.
                if (redirectIcon.StyleId == null)
                {
                    redirectIcon.StyleId = StringTable.StringAt5777();
                }
                // A dynamic resource is looked up by key and re-applied if the resource dictionary
                // entry changes later.
                redirectIcon.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt874());
                redirectIcon.Clicked += View.RefreshOnLongPntRec;
                redirectIcon.SetBinding(ImageButton.CommandParameterProperty, new Binding(StringTable.GetString80()));
                AutomationProperties.SetName(redirectIcon, StringTable.StringAt5789());
                // These FlexLayout attached values are stored on the button; only a FlexLayout
                // parent reads them.
                FlexLayout.SetAlignSelf(redirectIcon, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
                FlexLayout.SetGrow(redirectIcon, 1f);
                iconStackLayout.Children.Add(redirectIcon);

                var statusLabel_FA = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // This label and the button both route to RefreshOnLongPntRec with the same
                // parameter path, so tapping either reaches the same handler.
                statusLabel_FA.SetBinding(Label.TextProperty, new Binding(StringTable.StringAt5782()));
                statusLabel_FA.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
                statusLabel_FA.SetBinding(Label.FontSizeProperty, Translate(StringTable.StringAt1520()));
                // Five labels share OnLabelSizeChanged: this one, idLabel, separatorLabel,
                // pageLabel and hiddenLabel. statusLabel and secondStatusLabel do not.
                statusLabel_FA.SizeChanged += View.OnLabelSizeChanged;
                var tapGestureRecognizer2 = new TapGestureRecognizer();
                tapGestureRecognizer2.Tapped += View.RefreshOnLongPntRec;
                tapGestureRecognizer2.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(StringTable.GetString80()));
                statusLabel_FA.GestureRecognizers.Add(tapGestureRecognizer2);
                iconStackLayout.Children.Add(statusLabel_FA);

                var statusLabel = new Label
                {
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.StringAt2569()),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                statusLabel.SetBinding(Label.TextProperty, new Binding(StringTable.StringAt5783()));
                statusLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
                statusLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.StringAt1520()));
                iconStackLayout.Children.Add(statusLabel);

                var secondStatusLabel = new Label
                {
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.StringAt2569()),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                secondStatusLabel.SetBinding(Label.TextProperty, new Binding(StringTable.StringAt5784()));
                secondStatusLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
                secondStatusLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.StringAt1520()));
                iconStackLayout.Children.Add(secondStatusLabel);

                // EndAndExpand lets this label take the spare width, which pushes the labels after
                // it toward the end of the row.
                var idLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                idLabel.SetBinding(Label.TextProperty, new Binding(StringTable.StringAt5790()));
                idLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.StringAt1517()));
                idLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.StringAt1520()));
                idLabel.SizeChanged += View.OnLabelSizeChanged;
                iconStackLayout.Children.Add(idLabel);

                // Unlike its neighbours, this label's text is a fixed table string rather than a
                // binding.
                var separatorLabel = new Label
                {
                    Text = StringTable.GetString65(),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                separatorLabel.SizeChanged += View.OnLabelSizeChanged;
                iconStackLayout.Children.Add(separatorLabel);

                var pageLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                pageLabel.SetBinding(Label.TextProperty, new Binding(StringTable.StringAt5787()));
                pageLabel.SizeChanged += View.OnLabelSizeChanged;
                iconStackLayout.Children.Add(pageLabel);

                var hiddenLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.StringAt2569()),
                    VerticalOptions = LayoutOptions.Center
                };
                // Here the text itself, not only the font, comes from a translation binding.
                hiddenLabel.SetBinding(Label.TextProperty, Translate(StringTable.StringAt2115()));
                hiddenLabel.SizeChanged += View.OnLabelSizeChanged;
                iconStackLayout.Children.Add(hiddenLabel);

                var arrowImage = new Image
                {
                    HeightRequest = 22,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // The arrow uses a height of 22, taller than the button's 18, and its source also
                // comes from a dynamic resource.
                arrowImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt818());
                AutomationProperties.SetName(arrowImage, StringTable.StringAt5791());
                iconStackLayout.Children.Add(arrowImage);

                // The stack joins the grid only after all of its children are in place.
                mainGrid.Children.Add(iconStackLayout);
                return mainGrid;
            }

            /// <summary>
            /// Wraps TranslateExtension so that code can use the same translated bindings as
            /// markup; each call yields a new binding, so no label shares a binding instance.
            /// </summary>
            private static BindingBase Translate(string text)
            {
                // ProvideValue is called through the typed interface with no service provider, so
                // the result needs no cast.
                return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
            }
        }
    }
}
