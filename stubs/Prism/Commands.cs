// Stand-in for the Prism library: DelegateCommand and DelegateCommand<T> (Prism.Commands).
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>Command that calls an action, optionally guarded by a can-execute check.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        public void Execute(object parameter) => execute();

        /// <summary>Raises CanExecuteChanged.</summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Command that calls an action with the command parameter as T.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        /// <summary>A non-string parameter is passed as its ToString() when T is string; otherwise it is cast.</summary>
        public void Execute(object parameter)
        {
            if (typeof(T) == typeof(string) && parameter != null && !(parameter is string))
            {
                parameter = parameter.ToString();
            }
            execute(parameter == null ? default : (T)parameter);
        }

        /// <summary>Raises CanExecuteChanged.</summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
