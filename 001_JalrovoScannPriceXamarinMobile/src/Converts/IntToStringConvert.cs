using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Converts
{
    /// <summary>
    /// An id in a text box: zero shows as an empty box, and text that is not a number reads as zero.
    /// </summary>
    public class IntToStringConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0 ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return int.TryParse(value as string, out int number) ? number : 0;
        }
    }
}
