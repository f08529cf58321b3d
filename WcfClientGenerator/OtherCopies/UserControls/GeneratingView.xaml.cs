/*
 * Code-behind for a WPF user control whose only work is loading its XAML-defined content on
 * construction.
 */
namespace WcfClientGenerator.UI.UserControls
{
    using System.Windows.Controls;

    public partial class GeneratingView : UserControl
    {
        #region Public Methods

        public GeneratingView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
