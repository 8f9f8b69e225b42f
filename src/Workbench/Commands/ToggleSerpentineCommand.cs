/*
 * Flips serpentine in the shared screen settings, then asks the current document to redraw.
 */
using System;
using CSharp.Framework.Commands;
using Workbench.DocumentControls;
using Workbench.Model;
using Workbench.ViewModel;


namespace Workbench.Commands
{
  public class ToggleSerpentineCommand : DocumentCommand
  {
    private readonly IScreenSettingsViewModel m_screenSettings;

    public ToggleSerpentineCommand(IDocumentSource documentSource, IScreenSettingsViewModel screenSettings)
      : base(documentSource)
    {
      m_screenSettings = screenSettings ?? throw new ArgumentNullException("screenSettings");
    }

    public override void Execute(object parameter)
    {
      // The setter also raises ValuesChanged, so listeners rebuild their screening data before the
      // redraw below.
      m_screenSettings.UseSerpentine = !m_screenSettings.UseSerpentine;
      Document.RefreshVisuals();
    }
  }
}
