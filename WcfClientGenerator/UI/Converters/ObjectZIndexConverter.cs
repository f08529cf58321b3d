/*
 * Turns a bound value into one of two integers, 100 when the value is non-null and -1 when it is
 * null, whatever its type or parameter; converting back throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace WcfClientGenerator.UI.Converters
{
    public class ObjectZIndexConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No type checking
            return value != null ? 100 : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
