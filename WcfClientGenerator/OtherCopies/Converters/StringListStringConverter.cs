/*
 * Converts between a List<string> and a single semicolon-separated string for WPF bindings, so
 * that a list can be edited as text and split back into items.
 */
namespace WcfClientGenerator.UI.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Data;

    public class StringListStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a List<string>, including null, converts to null.
            string returnValue = null;
            List<string> stringList = value as List<string>;
            if (stringList != null)
            {
                StringBuilder returnBuilder = new StringBuilder();
                bool first = true;
                foreach (string item in stringList)
                {
                    // The separator goes before every item except the first, so ["a","b","c"]
                    // becomes "a;b;c", and an empty list gives an empty string.
                    returnBuilder.AppendFormat(first ? "{0}" : ";{0}", item);
                    first = false;
                }
                returnValue = returnBuilder.ToString();
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<string> returnValue = null;
            string stringValue = value as string;
            if (stringValue != null)
            {
 
                // Items are not escaped, so an item containing ';' comes back as several items,
                // and an empty string gives a list with one empty item.
                string[] splitted = stringValue.Split(';');
                returnValue = new List<string>(splitted);
            }
            return returnValue;
        }
        #endregion
    }
}
