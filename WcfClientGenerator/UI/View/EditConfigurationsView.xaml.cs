/*
 * Code-behind for a WindowBaseView-derived window that only loads its XAML content. No data
 * context or event handlers are set here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Addins.UI.View;
using EnvDTE;
using EnvDTE80;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.UI.Controls;
using WcfClientGenerator.UI.ViewModel;

namespace WcfClientGenerator.UI.View
{
  /// <summary>
  /// Interaction logic for EditConfigurationsView.xaml
  /// </summary>
  public partial class EditConfigurationsView : WindowBaseView
  {
    public EditConfigurationsView()
    {
      InitializeComponent();
    }
  }
}
