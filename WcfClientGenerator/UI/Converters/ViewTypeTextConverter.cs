/*
 * Turns a boolean into one of two resource strings: true gives AppResources.advancedViewText and
 * false gives AppResources.basicViewText. The cast throws on null or on a non-bool value, and
 * ConvertBack throws, so bind one-way.
 */
using System;
using System.Windows.Data;
using WcfClientGenerator.UI.Resx;

namespace WcfClientGenerator.UI.Converters
{
    public class ViewTypeTextConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
          return (bool)value ? AppResources.advancedViewText : AppResources.basicViewText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
