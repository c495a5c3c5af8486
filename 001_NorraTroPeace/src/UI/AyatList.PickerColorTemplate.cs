/*
 * Builds a round, tappable colour swatch: a frame with a data-bound background colour holds a
 * centred label whose text and text colour are also bound, and taps go to OnPickerColorTapped.
 */
using Localization;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        private View CreatePickerColorContent()
        {
            // Font size and both alignments are parsed from strings by the Xamarin.Forms type
            // converters, the same way XAML attribute values are converted.
            var colorLabel = new Label
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.aDu()),
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593()),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593()),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Both label bindings resolve against the binding context that the label inherits from
            // the frame.
            colorLabel.SetBinding(Label.TextProperty, StringTable.GetText6121());
            colorLabel.SetBinding(Label.TextColorProperty, StringTable.GetText6122());

            // A corner radius of 25 is more than half the 15-unit width and height requests, which
            // rounds the frame toward a circle.
            var colorFrame = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(8),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                CornerRadius = 25f,
                Content = colorLabel
            };
            colorFrame.SetBinding(VisualElement.BackgroundColorProperty, StringTable.GetText6120());

            // Each call makes a new recognizer, so each swatch it builds reports its own taps.
            var colorTap = new TapGestureRecognizer();
            colorTap.Tapped += OnPickerColorTapped;
            colorFrame.GestureRecognizers.Add(colorTap);

            return colorFrame;
        }
    }
}
