/*
 * One-way binding converter that shows a DateTime value as a short time string.
 */
using System;
using System.Windows.Data;

namespace Caltrain.View
{
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value has to be a DateTime, or the cast throws InvalidCastException.
            DateTime date = (DateTime)value;
            // Formats with the thread's current culture, not the culture argument.
            return date.ToShortTimeString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
