using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using WcfClientGenerator.UI.Util;
namespace WcfClientGenerator.UI.Converters
{
    /// <summary>
    /// Maps a configuration index to a tile background brush. Conversion is one-way only.
    /// </summary>
    public class ConfigurationBackgroundConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed int, otherwise the cast throws.
            var configuration = (int)value;
            Color color = new Color();

            // Si no existe configuración definida, establezco el color "Default". Así evito errores y impido que el color "Default" 
            // se pueda escoger desde el panel de selección de color del configurador de proyectos.
            try
            {
                // An index outside TileBackground's colours falls back to Default, which keeps
                // Default out of the user's colour choices.
                color = TileBackground.GetColor(configuration);
            }
            catch (IndexOutOfRangeException)
            {
                color = TileBackground.Default;
            }
            
            return new SolidColorBrush(color);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
