/*
 * Code-behind for a WPF user control whose constructor only builds the layout declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;
namespace WcfClientGenerator.UI.UserControls {
    /// <summary>
    /// Interaction logic for FinishedView.xaml
    /// </summary>
    public partial class FinishedView : UserControl {
        public FinishedView() {
            InitializeComponent();
        }
    }
}
