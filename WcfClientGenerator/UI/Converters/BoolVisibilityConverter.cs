/*
 * Maps a boolean binding value to WPF visibility: true shows the element and false collapses it,
 * so it takes no layout space. ConvertBack throws, so bindings using it must be one-way.
 */
using System;
using System.Windows.Data;

namespace WcfClientGenerator.UI.Converters
{
    public class BoolVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
          // The cast throws on null or on a non-bool value, so the bound source must always be a
          // bool.
          return (bool)value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
