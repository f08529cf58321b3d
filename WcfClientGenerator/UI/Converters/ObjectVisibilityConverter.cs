/*
 * Shows a bound element only when the bound value is non-null and collapses it otherwise. Any
 * non-null object counts, even an empty string or false. ConvertBack throws, so bind one-way.
 */
using System;
using System.Windows.Data;

namespace WcfClientGenerator.UI.Converters
{
  public class ObjectVisibilityConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
