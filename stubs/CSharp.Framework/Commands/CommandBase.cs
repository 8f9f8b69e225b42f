// Stand-in for the CSharp.Framework library.
using System;
using System.Windows.Input;

namespace CSharp.Framework.Commands
{
    /// <summary>
    /// Base of commands. WPF asks CanExecute again whenever its CommandManager suggests it.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }
}
