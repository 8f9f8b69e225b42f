/*
 * General command that shows a file selection dialog with a fixed filter, starting at a remembered
 * folder. It passes an existing chosen file to a callback and then remembers that file's folder
 * for the next call.
 */
using System;
using System.IO;
using CSharp.Framework.Commands;
using CSharp.Wpf;

namespace Workbench.Commands
{
  public class SelectFileCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;
    /// <summary>
    /// Kept per instance; it starts at the constructor's folder and is changed only by Execute.
    /// </summary>
    private string m_initialDir;
    private readonly string m_fileFilter;
    private readonly Action<FileInfo> m_onSelected;

    public SelectFileCommand(IDialogService dialogService, DirectoryInfo initialDir, string fileFilter, Action<FileInfo> onSelected)
    {
      if (initialDir == null)
        throw new ArgumentNullException("initialDir");
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_initialDir = initialDir.FullName;
      m_fileFilter = fileFilter ?? throw new ArgumentNullException("fileFilter");
      m_onSelected = onSelected ?? throw new ArgumentNullException("onSelected");
    }

    public override void Execute(object parameter)
    {
      var selectedPath = m_dialogService.ShowFileSelectionDialog(m_fileFilter, m_initialDir);
      // A cancelled dialog or a path to a file that no longer exists does nothing.
      if (string.IsNullOrEmpty(selectedPath) || !File.Exists(selectedPath))
        return;

      var fileInfo = new FileInfo(selectedPath);
      m_onSelected(fileInfo);
      // This runs after the callback, so if the callback throws, the folder is not remembered.
      m_initialDir = fileInfo.DirectoryName;
    }
  }
}
