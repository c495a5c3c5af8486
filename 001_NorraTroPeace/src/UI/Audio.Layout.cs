/*
 * Builds, in code, one list row for the Audio page: a ViewCell whose content is a three-row,
 * six-column Grid holding buttons, labels, an image, a circular progress bar and a detail strip.
 * Each control is wired to the row's binding context through data bindings and to handler methods
 * on Owner through events. Row heights, column widths, font sizes, binding paths and resource keys
 * come from StringTable and are parsed with the same Xamarin.Forms type converters that XAML uses.
 * Resource keys are looked up by FindStaticResource, first in VisualElements from Values and then
 * in the application's resources. Finally ten controls get names in a NameScope attached to the
 * cell, and the cell's Appearing event is routed to Owner.OnRowAppearing.
 */
using Localization;
using Syncfusion.XForms.ProgressBar;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
	public partial class Audio : BasePage
	{
        private sealed partial class AudioCapture
        {
            /// <summary>
            /// Each call creates a new cell and new controls and subscribes Owner's handlers to
            /// those new controls. The return type is object, but the value is always the ViewCell
            /// built here.
            /// </summary>
            internal object BuildLayout()
            {
                var cell = new ViewCell();
                var grid = new Grid
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    Padding = new Thickness(0, 10, 0, 10),
                    RowSpacing = 0
                };
                // Both values are parsed once from the same StringTable string and reused by every
                // control below. Changing that string changes FlexLayout self-alignment and
                // horizontal text alignment together, so it must be a value both converters
                // accept, or building the row fails.
                var alignSelf = (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593());
                var textAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593());

                // All three rows take their height from the same string. Row 2 holds only the
                // detail strip, which spans all columns.
                grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.RowHeight()) });
                grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.RowHeight()) });
                grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.RowHeight()) });
                // Column use below: 0 holds sync button and size label, 1 holds download button,
                // queue image and progress bar, 2 holds title and subtitle, 3 holds the item play
                // button, 4 holds the number frame, 5 holds the play button. Columns 1 and 5 share
                // one width string.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.FirstColumnWidth()) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.IconColumnWidth()) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.GetString75()) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.TitleColumnSize()) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.GetText6078()) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.IconColumnWidth()) });

                // The sync button sits at column 0, row 0. Its click goes to
                // Owner.OnCancelDownloadClicked.
                var syncButton = new ImageButton
                {
                    Opacity = 0.3,
                    Margin = new Thickness(0, 0, 0, 3),
                    HeightRequest = 22,
                    WidthRequest = 22,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(syncButton, 0);
                Grid.SetRow(syncButton, 0);
                // A dynamic resource makes the image follow whatever the resource under this key
                // is at the moment, so swapping the resource updates every row without rebinding.
                syncButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt844());
                syncButton.Clicked += Owner.OnCancelDownloadClicked;
                AutomationProperties.SetIsInAccessibleTree(syncButton, true);
                // The accessible name is the row's name value run through a format string. The
                // command parameter is bound to a per-row path, so the sender of the click carries
                // the row's value for the handler.
                syncButton.SetBinding(AutomationProperties.NameProperty, new Binding(StringTable.NamePath(), stringFormat: StringTable.GetText6079()));
                syncButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(StringTable.GetString80()));
                FlexLayout.SetAlignSelf(syncButton, alignSelf);
                FlexLayout.SetGrow(syncButton, 1f);
                grid.Children.Add(syncButton);

                // The download button goes right of the sync button at column 1, row 0, and is
                // slightly larger (28 against 22). Its click goes to Owner.OnDownloadClicked.
                var downloadButton = new ImageButton
                {
                    Opacity = 0.3,
                    HeightRequest = 28,
                    WidthRequest = 28,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(downloadButton, 1);
                Grid.SetRow(downloadButton, 0);
                downloadButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt833());
                downloadButton.Clicked += Owner.OnDownloadClicked;
                AutomationProperties.SetIsInAccessibleTree(downloadButton, true);
                downloadButton.SetBinding(AutomationProperties.NameProperty, new Binding(StringTable.NamePath(), stringFormat: StringTable.GetText6080()));
                downloadButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(StringTable.GetString80()));
                FlexLayout.SetAlignSelf(downloadButton, alignSelf);
                FlexLayout.SetGrow(downloadButton, 1f);
                grid.Children.Add(downloadButton);

                // The size label sits under the sync button. Every size change of this label calls
                // Owner.OnScrolled, the same handler used by the number label.
                var sizeLabel = new Label
                {
                    FontSize = ToFontSize(StringTable.StringAt771()),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(sizeLabel, 0);
                Grid.SetRow(sizeLabel, 1);
                sizeLabel.SetBinding(Label.TextProperty, new Binding(StringTable.GetText6081()));
                sizeLabel.SizeChanged += Owner.OnScrolled;
                grid.Children.Add(sizeLabel);

                // An Image has no Clicked event, so the tap is supplied by a TapGestureRecognizer
                // whose command parameter uses the same binding path as the buttons.
                var queueImage = new Image
                {
                    Opacity = 0.3,
                    HeightRequest = 22,
                    WidthRequest = 22,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(queueImage, 1);
                Grid.SetRow(queueImage, 1);
                queueImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt842());
                AutomationProperties.SetIsInAccessibleTree(queueImage, true);
                queueImage.SetBinding(AutomationProperties.NameProperty, new Binding(StringTable.NamePath(), stringFormat: StringTable.GetText6082()));
                FlexLayout.SetAlignSelf(queueImage, alignSelf);
                FlexLayout.SetGrow(queueImage, 1f);
                var queueTap = new TapGestureRecognizer();
                queueTap.Tapped += Owner.OnQueueItemTapped;
                queueTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(StringTable.GetString80()));
                queueImage.GestureRecognizers.Add(queueTap);
                grid.Children.Add(queueImage);

                // The progress bar shares column 1, row 1 with the queue image. Grid draws later
                // children on top, so the bar covers the image when both are visible. Its
                // visibility is parsed once from a string and is not bound, so it changes only
                // through code that reaches it by its registered name.
                var progressBar = new SfCircularProgressBar
                {
                    IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.ProgressVisibility()),
                    HeightRequest = 22,
                    WidthRequest = 22
                };
                Grid.SetColumn(progressBar, 1);
                Grid.SetRow(progressBar, 1);
                // The outer radius is a 0.5 factor of the control's size. Track and progress
                // colors follow dynamic resources like the button images do.
                progressBar.SetValue(SfCircularProgressBar.IndicatorOuterRadiusProperty, 0.5);
                progressBar.SetDynamicResource(ProgressBarBase.TrackColorProperty, StringTable.StringAt789());
                progressBar.SetDynamicResource(ProgressBarBase.ProgressColorProperty, StringTable.StringAt780());
                grid.Children.Add(progressBar);

                // FontFamily is cast from the looked-up resource. A missing key yields null and
                // leaves the default font. The font size is parsed from the same string that sets
                // column 3's width, so editing that string changes both.
                var titleLabel = new Label
                {
                    FontFamily = (string)FindStaticResource(StringTable.StringAt946()),
                    FontSize = ToFontSize(StringTable.TitleColumnSize()),
                    HorizontalTextAlignment = textAlignment,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(titleLabel, 2);
                Grid.SetRow(titleLabel, 0);
                // RowSpan is bound, not fixed, so the title's span follows the bound data through
                // the ConverterDouble resource. ProvideValue is given no service provider, so the
                // extension must work without one.
                var rowSpanTranslation = new TranslateExtension
                {
                    ConverterDouble = (ConverterDouble)FindStaticResource(StringTable.StringAt750()),
                    Text = StringTable.TranslateRowSpan()
                };
                titleLabel.SetBinding(Grid.RowSpanProperty, ((IMarkupExtension<BindingBase>)rowSpanTranslation).ProvideValue(null));
                titleLabel.SetBinding(Label.TextProperty, new Binding(StringTable.NamePath()));
                var titleTap = new TapGestureRecognizer();
                // Title and subtitle taps both go to Owner.OnQueueChangedAsync with the same row
                // parameter, so either label acts as one tap target.
                titleTap.Tapped += Owner.OnQueueChangedAsync;
                titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(StringTable.GetString80()));
                titleLabel.GestureRecognizers.Add(titleTap);
                grid.Children.Add(titleLabel);

                var subtitleLabel = new Label
                {
                    HorizontalTextAlignment = textAlignment,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(subtitleLabel, 2);
                Grid.SetRow(subtitleLabel, 1);
                subtitleLabel.SetBinding(Label.TextProperty, new Binding(StringTable.GetText6083()));
                // Subtitle visibility comes from a TranslateExtension with no converter, using the
                // same text as the first detail label further down.
                var subtitleTranslation = new TranslateExtension { Text = StringTable.TranslateVisibility() };
                subtitleLabel.SetBinding(VisualElement.IsVisibleProperty, ((IMarkupExtension<BindingBase>)subtitleTranslation).ProvideValue(null));
                var subtitleTap = new TapGestureRecognizer();
                subtitleTap.Tapped += Owner.OnQueueChangedAsync;
                subtitleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(StringTable.GetString80()));
                subtitleLabel.GestureRecognizers.Add(subtitleTap);
                grid.Children.Add(subtitleLabel);

                // This button spans both top rows of column 3. Its Source is a data binding rather
                // than a dynamic resource, so each row can show its own image. Its help text is
                // bound to the same number path as the number label.
                var itemPlayButton = new ImageButtonCustom
                {
                    Opacity = 0.7,
                    HeightRequest = 22,
                    WidthRequest = 22,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(itemPlayButton, 3);
                Grid.SetRow(itemPlayButton, 0);
                Grid.SetRowSpan(itemPlayButton, 2);
                itemPlayButton.SetBinding(ImageButton.SourceProperty, new Binding(StringTable.StringAt914()));
                itemPlayButton.Clicked += Owner.OnPlayItemClicked;
                itemPlayButton.SetBinding(AutomationProperties.NameProperty, new Binding(StringTable.NamePath()));
                AutomationProperties.SetIsInAccessibleTree(itemPlayButton, true);
                itemPlayButton.SetBinding(AutomationProperties.HelpTextProperty, new Binding(StringTable.NumberPath()));
                itemPlayButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(StringTable.GetString80()));
                FlexLayout.SetAlignSelf(itemPlayButton, alignSelf);
                FlexLayout.SetGrow(itemPlayButton, 1f);
                grid.Children.Add(itemPlayButton);

                // The number label is not placed in the grid directly. It becomes the content of
                // the frame below, so it gets no Grid attached properties.
                var numberLabel = new Label
                {
                    FontSize = ToFontSize(StringTable.StringAt772()),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = textAlignment
                };
                numberLabel.SetBinding(Label.TextProperty, new Binding(StringTable.NumberPath()));
                numberLabel.SizeChanged += Owner.OnScrolled;

                // The 30×30 frame spans both top rows of column 4 and wraps the number label.
                // Frame.CornerRadius is a float property, which is why the value is written as
                // 10f.
                var numberFrame = new FrameCustomNumber
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(numberFrame, 4);
                Grid.SetRow(numberFrame, 0);
                Grid.SetRowSpan(numberFrame, 2);
                numberFrame.SetValue(Frame.CornerRadiusProperty, 10f);
                numberFrame.SetValue(ContentView.ContentProperty, numberLabel);
                grid.Children.Add(numberFrame);

                // The play button is the largest control (35×35) and spans both top rows of the
                // last column. Unlike the item play button, its image comes from a dynamic
                // resource shared by all rows, and its click goes to Owner.OnPlayClicked.
                var playButton = new ImageButtonCustom
                {
                    HeightRequest = 35,
                    WidthRequest = 35,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(playButton, 5);
                Grid.SetRow(playButton, 0);
                Grid.SetRowSpan(playButton, 2);
                playButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt880());
                playButton.Clicked += Owner.OnPlayClicked;
                playButton.SetBinding(AutomationProperties.NameProperty, new Binding(StringTable.NamePath()));
                AutomationProperties.SetIsInAccessibleTree(playButton, true);
                playButton.SetBinding(AutomationProperties.HelpTextProperty, new Binding(StringTable.NumberPath()));
                playButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(StringTable.GetString80()));
                FlexLayout.SetAlignSelf(playButton, alignSelf);
                FlexLayout.SetGrow(playButton, 1f);
                grid.Children.Add(playButton);

                // The detail strip fills row 2 across all six columns. Its bound IsVisible hides
                // both detail labels at once.
                var detailStack = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(detailStack, 0);
                Grid.SetRow(detailStack, 2);
                Grid.SetColumnSpan(detailStack, 6);
                detailStack.SetBinding(VisualElement.IsVisibleProperty, new Binding(StringTable.GetText6084()));

                // The first detail label also has its own visibility binding, while the second
                // only follows the strip's visibility.
                var detailLabel = new Label { HorizontalTextAlignment = textAlignment };
                detailLabel.SetBinding(Label.TextProperty, new Binding(StringTable.DetailPath()));
                var detailTranslation = new TranslateExtension { Text = StringTable.TranslateVisibility() };
                detailLabel.SetBinding(VisualElement.IsVisibleProperty, ((IMarkupExtension<BindingBase>)detailTranslation).ProvideValue(null));
                detailStack.Children.Add(detailLabel);

                var secondDetailLabel = new Label { HorizontalTextAlignment = textAlignment };
                secondDetailLabel.SetBinding(Label.TextProperty, new Binding(StringTable.SecondDetailPath()));
                detailStack.Children.Add(secondDetailLabel);

                grid.Children.Add(detailStack);

                // The name scope is attached to the cell, so controls can be found by name
                // starting from the cell. The detail strip, its labels and the number frame are
                // not registered. A name scope rejects a duplicate name, so the ten StringTable
                // names must be distinct.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                RegisterName(nameScope, StringTable.SyncButtonName(), syncButton);
                RegisterName(nameScope, StringTable.DownloadButtonName(), downloadButton);
                RegisterName(nameScope, StringTable.SizeLabelName(), sizeLabel);
                RegisterName(nameScope, StringTable.QueueImageName(), queueImage);
                RegisterName(nameScope, StringTable.ProgressBarName(), progressBar);
                RegisterName(nameScope, StringTable.TitleLabelName(), titleLabel);
                RegisterName(nameScope, StringTable.GetText6077(), subtitleLabel);
                RegisterName(nameScope, StringTable.ItemPlayButtonName(), itemPlayButton);
                RegisterName(nameScope, StringTable.NumberLabelName(), numberLabel);
                RegisterName(nameScope, StringTable.PlayButtonName(), playButton);

                // The Appearing handler is attached before the grid becomes the cell's view, and
                // the cell is then returned with all bindings in place, waiting for a binding
                // context.
                cell.Appearing += Owner.OnRowAppearing;
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Returns the first match: VisualElements from Values are searched in order, and
            /// entries that are not VisualElements or have no Resources are skipped. The
            /// application's resources are tried only after that, and null is returned when no
            /// Application exists or no key matches.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var value in Values)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                {
                    // An OnPlatform<string> is turned into the current platform's string through
                    // its implicit conversion. Any other resource is returned unchanged, so
                    // callers cast the result to the type they expect.
                    return applicationResource is OnPlatform<string> onPlatform ? (string)onPlatform : applicationResource;
                }
                return null;
            }

            /// <summary>
            /// Registers the element and copies the name into StyleId only when StyleId is unset,
            /// so an existing id is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// A new converter is created for each call. "Auto", "*", "2*" and plain numbers are
            /// accepted; for example "2*" gives a star length with value 2, and "40" gives an
            /// absolute length of 40.
            /// </summary>
            private static GridLength ToGridLength(string value)
            {
                return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);
            }

            /// <summary>
            /// The converter accepts a number or a named size such as "Small". For example "14"
            /// yields 14.0, while a named size is resolved to the platform's size for that name.
            /// </summary>
            private static double ToFontSize(string value)
            {
                return (double)new FontSizeConverter().ConvertFromInvariantString(value);
            }
        }
    }
}
