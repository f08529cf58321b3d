/*
 * Lets a view model close its window: when the data context implements IRequestCloseViewModel, its
 * RequestClose event calls ForceClose, which gets past WindowBase's block on closing.
 */
namespace WcfClientGenerator.UI.View
{
    using WcfClientGenerator.UI.ViewModel;
    using System.Windows;

    public class WindowBaseView : WindowBase
    {
        public WindowBaseView()
        {
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Other data context types get no handler attached.
            if (e.NewValue is IRequestCloseViewModel)
            {
                IRequestCloseViewModel model = (IRequestCloseViewModel)e.NewValue;
                model.RequestClose += delegate { this.ForceClose(); };
            }
        }
    }
}
