/*
 * Code-behind for the main window. It builds a ConfigurationsViewModel from the generator
 * configuration, the Visual Studio automation object and the window itself, and binds it as the
 * data context. Closing can start from either side: the view model's RequestClose forces the
 * window shut, and a close by the user runs the view model's close command. Both paths set the
 * shared closedCalled flag before acting, so each path runs at most once and neither sets off the
 * other again.
 */
namespace WcfClientGenerator.UI
{
    using System.Windows;
    using System.Windows.Input;
    using Addins.UI.Windows;
    using Controls;
    using EnvDTE80;
    using Model.Config;
    using Resx;
    using ViewModel;

    public partial class MainWindow
    {
        #region private instance variables

        private WcfClientGeneratorConfig config = null;
        private DTE2 applicationObject = null;
        /// <summary>
        /// This flag stays true once either closing path has begun, and from then on both closing
        /// handlers skip their close logic.
        /// </summary>
        private bool closedCalled = false;
        #endregion

        #region Public Methods

        public MainWindow(WcfClientGeneratorConfig config, DTE2 applicationObject)
        {
            InitializeComponent();
            Title = AppResources.mainWindowTitle;

            this.config = config;
            this.applicationObject = applicationObject;

            ConfigurationsViewModel viewModel = new ConfigurationsViewModel(config, applicationObject, this);
            DataContext = viewModel;
            viewModel.RequestClose += (sender, e) =>
                                           {
                                               if (!closedCalled)
                                               {
                                                   closedCalled = true;
                                                   ForceClose();
                                               }
                                           };
            // The generate button is focused only when CurrentConfiguration is a valid index into
            // ClientConfigurations. For example, 2 with three configurations qualifies, but -1 or
            // 3 does not.
            if (this.config.CurrentConfiguration >= 0 &&
                this.config.ClientConfigurations.Count > this.config.CurrentConfiguration)
            {
                btnGenerate.Focus();
            }
        }

        #endregion

        #region Overridden methods

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!closedCalled)
            {
                closedCalled = true;
                ConfigurationsViewModel viewModel = DataContext as ConfigurationsViewModel;
                if (viewModel != null)
                {
                    viewModel.CloseCommand.Execute(null);
                }
            }
            base.OnClosing(e);
        }
        #endregion

        #region Instance event handlers
        #region Header mouse down

        private void HandleHeaderPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is held, because WPF throws from
            // DragMove otherwise.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
        #endregion

        #endregion
    }
}
