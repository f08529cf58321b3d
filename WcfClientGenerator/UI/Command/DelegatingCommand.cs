using System;
using System.Windows.Input;

namespace WcfClientGenerator.UI.Command
{
    /// <summary>
    /// Command that runs an action and asks a function whether it can run. WPF asks again whenever
    /// it suggests a requery, so the views follow the view model's state.
    /// </summary>
    public class DelegatingCommand : ICommand
    {
        private Action execute;
        private Func<bool> canExecute;

        public DelegatingCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute();
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
