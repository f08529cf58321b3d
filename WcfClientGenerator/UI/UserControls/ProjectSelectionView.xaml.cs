/*
 * Code-behind for a WPF user control whose only work is loading its XAML-defined layout when the
 * control is constructed.
 */
namespace WcfClientGenerator.UI.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using Addins.UI.Windows;

    public partial class ProjectSelectionView : UserControl
    {
        #region Public Methods

        public ProjectSelectionView()
        {
            InitializeComponent();
        }
        #endregion

    }
}
