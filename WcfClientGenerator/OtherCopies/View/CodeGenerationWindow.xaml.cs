/*
 * Hosts the code generation process in a WPF window. The constructor builds a
 * CodeGenerationViewModel from the client configuration and the Visual Studio automation object,
 * then makes it the data context. Once the window has loaded, the view model's start command runs
 * with no parameter. When the window closes, the view model is disposed and released.
 */
namespace WcfClientGenerator.UI.View
{
    using System;
    using System.Windows;
    using EnvDTE;
    using EnvDTE80;
    using Model.Config;
    using ViewModel;

    public partial class CodeGenerationWindow
    {
        #region private instance variables

        private WcfClientConfiguration wcfClientConfiguration = null;
        private DTE2 applicationObject = null;
        private CodeGenerationViewModel viewModel = null;
        #endregion

        #region Public Methods

        public CodeGenerationWindow(WcfClientConfiguration wcfClientConfiguration, DTE2 applicationObject)
        {
            InitializeComponent();
            this.wcfClientConfiguration = wcfClientConfiguration;
            this.applicationObject = applicationObject;
            this.viewModel = new CodeGenerationViewModel(wcfClientConfiguration, applicationObject);
            this.DataContext = this.viewModel;
            this.Loaded += OnLoaded;
            this.Closed += OnClosed;
        }
        #endregion

        #region Instance event handlers
        #region OnLoaded

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((CodeGenerationViewModel)DataContext).StartProcessCommand.Execute(null);
        }
        #endregion

        #region OnClosed

        private void OnClosed(object sender, EventArgs e)
        {
            // The null check and the reset together keep Dispose from running twice if Closed were
            // handled again.
            if (this.viewModel != null)
            {
                this.viewModel.Dispose();
                this.viewModel = null;
            }
        }
        #endregion
        #endregion
    }
}
