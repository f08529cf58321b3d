/*
 * Maps a bound value to a layering number for WPF bindings: any non-null value gives 100 and null
 * gives -1, and converting back is not supported.
 */
namespace WcfClientGenerator.UI.Converters
{
    using System;
    using System.Windows.Data;

    public class ObjectZIndexConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value's content is never inspected, so an empty string or false still gives 100.
            return value != null ? 100 : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
