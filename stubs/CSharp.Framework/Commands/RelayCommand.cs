// Stand-in for the CSharp.Framework library.
using System;

namespace CSharp.Framework.Commands
{
    /// <summary>
    /// A command that runs an action.
    /// </summary>
    public class RelayCommand : CommandBase
    {
        private readonly Action m_execute;

        public RelayCommand(Action execute)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public override void Execute(object parameter)
        {
            m_execute();
        }
    }
}
