/*
 * Builds, in code, the visual tree for one group header in the recents list: a two-column grid
 * with an icon on the left and a horizontal row of a button, labels and an image on the right. The
 * bindings name no Source, so they resolve against whatever BindingContext the host gives the
 * grid, with paths such as AlbumName and Track naming members of RecentsViewModel. Taps and clicks
 * go to handlers on Owner, each with the bound Track as its command parameter. Several labels also
 * report size changes to Owner.OnLabelSizeChanged, and fonts come from bindings made by the
 * Translate helper.
 */
using Localization;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    public partial class RecentsView : ContentView
    {
        private sealed partial class RecentsGroupTemplate
        {
            /// <summary>
            /// Each call creates a new grid with its own gesture recognizers and handler
            /// subscriptions, so no control is shared between group headers; the result is typed as
            /// object, not Grid.
            /// </summary>
            internal object Build()
            {
                // Padding of 5 on the left and right only, and zero spacing, so the icon sits
                // directly against the row.
                var grid = new Grid
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            // A single Auto row takes the height of its tallest child, either the
                            // 16-point icon or the row stack.
                            Height = GridLength.Auto,
                        }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            // The first column is Auto, so its width comes from the icon's
                            // 16-point WidthRequest.
                            Width = GridLength.Auto,
                        },
                        new ColumnDefinition
                        {
                            Width = GridLength.Auto,
                        }
                    },
                };

                // Tapping anywhere on the grid raises Owner.RefreshOnLongPnt, and the recognizer's
                // CommandParameter carries the bound Track.
                var gridTap = new TapGestureRecognizer();
                gridTap.Tapped += Owner.RefreshOnLongPnt;
                gridTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(RecentsViewModel.Track)));
                grid.GestureRecognizers.Add(gridTap);

                var recentImage = new Image
                {
                    HeightRequest = 16,
                    WidthRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(recentImage, 0);
                Grid.SetColumn(recentImage, 0);
                // SetDynamicResource looks the source up by resource key, and the image updates if
                // that resource entry is replaced later.
                recentImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt899());
                // nameof yields only the member name, so this binding path is resolved against the
                // BindingContext, not against the Constant type.
                recentImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(Code.Constant.CheckNoCacheImages)));
                // The automation name gives the icon an identifier for accessibility and UI
                // automation.
                AutomationProperties.SetName(recentImage, ConstantApi.RecentsView_RecentView_IdA_Str);
                grid.Children.Add(recentImage);

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,

                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(row, 0);
                Grid.SetColumn(row, 1);

                var backButton = new ImageButtonCustom
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                backButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt874());
                // The button and the album label's tap, added further down, both raise
                // Owner.RefreshOnTapAudio with Track as the parameter, so the two act the same
                // way.
                backButton.Clicked += Owner.RefreshOnTapAudio;
                backButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(nameof(RecentsViewModel.Track)));
                AutomationProperties.SetName(backButton, ConstantApi.RecentsView_BackView_IdBt_Str);
                FlexLayout.SetAlignSelf(backButton, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
                FlexLayout.SetGrow(backButton, 1);
                row.Children.Add(backButton);

                var albumLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                albumLabel.SetBinding(Label.TextProperty, new Binding(nameof(RecentsViewModel.AlbumName)));
                // Font family and size are bindings from Translate, not fixed values, so they
                // follow the translated style keys UserFont and NormalFont.
                albumLabel.SetBinding(Label.FontFamilyProperty, Translate(nameof(Resx.AppStyles.UserFont)));
                albumLabel.SetBinding(Label.FontSizeProperty, Translate(nameof(Resx.AppStyles.NormalFont)));
                // Album, artist, year, fixed and date labels report size changes to Owner; the
                // detail and track labels do not.
                albumLabel.SizeChanged += Owner.OnLabelSizeChanged;
                var albumTap = new TapGestureRecognizer();
                albumTap.Tapped += Owner.RefreshOnTapAudio;
                albumTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(RecentsViewModel.Track)));
                albumLabel.GestureRecognizers.Add(albumTap);
                row.Children.Add(albumLabel);

                // The initial visibility comes from a string in the string table, parsed by
                // VisibilityConverter and then cast to bool.
                var detailLabel = new Label
                {
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.RecentsDetailVisibility()),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The binding path itself is read from the string table, not written as a member
                // name.
                detailLabel.SetBinding(Label.TextProperty, new Binding(StringTable.RecentsDetailPath()));
                detailLabel.SetBinding(Label.FontFamilyProperty, Translate(nameof(Resx.AppStyles.UserFont)));
                detailLabel.SetBinding(Label.FontSizeProperty, Translate(nameof(Resx.AppStyles.NormalFont)));
                row.Children.Add(detailLabel);

                var trackLabel = new Label
                {
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.RecentsDetailVisibility()),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The dotted path walks from the Track object to its TrackName property.
                trackLabel.SetBinding(Label.TextProperty, new Binding("Track.TrackName"));
                trackLabel.SetBinding(Label.FontFamilyProperty, Translate(nameof(Resx.AppStyles.UserFont)));
                trackLabel.SetBinding(Label.FontSizeProperty, Translate(nameof(Resx.AppStyles.NormalFont)));
                row.Children.Add(trackLabel);

                // EndAndExpand takes the spare width in the horizontal stack, so the artist label
                // and the labels after it are pushed to the right end.
                var artistLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                };
                artistLabel.SetBinding(Label.TextProperty, new Binding(nameof(RecentsViewModel.TrackArtist)));
                artistLabel.SetBinding(Label.FontFamilyProperty, Translate(nameof(Resx.AppStyles.UserFont)));
                artistLabel.SetBinding(Label.FontSizeProperty, Translate(nameof(Resx.AppStyles.NormalFont)));
                artistLabel.SizeChanged += Owner.OnLabelSizeChanged;
                row.Children.Add(artistLabel);

                var yearLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                yearLabel.SetBinding(Label.TextProperty, new Binding(nameof(RecentsViewModel.AlbumDateYear)));
                yearLabel.SizeChanged += Owner.OnLabelSizeChanged;
                row.Children.Add(yearLabel);

                // Its text is set once from the string table and is not bound, so it does not
                // change with the BindingContext.
                var fixedLabel = new Label
                {
                    Text = StringTable.GetString65(),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                fixedLabel.SizeChanged += Owner.OnLabelSizeChanged;
                row.Children.Add(fixedLabel);

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(RecentsViewModel.DisplayDateString)));
                dateLabel.SizeChanged += Owner.OnLabelSizeChanged;
                row.Children.Add(dateLabel);

                // Only the height is requested, so the width comes from the image source's
                // proportions.
                var nextImage = new Image
                {
                    HeightRequest = 22,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                nextImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt877());
                AutomationProperties.SetName(nextImage, ConstantApi.RecentsView_NextView_IdA_Str);
                row.Children.Add(nextImage);

                // The row goes into the grid after all its children are in place, in column 1,
                // which was set on it earlier.
                grid.Children.Add(row);

                return grid;
            }

            /// <summary>
            /// Casting to IMarkupExtension&lt;BindingBase&gt; calls the typed ProvideValue, with no
            /// service provider passed. Each call builds a new extension and returns its own
            /// binding, so no two properties share a binding instance.
            /// </summary>
            private static BindingBase Translate(string key)
            {
                return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
            }
        }
    }
}
