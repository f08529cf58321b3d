/*
 * Runs code generation in a window. The constructor builds a CodeGenerationViewModel from the
 * configuration and the DTE2 automation object and sets it as the data context. The Loaded handler
 * starts the process by executing StartProcessCommand, and the Closed handler detaches the view
 * model and disposes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Addins.UI.View;
using EnvDTE;
using EnvDTE80;
using WcfClientGenerator.UI.ViewModel;
using WcfClientGenerator.Model.Config;

namespace WcfClientGenerator.UI.View
{
  /// <summary>
  /// Interaction logic for CodeGenerationWindow.xaml
  /// </summary>
  public partial class CodeGenerationWindow : WindowBaseView
  {
    WcfClientConfiguration wcfClientConfiguration = null;
    DTE2 applicationObject = null;
    CodeGenerationViewModel viewModel = null;

    public CodeGenerationWindow(WcfClientConfiguration wcfClientConfiguration, DTE2 applicationObject)
    {
      InitializeComponent();

      this.wcfClientConfiguration = wcfClientConfiguration;
      this.applicationObject = applicationObject;
      viewModel = new CodeGenerationViewModel(wcfClientConfiguration, applicationObject);
      this.DataContext = viewModel;

      Loaded += new RoutedEventHandler(OnLoaded);
      Closed += new EventHandler(OnClosed);
    }

    /// <summary>
    /// The process starts on Loaded rather than in the constructor, so the window is already shown
    /// when the command runs.
    /// </summary>
    void OnLoaded(object sender, RoutedEventArgs e)
    {
      ((CodeGenerationViewModel)DataContext).StartProcessCommand.Execute(null);
    }

    void OnClosed(object sender, EventArgs e)
    {
      // The data context is cleared before Dispose, so bindings no longer point at the view model
      // once it is disposed.
      this.DataContext = null;
      if (viewModel != null)
      {
        viewModel.Dispose();
        viewModel = null;
      }
    }
  }
}
