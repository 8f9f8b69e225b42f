/*
 * Base for commands that act on the source's current document. Such a command is enabled only
 * while that document is screenable, and the document is exposed already cast.
 */
using System;
using CSharp.Framework.Commands;
using Workbench.DocumentControls;
using Workbench.Model;

namespace Workbench.Commands
{
  public abstract class DocumentCommand : CommandBase
  {
    private readonly IDocumentSource m_documentSource;

    protected DocumentCommand(IDocumentSource documentSource)
    {
      m_documentSource = documentSource ?? throw new ArgumentNullException("documentSource");
    }

    public override bool CanExecute(object parameter)
    {
      return m_documentSource.Document is IScreenableImageDocument;
    }

    protected IScreenableImageDocument Document
    {
      // The cast throws if this is read while CanExecute would return false.
      get { return (IScreenableImageDocument)m_documentSource.Document; }
    }
  }
}
