using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // Layout values shared by the popups' XAML ({x:Static code:Global...}): alignment, grid sizes, the
    // error row hidden until an error shows, the numeric keyboard of the count fields.
    public static class Global
    {
        public static readonly TextAlignment entryHorAlign = TextAlignment.Center;
        public static readonly GridLength gridCalcPlus = GridLength.Auto;
        public static readonly GridLength gridCalcHalf = new GridLength(1, GridUnitType.Star);
        public static readonly bool stackGoFlow = false;
        public static readonly Keyboard etxtKeyboard = Keyboard.Numeric;
    }
}
