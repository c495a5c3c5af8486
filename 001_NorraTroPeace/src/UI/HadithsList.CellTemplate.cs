/*
 * Builds one list cell in code rather than XAML. The cell is a ViewCell wrapping a one-row,
 * one-column Grid that holds a horizontal row. At the start of that row sits a group of an image
 * and a label, and at the end a group of a label and an image. Text and font-size bindings, image
 * resources, the font family and the layout values are all read from StringTable keys. The cell's
 * Tapped and Appearing events are routed to the owning page, and the inner elements are registered
 * by name in a scope attached to that cell.
 */
using Localization;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class HadithsList : BasePage
    {
        private sealed partial class ClosureScope
        {
            /// <summary>
            /// Each call creates fresh controls and a fresh NameScope, so no two cells share views
            /// or names. The result is typed as object but is always a ViewCell.
            /// </summary>
            internal object BuildCell()
            {
                // The row height and column width are parsed by GridLengthTypeConverter, just as
                // XAML attribute text would be. The invariant variant keeps the parse independent
                // of the device culture.
                var rowDefinition = new RowDefinition
                {
                    Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(StringTable.yH())
                };
                var columnDefinition = new ColumnDefinition
                {
                    Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(StringTable.GetString75())
                };

                var collectionImage = new Image
                {
                    Margin = new Thickness(5, 0, 10, 0),
                    HeightRequest = 22,
                    WidthRequest = 22,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                // A dynamic resource keeps the image source tied to its resource key, so replacing
                // that resource later updates existing cells without rebuilding them.
                collectionImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt876());
                AutomationProperties.SetName(collectionImage, StringTable.GetText6201());

                var collectionLabel = new Label
                {
                    TextType = TextType.Html,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // These bindings carry no source, so they resolve against the cell's
                // BindingContext, which is the list item shown in this row.
                collectionLabel.SetBinding(Label.TextProperty, new Binding(StringTable.asQ()));
                collectionLabel.SetBinding(Label.FontSizeProperty, new Binding(StringTable.GetText6202()));

                var collectionStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                collectionStack.Children.Add(collectionImage);
                collectionStack.Children.Add(collectionLabel);

                // FindStaticResource returns null when the key is missing, and the cast then
                // passes null through. A value that is not a string throws InvalidCastException
                // here.
                var translationLabel = new Label
                {
                    TextType = TextType.Html,
                    FontFamily = (string)FindStaticResource(StringTable.StringAt948()),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.acc()),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                translationLabel.SetBinding(Label.TextProperty, new Binding(StringTable.GetText6203()));
                translationLabel.SetBinding(Label.FontSizeProperty, new Binding(StringTable.GetText6204()));

                // This image has the same size and margins as collectionImage but is placed at the
                // end, after its label.
                var translationImage = new Image
                {
                    Margin = new Thickness(5, 0, 10, 0),
                    HeightRequest = 22,
                    WidthRequest = 22,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                translationImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt875());
                AutomationProperties.SetName(translationImage, StringTable.GetText6205());

                var translationStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                translationStack.Children.Add(translationLabel);
                translationStack.Children.Add(translationImage);

                // The flow direction parsed here decides which physical side counts as start and
                // which as end. It therefore decides where each group lands.
                var rowStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(StringTable.yG()),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 and column 0 are the only ones the grid defines below.
                Grid.SetColumn(rowStack, 0);
                Grid.SetRow(rowStack, 0);
                rowStack.Children.Add(collectionStack);
                rowStack.Children.Add(translationStack);

                // The padding adds 15 units above and below the row. RowSpacing only takes effect
                // between rows, and this grid has one.
                var grid = new Grid
                {
                    Padding = new Thickness(0, 15, 0, 15),
                    RowSpacing = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.RowDefinitions.Add(rowDefinition);
                grid.ColumnDefinitions.Add(columnDefinition);
                grid.Children.Add(rowStack);

                var cell = new ViewCell { View = grid };
                // Each cell subscribes the owner's handlers, so every built cell holds a delegate
                // reference back to the page.
                cell.Tapped += Owner.OnCollectionTapped;
                cell.Appearing += Owner.OnCollectionAppearing;

                // Attaching the scope to the cell makes lookups by these names resolve per cell.
                // Registering the same name twice in one scope would throw.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName(StringTable.GetText6199(), rowDefinition);
                RegisterNamed(nameScope, StringTable.aSk(), collectionStack);
                RegisterNamed(nameScope, StringTable.aSL(), collectionLabel);
                RegisterNamed(nameScope, StringTable.GetText6200(), translationStack);
                RegisterNamed(nameScope, StringTable.aSl(), translationLabel);

                return cell;
            }

            /// <summary>
            /// Registers the element under the given name. It also copies that name into StyleId,
            /// but only when StyleId is still null, so a value set earlier is kept.
            /// </summary>
            private static void RegisterNamed(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// Resolves a resource the way a static XAML reference would. Ancestors are checked in
            /// array order and the first VisualElement whose Resources contains the key wins.
            /// Entries that are not VisualElements are skipped. Application resources are checked
            /// next, and null is returned when neither has the key.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (Ancestors != null)
                {
                    foreach (var ancestor in Ancestors)
                    {
                        if (ancestor is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                return null;
            }
        }

        /// <summary>
        /// Each of these state classes pairs an ancestor array with the owning HadithsList page.
        /// </summary>
        private sealed class TapHandlerState
        {
            internal object[] Ancestors;
            internal HadithsList Owner;
        }

        private sealed class AppearingHandlerState
        {
            internal object[] Ancestors;
            internal HadithsList Owner;
        }

        private sealed class LayoutHandlerState
        {
            internal object[] Ancestors;
            internal HadithsList Owner;
        }
    }
}
