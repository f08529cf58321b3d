using System.Windows;
using System.Windows.Controls;

namespace WcfClientGenerator.UI.UserControls
{
  /// <summary>
  /// Interaction logic for AnalyzingView.xaml
  /// </summary>
  public partial class AnalyzingView : UserControl
  {
    /// <summary>
    /// Constructor only loads the XAML markup for this view.
    /// </summary>
    public AnalyzingView()
    {
      InitializeComponent();
    }
  }
}
