/*
 * Command that shuts down the running WPF application.
 */
using System.Windows;
using CSharp.Framework.Commands;

namespace Workbench.Commands
{
  public class ExitAppCommand : CommandBase
  {
    public override void Execute(object parameter)
    {
      Application.Current.Shutdown();
    }
  }
}
