using System.Windows;
using System.Windows.Controls;

namespace WcfClientGenerator.UI.View
{
  /// <summary>
  /// Interaction logic for ConfigurationsView.xaml
  /// </summary>
  public partial class ConfigurationsView : UserControl
  {
    /// <summary>
    /// Constructor only loads the XAML markup for this view.
    /// </summary>
    public ConfigurationsView()
    {
      InitializeComponent();
    }
  }
}
