using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // Converters of translated texts (TranslateExtension) to the values of layout properties; the app's resources
    // hold one of each under its class name.
    public class ConverterDouble : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double d = Utilities.ConvertToDouble(value);
            if (targetType == typeof(GridLength))
                return d < 0 ? GridLength.Auto : new GridLength(d);
            if (targetType == typeof(int))
                return (int)d;
            return d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }

    public class ConverterTextAlignment : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Utilities.ConvertToTextAlignment(value, false);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }

    public class ConverterTextAlignmentLocale : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Utilities.ConvertToTextAlignment(value, true);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }

    public class ConverterHorizontalOptionsExpand : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Utilities.ConvertToHorizontalOptionsExpand(value);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }

    public class ConverterFlowDirection : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Utilities.ConvertToFlowDirection(value);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }

    public partial class Utilities
    {
        // texts of the resources that the converters compare with
        internal const string Right = "Right";
        internal const string CenterAndExpand = "CenterAndExpand";
        internal const string EndAndExpand = "EndAndExpand";
    }
}
