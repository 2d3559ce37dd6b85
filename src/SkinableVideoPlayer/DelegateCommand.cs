using System;
using System.Windows.Input;

namespace SkinableVideoPlayer
{
    /// <summary>
    /// A command made from two delegates; the view model never raises CanExecuteChanged, so the
    /// skin asks CanExecute whenever it needs to.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private Action<object> _Execute;
        private Func<object, bool> _CanExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _Execute = execute;
            _CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return _CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
    }
}
