// Stand-in for MVVM Light's RelayCommand and RelayCommand<T> (the MvvmLight package is not served here).
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        /// <summary>
        /// keepTargetAlive is ignored, and execute is always held strongly; MVVM Light holds it
        /// weakly unless keepTargetAlive is true.
        /// </summary>
        public RelayCommand(Action execute, bool keepTargetAlive = false)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute, bool keepTargetAlive = false)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter is T value ? value : default);
    }
}
