using System.Windows.Controls;

namespace WcfClientGenerator.UI.Controls
{
    /// <summary>
    /// The button the screens place for their commands.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
