/*
 * Two ICommand implementations that forward Execute and CanExecute to delegates. A missing
 * canExecute means the command is always enabled. Change notification rides on WPF's
 * CommandManager requery events, so buttons re-check after input rather than on property changes.
 */
using System;
using System.Windows.Input;

namespace PelnoLorPlugin
{
    /// <summary>A command that runs a delegate; WPF asks CanExecute again on its requery events.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers go onto the static requery event instead of a list kept here.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);
    }

    /// <summary>The typed form; the parameter is usually the view (CommandParameter).</summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// A parameter of another type, or null, reaches the delegate as default(T); with T as
        /// IView and a null CommandParameter, the delegate sees null.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter is T value ? value : default) ?? true;

        public void Execute(object parameter) => _execute(parameter is T value ? value : default);

        /// <summary>
        /// Asks WPF to requery every command, not just this one.
        /// </summary>
        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
