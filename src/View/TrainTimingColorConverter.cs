/*
 * One-way converter that turns a bool into the color name "Yellow" for true and "White" for false.
 */
using System;
using System.Windows.Data;

namespace Caltrain.View
{
    public class TrainTimingColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-bool value throws InvalidCastException.
            if ((bool)value)
            {
                return "Yellow";
            }
            else
            {
                return "White";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
