/*
 * ICommand that runs either a parameterless or a parameterised delegate. Because CanExecute always
 * returns true, CanExecuteChanged is never raised and its accessors ignore handlers.
 */
using System;
using System.Windows.Input;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 由一个 Action（不带参数）或 Action&lt;object&gt;（带命令参数）构成的命令，总是可以执行。
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly Action action;

        private readonly Action<object> parameterAction;

        public CommandHandler(Action action)
        {
            this.action = action;
        }

        public CommandHandler(Action<object> parameterAction)
        {
            this.parameterAction = parameterAction;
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
            // Each constructor sets only one delegate. The parameterised one is checked first, and
            // a null delegate makes Execute do nothing.
            if (parameterAction != null)
            {
                parameterAction(parameter);
            }
            else
            {
                action?.Invoke();
            }
        }
    }
}
