using Addins.UI.Windows;
using Addins.UI.ViewModel;
using System;
using System.Windows;
namespace Addins.UI.View
{
    /// <summary>
    /// Connects a view model that implements IRequestCloseViewModel to ForceClose when it is set as
    /// DataContext.
    /// </summary>
    public class WindowBaseView : WindowBase
    {
        public WindowBaseView()
        {
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            //Injecting CloseWindow functionality into the ViewModel
            if (e.NewValue is IRequestCloseViewModel viewModel)
            {
                // CloseWindow is in WindowBase and accesible via "ForceClose();"
                viewModel.RequestClose += (s, a) => ForceClose();
            }
        }
    }
}
