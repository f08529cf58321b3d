using System.Windows;
using System.Windows.Controls;

namespace WcfClientGenerator.UI.UserControls
{
  /// <summary>
  /// Interaction logic for GeneratingView.xaml
  /// </summary>
  public partial class GeneratingView : UserControl
  {
    /// <summary>
    /// The code-behind only loads the XAML markup.
    /// </summary>
    public GeneratingView()
    {
      InitializeComponent();
    }
  }
}
