// Stand-in for Telerik UI for WPF's DelegateCommand: an ICommand that runs the action it was made with.
using System;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Command that can always execute and hands its parameter to the action it was made with.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;

        public DelegateCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
