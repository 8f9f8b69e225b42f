/*
 * Edits the ICC profile preference in a modal dialog. The dialog starts from the stored path, and
 * the stored path is updated only when the dialog is accepted.
 */
using System;
using System.IO;
using System.Windows;
using CSharp.Framework.Commands;
using CSharp.Wpf;
using Workbench.Properties;
using Workbench.ViewModel;

namespace Workbench.Commands
{
  public class ShowPreferencesCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;

    public ShowPreferencesCommand(IDialogService dialogService)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
    }

    public override void Execute(object parameter)
    {
      // An empty setting starts the dialog with no profile.
      var currentIccProfile = !string.IsNullOrEmpty(Settings.Default.IccProfile) ? new FileInfo(Settings.Default.IccProfile) : null;
      var viewModel = new PreferencesDialogViewModel(m_dialogService, currentIccProfile);
      m_dialogService.ShowModalDialog(this, viewModel);
      if (!viewModel.Accepted)
        return;
      // Clearing the profile in the dialog stores null.
      Settings.Default.IccProfile = viewModel.IccProfile?.FullName;
    }
  }
}
