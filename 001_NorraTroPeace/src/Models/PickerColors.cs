/*
 * One picker entry: the hex string is parsed into PickerColor, and the text colour is white on a
 * dark theme and black otherwise.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Models
{
    public class PickerColors
    {
        public Color PickerColor { get; set; }
        public string PickerColorHex { get; set; }
        public string PickerText { get; set; }
        public Color PickerTextColor { get; set; }

        public PickerColors(string pickerText, string pickerColorHex, bool isDarkTheme)
        {
            // If FromHex throws, no assignment runs, so all four properties keep their defaults.
            try
            {
                PickerColor = Color.FromHex(pickerColorHex);
                PickerColorHex = pickerColorHex;
                PickerText = pickerText;
                PickerTextColor = isDarkTheme ? Color.White : Color.Black;
            }
            catch { }
        }
    }
}
