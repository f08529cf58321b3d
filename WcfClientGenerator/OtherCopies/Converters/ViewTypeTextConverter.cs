/*
 * Maps a boolean binding value to a view-type caption from the app resources; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WcfClientGenerator.UI.Resx;

namespace WcfClientGenerator.UI.Converters
{
    public class ViewTypeTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes this cast throw, so the source must be a bool.
            return (((bool)value) ? AppResources.advancedViewText : AppResources.basicViewText);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
