/*
 * Writes the screen settings as XML to a file the user picks. It shares the last-used folder with
 * LoadConfigCommand through that command's static InitialDirectory.
 */
using CSharp.Framework.Commands;
using CSharp.Wpf;
using System;
using System.IO;
using Workbench.Commands;
using Workbench.Translations.Properties;
using Workbench.ViewModel;

namespace Workbench.Commands
{
  public class SaveConfigCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;
    private readonly IScreenSettingsViewModel m_screenSettingsViewModel;

    public SaveConfigCommand(IDialogService dialogService, IScreenSettingsViewModel screenSettingsViewModel)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_screenSettingsViewModel = screenSettingsViewModel ?? throw new ArgumentNullException("screenSettingsViewModel");
    }

    public override void Execute(object parameter)
    {
      var selectedPath = m_dialogService.ShowFileSaveDialog(Resources.OpenConfig_Filter, LoadConfigCommand.InitialDirectory);
      if (string.IsNullOrEmpty(selectedPath))
        return;

      var fileInfo = new FileInfo(selectedPath);
      // Updating the shared folder here means the next load dialog opens where this save went.
      LoadConfigCommand.InitialDirectory = fileInfo.DirectoryName;

      // CreateText overwrites an existing file at that path.
      using (var writer = fileInfo.CreateText())
        writer.WriteLine(m_screenSettingsViewModel.AsXml());
    }
  }
}
