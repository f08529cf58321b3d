/*
 * Converts between a List<string> and one semicolon-separated string. Convert joins the items, and
 * ConvertBack splits on every semicolon, so an item that contains ';' comes back as several items.
 * Input of any other type yields null.
 */
using System;
using System.Windows.Data;
using System.Collections.Generic;
using System.Text;


namespace WcfClientGenerator.UI.Converters
{
  public class StringListStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string output = null;

      // The 'as' cast matches only List<string>, so arrays or other string collections produce
      // null.
      List<string> strList = value as List<string>;
      if (strList != null)
      {
        StringBuilder sb = new StringBuilder();
        bool first = true;
        foreach (string av in strList)
        {
          // The separator goes only between items, so ["a","b"] gives "a;b" and ["","b"] gives ";b".
          sb.AppendFormat(first ? "{0}" : ";{0}", av);
          first = false;
        }
        output = sb.ToString();
      }

      return output;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      List<string> output = null;

      string sv = value as string;
      if (sv != null)
      {
        // An empty string splits into one empty item, so an empty list converts to "" and then
        // back to [""].
        string[] items = sv.Split(';');
        output = new List<string>(items);
      }

      return output;
    }
  }
}
