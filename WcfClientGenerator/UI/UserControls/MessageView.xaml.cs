/*
 * Code-behind that only loads the control's XAML-defined content through InitializeComponent and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using WcfClientGenerator.UI.Controls;

namespace WcfClientGenerator.UI.UserControls
{
  /// <summary>
  /// Interaction logic for MessageView.xaml
  /// </summary>
  public partial class MessageView : UserControl
  {
    public MessageView()
    {
      InitializeComponent();
    }
  }
}
