/*
 * Shows a WPF element only while the bound ProcessStatus equals the status named in the converter
 * parameter, and collapses it otherwise; converting back is not supported.
 */
namespace WcfClientGenerator.UI.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using ViewModel;

    public class ProcessStatusVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ProcessStatus currentStatus = (ProcessStatus)value;
            // The parameter text must be a ProcessStatus member name with matching case, or a
            // numeric value. An unknown name throws, as do a null parameter and a value that is
            // not a ProcessStatus.
            ProcessStatus targetStatus = (ProcessStatus)Enum.Parse(typeof(ProcessStatus), parameter.ToString());
            return currentStatus == targetStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
