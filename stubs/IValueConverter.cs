// Stand-in for the Windows Phone (Silverlight) runtime: only the members the app calls.
using System.Globalization;

namespace System.Windows.Data
{
    /// <summary>
    /// Converts a bound value for display and back.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
