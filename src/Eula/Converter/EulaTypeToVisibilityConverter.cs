/*
 * Converts an agreement type to WPF visibility for bindings: Visible only for the mapped type,
 * Collapsed for every other type; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace WelbeLio.Eula.Converter
{
    public class EulaTypeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an EulaType; null or any other type makes this cast throw.
            APIs.EulaType type = (APIs.EulaType)value;
            return type == APIs.EulaType.SonyEULA ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
