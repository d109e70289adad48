/*
 * A one-way WPF binding converter that shows any bound value as its ToString text with leading and
 * trailing whitespace removed.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FENVINEX.AppDesigner.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class StringTrimConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, as while data is not yet loaded, shows as empty text.
            if (value == null) return string.Empty;
            return value.ToString().Trim();
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A shared instance, so XAML can refer to it through x:Static instead of declaring its
        /// own.
        /// </summary>
        public static StringTrimConverter Instance = new StringTrimConverter();
    }
}
