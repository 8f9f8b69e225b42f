/*
 * Flips screening on the current document, then runs an optional callback so that the owner can
 * react.
 */
using System;
using CSharp.Framework.Commands;
using Workbench.DocumentControls;
using Workbench.Model;

namespace Workbench.Commands
{
  public class ToggleScreeningCommand : DocumentCommand
  {
    private readonly Action m_postExecute;

    public ToggleScreeningCommand(IDocumentSource documentSource, Action postExecute = null)
      : base(documentSource)
    {
      m_postExecute = postExecute;
    }

    public override void Execute(object parameter)
    {
      Document.UseScreening = !Document.UseScreening;
      // AppViewModel uses this callback to raise IsScreeningApplied, a value it cannot otherwise
      // observe.
      m_postExecute?.Invoke();
    }
  }
}
