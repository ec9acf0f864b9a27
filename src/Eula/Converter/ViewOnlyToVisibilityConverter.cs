/*
 * Turns a bool into Visible or Collapsed, and inverts the bool when the converter parameter is a
 * non-zero number; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace WelbeLio.Eula.Converter
{
    [ValueConversion(typeof(bool), typeof(System.Windows.Visibility))]
    public class ViewOnlyToVisibilityConverter : global::System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var b = (bool)value;

            // A null or "0" parameter keeps the value and any other number inverts it, so true
            // with "1" gives Collapsed; a non-numeric string throws.
            bool bParam = !(System.Convert.ToInt32(parameter as string) == 0);

            if (bParam)
            {
                b = !b;
            }
            return b ? global::System.Windows.Visibility.Visible : global::System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
