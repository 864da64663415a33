// Stand-in for the Prism library: DelegateCommand and DelegateCommand<T> (Prism.Commands).
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>Command that calls an action; it can always execute.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    /// <summary>Command that calls an action with the command parameter as T.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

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
    }
}
