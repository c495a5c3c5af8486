/*
 * Builds each row of the page's day list as a ViewCell holding a 2×2 grid, with the Gregorian
 * column on the left and the Hijri column on the right. The top row shows the dates and the bottom
 * row shows the weekday names. The labels get their text by binding to the HijriGregorianData
 * items that RenderMonth puts in SettingsList. Each cell calls back into the owning page:
 * Appearing goes to HighlightToday to tint today's row, and every label's SizeChanged goes to
 * OnZoomChanged so the page's shared zoom level reaches it.
 */
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class HijriCalendar
    {
        private sealed partial class CellBuilder
        {
            internal object BuildCell()
            {
                var cell = new ViewCell();
                // Each time the cell appears, HighlightToday checks whether the bound item is
                // today and, if so, paints the grid with the current-day background.
                cell.Appearing += Owner.HighlightToday;

                // The two Auto rows size to their text. The two star columns split the width
                // equally, so the Gregorian and Hijri halves stay the same width.
                var grid = new Grid()
                {
                    Padding = new Thickness(10, 5, 10, 5),
                    RowDefinitions =
                    {
                        new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto)},
                        new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto)}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                    }
                };

                var date = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                // Binding paths are HijriGregorianData property names set in RenderMonth. A
                // misspelt path leaves the label blank rather than throwing.
                date.SetBinding(Label.TextProperty, new Binding("GregorianDate"));
                date.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString270()));
                // OnZoomChanged passes this label and the page's current zoomLevel to
                // Utilities.ApplyZoom.
                date.SizeChanged += Owner.OnZoomChanged;
                grid.Children.Add(date, 0, 0);

                var day = new Label
                {
                    HorizontalOptions = LayoutOptions.End
                };
                day.SetBinding(Label.TextProperty, new Binding("HijriDateShort"));
                // Flow direction is parsed from a string with the platform converter. RenderMonth
                // also wraps HijriDateShort in directional formatting characters so the text keeps
                // its order inside this label.
                day.SetValue(VisualElement.FlowDirectionProperty, new FlowDirectionConverter().ConvertFromInvariantString(StringTable.GetString590()));
                // The font family comes from the binding that TranslateExtension produces for the
                // "FontFamilyLight" key, obtained with a null service provider.
                day.SetBinding(Label.FontFamilyProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "FontFamilyLight" }).ProvideValue(null));
                day.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.acc()));
                day.SizeChanged += Owner.OnZoomChanged;
                grid.Children.Add(day, 1, 0);

                var fore = new LabelDescription
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                fore.SetBinding(Label.TextProperty, new Binding("GregorianDay"));
                fore.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString270()));
                fore.SizeChanged += Owner.OnZoomChanged;
                grid.Children.Add(fore, 0, 1);

                var predawn = new LabelDescription
                {
                    HorizontalOptions = LayoutOptions.End
                };
                predawn.SetBinding(Label.TextProperty, new Binding("HijriDay"));
                predawn.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.acc()));
                predawn.SizeChanged += Owner.OnZoomChanged;
                grid.Children.Add(predawn, 1, 1);

                // The grid is the cell's only view, and it is the view whose BackgroundColor
                // HighlightToday changes.
                cell.View = grid;
                return cell;
            }
        }
    }
}
