/*
 * Code-behind for a WPF user control that only loads its XAML-defined content when it is
 * constructed.
 */
namespace WcfClientGenerator.UI.UserControls
{
    using System.Windows.Controls;

    public partial class FinishedView : UserControl
    {
        #region Public Methods

        public FinishedView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
