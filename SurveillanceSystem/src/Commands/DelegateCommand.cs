/*
 * Wraps a delegate as a WPF ICommand, in a parameterless form and in a form whose parameter is
 * cast to T; both report themselves executable at all times.
 */
using System;
using System.Windows.Input;

namespace SurveillanceSystem.Commands
{
    /// <summary>
    /// 执行无参数方法的命令
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        // The commands are always enabled, so the event is never raised.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The command parameter is dropped here, so the action never sees what the binding
            // passed.
            this.executeMethod();
        }
    }

    /// <summary>
    /// 执行带一个参数方法的命令，参数按T传入
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The cast throws InvalidCastException when parameter is not a T, and
            // NullReferenceException for null when T is a non-nullable value type; EventHooker
            // always passes a List<object>.
            this.executeMethod((T)parameter);
        }
    }
}
