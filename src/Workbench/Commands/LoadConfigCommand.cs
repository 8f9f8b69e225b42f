/*
 * Lets the user pick a configuration file and passes its whole text to the screen settings'
 * InitFromXml. If that returns false, an error box is shown. The last folder used is kept in a
 * static property that SaveConfigCommand also reads and writes.
 */
using CSharp.Framework.Commands;
using CSharp.Wpf;
using System;
using System.IO;
using System.Reflection;
using Workbench.Commands;
using Workbench.Translations.Properties;
using Workbench.ViewModel;

namespace Workbench.Commands
{
  public class LoadConfigCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;
    private readonly IScreenSettingsViewModel m_screenSettingsViewModel;

    public LoadConfigCommand(IDialogService dialogService, IScreenSettingsViewModel screenSettingsViewModel)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_screenSettingsViewModel = screenSettingsViewModel ?? throw new ArgumentNullException("screenSettingsViewModel");
    }

    public override void Execute(object parameter)
    {
      var selectedPath = m_dialogService.ShowFileSelectionDialog(Resources.OpenConfig_Filter, InitialDirectory);
      if (string.IsNullOrEmpty(selectedPath) || !File.Exists(selectedPath))
        return;

      var fileInfo = new FileInfo(selectedPath);
      // The folder is remembered before parsing, so it stays even when the file's format is
      // rejected.
      InitialDirectory = fileInfo.DirectoryName;

      using (var reader = new StreamReader(fileInfo.FullName))
      {
        if (!m_screenSettingsViewModel.InitFromXml(reader.ReadToEnd()))
          m_dialogService.ShowMessageBox(this, Resources.LoadConfig_Error_BadFormat, Resources.MessageBoxTitle_Error, MessageButton.OK, MessageImage.Error);
      }
    }

    /// <summary>
    /// Static and shared by all instances and by SaveConfigCommand. It starts at a "Configs" folder
    /// beside the calling assembly.
    /// </summary>
    internal static string InitialDirectory { get; set; } = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "Configs");
  }
}
